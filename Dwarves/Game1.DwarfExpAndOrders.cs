//------------------------------------------------------------------- 
//This file contains all the module code which has to do with 
//Dwarves management.


using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SteamWrap;


namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //---------------------------- DWARVES - SHARED STUFF ---------------------------------
        /// <summary>
        /// Marks the dwarf as having walked over the square and tile.
        /// </summary>
        /// <param name="p_iDwarfIndex"></param>
        private void Dwarf_SetFootprint(int p_iDwarfIndex)
        {
            //Mark the entity as containing a Dwarf
            abyGameMapEntities[(int)lDwarf[p_iDwarfIndex].m_v2Position.X, (int)lDwarf[p_iDwarfIndex].m_v2Position.Y] += 0x01; //00001
            // Footprints are added, not OR'ed: bit 0x01 marks the current square and bit 0x02 the
            // buffer square, so a dwarf whose position and buffer position are the same square
            // adds 0x03 there. Every set must be matched by exactly one clear on the same two
            // squares.
            abyGameMapEntities[(int)lDwarf[p_iDwarfIndex].m_v2BufferPosition.X, (int)lDwarf[p_iDwarfIndex].m_v2BufferPosition.Y] += 0x02; //00010

        } //func

        /// <summary>
        /// Clears a dwarf footprint.
        /// </summary>
        /// <param name="p_iDwarfIndex"> The index of the dwarf.</param>
        private void Dwarf_ClearFootprint(int p_iDwarfIndex)
        {
            // Must run while m_v2Position and m_v2BufferPosition still hold the values used when
            // the footprint was set. Clearing after they change would subtract from the wrong
            // squares and leave the old marks behind.
            abyGameMapEntities[(int)lDwarf[p_iDwarfIndex].m_v2Position.X, (int)lDwarf[p_iDwarfIndex].m_v2Position.Y] -= 0x01; //00001
            abyGameMapEntities[(int)lDwarf[p_iDwarfIndex].m_v2BufferPosition.X, (int)lDwarf[p_iDwarfIndex].m_v2BufferPosition.Y] -= 0x02; //00010
        } //func

        /// <summary>
        /// Adds a square to be mined to this Dwarf's target list.
        /// </summary>
        /// <param name="p_v2Target">The square the Dwarf is going to move towards to mine.</param>
        /// <param name="p_iDwarf">The index of the dwarf.</param>
        private void Dwarf_AddTargetSquare(Vector2 p_v2Target, int p_iDwarf)
        {
            //Duplication check.
            for (int i = 0; i < lDwarf[p_iDwarf].m_lv2TargetSquare.Count; i++)
            {
                // Exact Vector2 equality is used, so the same square is recognised only when the
                // coordinates match exactly.
                if (lDwarf[p_iDwarf].m_lv2TargetSquare[i] == p_v2Target)
                {
                    // A duplicate leaves the list and m_iAbandonTarget untouched, so re-adding a
                    // known square does not restart the abandon count.
                    return;
                }
            } //loop

            lDwarf[p_iDwarf].m_lv2TargetSquare.Add(p_v2Target);
            // Every accepted new square resets m_iAbandonTarget to 3.
            lDwarf[p_iDwarf].m_iAbandonTarget = 3;
        } //func

        /// <summary>
        /// Removes the square the Dwarf is on from its Target Square list.
        /// </summary>
        /// <param name="p_iDwarf">The index of the dwarf.</param>
        private void Dwarf_RemoveTargetSquare(int p_iDwarf)
        {
            // Only squares equal to the dwarf's current position are removed.
            for (int i = 0; i < lDwarf[p_iDwarf].m_lv2TargetSquare.Count; i++)
            {
                if (lDwarf[p_iDwarf].m_lv2TargetSquare[i] == lDwarf[p_iDwarf].m_v2Position)
                {
                    lDwarf[p_iDwarf].m_lv2TargetSquare.RemoveAt(i);
                    // Only the first match is removed. The early return also keeps RemoveAt from
                    // shifting later entries under the running index.
                    return; //Exits loop which we wouldn't if we executed the additional code.
                }
            } //loop
        } //func

        /// <summary>
        /// Stops the dwarf from being able to target objects in m_v2PathFindTarget, clears the path from memory.
        /// </summary>
        /// <param name="i">The Dwarf index.</param>
        private void Dwarf_CleanPathfind(int i)
        {
            // Clears the target list, the path and the priority together, so no stale path
            // survives with a new target.
            lDwarf[i].m_v2PathFindTarget.Clear();
            lDwarf[i].m_liPath.Clear();
            lDwarf[i].m_iPathPriority = 0;

        } //func

        /// <summary>
        /// Call Home all Warrior Dwarves with the ability to reach it.
        /// </summary>
        /// <param name="p_iBase">-1 for Castle, zero and positive for Outposts.</param>
        private void Outpost_CallHome(int p_iBase)
        {
            //Just set the homebase of all lost Warrior Dwarves to this base to bring them home.
            for (int i = 0; i < lDwarf.Count; i++)
            {
                // Only Warriors are handled. Other classes are neither reassigned nor called home
                // here.
                if (lDwarf[i].m_sClass == "Warrior")
                {
                    // Lost warriors are adopted first, so one that is adopted in this pass is also
                    // called home by the check further down.
                    if (lDwarf[i].m_bIsLost)
                    {
                        if (p_iBase == -1)
                        {
                            // Each adoption adds one to the castle count. Once m_iWarriors reaches
                            // m_iMaxWarriors, the remaining lost warriors stay lost.
                            if (xCity.m_iWarriors < xCity.m_iMaxWarriors)
                            {
                                // Adoption needs a FindPath_Return result from 0 to 3. A result of
                                // -1 (no path), or 4 or more, leaves the dwarf lost.
                                if (FindPath_Return(lDwarf[i].m_v2Position, p_iBase) >= 0 && FindPath_Return(lDwarf[i].m_v2Position, p_iBase) <= 3)
                                {
                                    // The count is raised before the dwarf is marked as found, so
                                    // the capacity check for the next dwarf in the loop already
                                    // sees it.
                                    xCity.m_iWarriors += 1;
                                    lDwarf[i].m_iHomeBase = p_iBase;
                                    lDwarf[i].m_bIsLost = false;
                                }
                            }
                        }
                        else
                        {
                            // p_iBase is used directly as an index into lOutposts here, so it must
                            // be a valid outpost index.
                            if (lOutposts[p_iBase].m_iWarriors < lOutposts[p_iBase].m_iMaxWarriors)
                            {
                                // This uses the same 0 to 3 reachability rule as the castle
                                // branch.
                                if (FindPath_Return(lDwarf[i].m_v2Position, p_iBase) >= 0 && FindPath_Return(lDwarf[i].m_v2Position, p_iBase) <= 3)
                                {
                                    lOutposts[p_iBase].m_iWarriors += 1;
                                    lDwarf[i].m_iHomeBase = p_iBase;
                                    lDwarf[i].m_bIsLost = false;
                                }
                            }
                        }
                    }

                    // This covers every warrior whose home is this base, not only the ones adopted
                    // above.
                    if (lDwarf[i].m_iHomeBase == p_iBase)
                    {
                        Dwarf_CallHome(i);
                    } //if
                } //if

            } //loop
        } //func

        /// <summary>
        /// Called when it's time for the Dwarf to go home.
        /// Commands the Dwarf to go to it's home base.
        /// </summary>
        private void Dwarf_CallHome(int p_iDwarf)
        {
            // -1 means the castle, and 0 or more is an index into lOutposts.
            int iHomeBase = lDwarf[p_iDwarf].m_iHomeBase;

            if (iHomeBase == -1)
            {
                // The home area spans X-1 to X+3 and Y-1 to Y+3, a 5x5 block. For a castle at
                // (10,10), any dwarf from (9,9) to (13,13) counts as home and is left alone.
                if (lDwarf[p_iDwarf].m_v2Position.X >= xCity.m_v2Position.X - 1 && lDwarf[p_iDwarf].m_v2Position.X <= xCity.m_v2Position.X + 3)
                {
                    if (lDwarf[p_iDwarf].m_v2Position.Y >= xCity.m_v2Position.Y - 1 && lDwarf[p_iDwarf].m_v2Position.Y <= xCity.m_v2Position.Y + 3)
                    {
                        return; //Do nothing if we're in the castle.
                    } //if
                } //if
            } //if
            else
            {
                // This is the same 5x5 home box, measured around the outpost's position.
                if (lDwarf[p_iDwarf].m_v2Position.X >= lOutposts[iHomeBase].m_v2Position.X - 1 && lDwarf[p_iDwarf].m_v2Position.X <= lOutposts[iHomeBase].m_v2Position.X + 3)
                {
                    if (lDwarf[p_iDwarf].m_v2Position.Y >= lOutposts[iHomeBase].m_v2Position.Y - 1 && lDwarf[p_iDwarf].m_v2Position.Y <= lOutposts[iHomeBase].m_v2Position.Y + 3)
                    {
                        return; //Do nothing if we're in the outpost.
                    } //if
                } //if
            } //else

            // The return value is ignored. A dwarf stuck in a duel or web is still given the
            // "Return Home" objective below.
            Dwarf_BreakEngagement(p_iDwarf, "Bell");

            // The objective is set before the path lookup, so it holds even when no path home
            // exists.
            lDwarf[p_iDwarf].m_sObjective = "Return Home";

            //Notify the Dynamic pathing system that it needs to recalculate.
            DynamicMap xDynaMap = lDynamicMaps[lDwarf[p_iDwarf].m_iHomeBase + 1];

            // The dynamic map list is offset by one. The castle (-1) uses lDynamicMaps[0], and
            // outpost n uses lDynamicMaps[n+1].
            int iTarget = FindPath_Return(lDwarf[p_iDwarf].m_v2Position, lDwarf[p_iDwarf].m_iHomeBase);

            // -1 means no route, so nothing else is done.
            if (iTarget != -1)
            {
                // An immediate recalculation is forced only when the result is 4, the map is
                // flagged as needing one, and no recalculation is already running.
                if (iTarget == 4 && xDynaMap.bRecalculating == false && xDynaMap.bToBeRecalculated == true)
                {
                    // The same +1 offset is used as in the lookup above.
                    DynamicMap_RecalculateNow(lDwarf[p_iDwarf].m_iHomeBase + 1);
                }
            } //if
        } //func

        /// <summary>
        /// Breaks engagement with a target mining square, an arrow, a Necromancer, or a Duel for a Miner.
        /// Returns 'false' if the Dwarf has to finish a duel with an enemy.
        /// </summary>
        /// <param name="p_iDwarf">The index of the dwarf to break engagement with.</param>
        /// <param name="p_sSource">A 'String' describing the source of this breaking of engagement.</param>
        private bool Dwarf_BreakEngagement(int p_iDwarf, string p_sSource)
        {
            // A negative index skips everything and reports success (true).
            if (p_iDwarf >= 0)
            {
                //Can't cancel duel if webbed.
                if (lDwarf[p_iDwarf].m_iWebbed > 0)
                {
                    // A webbed dwarf keeps every target, path and action untouched, and the caller
                    // is told it could not break off.
                    return false;
                } //if

                // The minion target and the boss position are cleared for every action value,
                // including duels that end up not being left.
                lDwarf[p_iDwarf].m_xTargetMinion = null;
                lDwarf[p_iDwarf].m_v2BossPos = Vector2.Zero;

                //Clean paths and targets.
                lDwarf[p_iDwarf].m_v2PathFindTarget.Clear();
                // The priority is reset together with the target list, matching
                // Dwarf_CleanPathfind.
                lDwarf[p_iDwarf].m_iPathPriority = 0;

                lDwarf[p_iDwarf].m_liPath.Clear();

                // The speed chosen here only matters in the duel branch, where it is compared
                // against each opponent's speed.
                float fMoveSpeed;

                // Breaking off because of an arrow uses the arrow speed. Every other source uses
                // the path speed.
                if (p_sSource == "Arrow")
                {
                    fMoveSpeed = lDwarf[p_iDwarf].m_fMoveSpeedArrow;
                }
                else
                {
                    fMoveSpeed = lDwarf[p_iDwarf].m_fMoveSpeedPath;
                }

                //Break engaement with the minable square and bell.
                if ((lDwarf[p_iDwarf].m_iAction == 1) || (lDwarf[p_iDwarf].m_iAction == 2) || (lDwarf[p_iDwarf].m_iAction == -1))
                {
                    // Action -1 is reset to 0 before a new directive is obtained. Actions 1 and 2
                    // are passed on unchanged.
                    if (lDwarf[p_iDwarf].m_iAction == -1)
                    {
                        lDwarf[p_iDwarf].m_iAction = 0;
                    } //if

                    // This branch returns true through the final return.
                    Dwarf_ObtainDirective(p_iDwarf);
                } //if
                else if (lDwarf[p_iDwarf].m_iAction == 1337)
                    //Loses engagement with a Duel - Warriors - or must wait for finishing blow - Miners.
                {
                    // Stays true unless some opponent is at least as fast as the dwarf.
                    bool bCanLeaveDuel = true;

                    //Cancels an enemy by pulling their opponent - an attacker - away.
                    //Stops clever Miners from circumventing pushing.
                    while(Duel_GetIndex(lDwarf[p_iDwarf].m_v2Position, "Dwarf") > -1)
                    {
                        // Every pass looks up the duel again, so each removal below moves the loop
                        // on to the dwarf's next duel at this square.
                        int iCurrDuelEnemyIndex = Enemy_GetIndex(lDuel[Duel_GetIndex(lDwarf[p_iDwarf].m_v2Position, "Dwarf")].m_v2PositionEnemy);

                        // A duel whose enemy can no longer be found ends the loop but still counts
                        // as leavable.
                        if (iCurrDuelEnemyIndex == -1)
                        {
                            break;
                        } //if
                        
                        // The dwarf must be strictly faster. On equal speed the duel holds and
                        // false is returned.
                        if (fMoveSpeed > lEnemy[iCurrDuelEnemyIndex].m_fMoveSpeed)
                        {
                            // Both sides are set to -2 before the duel entry is removed.
                            lDwarf[p_iDwarf].m_iAction = -2;
                            lEnemy[iCurrDuelEnemyIndex].m_iAction = -2;
                            RemoveElement_Duel(lDwarf[p_iDwarf].m_v2Position);
                        }
                        else
                        {
                            // The loop stops at the first opponent that holds the dwarf. Duels
                            // already removed stay removed.
                            bCanLeaveDuel = false;
                            break;
                        }
                    } //loop
                    //Check for backstabs as well.
                    
                    if (bCanLeaveDuel == true)
                    {
                        // Backstabs are only cleared when every duel could be left.
                        if (BackStab_GetIndex(lDwarf[p_iDwarf].m_v2Position, "Dwarf") > -1)
                        {
                            lDwarf[p_iDwarf].m_iAction = -2;

                            RemoveElement_BackStab(lDwarf[p_iDwarf].m_v2Position);
                        } //if
                    }

                    if (bCanLeaveDuel == true)
                    {
                        // -2 is set even when no duel or backstab was found at this square.
                        lDwarf[p_iDwarf].m_iAction = -2;
                        return true;
                    }
                    else
                    {
                        // Action stays 1337, so the dwarf keeps fighting.
                        return false;
                    }
                } //if
            } //if

            // Any other action value reaches this line after its target and path were cleared,
            // with no new directive.
            return true;
        } //func


        /// <summary>
        /// Attempts to position the dwarf around the boss.
        /// Returns the position around the Enemy to move to if it's empty or 'Vector2 Zero' otherwise.
        /// </summary>
        /// <param name="v2BossPos">The boss position.</param>
        /// <param name="v2DwarfPos">The Dwarf position.</param>
        private Vector2 DwarfWarrior_FindBossSpot(Vector2 v2BossPos, Vector2 v2DwarfPos)
        {
            // A square that holds no enemy gives Vector2.Zero at once.
            int iBossIndex = Enemy_GetIndex(v2BossPos);

            if (iBossIndex != -1)
            {
                // The eight offsets ring a 2x2 block anchored at v2BossPos, using two squares on
                // each side and leaving out the corners.
                List<Vector2> xSpotList = new List<Vector2>();

                // Each candidate is kept only if SquareCheck_NoDwarfOrEnemy accepts it, with the
                // same flags every time.
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(-1, 0)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(-1, 0));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(-1, +1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(-1, +1));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(0, -1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(0, -1));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(+1, -1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(+1, -1));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(+2, 0)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(+2, 0));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(+2, +1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(+2, +1));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(0, +2)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(0, +2));
                } //if
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(+1, +2)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(+1, +2));
                } //if

                //At this point, if the going gets too rough, we'll change the spot
                if (xSpotList.Count == 0)
                {
                    // Vector2.Zero is the "no free spot" result that callers have to test for.
                    return Vector2.Zero;
                }

                //Now we have to find the closest square among those empty close square
                Vector2 v2RetVal = xSpotList[0];
                // Squared distance keeps the same ordering as true distance without a square root.
                float fBestDistance = Vector2.DistanceSquared(v2DwarfPos, xSpotList[0]);

                // Because the comparison is strict, ties go to the spot listed first: left side,
                // then top, right, bottom.
                for (int i = 1; i < xSpotList.Count; i++)
                {
                    float fDistance = Vector2.DistanceSquared(v2DwarfPos, xSpotList[i]);

                    // For a dwarf at (5,5) and a boss at (6,5), (5,5) scores 0 and beats (6,4) at
                    // 2.
                    if (fDistance < fBestDistance)
                    {
                        fBestDistance = fDistance;
                        v2RetVal = xSpotList[i];
                    } //if
                } //loop

                //At this point we have found the closest spot to the boss
                return v2RetVal;
            } //if

            // This is the same Vector2.Zero result as an empty candidate list.
            return Vector2.Zero;
        } //func

        /// <summary>
        /// This is the dragon version. The twelve offsets ring a 3x3 block anchored at v2BossPos,
        /// three squares on each side with no corners, and the same free-square and closest-spot
        /// rules apply.
        /// </summary>
        private Vector2 DwarfWarrior_FindDragonBossSpot(Vector2 v2BossPos, Vector2 v2DwarfPos)
        {
            // An unknown boss square gives Vector2.Zero.
            int iBossIndex = Enemy_GetIndex(v2BossPos);

            if (iBossIndex != -1)
            {
                List<Vector2> xSpotList = new List<Vector2>();

                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(-1, 0)), true, false)) //Free left?                    
                {
                    xSpotList.Add(v2BossPos + new Vector2(-1, 0));
                } //if                       

                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(-1, 1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(-1, 1));
                } //if 

                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(-1, 2)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(-1, 2));
                } //if 

                //CheckUp

                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(0, -1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(0, -1));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(1, -1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(1, -1));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(2, -1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(2, -1));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(3, 0)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(3, 0));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(3, 1)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(3, 1));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(3, 2)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(3, 2));
                } //if 

                /////downCheck

                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(0, 3)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(0, 3));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(1, 3)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(1, 3));
                } //if 
                if (SquareCheck_NoDwarfOrEnemy((v2BossPos + new Vector2(2, 3)), true, false))
                {
                    xSpotList.Add(v2BossPos + new Vector2(2, 3));
                } //if 

                //At this point if the going gets too rough I'll change the spot

                if (xSpotList.Count == 0)
                {
                    // Vector2.Zero means every side square is taken.
                    return Vector2.Zero;
                }

                //Now we have to find the closest square among those empty close square

                Vector2 v2RetVal = xSpotList[0];
                float fBestDistance = Vector2.DistanceSquared(v2DwarfPos, xSpotList[0]);

                // Ties go to the earliest listed spot: left column, then top row, right column,
                // bottom row.
                for (int i = 1; i < xSpotList.Count; i++)
                {
                    float fDistance = Vector2.DistanceSquared(v2DwarfPos, xSpotList[i]);

                    if (fDistance < fBestDistance)
                    {
                        fBestDistance = fDistance;
                        v2RetVal = xSpotList[i];
                    } //if
                } //loop

                //At this point we have found the closest cost to the dragon
                return v2RetVal;
            } //if

            // This is the same sentinel as an empty list.
            return Vector2.Zero;
        } //func

        /// <summary>
        /// Grants a level to the Dwarf (also takes the experience required to get to the next level).
        /// </summary>
        /// <param name="iDwarf">The Dwarf's index.</param>
        private void Dwarf_GrantLevel(int iDwarf)
        {
            // Grants exactly one more than is missing, because the level-up loop needs experience
            // strictly above the threshold. With ExpForLevel 10 and Exp 4, 7 is granted, giving
            // 11, one level, and 1 carried over.
            Dwarf_GrantExp(iDwarf, (lDwarf[iDwarf].m_iExpForLevel - lDwarf[iDwarf].m_iExp) + 1);
        } //func 

        /// <summary>
        /// Grants experience to the Dwarf.
        /// </summary>
        /// <param name="iDwarf">The Dwarf index.</param>
        /// <param name="iExp">The experience awarded.</param>
        private void Dwarf_GrantExp(int iDwarf, int iExp)
        {
            // Full HP and the level-up animation are applied once after the loops, however many
            // levels were gained.
            bool bLeveledup = false;

            // Experience is added before the checksum test. The test only compares the stored
            // level sums and the current level.
            lDwarf[iDwarf].m_iExp += iExp;

            //Tampering detected, flag the score checksums as broken
            if (lDwarf[iDwarf].m_iLSum1 != ((lDwarf[iDwarf].m_iLevel * 11) % 7))
            {
                // Either checksum mismatch sets the broken flag. Nothing here ever clears it. For
                // example, level 3 must carry LSum1 = 33 % 7 = 5 and LSum2 = 21 % 5 = 1.
                resources.m_bScoreChecksumsBroken = true;
            } //if
            else if (lDwarf[iDwarf].m_iLSum2 != ((lDwarf[iDwarf].m_iLevel * 7) % 5))
            {
                resources.m_bScoreChecksumsBroken = true;
            } //elif

            if (lDwarf[iDwarf].m_sClass == "Warrior")
            {
                // The check is strictly greater than: experience exactly equal to the threshold
                // does not level. One large grant can pass several levels, each spending its own
                // threshold.
                while (lDwarf[iDwarf].m_iExp > lDwarf[iDwarf].m_iExpForLevel)
                {
                    bLeveledup = true;
                    // The threshold is subtracted before it is raised, so leftover experience
                    // carries into the next level against the new, higher threshold.
                    lDwarf[iDwarf].m_iExp = lDwarf[iDwarf].m_iExp - lDwarf[iDwarf].m_iExpForLevel;
                    lDwarf[iDwarf].m_iLevel++;
                    // Both sums are recomputed right after the level changes, so the next tamper
                    // check matches.
                    lDwarf[iDwarf].m_iLSum1 = (lDwarf[iDwarf].m_iLevel * 11) % 7;
                    lDwarf[iDwarf].m_iLSum2 = (lDwarf[iDwarf].m_iLevel * 7) % 5;

                    // Levels 5, 10, 15 and 20 give larger milestone gains than the levels between
                    // them.
                    if (lDwarf[iDwarf].m_iLevel < 5)
                    {
                        lDwarf[iDwarf].m_iAttack += 2;
                        lDwarf[iDwarf].m_iEvasion += 1;
                        lDwarf[iDwarf].m_iToHit += 3;
                        lDwarf[iDwarf].m_iMaxHP += 5;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 1;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 1;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 0;

                        // Warriors need 4 more experience per level below 5. The cost then grows
                        // by 10, 13, 15, 20, 25 and 30 in the later bands.
                        lDwarf[iDwarf].m_iExpForLevel += 4;
                    } //if
                    else if (lDwarf[iDwarf].m_iLevel == 5)
                    {
                        lDwarf[iDwarf].m_iAttack += 10;
                        lDwarf[iDwarf].m_iEvasion += 5;
                        lDwarf[iDwarf].m_iToHit += 10;
                        lDwarf[iDwarf].m_iMaxHP += 25;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 4;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 4;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 2;

                        lDwarf[iDwarf].m_iExpForLevel += 10;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 10)
                    {
                        lDwarf[iDwarf].m_iAttack += 4;
                        lDwarf[iDwarf].m_iEvasion += 2;
                        lDwarf[iDwarf].m_iToHit += 6;
                        lDwarf[iDwarf].m_iMaxHP += 10;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 2;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 2;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 0;

                        lDwarf[iDwarf].m_iExpForLevel += 13;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 10)
                    {
                        lDwarf[iDwarf].m_iAttack += 20;
                        lDwarf[iDwarf].m_iEvasion += 5;
                        lDwarf[iDwarf].m_iToHit += 20;
                        lDwarf[iDwarf].m_iMaxHP += 50;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 8;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 8;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 4;

                        lDwarf[iDwarf].m_iExpForLevel += 15;

                        // Both the reward and the arcade achievement are granted inside the loop,
                        // on the pass that reaches level 10.
                        USoGood_Add(USoGoodMaster.UGood.Lvl10Warrior);

                        if (bInArcadeMode == true)
                        {
                            // The achievement is only granted in arcade mode.
                            Achievement_GrantAchievement("Master of the Axe", 1);
                        } //if
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 15)
                    {
                        lDwarf[iDwarf].m_iAttack += 8;
                        lDwarf[iDwarf].m_iEvasion += 3;
                        lDwarf[iDwarf].m_iToHit += 12;
                        lDwarf[iDwarf].m_iMaxHP += 20;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 3;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 3;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 0;

                        lDwarf[iDwarf].m_iExpForLevel += 20;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 15)
                    {
                        lDwarf[iDwarf].m_iAttack += 40;
                        lDwarf[iDwarf].m_iEvasion += 10;
                        lDwarf[iDwarf].m_iToHit += 40;
                        lDwarf[iDwarf].m_iMaxHP += 100;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 5;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 5;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 5;

                        lDwarf[iDwarf].m_iExpForLevel += 25;

                        USoGood_Add(USoGoodMaster.UGood.Lvl15Warrior);

                        if (bInArcadeMode == true)
                        {
                            Achievement_GrantAchievement("Master of the Axe", 2);
                        } //if
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 20)
                    {
                        lDwarf[iDwarf].m_iAttack += 12;
                        lDwarf[iDwarf].m_iEvasion += 5;
                        lDwarf[iDwarf].m_iToHit += 15;
                        lDwarf[iDwarf].m_iMaxHP += 25;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 0;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 0;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 0;

                        lDwarf[iDwarf].m_iExpForLevel += 30;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 20)
                    {
                        lDwarf[iDwarf].m_iAttack += 100;
                        lDwarf[iDwarf].m_iEvasion += 20;
                        lDwarf[iDwarf].m_iToHit += 50;
                        lDwarf[iDwarf].m_iMaxHP += 200;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 5;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 5;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 5;

                        // The threshold becomes too large to reach, so level 20 acts as the cap.
                        // Any level above 20 would match no branch and gain no stats.
                        lDwarf[iDwarf].m_iExpForLevel += 5000000; //Won't go any higher.

                        USoGood_Add(USoGoodMaster.UGood.Lvl20Warrior);

                        if (bInArcadeMode == true)
                        {
                            Achievement_GrantAchievement("Master of the Axe", 3);
                            // In arcade mode, level 20 also unlocks Steam achievement 9.
                            _xSteamStats.UnlockAchievement(9);
                        } //if
                    } //elif
                } //loop
            } //if
            else
            {
                // Every non-Warrior class uses this second table, with the same strictly-greater
                // loop and carry-over.
                while (lDwarf[iDwarf].m_iExp > lDwarf[iDwarf].m_iExpForLevel)
                {
                    bLeveledup = true;
                    lDwarf[iDwarf].m_iExp = lDwarf[iDwarf].m_iExp - lDwarf[iDwarf].m_iExpForLevel;
                    lDwarf[iDwarf].m_iLevel++;
                    lDwarf[iDwarf].m_iLSum1 = (lDwarf[iDwarf].m_iLevel * 11) % 7;
                    lDwarf[iDwarf].m_iLSum2 = (lDwarf[iDwarf].m_iLevel * 7) % 5;

                    if (lDwarf[iDwarf].m_iLevel < 5)
                    {
                        lDwarf[iDwarf].m_iAttack += 1;
                        lDwarf[iDwarf].m_iEvasion += 1;
                        lDwarf[iDwarf].m_iToHit += 2;
                        lDwarf[iDwarf].m_iMaxHP += 3;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 1;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 1;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 1;

                        // The non-Warrior cost grows by 20 per level below 5 and by 50 to 100
                        // later, much faster than the Warrior cost.
                        lDwarf[iDwarf].m_iExpForLevel += 20;
                    } //if
                    else if (lDwarf[iDwarf].m_iLevel == 5)
                    {
                        lDwarf[iDwarf].m_iAttack += 3;
                        lDwarf[iDwarf].m_iEvasion += 2;
                        lDwarf[iDwarf].m_iToHit += 5;
                        lDwarf[iDwarf].m_iMaxHP += 15;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 5;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 5;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 3;

                        lDwarf[iDwarf].m_iExpForLevel += 50;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 10)
                    {
                        lDwarf[iDwarf].m_iAttack += 2;
                        lDwarf[iDwarf].m_iEvasion += 2;
                        lDwarf[iDwarf].m_iToHit += 3;
                        lDwarf[iDwarf].m_iMaxHP += 6;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 2;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 2;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 2;

                        lDwarf[iDwarf].m_iExpForLevel += 50;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 10)
                    {
                        lDwarf[iDwarf].m_iAttack += 6;
                        lDwarf[iDwarf].m_iEvasion += 3;
                        lDwarf[iDwarf].m_iToHit += 10;
                        lDwarf[iDwarf].m_iMaxHP += 30;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 7;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 7;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 5;

                        lDwarf[iDwarf].m_iExpForLevel += 75;

                        // Non-Warriors grant the Digger rewards.
                        USoGood_Add(USoGoodMaster.UGood.Lvl10Digger);

                        if (bInArcadeMode == true)
                        {
                            Achievement_GrantAchievement("Master of the Pick", 1);
                        } //if
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 15)
                    {
                        lDwarf[iDwarf].m_iAttack += 4;
                        lDwarf[iDwarf].m_iEvasion += 3;
                        lDwarf[iDwarf].m_iToHit += 6;
                        lDwarf[iDwarf].m_iMaxHP += 15;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 3;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 3;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 3;

                        lDwarf[iDwarf].m_iExpForLevel += 75;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 15)
                    {
                        lDwarf[iDwarf].m_iAttack += 20;
                        lDwarf[iDwarf].m_iEvasion += 6;
                        lDwarf[iDwarf].m_iToHit += 20;
                        lDwarf[iDwarf].m_iMaxHP += 60;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 8;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 8;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 5;

                        lDwarf[iDwarf].m_iExpForLevel += 100;

                        USoGood_Add(USoGoodMaster.UGood.Lvl15Digger);

                        if (bInArcadeMode == true)
                        {
                            Achievement_GrantAchievement("Master of the Pick", 2);
                        } //if
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel < 20)
                    {
                        lDwarf[iDwarf].m_iAttack += 7;
                        lDwarf[iDwarf].m_iEvasion += 3;
                        lDwarf[iDwarf].m_iToHit += 9;
                        lDwarf[iDwarf].m_iMaxHP += 25;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 3;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 3;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 3;

                        lDwarf[iDwarf].m_iExpForLevel += 100;
                    } //elif
                    else if (lDwarf[iDwarf].m_iLevel == 20)
                    {
                        lDwarf[iDwarf].m_iAttack += 45;
                        lDwarf[iDwarf].m_iEvasion += 20;
                        lDwarf[iDwarf].m_iToHit += 50;
                        lDwarf[iDwarf].m_iMaxHP += 100;
                        lDwarf[iDwarf].m_fMoveSpeedArrow += 5;
                        lDwarf[iDwarf].m_fMoveSpeedPath += 5;
                        lDwarf[iDwarf].m_fDigSpeedArrow += 15;

                        // As with Warriors, this huge increase stops further leveling.
                        lDwarf[iDwarf].m_iExpForLevel += 5000000; //Won't go any higher.
                        USoGood_Add(USoGoodMaster.UGood.Lvl20Digger);
                        
                        if (bInArcadeMode == true)
                        {
                            // Non-Warriors unlock Steam achievement 8 at level 20.
                            _xSteamStats.UnlockAchievement(8);
                            Achievement_GrantAchievement("Master of the Pick", 3);
                        } //if
                    } //elif
                } //loop
            } //else

            if (bLeveledup == true)
            {
                // HP is refilled to the new maximum only when at least one level was gained.
                lDwarf[iDwarf].m_iHP = lDwarf[iDwarf].m_iMaxHP;
                // The animation counter goes up by one per call, not per level gained.
                lDwarf[iDwarf].m_iLevelupAnimation += 1;
            } //if
        } //func

        /// <summary>
        /// Sets the speech bubble for the Dwarf.
        /// </summary>
        /// <param name="iDwarf">The Dwarf.</param>
        /// <param name="p_iBubbleType">The speech type.</param>
        /// <param name="p_iBubbleDuration">The duration of the speech. (duh)</param>
        private void Dwarf_SetBubble(int iDwarf, int p_iBubbleType, int p_iBubbleDuration)
        {
            lDwarf[iDwarf].m_iBubble = p_iBubbleType;
            // Restarting the counter means a new bubble always runs for its full duration, even
            // when it replaces one already showing.
            lDwarf[iDwarf].m_iBubbleCounter = 0;
            lDwarf[iDwarf].m_iBubbleDuration = p_iBubbleDuration;
        } //func

        /// <summary>
        /// Attempts to set a favourite to the Dwarf under the cursor.
        /// </summary>
        /// <param name="iFavouriteIcon"></param>
        private void Dwarf_SetFavourite(int iFavouriteIcon)
        {
            // The lookup with the extra flag is tried first. The plain lookup is only used if it
            // finds nothing.
            int iDwarfIndex = Dwarf_GetIndex(v2_cursorPosition, true);

            // -1 means no dwarf under the cursor, and the call then does nothing.
            if (iDwarfIndex == -1)
            {
                iDwarfIndex = Dwarf_GetIndex(v2_cursorPosition);
            }

            if (iDwarfIndex > -1)
            {

                //Setting already present favourites
                if (lDwarf[iDwarfIndex].m_iFavourite == iFavouriteIcon)
                {
                    // Icons are numbered from 1 while the slot array is 0-based. A slot holds -1
                    // when empty, and a dwarf holds 0 when it has no favourite.
                    xPlayerInteraction.m_aiFavourites[iFavouriteIcon - 1] = -1;
                    lDwarf[iDwarfIndex].m_iFavourite = 0;
                    // Picking the same icon again on the same dwarf toggles the favourite off.
                    return; //For now the function ends here.
                } //if

                //Resetting previous favourite
                if (xPlayerInteraction.m_aiFavourites[iFavouriteIcon - 1] > -1)
                {
                    // The slot's previous dwarf loses its mark before the slot is reused, so no
                    // two dwarves share an icon.
                    lDwarf[xPlayerInteraction.m_aiFavourites[iFavouriteIcon - 1]].m_iFavourite = 0;
                } //if

                //Resetting redundant favourite
                if (lDwarf[iDwarfIndex].m_iFavourite > 0)
                {
                    // Frees the dwarf's old slot, so a dwarf sits in only one slot at a time.
                    xPlayerInteraction.m_aiFavourites[lDwarf[iDwarfIndex].m_iFavourite - 1] = -1;
                } //if

                //Setting the dwarves as favourite
                lDwarf[iDwarfIndex].m_iFavourite = iFavouriteIcon;

                // Dwarf and slot are linked both ways, so the two sides stay consistent.
                xPlayerInteraction.m_aiFavourites[iFavouriteIcon - 1] = iDwarfIndex;
            } //if
        } //func

        /// <summary>
        /// Removes favourite status from Dwarf.
        /// </summary>
        /// <param name="iDwarf">The dwarf index.</param>
        private void Dwarf_RemoveFavourite(int iDwarf)
        {
            //Resetting redundant favourite
            if (lDwarf[iDwarf].m_iFavourite > 0)
            {
                // Clears the dwarf's slot before the indices are shifted below.
                xPlayerInteraction.m_aiFavourites[lDwarf[iDwarf].m_iFavourite - 1] = -1;
                lDwarf[iDwarf].m_iFavourite = 0;
            } //if

            //Readjusting the rest
            for (int i = 0; i < xPlayerInteraction.m_aiFavourites.Length; i++)
            {
                // Every stored index above iDwarf drops by one, so the slots still point at the
                // same dwarves once the entries after iDwarf move down one place in lDwarf.
                if (xPlayerInteraction.m_aiFavourites[i] > iDwarf)
                {
                    xPlayerInteraction.m_aiFavourites[i]--;
                }
            } //loop

        } //func
    } //Game1 (partial class definition)
} //namespace
