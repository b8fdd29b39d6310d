/*
 * Picks the next move for one dwarf, lDwarf[i], and stores it in that dwarf's fields for the
 * movement and action code to carry out. The dwarf's footprint and target square are removed
 * first, and the footprint is set again before every return, so the grid marking matches the final
 * position and buffer square. The work runs in a fixed order: teleport transfers, warrior
 * re-homing, cursor holds, chase and path upkeep, deaths and pickups, and then a loop that probes
 * up to five directions and classifies what lies there. The result is 0 while the dwarf lives and
 * -1 after a lethal or explosive event.
 */
using System.Linq;               
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        
        #region DynamicEvents
        /// <summary>
        /// Direction codes are 0 = up (Y-1), 1 = right (X+1), 2 = down (Y+1) and 3 = left (X-1), as
        /// the stepping code in the loop shows. m_iDirectionOCD counts the remaining decisions in
        /// which m_iPreferredDirection overrides the path and the random walk. m_iPathPriority is 0
        /// for no path and 1 for an ordinary target path. It is 2 for a path set by the minion or
        /// boss chase or by a successful re-path, and 3 for a path that must be recomputed on the
        /// next call.
        /// </summary>
        private int Dwarf_ObtainDirective(int i)
        {
            // Both marks are removed up front because the position or facing may change below.
            // Every exit puts the footprint back with Dwarf_SetFootprint, so any new return path
            // must do the same.
            Dwarf_ClearFootprint(i);
            Dwarf_RemoveTargetSquare(i);
            //Sight
            FogOfWar_AddVisibility(lDwarf[i].m_v2Position, 9);
            //Teleport miners back from the void
            Vector2 v2bufferpos;
            // iBaseIndex and iOutpost are reused later as the home-base index and the outpost loop counter.
            int iBaseIndex; int iOutpost; Vector2 v2SpawnSquare; int itdirection;
            //beaming back to city
            if (lDwarf[i].m_iTransfer == 1)
            {
                // A transfer target of -1 means the city; any other value indexes lOutposts. When
                // none of the four spawn squares is free, neither branch returns and m_iTransfer
                // stays 1. The same attempt then repeats on the dwarf's next decision, while the
                // rest of this method runs as usual this time.
                if (lDwarf[i].m_iTargetBase == -1)
                {
                    //SpawnPoint Selector
                    v2bufferpos = Vector2.Zero;
                    itdirection = -1;
                    // The four candidates surround the building's centre square (X+1, Y+2) and are
                    // tried in a fixed order: below (X+1, Y+3) facing 2, above (X+1, Y+1) facing
                    // 0, left (X, Y+2) facing 3, right (X+2, Y+2) facing 1. The first free one
                    // wins, and its facing always points from the centre to that square.
                    if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 3), true, true) == true)
                    {
                        v2bufferpos = new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 3);
                        itdirection = 2;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1), true, true) == true)
                    {
                        v2bufferpos = new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1);
                        itdirection = 0;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 0, xCity.m_v2Position.Y + 2), true, true) == true)
                    {
                        v2bufferpos = new Vector2(xCity.m_v2Position.X + 0, xCity.m_v2Position.Y + 2);
                        itdirection = 3;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 2, xCity.m_v2Position.Y + 2), true, true) == true)
                    {
                        v2bufferpos = new Vector2(xCity.m_v2Position.X + 2, xCity.m_v2Position.Y + 2);
                        itdirection = 1;
                    }

                    // v2bufferpos is still Vector2.Zero when no candidate passed the check, and
                    // then the dwarf is not moved.
                    if (v2bufferpos != Vector2.Zero)
                    {
                        //Effect
                        AddDynamicEffect(lDwarf[i].m_v2Position, lDwarf[i].m_iDirection, "Fading Dwarf");
                        //Fix position, hide unit and turn on transfermode 2
                        lDwarf[i].m_v2Position = new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2);
                        // The dwarf is parked on the centre square and its buffer square is the
                        // chosen exit. With a city at (10, 10) and itdirection 2, it sits at (11,
                        // 12) and heads for (11, 13). Transfer mode 2 is reset to 0 at the start
                        // of the next call.
                        lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position + DirectionToVector2(itdirection);
                        lDwarf[i].m_iTransfer = 2;
                        //reset action
                        lDwarf[i].m_iAction = 0;
                        lDwarf[i].m_iDirection = itdirection;
                        lDwarf[i].m_fMoveProgress = 0;

                        //counter changes
                        lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut--;
                        // m_iHomeBase indexes lOutposts directly here, so it must be a valid
                        // outpost index on this branch. The queue-out and warrior counts are taken
                        // off that outpost, and m_iHomeBase -1 then marks the city as home.
                        lOutposts[lDwarf[i].m_iHomeBase].m_iWarriors--;
                        lDwarf[i].m_iHomeBase = -1;
                        xCity.m_iQueueIn--;
                        // The no-entry marks on the centre square and the square below it are
                        // lifted only when the city's incoming queue reaches 0. While other
                        // transfers are still queued, the marks stay set.
                        if (xCity.m_iQueueIn == 0)
                        {
                            abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 2] = 0;
                            abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 3] = 0;
                        }

                        Dwarf_SetFootprint(i);

                        return 0;
                    }
                }
                else
                {
                    // Same spawn selection as the city branch, applied to the target outpost's
                    // position. The old home here may be the city (-1) or an outpost, and the
                    // matching counters are reduced before m_iHomeBase switches to iBaseIndex and
                    // that outpost's queue-in drops by one.
                    iBaseIndex = lDwarf[i].m_iTargetBase;
                    //SpawnPoint Selector
                    v2SpawnSquare = Vector2.Zero;
                    int iSpawnDirection = -1;
                    if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 1, lOutposts[iBaseIndex].m_v2Position.Y + 3), true, true) == true)
                    {
                        v2SpawnSquare = new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 1, lOutposts[iBaseIndex].m_v2Position.Y + 3);
                        iSpawnDirection = 2;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 1, lOutposts[iBaseIndex].m_v2Position.Y + 1), true, true) == true)
                    {
                        v2SpawnSquare = new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 1, lOutposts[iBaseIndex].m_v2Position.Y + 1);
                        iSpawnDirection = 0;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 0, lOutposts[iBaseIndex].m_v2Position.Y + 2), true, true) == true)
                    {
                        v2SpawnSquare = new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 0, lOutposts[iBaseIndex].m_v2Position.Y + 2);
                        iSpawnDirection = 3;
                    }
                    else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 2, lOutposts[iBaseIndex].m_v2Position.Y + 2), true, true) == true)
                    {
                        v2SpawnSquare = new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 2, lOutposts[iBaseIndex].m_v2Position.Y + 2);
                        iSpawnDirection = 1;
                    }

                    if (v2SpawnSquare != Vector2.Zero)
                    {
                        //Effect
                        AddDynamicEffect(lDwarf[i].m_v2Position, lDwarf[i].m_iDirection, "Fading Dwarf");
                        //Fix position, hide unit and turn on transfermode 2
                        lDwarf[i].m_v2Position = new Vector2(lOutposts[iBaseIndex].m_v2Position.X + 1, lOutposts[iBaseIndex].m_v2Position.Y + 2);
                        // For example, iSpawnDirection 0 from centre (X+1, Y+2) gives the buffer
                        // square (X+1, Y+1).
                        lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position + DirectionToVector2(iSpawnDirection);
                        lDwarf[i].m_iTransfer = 2;
                        //reset action
                        lDwarf[i].m_iAction = 0;
                        lDwarf[i].m_iDirection = iSpawnDirection;
                        lDwarf[i].m_fMoveProgress = 0;

                        //counter changes
                        if (lDwarf[i].m_iHomeBase == -1)
                        {
                            xCity.m_iQueueOut--;
                            xCity.m_iWarriors--;
                        }
                        else
                        {
                            lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut--;
                            lOutposts[lDwarf[i].m_iHomeBase].m_iWarriors--;
                        }
                        lDwarf[i].m_iHomeBase = iBaseIndex;
                        lOutposts[iBaseIndex].m_iQueueIn--;
                        if (lOutposts[iBaseIndex].m_iQueueIn == 0)
                        {
                            abyGameMapNoEntry[(int)lOutposts[iBaseIndex].m_v2Position.X + 1, (int)lOutposts[iBaseIndex].m_v2Position.Y + 2] = 0;
                            abyGameMapNoEntry[(int)lOutposts[iBaseIndex].m_v2Position.X + 1, (int)lOutposts[iBaseIndex].m_v2Position.Y + 3] = 0;
                        }

                        Dwarf_SetFootprint(i);

                        return 0;
                    }
                }
            }
            else if (lDwarf[i].m_iTransfer == 2)
            {
                // A unit that arrived by transfer on the previous call leaves that mode here and
                // from now on is handled like any other dwarf.
                lDwarf[i].m_iTransfer = 0;
            }

            int iDir;
            //Warrior Evac
            //City
            if (lDwarf[i].m_bIsLost == true)
            {
                // A lost warrior is re-homed by standing anywhere in the 5x5 box from X-1 to X+3
                // and Y-1 to Y+3 around a base's position, which is the 3x3 building plus a
                // one-square ring. This happens only while that base has a free warrior slot. For
                // a city at (10, 10) the box spans X 9..13 and Y 9..13.
                if (lDwarf[i].m_v2Position.X >= xCity.m_v2Position.X - 1 && lDwarf[i].m_v2Position.X <= xCity.m_v2Position.X + 3 &&
                               lDwarf[i].m_v2Position.Y >= xCity.m_v2Position.Y - 1 && lDwarf[i].m_v2Position.Y <= xCity.m_v2Position.Y + 3 &&
                               xCity.m_iWarriors < xCity.m_iMaxWarriors)
                {
                    lDwarf[i].m_iHomeBase = -1;
                    lDwarf[i].m_bIsLost = false;
                    lDwarf[i].m_iPacify = 0;
                    xCity.m_iWarriors++;
                    lDwarf[i].m_iBubble = 20;
                }

                // Outposts marked destroyed are skipped; every other outpost gets the same box and
                // free-slot test as the city above.
                for (iOutpost = 0; iOutpost < lOutposts.Count; iOutpost++) //Outposts
                {
                    if (lOutposts[iOutpost].m_bIsDestroyed == false &&
                        lDwarf[i].m_v2Position.X >= lOutposts[iOutpost].m_v2Position.X - 1 && lDwarf[i].m_v2Position.X <= lOutposts[iOutpost].m_v2Position.X + 3 &&
                        lDwarf[i].m_v2Position.Y >= lOutposts[iOutpost].m_v2Position.Y - 1 && lDwarf[i].m_v2Position.Y <= lOutposts[iOutpost].m_v2Position.Y + 3 &&
                        lOutposts[iOutpost].m_iWarriors < lOutposts[iOutpost].m_iMaxWarriors)
                    {
                        lDwarf[i].m_iHomeBase = iOutpost;
                        lOutposts[iOutpost].m_iWarriors++;
                        lDwarf[i].m_bIsLost = false;
                        lDwarf[i].m_iPacify = 0;
                        lDwarf[i].m_iBubble = 20;
                    }
                }
            }

            //manual override
            if (lDwarf[i].m_iTransfer == 0)
            {
                // A dwarf is held in place in two cases: the square menu is open with the cursor
                // on the dwarf and the cursor mark is not "City", or an arrow drag started on its
                // square. The hold applies only in transfer mode 0. It returns before the hazard
                // checks and the movement loop, so a held dwarf neither moves nor dies on this
                // call.
                if (((Menu_Square.m_bInMenu == true && xPlayerInteraction.m_sCursorMark != "City") && lDwarf[i].m_v2Position == v2_cursorPosition) ||
                    ((xPlayerInteraction.m_bArrowDrag == true) && lDwarf[i].m_v2Position == xPlayerInteraction.m_v2LeftMouseDown))
                {
                    // A boost of 2 is set only when no forced direction is running or a boost is
                    // already active. The boost is spent one per completed decision after the
                    // loop. While it lasts, it changes how the forced direction, the warrior leash
                    // and dwarf collisions are judged.
                    if (lDwarf[i].m_iDirectionOCD == 0 || lDwarf[i].m_iSpeedBoostOverride > 0)
                    {
                        lDwarf[i].m_iSpeedBoostOverride = 2;
                    }
                    if ((lDwarf[i].m_v2Position == v2_cursorPosition) &&
                        Menu_Square.m_bInMenu == true)
                    {
                        lDwarf[i].m_iCursorHover = -40;
                    }
                    lDwarf[i].m_iAction = -1;
                    lDwarf[i].m_sAnimation = "Wait";
                    //RedoIdle
                    lDwarf[i].m_fActionProgress = 0;

                    // This bubble pattern recurs below. The sound and duration are set only when
                    // switching to a new bubble. Repeating the same bubble just caps
                    // m_iBubbleCounter, so keeping the cursor on a dwarf does not replay the sound
                    // on every decision.
                    if (lDwarf[i].m_iBubble != 1)
                    {
                        lDwarf[i].m_iBubble = 1;
                        lDwarf[i].m_iBubbleDuration = 60;
                        SoundSystem_PlaySound(lDwarf[i].m_v2Position, "DwarfAttention", SoundSystem.SoundCategory.MidLevelSounds);
                    }
                    else if (lDwarf[i].m_iBubbleCounter > 30)
                    {
                        lDwarf[i].m_iBubbleCounter = 30;
                    }

                    // The current facing is stored as the preferred direction with a count of 2,
                    // so once the hold ends the dwarf keeps going the way it faced. The decrement
                    // in the next normal call turns that count into one forced step.
                    if (lDwarf[i].m_iDirectionOCD == 0 ||
                        (lDwarf[i].m_iDirectionOCD == 1 && lDwarf[i].m_iSpeedBoostOverride > 0))
                    {
                        lDwarf[i].m_iPreferredDirection = lDwarf[i].m_iDirection;
                        lDwarf[i].m_iDirectionOCD = 2;
                    }

                    // A priority-2 path is moved to 3 so that the next normal call recomputes it
                    // from wherever the dwarf then stands.
                    if (lDwarf[i].m_iPathPriority == 2)
                    {
                        lDwarf[i].m_iPathPriority = 3;
                    }

                    Dwarf_SetFootprint(i);

                    return 0;
                }
            }

            // m_iPacify counts decisions during which an enemy in the way is treated as a blocked
            // square instead of being attacked (see the Goblin and Boss case at CheckState). It
            // drops by one for each decision that gets this far.
            if (lDwarf[i].m_iPacify > 0)
            {
                lDwarf[i].m_iPacify--;
            }

            //Return Home Arrived
            if (lDwarf[i].m_sObjective == "Return Home")
            {
                // Arrival uses the same 5x5 box as re-homing. Clearing the objective here also
                // means the Return Home steering further down does not run on this call.
                if (lDwarf[i].m_iHomeBase == -1) //City Archers
                {
                    if (lDwarf[i].m_v2Position.X >= xCity.m_v2Position.X - 1 && lDwarf[i].m_v2Position.X <= xCity.m_v2Position.X + 3 &&
                               lDwarf[i].m_v2Position.Y >= xCity.m_v2Position.Y - 1 && lDwarf[i].m_v2Position.Y <= xCity.m_v2Position.Y + 3)
                    {
                        lDwarf[i].m_sObjective = "";
                        Dwarf_CleanPathfind(i);
                        lDwarf[i].m_iPacify = 0;
                    }
                }
                else
                {
                    // iBaseIndex is a valid outpost index here because m_iHomeBase is not -1 on
                    // this branch.
                    iBaseIndex = lDwarf[i].m_iHomeBase;
                    if (lDwarf[i].m_v2Position.X >= lOutposts[iBaseIndex].m_v2Position.X - 1 && lDwarf[i].m_v2Position.X <= lOutposts[iBaseIndex].m_v2Position.X + 3 &&
                               lDwarf[i].m_v2Position.Y >= lOutposts[iBaseIndex].m_v2Position.Y - 1 && lDwarf[i].m_v2Position.Y <= lOutposts[iBaseIndex].m_v2Position.Y + 3)
                    {
                        lDwarf[i].m_sObjective = "";
                        Dwarf_CleanPathfind(i);
                        lDwarf[i].m_iPacify = 0;
                    }
                }
            }

            // A count above 4 means a long forced direction from an earlier decision is still
            // running, and the minion target is dropped. Otherwise a new path is only considered
            // when the dwarf is free to steer (count 0) or was waiting (action -1).
            if (lDwarf[i].m_xTargetMinion != null)
            {
                //Found Something else better to do. Or something worse. Forget this.
                if (lDwarf[i].m_iDirectionOCD > 4)
                {
                    lDwarf[i].m_xTargetMinion = null;
                }
                //Did not find anything better
                else
                {
                    if (lDwarf[i].m_iDirectionOCD == 0 || lDwarf[i].m_iAction == -1)
                    {
                        v2bufferpos = lDwarf[i].m_xTargetMinion.m_v2BufferPosition;

                        // The path is rebuilt in three cases: there is no target, the first stored
                        // target is not the minion's current buffer square, or the dwarf is
                        // waiting. FindPath is called with 200 as its last argument, and a first
                        // entry of -1 in the returned list is read as failure. On failure the
                        // minion is forgotten.
                        if (lDwarf[i].m_v2PathFindTarget.Count == 0 || (lDwarf[i].m_v2PathFindTarget.Count > 0 && (lDwarf[i].m_v2PathFindTarget[0] != lDwarf[i].m_xTargetMinion.m_v2BufferPosition || lDwarf[i].m_iAction == -1)))
                        {
                            lDwarf[i].m_v2PathFindTarget.Clear();
                            lDwarf[i].m_v2PathFindTarget.Add(v2bufferpos);
                            lDwarf[i].m_liPath.Clear();
                            lDwarf[i].m_liPath = FindPath(lDwarf[i].m_v2Position, v2bufferpos, "WDwarf To Minion", 200);
                            if (lDwarf[i].m_liPath[0] != -1)
                            {
                                // Success sets priority 2 and clears the forced count, so the loop
                                // follows this path instead of a preferred direction.
                                lDwarf[i].m_iPathPriority = 2;
                                lDwarf[i].m_iDirectionOCD = 0;
                                // The angry bubble is not shown over an existing bubble 3 or
                                // bubble 6, the one Return Home sets; in those cases only the
                                // counter is capped at 40.
                                if (lDwarf[i].m_iBubble != 3 && lDwarf[i].m_iBubble != 6)
                                {
                                    lDwarf[i].m_iBubble = 3;
                                    lDwarf[i].m_iBubbleDuration = 200;
                                    SoundSystem_PlaySound(lDwarf[i].m_v2Position, "DwarfAngry", SoundSystem.SoundCategory.HighMidLevelSounds);
                                }
                                else if (lDwarf[i].m_iBubbleCounter > 40)
                                {
                                    lDwarf[i].m_iBubbleCounter = 40;
                                }
                            }
                            else
                            {
                                lDwarf[i].m_liPath.Clear();
                                lDwarf[i].m_iPathPriority = 0;
                                lDwarf[i].m_xTargetMinion = null;
                            }
                        }
                    }
                }
            }

            Vector2 v2PathFindMe;
            int iSearchTarget;
            // The boss chase runs only while no forced direction longer than one step is active.
            // The boss square is looked up again on every call. If no enemy stands there any more,
            // or if the spot finder returns Vector2.Zero, m_v2BossPos is reset to Vector2.Zero and
            // the chase ends.
            if (lDwarf[i].m_v2BossPos != Vector2.Zero && lDwarf[i].m_iDirectionOCD <= 1)
            {
                v2PathFindMe = Vector2.Zero;
                iSearchTarget = Enemy_GetIndex(lDwarf[i].m_v2BossPos);
                if (iSearchTarget >= 0)
                {
                    // Dragons use their own spot finder, and every other enemy type uses
                    // DwarfWarrior_FindBossSpot. Both are given the boss square and the dwarf's
                    // square.
                    if (lEnemy[iSearchTarget].m_sEnemyType != "Dragon")
                    {
                        v2PathFindMe = DwarfWarrior_FindBossSpot(lDwarf[i].m_v2BossPos, lDwarf[i].m_v2Position);
                    }
                    else
                    {
                        v2PathFindMe = DwarfWarrior_FindDragonBossSpot(lDwarf[i].m_v2BossPos, lDwarf[i].m_v2Position);
                    }
                }
                else
                {
                    lDwarf[i].m_v2BossPos = Vector2.Zero;
                }

                //updating pathfind
                if (v2PathFindMe != Vector2.Zero)
                {
                    lDwarf[i].m_v2PathFindTarget.Clear();
                    lDwarf[i].m_v2PathFindTarget.Add(v2PathFindMe);
                    lDwarf[i].m_liPath.Clear();
                    // The boss path is recomputed every decision while the chase lasts. When the
                    // spot cannot be reached, the unit has no path for this decision.
                    lDwarf[i].m_liPath = FindPath(lDwarf[i].m_v2Position, v2PathFindMe, "Dwarf To Boss", 200);
                    if (lDwarf[i].m_liPath[0] != -1)
                    {
                        lDwarf[i].m_iPathPriority = 2;
                        lDwarf[i].m_iDirectionOCD = 0;
                    }
                    else
                    {
                        lDwarf[i].m_liPath.Clear();
                        lDwarf[i].m_v2PathFindTarget.Clear();
                        lDwarf[i].m_iPathPriority = 0;
                    }
                }
                //pathfind is outdated, boss not alive, stand still. either return home or idle.
                else
                {
                    lDwarf[i].m_v2BossPos = Vector2.Zero;
                }
            }

            // bScrapForcedDirection records that this decision was steered by something other than
            // the current path: a forced direction, an adjacent enemy or a wall detour. After the
            // loop it drops an ordinary path and marks a priority-2 path for recomputation.
            bool bScrapForcedDirection = false;

            // Path upkeep has three exclusive cases. With a priority but no targets, the path is
            // dropped. With priority 3, the route to the first target is recomputed, discarding
            // each unreachable target until one works. With any other priority and an empty path,
            // a reached first target is popped and the route to the next target is searched the
            // same way.
            if (lDwarf[i].m_iPathPriority > 0 && lDwarf[i].m_v2PathFindTarget.Count == 0) //Cancel Pathfinding if there are no more targets
            {
                lDwarf[i].m_iPathPriority = 0;
                lDwarf[i].m_liPath.Clear();
            }
            // Lost Path
            else if (lDwarf[i].m_iPathPriority == 3)
            {
                bool bFoundANewTarget = false;
                while (bFoundANewTarget == false && lDwarf[i].m_v2PathFindTarget.Count > 0)
                {
                    // In tower-defence mode this re-path uses the "TD_DIGGER" search mode instead
                    // of "Dwarf"; the ordinary re-path below always uses "Dwarf".
                    if (!xTowerDefense.bIsActive)
                    {
                        lDwarf[i].m_liPath = FindPath(lDwarf[i].m_v2Position, lDwarf[i].m_v2PathFindTarget[0], "Dwarf");
                    }
                    else
                    {
                        lDwarf[i].m_liPath = FindPath(lDwarf[i].m_v2Position, lDwarf[i].m_v2PathFindTarget[0], "TD_DIGGER");
                    }
                    if (lDwarf[i].m_liPath[0] == -1)
                    {
                        lDwarf[i].m_v2PathFindTarget.RemoveAt(0);
                    }
                    else
                    {
                        // A recovered route goes back to priority 2, not 1, so it keeps the higher
                        // priority it had before the route was lost.
                        lDwarf[i].m_iPathPriority = 2;
                        bFoundANewTarget = true;
                    }
                }

                if (bFoundANewTarget == false)
                {
                    lDwarf[i].m_iPathPriority = 0;
                }
            }
            else if (lDwarf[i].m_iPathPriority > 0 && lDwarf[i].m_liPath.Count == 0)
            {
                // Index 0 cannot be out of range here: the first case has already handled an empty
                // target list for any positive priority.
                if (lDwarf[i].m_v2Position == lDwarf[i].m_v2PathFindTarget[0])
                {
                    lDwarf[i].m_v2PathFindTarget.RemoveAt(0);
                }

                bool bFoundANewTarget = false;
                while (bFoundANewTarget == false && lDwarf[i].m_v2PathFindTarget.Count > 0)
                {
                    lDwarf[i].m_liPath = FindPath(lDwarf[i].m_v2Position, lDwarf[i].m_v2PathFindTarget[0], "Dwarf");
                    if (lDwarf[i].m_liPath[0] == -1)
                    {
                        lDwarf[i].m_v2PathFindTarget.RemoveAt(0);
                    }
                    else
                    {
                        // Routes found in this case always become priority 1, even when the list
                        // they continue was filled under priority 2.
                        lDwarf[i].m_iPathPriority = 1;
                        bFoundANewTarget = true;
                    }
                }

                if (bFoundANewTarget == false)
                {
                    lDwarf[i].m_iPathPriority = 0;
                }
            }

            //Auto-Destruct Events
            if (Hole_ExistAt(lDwarf[i].m_v2Position) == true || abyGameMap[(int)lDwarf[i].m_v2Position.X, (int)lDwarf[i].m_v2Position.Y] == 3) //falling into a hole or entering a stone wall
            {
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                // Each lethal branch here follows the same order: footprint first, then KillDwarf,
                // then return -1. The only difference between them is the optional text passed to
                // KillDwarf.
                KillDwarf(i);

                return -1;
            }

            // Any lava or water value above 0 on the square is fatal on its own. The front checks
            // below kill only when a front on this square has an m_fPartialFlow above 500.
            if (abyGameMapLava[(int)lDwarf[i].m_v2Position.X, (int)lDwarf[i].m_v2Position.Y] > 0)
            {
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                KillDwarf(i, "Lava");

                return -1;
            }

            if (abyGameMapWater[(int)lDwarf[i].m_v2Position.X, (int)lDwarf[i].m_v2Position.Y] > 0)
            {
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                KillDwarf(i);

                return -1;
            }

            if (LavaFront_GetIndex(lDwarf[i].m_v2Position) >= 0 && lLavaFront[LavaFront_GetIndex(lDwarf[i].m_v2Position)].m_fPartialFlow > 500f) //falling into a lava
            {
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                KillDwarf(i, "Water");

                return -1;
            }

            if (WaterFront_GetIndex(lDwarf[i].m_v2Position) >= 0 && lWaterFront[WaterFront_GetIndex(lDwarf[i].m_v2Position)].m_fPartialFlow > 500f) //falling into a sea
            {
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                KillDwarf(i);

                return -1;
            }
            // Once the dwarf's dynamite countdown passes cfDynamiteTimer, it explodes on the spot.
            // A hole is added at its square, the explosion is drawn at pixel position square ×
            // ciBlockWidth + v2StdOffset, and resources.m_fDeathPenaltySoother rises by one.
            if (lDwarf[i].m_fDynamiteCountdown > cfDynamiteTimer)
            {
                AddElement_Hole(lDwarf[i].m_v2Position);
                AddParticleEffect(lDwarf[i].m_v2Position * ciBlockWidth + v2StdOffset, "Dynamite Explosion");
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                KillDwarf(i);
                resources.m_fDeathPenaltySoother++;

                return -1;
            }

            int iIndex = Dynamite_GetIndex(lDwarf[i].m_v2Position);
            // Stepping onto placed dynamite detonates it, provided the dwarf is not in transfer
            // and has no countdown running. The charge is removed, a hole is placed under the
            // dwarf, and the method returns -1 without calling KillDwarf.
            if (lDwarf[i].m_iTransfer == 0 && iIndex >= 0 && lDwarf[i].m_fDynamiteCountdown == 0)
            {
                sDebug3 = "A Dog is A Dog is A Dog!!";
                RemoveElement_Dynamite(iIndex);
                AddParticleEffect(lDwarf[i].m_v2Position * ciBlockWidth + v2StdOffset, "Dynamite Explosion");
                //This should preferably come before you leave footprints... or CleanFootprint, but setting my own footprint at the end seems to work.
                Dwarf_SetFootprint(i);
                sDebug3 = "Smog smog smog!";
                // A bubble of 4 or 5 at that moment counts as an instant seal. In arcade mode, 10
                // or more in this game grants tier 3 and unlocks achievement 15 through
                // _xSteamStats. 10 or more when added to the stored total grants tier 2, and
                // anything less grants tier 1. For example, 3 this game plus 8 stored gives 11, so
                // tier 2.
                if (lDwarf[i].m_iBubble == 4 || lDwarf[i].m_iBubble == 5)
                {
                    xCurrentGamePointlessData.iInstantSeal++;
                    if (bInArcadeMode == true)
                    {
                        if (xCurrentGamePointlessData.iInstantSeal >= 10) { _xSteamStats.UnlockAchievement(15); Achievement_GrantAchievement("Micro Master", 3); } //10 in a single game
                        else if (xCurrentGamePointlessData.iInstantSeal + xPointlessData.iInstantSeal >= 10) { Achievement_GrantAchievement("Micro Master", 2); } //10 overall
                        else { Achievement_GrantAchievement("Micro Master", 1); }
                    }
                }
                SoundSystem_PlaySound(lDwarf[i].m_v2Position, "DynamiteExplosion", SoundSystem.SoundCategory.GroundLevelSounds);
                AddElement_Hole(lDwarf[i].m_v2Position);

                return -1;
            }

            // Only type 0 treasure pays: its m_iValue goes to gold and to the game's treasure
            // statistic, and the mineral mark on the square is cleared. Every treasure type plays
            // the money sound, is removed, and has PathFind_RemoveTarget called for this square.
            iIndex = Treasure_GetIndex(lDwarf[i].m_v2Position);
            if (iIndex >= 0)
            {
                if (lTreasure[iIndex].m_iType == 0)
                {
                    int x = (int)lDwarf[i].m_v2Position.X;
                    int y = (int)lDwarf[i].m_v2Position.Y;
                    AddDynamicEffect(lDwarf[i].m_v2Position, 0, "Coin", lTreasure[iIndex].m_iValue);
                    resources.AddGold(lTreasure[iIndex].m_iValue);
                    abyGameMapMinerals[x, y] = 0;
                    xCurrentGamePointlessData.iTreasureFound += lTreasure[iIndex].m_iValue;
                }
                SoundSystem_PlaySound(lDwarf[i].m_v2Position, "MoneyIncrease", SoundSystem.SoundCategory.GroundLevelSounds);
                RemoveElement_Treasure(iIndex);
                PathFind_RemoveTarget(lDwarf[i].m_v2Position, "Dwarf");
            }

            // A duel already on this square sets action 1337, the same value this method uses when
            // it starts a fight below, and skips movement for this call.
            iIndex = Duel_GetIndex(lDwarf[i].m_v2Position, "Dwarf");
            if (iIndex >= 0)
            {
                lDwarf[i].m_iAction = 1337;
                Dwarf_SetFootprint(i);

                return 0;
            }

            // With no long forced direction running, an enemy in a neighbouring square turns the
            // dwarf toward it for one forced step. Up is checked first, then down, right and left,
            // and only the first hit counts. When that enemy is above ground, the loop's collision
            // checks label its square Goblin and the attack code runs. Mineral, arrow and Return
            // Home steering below can still overwrite this preferred direction.
            if (lDwarf[i].m_iDirectionOCD <= 1)
            {
                if (Enemy_GetIndex(lDwarf[i].m_v2Position + new Vector2(0, -1)) >= 0)
                {
                    bScrapForcedDirection = true;
                    lDwarf[i].m_iPreferredDirection = 0;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (Enemy_GetIndex(lDwarf[i].m_v2Position + new Vector2(0, 1)) >= 0)
                {
                    bScrapForcedDirection = true;
                    lDwarf[i].m_iPreferredDirection = 2;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (Enemy_GetIndex(lDwarf[i].m_v2Position + new Vector2(1, 0)) >= 0)
                {
                    bScrapForcedDirection = true;
                    lDwarf[i].m_iPreferredDirection = 1;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (Enemy_GetIndex(lDwarf[i].m_v2Position + new Vector2(-1, 0)) >= 0)
                {
                    bScrapForcedDirection = true;
                    lDwarf[i].m_iPreferredDirection = 3;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
            }

            string sState = "";
            bool bWallAhead = false;
            int iWhichBranch = 0;
            // iCamefrom is the reverse of the current facing, wrapped into 0..3. Facing 1 (right)
            // gives -1 + 4 = 3 (left), and facing 2 gives 0.
            int iCamefrom = (lDwarf[i].m_iDirection - 2);
            lDwarf[i].m_fActionProgress = 0;
            if (iCamefrom < 0)
            {
                iCamefrom = iCamefrom + 4;
            }

            // iWhichDir is -1 or +1 at random and decides which side the wall detour tries first.
            int iWhichDir = randomizer.Next(2);
            if (iWhichDir == 0)
            {
                iWhichDir = -1;
            }

            int iPrimary, iSecondary;
            // Regular dwarves steer toward an adjacent mineral, checking up, down, right and left
            // in that order, for one forced step. With no adjacent mineral they head for the last
            // queued target square, preferring a vertical move. The queue is cleared after that
            // choice unless m_iAbandonTarget is still positive.
            if (lDwarf[i].m_sClass == "Regular")
            {
                iPrimary = (int)lDwarf[i].m_v2Position.X;
                iSecondary = (int)lDwarf[i].m_v2Position.Y;
                if (abyGameMapMinerals[iPrimary, iSecondary - 1] > 0)
                {
                    lDwarf[i].m_iPreferredDirection = 0;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (abyGameMapMinerals[iPrimary, iSecondary + 1] > 0)
                {
                    lDwarf[i].m_iPreferredDirection = 2;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (abyGameMapMinerals[iPrimary + 1, iSecondary] > 0)
                {
                    lDwarf[i].m_iPreferredDirection = 1;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (abyGameMapMinerals[iPrimary - 1, iSecondary] > 0)
                {
                    lDwarf[i].m_iPreferredDirection = 3;
                    lDwarf[i].m_iDirectionOCD = 2;
                }
                else if (lDwarf[i].m_lv2TargetSquare.Count > 0)
                {
                    v2bufferpos = lDwarf[i].m_lv2TargetSquare[lDwarf[i].m_lv2TargetSquare.Count - 1];
                    if (v2bufferpos.Y < lDwarf[i].m_v2Position.Y)
                    {
                        lDwarf[i].m_iPreferredDirection = 0;
                    }
                    else if (v2bufferpos.Y > lDwarf[i].m_v2Position.Y)
                    {
                        lDwarf[i].m_iPreferredDirection = 2;
                    }
                    else if (v2bufferpos.X < lDwarf[i].m_v2Position.X)
                    {
                        lDwarf[i].m_iPreferredDirection = 3;
                    }
                    else if (v2bufferpos.X > lDwarf[i].m_v2Position.X)
                    {
                        lDwarf[i].m_iPreferredDirection = 1;
                    }
                    lDwarf[i].m_iDirectionOCD = 2;
                    if (lDwarf[i].m_iAbandonTarget <= 0)
                    {
                        lDwarf[i].m_lv2TargetSquare.Clear();
                    }
                }
                // Mineral neighbours below, right and left that were not chosen are queued with
                // Dwarf_AddTargetSquare. The square above never needs queueing, because it is
                // checked first and always becomes the preferred direction when it holds minerals.
                if (abyGameMapMinerals[iPrimary, iSecondary + 1] > 0 && lDwarf[i].m_iPreferredDirection != 2)
                {
                    Dwarf_AddTargetSquare(new Vector2(iPrimary, iSecondary + 1), i);
                }
                if (abyGameMapMinerals[iPrimary + 1, iSecondary] > 0 && lDwarf[i].m_iPreferredDirection != 1)
                {
                    Dwarf_AddTargetSquare(new Vector2(iPrimary + 1, iSecondary), i);
                }
                if (abyGameMapMinerals[iPrimary - 1, iSecondary] > 0 && lDwarf[i].m_iPreferredDirection != 3)
                {
                    Dwarf_AddTargetSquare(new Vector2(iPrimary - 1, iSecondary), i);
                }
            }
            //Arrow System.
            iIndex = Arrow_GetIndex(lDwarf[i].m_v2Position);
            // Standing on an arrow forces its direction for m_iLength decisions: the count is set
            // to length + 1 and is decremented once below before the loop reads it. An arrow of
            // length 3 gives 4, which becomes 3 on this call and 2 and 1 on the next two, so three
            // decisions follow the arrow. The arrow also clears queued target squares, empties an
            // ordinary path and cancels a speed boost.
            if (iIndex >= 0)
            {
                lDwarf[i].m_iPreferredDirection = lArrow[iIndex].m_iDirection;
                lDwarf[i].m_iDirectionOCD = lArrow[iIndex].m_iLength + 1;
                lDwarf[i].m_lv2TargetSquare.Clear();
                if (lDwarf[i].m_iPathPriority == 1)
                {
                    lDwarf[i].m_liPath.Clear();
                }
                lDwarf[i].m_iSpeedBoostOverride = 0;
                // m_iAction still holds the previous decision's action here. The arrow therefore
                // loses health only when the dwarf was not waiting (-1), so a waiting dwarf does
                // not wear it down.
                if (lDwarf[i].m_iAction != -1)
                {
                    lArrow[iIndex].m_fHealth--;
                }
            }

            // Return Home takes its step from FindPath_Return for the home base. Any result other
            // than -1 or 4 is used as a direction and forced for one step with the hurry bubble.
            // Otherwise the dwarf shows bubble 7 and moves by the ordinary rules.
            if (lDwarf[i].m_sObjective == "Return Home")
            {
                iDir = FindPath_Return(lDwarf[i].m_v2Position, lDwarf[i].m_iHomeBase);
                if (iDir > -1 && iDir != 4)
                {
                    lDwarf[i].m_iDirectionOCD = 2;
                    lDwarf[i].m_iPreferredDirection = iDir;
                    if (lDwarf[i].m_iBubble != 6)
                    {
                        SoundSystem_PlaySound(lDwarf[i].m_v2Position, "DwarfHurry", SoundSystem.SoundCategory.MidLevelSounds);
                        lDwarf[i].m_iBubble = 6;
                        lDwarf[i].m_iBubbleDuration = 120;
                    }
                    else if (lDwarf[i].m_iBubbleCounter > 40)
                    {
                        lDwarf[i].m_iBubbleCounter = 40;
                    }
                }
                else
                {
                    if (lDwarf[i].m_iBubble != 7)
                    {
                        lDwarf[i].m_iBubble = 7;
                        lDwarf[i].m_iBubbleDuration = 120;
                    }
                    else if (lDwarf[i].m_iBubbleCounter > 40)
                    {
                        lDwarf[i].m_iBubbleCounter = 40;
                    }
                }
            }

            // This single decrement turns each count of 2 set above into exactly one forced step.
            // On that call, 2 becomes 1 and the loop forces the direction. The next call lowers 1
            // to 0 and moves freely, and the call after that also clears the preferred direction.
            if (lDwarf[i].m_iDirectionOCD > 0)
            {
                lDwarf[i].m_iDirectionOCD--;
            }
            else
            {
                lDwarf[i].m_iPreferredDirection = -1;
            }

            int ix = 0;
            int iy = 0;
            // iFallback keeps the facing from before the loop. A dwarf that finds no way out
            // therefore waits facing where it already was, not the last direction it tried.
            int iFallback = lDwarf[i].m_iDirection;
            // Walking (action 0) with the buffer square equal to the position is the default. The
            // loop and the steps after it overwrite this when the dwarf digs, fights or waits.
            lDwarf[i].m_iAction = 0;
            lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position;

            // Each pass picks a direction, probes that square and classifies it in sState;
            // continue tries another direction, break accepts the square. The first pass tries, in
            // order: the forced preferred direction, the next path step, a 20% random turn
            // (Next(10) > 7 is 8 or 9), else the current facing. Every probe sets bWallAhead and
            // counts iWhichBranch, so later passes take detour branches 1 to 4.
            while (true)
            {
                sState = "Continue";

                // Five probes have failed (the first choice plus detours 1 to 4), so the dwarf
                // waits for this decision with its earlier facing restored.
                if (iWhichBranch > 4)
                {
                    lDwarf[i].m_iAction = -1;
                    if (lDwarf[i].m_sAnimation != "Waiting")
                    {
                        lDwarf[i].m_iAnimation = 0;
                    }
                    lDwarf[i].m_sAnimation = "Waiting";
                    lDwarf[i].m_iDirection = iFallback;
                    Dwarf_SetFootprint(i);

                    return 0;
                }

                // A speed boost cancels the forced direction only while the path priority is 2,
                // and in that case the dwarf follows the path instead.
                if (!bWallAhead && lDwarf[i].m_iDirectionOCD > 0 && (lDwarf[i].m_iSpeedBoostOverride <= 0 || lDwarf[i].m_iPathPriority != 2))
                {
                    lDwarf[i].m_iDirection = lDwarf[i].m_iPreferredDirection;
                    bScrapForcedDirection = true;
                }
                else if (!bWallAhead && lDwarf[i].m_liPath.Count > 0)
                {
                    lDwarf[i].m_iDirection = lDwarf[i].m_liPath[0];
                    lDwarf[i].m_liPath.RemoveAt(0);
                }
                else if (!bWallAhead && randomizer.Next(10) > 7)
                {
                    // m_iDirection is first set to iCamefrom so that the inner loop draws at least
                    // once. It redraws until the result differs from iCamefrom, which makes each
                    // of the other three directions equally likely.
                    lDwarf[i].m_iDirection = iCamefrom;
                    while (iCamefrom == lDwarf[i].m_iDirection)
                    {
                        lDwarf[i].m_iDirection = randomizer.Next(4);
                    }
                }
                else if (bWallAhead == true)
                {
                    lDwarf[i].m_iPreferredDirection = -1;
                    lDwarf[i].m_iDirectionOCD = 0;
                    bScrapForcedDirection = true;
                    int iNewDirection = 0;
                    // A detour ends any forced direction. Branch 1 retries the facing from before
                    // the loop (iCamefrom + 2), branches 2 and 3 try the two sides in the order
                    // set by iWhichDir, and branch 4 turns back. For example, facing 1 gives
                    // iCamefrom 3, and with iWhichDir -1 the tries are 5→1, 2, 4→0 and 3.
                    if (iWhichBranch == 1)
                    {
                        iNewDirection = iCamefrom + 2;
                        // Each time branch 1 is reached, one point of m_iAbandonTarget is used up.
                        // Once it is 0, the next Regular target-square choice clears the queue.
                        if (lDwarf[i].m_iAbandonTarget > 0)
                        {
                            lDwarf[i].m_iAbandonTarget--;
                        }
                    }
                    else if (iWhichBranch == 2)
                    {
                        iNewDirection = iCamefrom + iWhichDir;
                    }
                    else if (iWhichBranch == 3)
                    {
                        iNewDirection = iCamefrom + (-iWhichDir);
                    }
                    else if (iWhichBranch == 4)
                    {
                        iNewDirection = iCamefrom;
                    }


                    if (iNewDirection > 3)
                    {
                        iNewDirection = iNewDirection - 4;
                    }
                    else if (iNewDirection < 0)
                    {
                        iNewDirection = iNewDirection + 4;
                    }
                    lDwarf[i].m_iDirection = iNewDirection;
                }

                // A direction equal to m_iForbiddenDirection counts as a failed probe without the
                // square being looked at.
                if (lDwarf[i].m_iDirection == lDwarf[i].m_iForbiddenDirection)
                {
                    bWallAhead = true;
                    iWhichBranch++;
                }
                else
                {
                    ix = (int)lDwarf[i].m_v2Position.X;
                    iy = (int)lDwarf[i].m_v2Position.Y;
                    if (lDwarf[i].m_iDirection == 0)
                    {
                        iy--;
                    }
                    else if (lDwarf[i].m_iDirection == 1)
                    {
                        ix++;
                    }
                    else if (lDwarf[i].m_iDirection == 2)
                    {
                        iy++;
                    }
                    else
                    {
                        ix--;
                    }

                    // bWallAhead and iWhichBranch advance before the square is judged. A probe
                    // that is then rejected leads into the next detour branch, while an accepted
                    // probe simply leaves the loop.
                    bWallAhead = true;
                    iWhichBranch++;
                    // SquareCheck_Allowed returning 10 means the square is out of play. sState
                    // stays "Continue" and this direction is skipped.
                    if (SquareCheck_Allowed(ix, iy) != 10)
                    {
                        // sState starts from CheckPosition's classification, and the checks below
                        // override it, with the last match winning. A dwarf moving into the square
                        // ("Dwarf") therefore beats a goblin, and a goblin beats a busy dwarf
                        // standing there. A standing dwarf with action 0 does not block.
                        sState = "";
                        sState = CheckPosition(ix, iy, i, "Dwarf");
                        
                        Vector2 v2CheckPos = new Vector2(ix, iy);
                        //dwarf-dwarf collision
                        int iWho = Dwarf_GetIndex(v2CheckPos);
                        if (iWho > -1 && lDwarf[iWho].m_iAction != 0)
                        {
                            sState = "Dwarf";
                        }
                        //Goblin collision when planning to walk (you wont hit a goblin from a tunnel)
                        iWho = Enemy_GetIndex(v2CheckPos);
                        // Underground enemies neither block here nor get attacked. The second
                        // lookup passes true to Enemy_GetIndex and is tested the same way.
                        if (iWho > -1 && lEnemy[iWho].m_bUnderGround == false)
                        {
                            sState = "Goblin";
                        }
                        iWho = Enemy_GetIndex(v2CheckPos,true);
                        if (iWho > -1 && lEnemy[iWho].m_bUnderGround == false)
                        {
                            sState = "Goblin";
                        }
                        //check if there is a dwarf walking in a way that collids with your way
                        iWho = Dwarf_GetIndex(v2CheckPos, true);
                        if (iWho > -1 && iWho != i)
                        {
                            sState = "Dwarf";
                        }

                        // Warriors with no path and no unboosted forced direction are leashed to
                        // their base. While inside the leash area, they may not step out of it or
                        // onto the 3x3 building from X to X+2 and Y to Y+2, except when standing
                        // on (X+1, Y+1). A warrior already outside the area is not restricted
                        // here.
                        if (lDwarf[i].m_sClass == "Warrior")
                        {
                            //Stop him from digging too far away from city/outposts to protect them.
                            if (lDwarf[i].m_iHomeBase == -1)
                            {
                                // The city leash is a square of half-width resources.m_iCityWidth
                                // around (X+1, Y+1). With the city at (10, 10) and a width of 4,
                                // it covers X and Y from 7 to 15.
                                if (((int)lDwarf[i].m_v2Position.X >= xCity.m_v2Position.X + 1 - resources.m_iCityWidth) && ((int)lDwarf[i].m_v2Position.X <= xCity.m_v2Position.X + 1 + resources.m_iCityWidth) &&
                                    ((int)lDwarf[i].m_v2Position.Y >= xCity.m_v2Position.Y + 1 - resources.m_iCityWidth) && ((int)lDwarf[i].m_v2Position.Y <= xCity.m_v2Position.Y + 1 + resources.m_iCityWidth))
                                {
                                    bool offlimits = false;
                                    // A warrior standing on (X+1, Y+1) is not blocked by the
                                    // building test, so it may move onto building squares.
                                    if (lDwarf[i].m_v2Position != new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1))
                                    {
                                        for (int row = 0; row < 3; row++)
                                        {
                                            for (int col = 0; col < 3; col++)
                                            {
                                                if (ix == xCity.m_v2Position.X + row && iy == xCity.m_v2Position.Y + col) { offlimits = true; }
                                            }
                                        }
                                    }

                                    if (!(ix >= xCity.m_v2Position.X + 1 - resources.m_iCityWidth && ix <= xCity.m_v2Position.X + 1 + resources.m_iCityWidth &&
                                         iy >= xCity.m_v2Position.Y + 1 - resources.m_iCityWidth && iy <= xCity.m_v2Position.Y + 1 + resources.m_iCityWidth && offlimits == false)
                                        && !(lDwarf[i].m_iDirectionOCD > 0 && lDwarf[i].m_iSpeedBoostOverride <= 0) && lDwarf[i].m_iPathPriority == 0)
                                    {
                                        sState = "Continue";
                                        goto CheckState;
                                    }
                                }
                            }
                            else
                            {
                                // Outposts use a fixed leash: the 5x5 box X-1..X+3, Y-1..Y+3. It
                                // is both the area where the check applies and the area the next
                                // square must stay in, since X+1-2 and X+1+2 give the same bounds.
                                int iHomeOutpost = lDwarf[i].m_iHomeBase;

                                if (lDwarf[i].m_v2Position.X >= lOutposts[iHomeOutpost].m_v2Position.X - 1 && lDwarf[i].m_v2Position.X <= lOutposts[iHomeOutpost].m_v2Position.X + 3 &&  //OutPost
                                   lDwarf[i].m_v2Position.Y >= lOutposts[iHomeOutpost].m_v2Position.Y - 1 && lDwarf[i].m_v2Position.Y <= lOutposts[iHomeOutpost].m_v2Position.Y + 3)
                                {
                                    bool offlimits = false;
                                    if (lDwarf[i].m_v2Position != new Vector2(lOutposts[iHomeOutpost].m_v2Position.X + 1, lOutposts[iHomeOutpost].m_v2Position.Y + 1))
                                    {
                                        for (int row = 0; row < 3; row++)
                                        {
                                            for (int col = 0; col < 3; col++)
                                            {
                                                if (ix == lOutposts[iHomeOutpost].m_v2Position.X + row && iy == lOutposts[iHomeOutpost].m_v2Position.Y + col) { offlimits = true; }
                                            }
                                        }
                                    }

                                    if (!(ix >= lOutposts[iHomeOutpost].m_v2Position.X + 1 - 2 && ix <= lOutposts[iHomeOutpost].m_v2Position.X + 1 + 2 &&
                                        iy >= lOutposts[iHomeOutpost].m_v2Position.Y + 1 - 2 && iy <= lOutposts[iHomeOutpost].m_v2Position.Y + 1 + 2 && offlimits == false))
                                    {
                                        // As with the city, the leash is waived by an unboosted
                                        // forced direction or by any path priority; a speed boost
                                        // restores it.
                                        if ((lDwarf[i].m_iDirectionOCD <= 0 || lDwarf[i].m_iSpeedBoostOverride > 0) && lDwarf[i].m_iPathPriority == 0)
                                        {
                                            sState = "Continue";
                                            goto CheckState;
                                        }
                                    }
                                }
                            }

                            // A warrior with an unboosted forced direction or a path priority of 2
                            // or more does not look for another way around a blocking dwarf; it
                            // waits. Its count is raised by one so that the decrement on the next
                            // call keeps the forced direction alive. Priority 2 becomes 3 so the
                            // path is recomputed, and priority 1 falls to 0.
                            if (sState == "Dwarf" && (lDwarf[i].m_iDirectionOCD > 0 && lDwarf[i].m_iSpeedBoostOverride <= 0 || lDwarf[i].m_iPathPriority >= 2))
                            {
                                //Check if the incoming dwarf is regular or warrior. If its a warrior, warrior gay te right of way, if not, regular gets written off for a while before trying again?
                                int iBlocker = Dwarf_GetIndex(new Vector2(ix, iy), true);
                                // The moving-dwarf lookup is tried first. If it finds nobody, the
                                // blocker is taken from the dwarf standing on the square.
                                if (iBlocker == -1) //huh?
                                {
                                    iBlocker = Dwarf_GetIndex(new Vector2(ix, iy));
                                }
                                //He is a wapenglas fabriek worker
                                lDwarf[i].m_iAction = -1;
                                if (lDwarf[i].m_sAnimation != "Waiting")
                                {
                                    lDwarf[i].m_iAnimation = 0;
                                }
                                lDwarf[i].m_sAnimation = "Waiting";
                                lDwarf[i].m_iDirectionOCD++;
                                if (lDwarf[i].m_iPathPriority == 2)
                                {
                                    lDwarf[i].m_iPathPriority = 3;
                                }
                                else if (lDwarf[i].m_iPathPriority == 1)
                                {
                                    lDwarf[i].m_iPathPriority = 0;
                                }

                                // When the blocker is a Regular facing the same way and is not
                                // itself preferring that direction, its preferred direction turns
                                // clockwise by one for a single forced step. For example, 1
                                // becomes 2, and 3 wraps to 0.
                                if (lDwarf[iBlocker].m_sClass == "Regular" && lDwarf[iBlocker].m_iDirection == lDwarf[i].m_iDirection) //And both of them are trying to walk in the same direction
                                {
                                    if (lDwarf[iBlocker].m_iPreferredDirection != lDwarf[i].m_iDirection || lDwarf[iBlocker].m_iPreferredDirection == -1)
                                    {
                                        lDwarf[iBlocker].m_iDirectionOCD = 2;
                                        lDwarf[iBlocker].m_iPreferredDirection++; //Turn him right if hes not in a hurry as well. See if you can run around him.
                                        if (lDwarf[iBlocker].m_iPreferredDirection > 3)
                                        {
                                            lDwarf[iBlocker].m_iPreferredDirection = 0;
                                        }
                                    }
                                }

                                Dwarf_SetFootprint(i);

                                return 0;

                            }
                        }
                        else
                        {
                            // A Regular yields only when it is under a forced direction and the
                            // blocker is a Regular with a smaller count. If the blocker's count is
                            // equal or larger, sState stays "Dwarf" and the loop tries another
                            // direction.
                            if (sState == "Dwarf" && lDwarf[i].m_iDirectionOCD > 0)
                            {
                                //OCD regular dwarf bumps into less OCD regular dwarf

                                //Check if the incoming dwarf has less OCD. If it has more OCD, you wait for him.
                                //Its the Sanitation Worker in the wapenglas prison.
                                int iBlocker = Dwarf_GetIndex(new Vector2(ix, iy), true);
                                if (iBlocker == -1) //huh?
                                {
                                    iBlocker = Dwarf_GetIndex(new Vector2(ix, iy));
                                }

                                if (lDwarf[iBlocker].m_sClass == "Regular" && lDwarf[iBlocker].m_iDirectionOCD < lDwarf[i].m_iDirectionOCD)
                                {
                                    //He is a wapenglas fabriek worker
                                    lDwarf[i].m_iAction = -1;
                                    if (lDwarf[i].m_sAnimation != "Waiting")
                                    {
                                        lDwarf[i].m_iAnimation = 0;
                                    }
                                    lDwarf[i].m_sAnimation = "Waiting";
                                    lDwarf[i].m_iDirectionOCD++;

                                    // Unlike the warrior case, the blocker is nudged only when it
                                    // already prefers this direction or has no preference. A
                                    // blocker that is digging (action 1 or 2) has its action
                                    // replaced by -2.
                                    if (lDwarf[iBlocker].m_iDirection == lDwarf[i].m_iDirection) //And both of them are trying to walk in the same direction
                                    {
                                        if (lDwarf[iBlocker].m_iPreferredDirection == lDwarf[i].m_iDirection || lDwarf[iBlocker].m_iPreferredDirection == -1)
                                        {
                                            lDwarf[iBlocker].m_iDirectionOCD = 2;
                                            lDwarf[iBlocker].m_iPreferredDirection++; //Turn him right if hes not in a hurry as well. See if you can run around him.
                                            if (lDwarf[iBlocker].m_iPreferredDirection > 3)
                                            {
                                                lDwarf[iBlocker].m_iPreferredDirection = 0;
                                            }

                                            if (lDwarf[iBlocker].m_iAction == 1 || lDwarf[iBlocker].m_iAction == 2)
                                            {
                                                lDwarf[iBlocker].m_iAction = -2;
                                            }
                                        }
                                    }

                                    Dwarf_SetFootprint(i);

                                    return 0;
                                }
                            }
                        }
                    }
                }
            // Both early exits from the warrior leash jump here with sState "Continue", skipping
            // the dwarf-blocking code.
            CheckState:

                if (sState == "Dwarf")
                {
                    //If its a dwarf.. ignore the rest of the code.. Already called it an event and performed an action.
                    continue;
                }

                if (sState == "Continue")
                {
                    //the way is blocked or off limits, try another direction
                    continue;
                }
                //something is in the way, decide what to do with it
                else if (sState == "Goblin" || sState == "Boss")
                {
                    // While pacified, the dwarf treats an enemy square like any other blocked
                    // square. Otherwise the loop stops here and the fight code after it runs.
                    if (lDwarf[i].m_iPacify > 0)
                    {
                        continue;
                    }

                    //No issue if you wanna walk into a goblin
                    break;
                }
                else if (lDwarf[i].m_sClass == "Warrior") //wrong state specifically for warriors
                {
                    // Warriors dig or enter an uncovered hole only when on a priority-2 path or
                    // under an unboosted forced direction; otherwise those squares are skipped.
                    // Stone walls are always skipped by warriors, while a Regular accepts them and
                    // digs with action 2.
                    if (sState == "Wall" || sState == "Uncovered Hole")
                    {
                        if (lDwarf[i].m_iSpeedBoostOverride > 0 ||
                        lDwarf[i].m_iDirectionOCD == 0)
                        {
                            if (lDwarf[i].m_iPathPriority != 2)
                            {
                                continue;
                            }
                        }
                    }

                    if (sState == "Stone Wall")
                    {
                        continue;
                    }
                }

                // Any state not handled above is accepted as the move, including "Wall", "Stone
                // Wall" and "Turn Back" for Regulars, and anything else CheckPosition returns.
                break;
            }

            // ix and iy still hold the last probed square, which is the one the loop accepted.
            lDwarf[i].m_v2BufferPosition = new Vector2(ix, iy);

            // The boost is spent once per completed decision; cursor holds and the early returns
            // above do not spend it.
            if (lDwarf[i].m_iSpeedBoostOverride > 0)
            {
                lDwarf[i].m_iSpeedBoostOverride--;
            }

            // Digging uses action 1 for "Wall" and 2 for "Stone Wall". The animation frame is
            // reset only when switching into the digging animation, so digging again keeps the
            // running frame.
            if (sState == "Wall")
            {
                lDwarf[i].m_iAction = 1;
                if (lDwarf[i].m_sAnimation != "Digging")
                {
                    lDwarf[i].m_iAnimation = 0;
                }
                lDwarf[i].m_sAnimation = "Digging";
            }
            if (sState == "Stone Wall")
            {
                lDwarf[i].m_iAction = 2;
                if (lDwarf[i].m_sAnimation != "Digging")
                {
                    lDwarf[i].m_iAnimation = 0;
                }
                lDwarf[i].m_sAnimation = "Digging";
            }

            // If no enemy duel is registered on the square, a standing enemy there is fought only
            // when its action is not 0, and both units freeze with action 1337. An enemy found
            // only through the second lookup is duelled at the buffer square and is not frozen. If
            // an enemy duel is already on the square, the dwarf backstabs instead and returns at
            // once.
            if (sState == "Goblin" || sState == "Boss")
            {
                //Attacking a not attacking unit
                if (Duel_GetIndex(lDwarf[i].m_v2BufferPosition, "Enemy") == -1)
                {
                    iIndex = Enemy_GetIndex(lDwarf[i].m_v2BufferPosition);
                    if (iIndex == -1)
                    {
                        iIndex = Enemy_GetIndex(lDwarf[i].m_v2BufferPosition,true);
                        if (iIndex >= 0)
                        {
                            AddElement_Duel(lDwarf[i].m_v2Position, lDwarf[i].m_v2BufferPosition, lEnemy[iIndex].m_sEnemyType, lEnemy[iIndex].m_sEnemyCategory);
                            lDwarf[i].m_iAction = 1337;
                            // Starting a fight also puts the dwarf's buffer square back on its own
                            // square, so the later steps treat it as staying put.
                            lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position;
                        }
                    }
                    else
                    {
                        if (lEnemy[iIndex].m_iAction != 0)
                        {
                            AddElement_Duel(lDwarf[i].m_v2Position, lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_sEnemyType, lEnemy[iIndex].m_sEnemyCategory);
                            lDwarf[i].m_iAction = 1337;
                            lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position;
                            lEnemy[iIndex].m_iAction = 1337;
                            lEnemy[iIndex].m_v2BufferPosition = lEnemy[iIndex].m_v2Position;
                        }
                    }
                }
                else //Surprise Attack!;
                {
                    iIndex = Enemy_GetIndex(lDwarf[i].m_v2BufferPosition);
                    if (iIndex == -1) { iIndex = Enemy_GetIndex(lDwarf[i].m_v2BufferPosition, true); }

                    AddElement_BackStab(lDwarf[i].m_v2Position, lEnemy[iIndex].m_v2BufferPosition, lEnemy[iIndex].m_sEnemyType, lEnemy[iIndex].m_sEnemyCategory, "Dwarf");
                    lDwarf[i].m_iAction = 1337;
                    lDwarf[i].m_v2BufferPosition = lDwarf[i].m_v2Position;
                    Dwarf_SetFootprint(i);

                    return 0;
                }
            }

            //turnback
            if (sState == "Turn Back")
            {
                // Turn Back reverses the facing; for example, 3 becomes 1. It then probes the
                // square behind with CheckPosition alone, without the dwarf and goblin overrides
                // used in the loop. If that square is not "Empty Cave", the dwarf waits with
                // action -1.
                int iBackwards = lDwarf[i].m_iDirection - 2;
                if (iBackwards < 0)
                {
                    iBackwards = iBackwards + 4;
                }

                iPrimary = (int)lDwarf[i].m_v2Position.X;
                iSecondary = (int)lDwarf[i].m_v2Position.Y;
                lDwarf[i].m_iDirection = iBackwards;
                if (lDwarf[i].m_iDirection == 0)
                {
                    iSecondary--;
                }
                if (lDwarf[i].m_iDirection == 1)
                {
                    iPrimary++;
                }
                if (lDwarf[i].m_iDirection == 2)
                {
                    iSecondary++;
                }
                if (lDwarf[i].m_iDirection == 3)
                {
                    iPrimary--;
                }
                if (CheckPosition(iPrimary, iSecondary, i, "Dwarf") != "Empty Cave")
                {
                    //I am blocked infront, backwards and sideways. This maze must've been formed behind me.. Dang you!
                    lDwarf[i].m_iAction = -1;
                }
                //Whine about this sad fate, but go on with your life.
            }

            // A step chosen by anything other than the path invalidates that path. An ordinary
            // path is dropped together with its targets. A priority-2 path keeps its targets and
            // is recomputed on the next call through priority 3.
            if (bScrapForcedDirection == true)
            {
                if (lDwarf[i].m_iPathPriority == 1)
                {
                    lDwarf[i].m_iPathPriority = 0;
                    lDwarf[i].m_v2PathFindTarget.Clear();
                    lDwarf[i].m_liPath.Clear();
                }
                else if (lDwarf[i].m_iPathPriority == 2)
                {
                    lDwarf[i].m_iPathPriority = 3;
                    lDwarf[i].m_liPath.Clear();
                }
            }
            // Regular dwarves look for exposed water or lava within Manhattan distance 2 of the
            // square they are about to enter, unless that square is a hole. m_iCaution ends as 1
            // for water or 2 for lava, taken from the last hazard found in scan order rather than
            // the worst one. Water two squares left and lava one square below give 2, and with the
            // two swapped the result is 1.
            if (lDwarf[i].m_sClass == "Regular")
            {
                lDwarf[i].m_iCaution = 0;

                int iNextX;
                int iNextY;
                iNextX = (int)lDwarf[i].m_v2BufferPosition.X;
                iNextY = (int)lDwarf[i].m_v2BufferPosition.Y;
                if (Hole_ExistAt(iNextX, iNextY) == false)
                {
                    // Left arm (-X) first. Each arm runs outward from the target square for up to
                    // 2 squares and stops where abyGameMap is 3. A side scan runs perpendicular
                    // for 2 - iPrimary squares: 2 at distance 0, 1 at distance 1 and none at
                    // distance 2. Together these cover the diamond |dx| + |dy| <= 2.
                    for (iPrimary = 0; iPrimary < 3; iPrimary++)
                    {
                        if (abyGameMap[iNextX - iPrimary, iNextY] == 3)
                        {
                            break;
                        }

                        // An arm square that is disarmed or has an overlay is not treated as a
                        // hazard. It does not stop the arm either; it sends the scan into the side
                        // scans instead.
                        if (abyGameMapDisarmed[iNextX - iPrimary, iNextY] == 0 && abyGameMapWater[iNextX - iPrimary, iNextY] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY] == 0)
                        {
                            lDwarf[i].m_iCaution = 1;
                        }
                        else if (abyGameMapDisarmed[iNextX - iPrimary, iNextY] == 0 && abyGameMapLava[iNextX - iPrimary, iNextY] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY] == 0)
                        {
                            lDwarf[i].m_iCaution = 2;
                        }
                        else
                        {
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                // Side scans stop at a disarmed square or where abyGameMap is 3,
                                // and count water or lava only where there is no overlay.
                                if (abyGameMapDisarmed[iNextX - iPrimary, iNextY + iSecondary] > 0 || abyGameMap[iNextX - iPrimary, iNextY + iSecondary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX - iPrimary, iNextY + iSecondary] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY + iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX - iPrimary, iNextY + iSecondary] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY + iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX - iPrimary, iNextY - iSecondary] > 0 || abyGameMap[iNextX - iPrimary, iNextY - iSecondary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX - iPrimary, iNextY - iSecondary] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY - iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX - iPrimary, iNextY - iSecondary] > 0 && abyGameMapOverlay[iNextX - iPrimary, iNextY - iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                        }
                    }
                    // Right arm (+X), scanned after the left arm, so a hazard found here
                    // overwrites one found on the left.
                    for (iPrimary = 0; iPrimary < 3; iPrimary++)
                    {
                        if (abyGameMap[iNextX + iPrimary, iNextY] == 3)
                        {
                            break;
                        }

                        if (abyGameMapDisarmed[iNextX + iPrimary, iNextY] == 0 && abyGameMapWater[iNextX + iPrimary, iNextY] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY] == 0)
                        {
                            lDwarf[i].m_iCaution = 1;
                        }
                        else if (abyGameMapDisarmed[iNextX + iPrimary, iNextY] == 0 && abyGameMapLava[iNextX + iPrimary, iNextY] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY] == 0)
                        {
                            lDwarf[i].m_iCaution = 2;
                        }
                        else
                        {
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX + iPrimary, iNextY + iSecondary] > 0 || abyGameMap[iNextX + iPrimary, iNextY + iSecondary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX + iPrimary, iNextY + iSecondary] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY + iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX + iPrimary, iNextY + iSecondary] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY + iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX + iPrimary, iNextY - iSecondary] > 0 || abyGameMap[iNextX + iPrimary, iNextY - iSecondary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX + iPrimary, iNextY - iSecondary] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY - iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX + iPrimary, iNextY - iSecondary] > 0 && abyGameMapOverlay[iNextX + iPrimary, iNextY - iSecondary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                        }
                    }
                    // Down arm (+Y); its side scans run along X, to the right first and then to
                    // the left.
                    for (iPrimary = 0; iPrimary < 3; iPrimary++)
                    {
                        if (abyGameMap[iNextX, iNextY + iPrimary] == 3)
                        {
                            break;
                        }

                        if (abyGameMapDisarmed[iNextX, iNextY + iPrimary] == 0 && abyGameMapWater[iNextX, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX, iNextY + iPrimary] == 0)
                        {
                            lDwarf[i].m_iCaution = 1;
                        }
                        else if (abyGameMapDisarmed[iNextX, iNextY + iPrimary] == 0 && abyGameMapLava[iNextX, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX, iNextY + iPrimary] == 0)
                        {
                            lDwarf[i].m_iCaution = 2;
                        }
                        else
                        {
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX + iSecondary, iNextY + iPrimary] > 0 || abyGameMap[iNextX + iSecondary, iNextY + iPrimary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX + iSecondary, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX + iSecondary, iNextY + iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX + iSecondary, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX + iSecondary, iNextY + iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX - iSecondary, iNextY + iPrimary] > 0 || abyGameMap[iNextX - iSecondary, iNextY + iPrimary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX - iSecondary, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX - iSecondary, iNextY + iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX - iSecondary, iNextY + iPrimary] > 0 && abyGameMapOverlay[iNextX - iSecondary, iNextY + iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                        }
                    }
                    // Up arm (-Y), scanned last, so any hazard it finds decides the final caution
                    // value.
                    for (iPrimary = 0; iPrimary < 3; iPrimary++)
                    {
                        if (abyGameMap[iNextX, iNextY - iPrimary] == 3)
                        {
                            break;
                        }

                        if (abyGameMapDisarmed[iNextX, iNextY - iPrimary] == 0 && abyGameMapWater[iNextX, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX, iNextY - iPrimary] == 0)
                        {
                            lDwarf[i].m_iCaution = 1;
                        }
                        else if (abyGameMapDisarmed[iNextX, iNextY - iPrimary] == 0 && abyGameMapLava[iNextX, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX, iNextY - iPrimary] == 0)
                        {
                            lDwarf[i].m_iCaution = 2;
                        }
                        else
                        {
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX + iSecondary, iNextY - iPrimary] > 0 || abyGameMap[iNextX + iSecondary, iNextY - iPrimary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX + iSecondary, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX + iSecondary, iNextY - iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX + iSecondary, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX + iSecondary, iNextY - iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                            for (iSecondary = 1; iSecondary < 3 - iPrimary; iSecondary++)
                            {
                                if (abyGameMapDisarmed[iNextX - iSecondary, iNextY - iPrimary] > 0 || abyGameMap[iNextX - iSecondary, iNextY - iPrimary] == 3)
                                {
                                    break;
                                }

                                if (abyGameMapWater[iNextX - iSecondary, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX - iSecondary, iNextY - iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 1;
                                }
                                if (abyGameMapLava[iNextX - iSecondary, iNextY - iPrimary] > 0 && abyGameMapOverlay[iNextX - iSecondary, iNextY - iPrimary] == 0)
                                {
                                    lDwarf[i].m_iCaution = 2;
                                }
                            }
                        }
                    }
                }
            }
            //Just a little off addition in case im doing moving thingy
            //Call it a safety net for when you are moving and contemplate doing something instead of moving.. a cheap hack sure.. but it works
            if (lDwarf[i].m_iAction == 0)
            {
                // A walking decision always shows the Walking animation, and its frame is reset
                // only when switching into it.
                if (lDwarf[i].m_sAnimation != "Walking")
                {
                    lDwarf[i].m_sAnimation = "Walking";
                    lDwarf[i].m_iAnimation = 0;
                }
            }

            // The forbidden direction affects only the next decision that reaches the loop. Every
            // decision that gets this far clears it, while the early returns above leave it set.
            lDwarf[i].m_iForbiddenDirection = -1;
            Dwarf_SetFootprint(i);

            return 0;
        }
        #endregion
    }
}
