/*
 * Handles a dwarf breaking into a cave and the player sealing water, lava or overlay areas, all
 * through the Game1 map arrays and lists. Cave_Open counts the discovery, updates arcade
 * achievements, may turn a boss or minion cave into the destroyed type -1 when xDifficulty caps
 * are met, then acts by cave type. SquareCheck_TraceForDisarm scans a window and passes each new
 * overlay, water or lava ID to SquareCheck_DisarmCheck, which flood-fills and, if the area is
 * enclosed, disarms it and turns bordering holes into map value 3. SquareCheck_IsGroundClosed runs
 * a smaller fill, and Input_CursorStatus classifies what lies under the cursor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SteamWrap;

namespace Dwarves {
public partial class Game1 : Game
    {
        #region main functions
        /// <summary>
        /// Applies every consequence of a dwarf breaking into cave p_iCave, with warnings and
        /// sounds placed at p_v2CurrPos. The cave's m_iType is read several times and may be
        /// overwritten with -1 partway through. The branch that finally runs therefore sees the
        /// updated type, and the change stays stored in lCave for later reads.
        /// </summary>
        void Cave_Open(int p_iCave, Vector2 p_v2CurrPos)
        {
            // Counted before any other step, so the endless-mode check and the achievement totals
            // below already include this cave.
            xCurrentGamePointlessData.iCavesDiscovered++;

            if (xDifficulty.m_enTime == Difficulty.TimeSetting.Endless)
            {
                // In endless time mode, once the caves discovered this game reach the number of
                // caves in lCave, the city's endless death state is switched on. For example, with
                // 80 caves the 80th opening sets it.
                if (xCurrentGamePointlessData.iCavesDiscovered >= lCave.Count)
                {
                    xCity.m_bEndlessDeathActive = true;
                }
            }

            #region Steamwork - Cavecrasher
                // Achievement totals add the lifetime count in xPointlessData to this game's
                // count. Tiers are checked from highest down, so only one grant runs per opening:
                // a combined 2100 hits the 2000 tier only. The two upper tiers unlock the same
                // Steam achievement entry, and below 500 nothing happens.
                if(bInArcadeMode)
                {
                if ((xPointlessData.iCavesDiscovered + xCurrentGamePointlessData.iCavesDiscovered) >= 4000)
                {
                    _xSteamStats.UnlockAchievement((int)AchievementsList.CAVECRASHER_2000);      // Steamworks - Cave Crasher 2,000   

                    Achievement_GrantAchievement("Cave Crasher", 3);
                }
                else
                    if ((xPointlessData.iCavesDiscovered + xCurrentGamePointlessData.iCavesDiscovered) >= 2000)
                    {
                        _xSteamStats.UnlockAchievement((int)AchievementsList.CAVECRASHER_2000);      // Steamworks - Cave Crasher 2,000   

                        Achievement_GrantAchievement("Cave Crasher", 2);
                    }

                else
                    if ((xPointlessData.iCavesDiscovered + xCurrentGamePointlessData.iCavesDiscovered) >= 500)
                        {
                            Achievement_GrantAchievement("Cave Crasher", 1);
                        }
            }
            #endregion Steamwork - Cavecrasher

            // Type 10 only sets sLastWarning here. It matches none of the typed branches further
            // down, so it also reaches the final else, which shows a warning with the cave's own
            // name, color and sound.
            if (lCave[p_iCave].m_iType > 1)
            {
                if (lCave[p_iCave].m_iType == 10)
                {   // boss cave
                    sLastWarning = "A Dwarf Has Entered " + lCave[p_iCave].m_sName + "!";
                }
            }
            
            // kollar om bossen har för många undersåtar och förstör ett antal grottor i så fall
            if((lCave[p_iCave].m_iType == 2) || (lCave[p_iCave].m_iType == 5) || (lCave[p_iCave].m_iType == 6))
            {   // finns det för många bossar så ändras caveType för denna grotta (förstör)
                // Boss caves (types 2, 5 and 6) share one cap: every enemy whose category is Boss
                // counts, whatever its kind. At xDifficulty.m_iMaxBosses or more the cave becomes
                // type -1, so the boss branch below is skipped and only the 500 score is given.
                int iBossAmount = 0;
                for (int i = 0; i < lEnemy.Count; i++)
                {   // kollar vilka enemies som är bossar
                    if (lEnemy[i].m_sEnemyCategory == "Boss")
                    {
                        iBossAmount++;
                    }
                }
                if (iBossAmount >= xDifficulty.m_iMaxBosses)
                {   // för många i listan! förstör grottan
                    lCave[p_iCave].m_iType = -1;
                }
            }
            else if(lCave[p_iCave].m_iType == 4)
            {
                // Minion caves compare the total enemy count, bosses included, with
                // xDifficulty.m_iMaxMinions; reaching the cap turns the cave into type -1 the same
                // way.
                if (lEnemy.Count >= xDifficulty.m_iMaxMinions)
                {
                    lCave[p_iCave].m_iType = -1;
                }
            }

            // open cave triggers
            if(lCave[p_iCave].m_iType == -1)
            {   // Score
                // Type -1 covers caves set to -1 elsewhere as well as those downgraded just above;
                // it only adds score.
                resources.AddScore(500);
            }
            else if (lCave[p_iCave].m_iType == 0)   // water
                {   // Score
                resources.AddScore(1000);
                SoundSystem_PlaySound(p_v2CurrPos, "DwarfUhOh", SoundSystem.SoundCategory.MidLevelSounds);
                // With in-game help on, the first water cave adds the walls tip, and a later water
                // cave adds the solidify tip if that has not been shown yet. Once both flags are
                // set, nothing more is added.
                if (xInGameHelp.bHelpActive == true)
                {
                    if (xInGameHelp.bShowWallHelp == false)
                    {
                        xInGameHelp.bShowWallHelp = true;

                        xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_BuildWalls, "Walls"));

                        xInGameHelp.AddHelpString("Build walls on the ground with Shift + Left Click!");
                        xInGameHelp.AddHelpString("Walls halts water and slows down lava!");
                    }
                    else if(xInGameHelp.bShowSolidifyHelp == false)
                    {
                        xInGameHelp.bShowSolidifyHelp = true;

                        xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_MakeSolid, "Solidify"));

                        xInGameHelp.AddHelpString("Solid Rock can stop diggers from re-opening caves!");
                        xInGameHelp.AddHelpString("To make Soil into Solid Rock, holt Control + Left Click!");
                    }
                }
                    // The warning theme plays for every water cave, whether or not help is active.
                    xSoundSystem.PlayWarning("WaterLavaTheme");
                }
                else if(lCave[p_iCave].m_iType == 1)   // lava
                {   // Score
                    resources.AddScore(1000);
                    SoundSystem_PlaySound(p_v2CurrPos, "DwarfUhOh", SoundSystem.SoundCategory.MidLevelSounds);
                // The first lava cave with help active shows the dynamite tip and queues two
                // bubbles, dynamite then holes.
                if (xInGameHelp.bHelpActive == true && xInGameHelp.bShowDynamiteHelp == false)
                {
                    xInGameHelp.bShowDynamiteHelp = true;

                    xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_Dynamite, "Dynamite"));

                    xInGameHelp.AddHelpString("Lava can burn through your walls! Only holes can stop it.");
                    xInGameHelp.AddHelpString("To make a hole, place a dynamite on the ground and have a Dwarf blow it up!");

                    xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_Hole, "Holes"));
                }
                else if (xInGameHelp.bShowSolidifyHelp == false)
                {
                    xInGameHelp.bShowSolidifyHelp = true;

                    xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_MakeSolid, "Solidify"));

                    xInGameHelp.AddHelpString("Solid Rock can stop diggers from re-opening caves!");
                    xInGameHelp.AddHelpString("To make Soil into Solid Rock, holt Control + Left Click!");
                }
                xSoundSystem.PlayWarning("WaterLavaTheme");
            }
                else if(lCave[p_iCave].m_iType == 2)   // shaman boss
                {   // Score
                    // Each boss type awards 2500 and spawns one level 1 boss of its kind at the
                    // cave origin. It then shows a level 5 red warning at the dwarf's position,
                    // starts its theme and calls BossExplosion at the origin.
                    resources.AddScore(2500);
                    AddElement_Enemy(lCave[p_iCave].m_v2Origin, -1, "Shaman", 1);

                    AddElement_Warning(p_v2CurrPos, 5, "A Dwarf Has Entered A Shaman's Cave!", Color.Red);

                    xSoundSystem.PlayWarning("ShamanTheme");
                    BossExplosion(lCave[p_iCave].m_v2Origin, "Shaman");
                }
                else if(lCave[p_iCave].m_iType == 5)   // lich boss
                {   // Score
                    resources.AddScore(2500);
                    AddElement_Enemy(lCave[p_iCave].m_v2Origin, -1, "Lich", 1);
                    AddElement_Warning(p_v2CurrPos, 5, "A Dwarf Has Entered A Lich's Cave!", Color.Red);
                    xSoundSystem.PlayWarning("LichTheme");
                    BossExplosion(lCave[p_iCave].m_v2Origin, "Lich");
                }
                else if (lCave[p_iCave].m_iType == 6)   // spiderqueen boss
                {   // Score
                    resources.AddScore(2500);
                    AddElement_Enemy(lCave[p_iCave].m_v2Origin, -1, "Spiderqueen", 1);
                    AddElement_Warning(p_v2CurrPos, 5, "A Dwarf Has Entered A Spider Queen's Hive!", Color.Red);
                    xSoundSystem.PlayWarning("SpiderTheme");
                    BossExplosion(lCave[p_iCave].m_v2Origin, "Spiderqueen");
                }
                else if(lCave[p_iCave].m_iType == 4)   // enemy minions
                {   // number, type
                    // Between one and four spawn entries, since randomizer.Next(4) returns 0 to 3.
                    int minionNum = randomizer.Next(4) + 1;
                    Vector2 v2SpawnOffset = Vector2.Zero;
                    string sEnemyType = "";
                    // Kind and level are declared outside the loop, but every tier from 1 upward
                    // assigns both, so each entry sets its own.
                    int iEnemyLevel = 1;

                    for (int i = 0; i < minionNum; i++)
                    {
                        // The first entry spawns on the cave origin and later ones are offset from
                        // it. Each entry can itself hold several units through iEnemyLevel.
                        if(i == 1)
                        {
                            v2SpawnOffset = new Vector2(1, 0);
                        }
                        else if(i == 2)
                        {
                            v2SpawnOffset = new Vector2(1, 1);
                        }
                        else if(i == 3)
                        {
                            v2SpawnOffset = new Vector2(1, 1);
                        }

                        // The tier grows with the cave index: one step per 60 indexes, plus a
                        // random part from -2 up to p_iCave / 50 - 2, plus 0 to 4. For p_iCave 120
                        // that is 1 + 2 + (-2 to 0) + (0 to 4), giving tiers 1 to 7. For p_iCave 0
                        // the raw value runs from -1 to 3 and is clamped below to 1.
                        int iTier = 1 + (p_iCave / 60) + (randomizer.Next(p_iCave / 50 + 1) - 2) + randomizer.Next(5);

                        // Zero or negative tiers are raised to 1, so every entry spawns at least a
                        // level 1 Goblin.
                        if (iTier < 1)
                        {
                            iTier = 1;
                        }

                        // Tiers map to enemy kind and level. Tiers 1, 2, 4 and 5 are Goblins of
                        // levels 1 to 4, and every tier of 10 or more gives a Blob.
                        if (iTier == 1)
                        {
                            sEnemyType = "Goblin";
                            iEnemyLevel = 1;
                        }
                        else if (iTier == 2)
                        {
                            sEnemyType = "Goblin";
                            iEnemyLevel = 2;
                        }
                        else if (iTier == 3)
                        {
                            sEnemyType = "Spawn_SmallSpider";
                            iEnemyLevel = 1;
                        }
                        else if (iTier == 4)
                        {
                            sEnemyType = "Goblin";
                            iEnemyLevel = 3;
                        }
                        else if (iTier == 5)
                        {
                            sEnemyType = "Goblin";
                            iEnemyLevel = 4;
                        }
                        else if (iTier == 6)
                        {
                            sEnemyType = "Spawn_LargeSpider";
                            iEnemyLevel = 1;
                        }
                        else if (iTier == 7)
                        {
                            sEnemyType = "Drow";
                            iEnemyLevel = 1;
                        }
                        else if (iTier == 8)
                        {
                            sEnemyType = "Skeleton";
                            iEnemyLevel = 1;
                        }
                        else if (iTier == 9)
                        {
                            sEnemyType = "Zombie";
                            iEnemyLevel = 1;
                        }
                        else if (iTier >= 10)
                        {
                            sEnemyType = "Blob";
                            iEnemyLevel = 1;
                        }

                        // The second argument is 0 here, while the boss spawns above pass -1.
                        AddElement_Enemy(lCave[p_iCave].m_v2Origin + v2SpawnOffset, 0, sEnemyType, iEnemyLevel);

                    }

                    // The warning and the score are given once per minion cave, not once per
                    // spawned entry.
                    AddElement_Warning(p_v2CurrPos, 2, "A Dwarf Has Released Some Enemy Minions!", Color.Orange);

                    // Score
                    resources.AddScore(1000);

                    xSoundSystem.PlayWarning("GreenskinTheme");
            }
            else
                {
                    // Any other type, such as 10, passes its own m_iType as the warning's second
                    // argument and uses the cave's name and color. The sound plays only when
                    // m_sOpenSound is not empty.
                    AddElement_Warning(p_v2CurrPos, lCave[p_iCave].m_iType, "A Dwarf Has Entered " + lCave[p_iCave].m_sName, lCave[p_iCave].m_cWarningColor);
                    if (lCave[p_iCave].m_sOpenSound != "")
                    {
                        xSoundSystem.PlayWarning(lCave[p_iCave].m_sOpenSound);
                    }
                }

        }

        #region check
        /// <summary>
        /// Scans a 30 by 30 window, from 15 tiles before p_v2Position to 14 after it on each axis.
        /// It starts at most one disarm check per distinct overlay, water or lava ID found on tiles
        /// not yet disarmed. The ID lists are local and only stop repeats within one call;
        /// SquareCheck_DisarmCheck keeps its own cross-call lists of disarmed sources.
        /// </summary>
        void SquareCheck_TraceForDisarm(Vector2 p_v2Position)
        {
            List<int> liWaterIDs = new List<int>();
            List<int> liLavaIDs = new List<int>();
            List<int> liOverlayIDs = new List<int>();

            for (int y = 0; y < 30; y++)
            {
                for (int x = 0; x < 30; x++)
                {
                    // The outer loop variable feeds X and the inner one feeds Y; since both run 0
                    // to 29, the same square is covered either way.
                    int iCurX = (int)p_v2Position.X - 15 + y;
                    int iCurY = (int)p_v2Position.Y - 15 + x;
                    bool bLoopCheck = false;

                    // avgär om vi är utanför kanterna på banan
                    if (iCurX < 0)
                    {   // till vänster om banan
                        // Tiles past an edge are clamped onto the edge rather than skipped, so
                        // near a border the same edge tile is visited repeatedly. The ID lists
                        // below keep those repeats from starting more checks.
                        iCurX = 0;
                    }
                    else if (iCurX > playFieldWidth - 1)
                    {   // till höger om banan
                        iCurX = playFieldWidth - 1;
                    }

                    if (iCurY < 0)
                    {   // över banan
                        iCurY = 0;
                    }
                    else if (iCurY > playFieldHeight - 1)
                    {   // under banan
                        iCurY = playFieldHeight - 1;
                    }
                    if (abyGameMapDisarmed[iCurX, iCurY] == 0)
                    {   // bra att kolla ifall caven redan är förstörd (spelaren kan inte förstöra de saker där det står Disarmed = 1 på tile)
                        // Overlay takes priority over water, and water over lava, so a tile
                        // carrying several IDs starts a check only for the first kind found.
                        if (abyGameMapOverlay[iCurX, iCurY] > 0)    // Overlay, dvs inga grottöppningar
                        {
                            for (int i = 0; i < liOverlayIDs.Count; i++)
                            {
                                if (liOverlayIDs[i] == abyGameMapOverlay[iCurX, iCurY])
                                {
                                    bLoopCheck = true;
                                }
                            }

                            if (bLoopCheck == false)
                            {
                                // The ID is recorded whether or not the check succeeds, so an area
                                // that failed is not retried from another tile in the same scan.
                                SquareCheck_DisarmCheck(new Vector2(iCurX, iCurY), "Overlay");

                                liOverlayIDs.Add((int)abyGameMapOverlay[iCurX, iCurY]);
                            }
                        }
                        else if (abyGameMapWater[iCurX, iCurY] > 0)
                        {
                            for (int i = 0; i < liWaterIDs.Count; i++)
                            {
                                if (liWaterIDs[i] == abyGameMapWater[iCurX, iCurY])
                                {
                                    bLoopCheck = true;
                                }
                            }

                            if (bLoopCheck == false)
                            {
                                SquareCheck_DisarmCheck(new Vector2(iCurX, iCurY), "Water");

                                liWaterIDs.Add((int)abyGameMapWater[iCurX, iCurY]);
                            }
                        }
                        else if (abyGameMapLava[iCurX, iCurY] > 0)
                        {
                            for (int i = 0; i < liLavaIDs.Count; i++)
                            {
                                if (liLavaIDs[i] == abyGameMapLava[iCurX, iCurY])
                                {
                                    bLoopCheck = true;
                                }
                            }

                            if (bLoopCheck == false)
                            {
                                SquareCheck_DisarmCheck(new Vector2(iCurX, iCurY), "Lava");

                                liLavaIDs.Add((int)abyGameMapLava[iCurX, iCurY]);
                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Decides whether the region containing p_v2Origin is fully enclosed; if so, it disarms
        /// the region and returns true. p_sType picks which map supplies the source ID: Water and
        /// Lava read their own map, while Overlay leaves the ID at 0 and keeps no list of disarmed
        /// sources. A water or lava source already in its disarmed list returns false at once,
        /// without any fill.
        /// </summary>
        bool SquareCheck_DisarmCheck(Vector2 p_v2Origin, string p_sType)
        {
            int iLookingForSource = 0;
            if (p_sType == "Water")
            {
                iLookingForSource = abyGameMapWater[(int)p_v2Origin.X, (int)p_v2Origin.Y];

                for (int i = 0; i < lDisarmedWaterSource.Count; i++)
                {
                    if (lDisarmedWaterSource[i] == iLookingForSource)
                    {
                        return false;
                    }
                }
            }
            else if (p_sType == "Lava")
            {
                iLookingForSource = abyGameMapLava[(int)p_v2Origin.X, (int)p_v2Origin.Y];

                for (int i = 0; i < lDisarmedLavaSource.Count; i++)
                {
                    if (lDisarmedLavaSource[i] == iLookingForSource)
                    {
                        return false;
                    }
                }
            }

            // Fill limits: iMaxLength is the step budget each front carries, reduced by one per
            // step, and a front reaching 1 aborts the search. iMaxShapeSize caps the net count of
            // tiles added.
            bool bClear = true;
            int iMaxLength = 2500;
            int iCounter = 0;
            int iMaxShapeSize = 300;
            Vector2 v2CurrentPosition = p_v2Origin;

            // lVisitedOnce holds open tiles (map value below 2) waiting to be expanded, and
            // lNotVisitedAnymore holds border tiles of map value 2. lVisitedOnceAlreadyChecked
            // collects every expanded front and becomes the disarmed area. lDisarmedLand collects
            // neighbouring holes, and lDwarfOnSeal collects holes with a dwarf on them.
            List<GenericFront> lNotVisitedAnymore = new List<GenericFront>();
            List<GenericFront> lVisitedOnce = new List<GenericFront>();
            List<GenericFront> lVisitedOnceAlreadyChecked = new List<GenericFront>();
            List<Vector2> lDisarmedLand = new List<Vector2>();
            List<Vector2> lDwarfOnSeal = new List<Vector2>();

            // The origin is seeded into the border list, so the first outer pass expands it
            // through the second phase below.
            lNotVisitedAnymore.Add(new GenericFront(v2CurrentPosition, v2CurrentPosition, iMaxLength));

            // Each outer pass drains lVisitedOnce completely, then expands one border tile. This
            // repeats until both lists are empty or a limit breaks out.
            while (lVisitedOnce.Count > 0 || lNotVisitedAnymore.Count > 0)
            {
                while (lVisitedOnce.Count > 0)
                {
                v2CurrentPosition = lVisitedOnce[0].m_v2Position;

                // Neighbours are checked in the order up, right, down, left.
                for (int i = 0; i < 4; i++)
                {
                    Vector2 v2Check = new Vector2();
                    if (i == 0)
                    {
                        v2Check = v2CurrentPosition + new Vector2(0, -1);
                    }
                    else if (i == 1)
                    {
                        v2Check = v2CurrentPosition + new Vector2(1, 0);
                    }
                    else if (i == 2)
                    {
                        v2Check = v2CurrentPosition + new Vector2(0, 1);
                    }
                    else if (i == 3)
                    {
                        v2Check = v2CurrentPosition + new Vector2(-1, 0);
                    }

                    // A hole neighbour is not entered; it is noted as land to seal instead. Map
                    // value 3 also blocks the fill, and disarmed holes become value 3 at the end,
                    // so an area already bounded by such tiles is not crossed.
                    if (Hole_ExistAt(v2Check) == false)
                    {
                        if (abyGameMap[(int)v2Check.X, (int)v2Check.Y] != 3)
                        {
                            // A tile is queued only if it is in none of the lists yet, which keeps
                            // it from being expanded twice.
                            int iNotVisitedAnymore = FindPath_CheckNode(lVisitedOnceAlreadyChecked, v2Check);

                            if (iNotVisitedAnymore <= -1)
                            {
                                iNotVisitedAnymore = FindPath_CheckNode(lVisitedOnce, v2Check);

                                if (iNotVisitedAnymore == -1)
                                {

                                    iNotVisitedAnymore = FindPath_CheckNode(lNotVisitedAnymore, v2Check);

                                    if (iNotVisitedAnymore <= -1)
                                    {
                                        // Open tiles raise iCounter and border tiles (value 2)
                                        // lower it, so the cap applies to the difference. For
                                        // example, 310 open tiles against 5 border tiles gives 305
                                        // and fails, while 310 against 20 gives 290 and continues.
                                        if (abyGameMap[(int)v2Check.X, (int)v2Check.Y] < 2)
                                        {
                                            lVisitedOnce.Add(new GenericFront(lVisitedOnce[0].m_v2Origin, v2Check, lVisitedOnce[0].m_iLength - 1));

                                            iCounter++;
                                        }
                                        else
                                        {
                                            if (lVisitedOnce[0].m_iLength > 0)
                                            {
                                                lNotVisitedAnymore.Add(new GenericFront(lVisitedOnce[0].m_v2Origin, v2Check,
                                                    lVisitedOnce[0].m_iLength - 1));

                                                iCounter--;
                                            }
                                        }
                                    }
                                }
                            }


                        }
                    }
                    else
                    {   // den grönska som kan stoppa vatten och lava.
                        lDisarmedLand.Add(v2Check);
                    }
                }

                lVisitedOnceAlreadyChecked.Add(lVisitedOnce[0]);

                if (iCounter > iMaxShapeSize)
                {
                    bClear = false;
                    break;
                }

                // A front whose budget has dropped to 1 means the fill has run too far from the
                // origin, so the search counts as failed and sDebug1 is set.
                if (lVisitedOnce[0].m_iLength <= 1)
                {
                    sDebug1 = "Buggad ultrasökning!";

                    bClear = false;
                    break;
                }

                lVisitedOnce.RemoveAt(0);
                }

                // A break inside the inner loop only leaves that loop, so the failure is passed on
                // here to stop the outer loop too.
                if (bClear == false)
                {
                    break;
                }

                // Second phase: the first border tile is expanded with the same neighbour rules,
                // and a hole next to it is also checked for a dwarf.
                if (lNotVisitedAnymore.Count > 0)
                {
                    v2CurrentPosition = lNotVisitedAnymore[0].m_v2Position;
                    for (int i = 0; i < 4; i++)
                    {
                        Vector2 v2Check = new Vector2();
                        if (i == 0)
                        {
                            v2Check = v2CurrentPosition + new Vector2(0, -1);
                        }
                        else if (i == 1)
                        {
                            v2Check = v2CurrentPosition + new Vector2(1, 0);
                        }
                        else if (i == 2)
                        {
                            v2Check = v2CurrentPosition + new Vector2(0, 1);
                        }
                        else if (i == 3)
                        {
                            v2Check = v2CurrentPosition + new Vector2(-1, 0);
                        }

                        if (Hole_ExistAt(v2Check) == false)
                        {
                            if (abyGameMap[(int)v2Check.X, (int)v2Check.Y] != 3)
                            {
                                int iNotVisitedAnymore = FindPath_CheckNode(lVisitedOnceAlreadyChecked, v2Check);

                                if (iNotVisitedAnymore <= -1)
                                {
                                    iNotVisitedAnymore = FindPath_CheckNode(lNotVisitedAnymore, v2Check);

                                    if (iNotVisitedAnymore <= -1)
                                    {
                                        if (abyGameMap[(int)v2Check.X, (int)v2Check.Y] < 2)
                                        {
                                            lVisitedOnce.Add(new GenericFront(lNotVisitedAnymore[0].m_v2Origin, v2Check, lNotVisitedAnymore[0].m_iLength - 1));

                                            iCounter++;
                                        }
                                        else
                                        {
                                            if (lNotVisitedAnymore[0].m_iLength > 0)
                                            {
                                                lNotVisitedAnymore.Add(new GenericFront(lNotVisitedAnymore[0].m_v2Origin, v2Check, lNotVisitedAnymore[0].m_iLength - 1));

                                                iCounter--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this phase a dwarf standing on a sealing hole next to the area is
                            // noted here and killed before the hole is sealed.
                            if (Dwarf_GetIndex(v2Check) >= 0)
                            {
                                lDwarfOnSeal.Add(v2Check);
                            }

                            lDisarmedLand.Add(v2Check);
                        }
                    }

                    // Border tiles also end up in the checked list, so they are marked disarmed
                    // along with the open tiles.
                    lVisitedOnceAlreadyChecked.Add(lNotVisitedAnymore[0]);

                    // The same two limits apply here, and the break leaves the outer loop directly
                    // because this phase runs in it.
                    if (iCounter > iMaxShapeSize)
                    {
                        bClear = false;
                        break;
                    }

                    if (lNotVisitedAnymore[0].m_iLength <= 1)
                    {
                        bClear = false;
                        break;
                    }

                    lNotVisitedAnymore.RemoveAt(0);
                }
            }

            // On success the source ID is recorded first, so later scans return early for this
            // water or lava source.
            if (bClear)
            {
                if (p_sType == "Water")
                {
                    lDisarmedWaterSource.Add(iLookingForSource);
                }
                else
                {
                    if (p_sType == "Lava")
                    {
                        lDisarmedLavaSource.Add(iLookingForSource);
                    }
                }

                // Every expanded tile flashes and gets disarmed value 1, so
                // SquareCheck_TraceForDisarm skips it from then on. For lava, a lava front on the
                // tile is replaced by a cold lava static effect facing the same direction before
                // being removed, and any lava mark there is cleared.
                for (int i = 0; i < lVisitedOnceAlreadyChecked.Count; i++)
                {
                    AddDynamicEffect(lVisitedOnceAlreadyChecked[i].m_v2Position, 0, "DisarmFlash");

                    abyGameMapDisarmed[(int)lVisitedOnceAlreadyChecked[i].m_v2Position.X, (int)lVisitedOnceAlreadyChecked[i].m_v2Position.Y] = 1;

                    if (p_sType == "Lava")
                    {
                        int iLava = LavaFront_GetIndex(lVisitedOnceAlreadyChecked[i].m_v2Position);
                        if (iLava > -1)
                        {
                            AddStaticEffect(lVisitedOnceAlreadyChecked[i].m_v2Position, lLavaFront[iLava].m_iDirection, "ColdLava");

                            RemoveElement_Lava(iLava);
                        }

                        RemoveElement_LavaMark(lVisitedOnceAlreadyChecked[i].m_v2Position);
                    }
                }

                // Water and lava sources with an ID up to ciWaterCavesFromStart count as full
                // disarms: counter, quest, USoGood and city experience. Higher IDs only give a
                // quarter of ciScorePerCaveDisarmed as score. Both kinds add to this game's
                // disarmed count.
                if(p_sType != "Overlay")
                {   // är vi i början på spelet?
                    if(iLookingForSource <= ciWaterCavesFromStart)
                    {
                        resources.m_iScoreCavesDisarmed++;
                        Quest_CheckForUpdate_Disarm(p_sType, lVisitedOnceAlreadyChecked.Count);

                        USoGood_Add(USoGoodMaster.UGood.SealedCave);
                        City_AddExp();
                    }
                    else
                    {
                        resources.AddScore(ciScorePerCaveDisarmed / 4);
                    }

                    xCurrentGamePointlessData.iCavesDisarmed++;
                }
                else
                {
                    // Sealing an overlay area lowers the disarmed counter and takes
                    // ciScorePerCaveDisarmed off the score. The score is clamped at zero: a score
                    // smaller than that amount becomes 0 instead of going negative.
                    resources.m_iScoreCavesDisarmed--;

                    if((resources.GetScore() - ciScorePerCaveDisarmed) < 0)
                    {
                        resources.SetScore(0);
                    }
                    else
                    {
                        resources.AddScore(-ciScorePerCaveDisarmed);
                    }

                    Quest_CheckForUpdate_Disarm(p_sType, lVisitedOnceAlreadyChecked.Count);
                }





                // Each noted position is looked up again, and a dwarf is killed only if one is
                // still found there.
                for (int i = 0; i < lDwarfOnSeal.Count; i++)
                {
                    int iDwarfIndex = Dwarf_GetIndex(lDwarfOnSeal[i]);
                    if (iDwarfIndex >= 0)
                    {
                        KillDwarf(iDwarfIndex);
                    }
                }

                // Each collected hole becomes map value 3. Static effects on that tile are removed
                // first, with j stepped back after RemoveAt so the next effect is not skipped.
                // Then the hole and any growing grass are removed.
                for (int i = 0; i < lDisarmedLand.Count; i++)
                {
                    for (int j = 0; j < lStaticEffects.Count; j++)
                    {
                        if (lStaticEffects[j].m_v2Position == lDisarmedLand[i])
                        {
                            lStaticEffects.RemoveAt(j--);
                        }
                    }

                    abyGameMap[(int)lDisarmedLand[i].X, (int)lDisarmedLand[i].Y] = 3;
                    RemoveElement_Hole(lDisarmedLand[i]);
                    RemoveElement_GrowingGrass(lDisarmedLand[i]);
                }

                return true;
            }
            else
            {
                // On failure no map, list or score is changed; only sDebug1 may have been set by
                // the search.
                return false;
            }
        }

        /// <summary>
        /// Flood-fills over map value 1 from p_v2Origin, skipping holes, to find a small closed
        /// patch. Each front carries a budget starting at 20 that shrinks by one per step, and the
        /// fill fails once more than 20 tiles are expanded. Success returns the expanded fronts;
        /// failure returns a single front at Vector2.Zero with length -1, which a caller can tell
        /// apart from any real front.
        /// </summary>
        List<GenericFront> SquareCheck_IsGroundClosed(Vector2 p_v2Origin)      // körs när spelaren stänger igen en grotta
        {
            bool bClear = true;
            int iMaxLength = 20;
            int iMaxShapeSize = 20;
            Vector2 v2CurrentPosition = p_v2Origin;

            List<GenericFront> lVisitedOnce = new List<GenericFront>();
            List<GenericFront> lVisitedOnceAlreadyChecked = new List<GenericFront>();
            

            // The origin is expanded even if its own map value is not 1.
            lVisitedOnce.Add(new GenericFront(v2CurrentPosition, v2CurrentPosition, iMaxLength));

            while (lVisitedOnce.Count > 0)
            {
                v2CurrentPosition = lVisitedOnce[0].m_v2Position;

                for(int i = 0; i < 4; i++)
                {
                    Vector2 v2Check = new Vector2();
                    if(i == 0)
                    {
                        v2Check = v2CurrentPosition + new Vector2(0, -1);
                    }
                    else if(i == 1)
                    {
                        v2Check = v2CurrentPosition + new Vector2(1, 0);
                    }
                    else if (i == 2)
                    {
                        v2Check = v2CurrentPosition + new Vector2(0, 1);
                    }
                    else if (i == 3)
                    {
                        v2Check = v2CurrentPosition + new Vector2(-1, 0);
                    }

                    if (Hole_ExistAt(v2Check) == false)
                    {
                        if (abyGameMap[(int)v2Check.X, (int)v2Check.Y] == 1)
                        {
                            int iNotVisitedAnymore = FindPath_CheckNode(lVisitedOnceAlreadyChecked, v2Check);

                            if (iNotVisitedAnymore <= -1)
                            {
                                iNotVisitedAnymore = FindPath_CheckNode(lVisitedOnce, v2Check);

                                if (iNotVisitedAnymore <= -1)
                                {
                                    // A neighbour is queued only while the current front still has
                                    // budget left, so no tile lies more than 20 steps from the
                                    // origin.
                                    if (lVisitedOnce[0].m_iLength > 0)
                                    {
                                        lVisitedOnce.Add(new GenericFront(lVisitedOnce[0].m_v2Origin, v2Check, lVisitedOnce[0].m_iLength - 1));
                                    }
                                }
                            }
                        }
                    }
                }

                lVisitedOnceAlreadyChecked.Add(lVisitedOnce[0]);
                // Each expanded tile flashes straight away, so on failure the flashes for up to 21
                // tiles have already been shown.
                AddDynamicEffect(lVisitedOnce[0].m_v2Position, 0, "Flash");

                // More than 20 expanded tiles means the patch is too large to count as closed; for
                // example, a 5 by 5 patch of value 1 fails on its 21st tile.
                if(lVisitedOnceAlreadyChecked.Count > iMaxShapeSize)
                {
                    bClear = false;
                    break;
                }

                lVisitedOnce.RemoveAt(0);
            }

            if(bClear == true)
            {
                return lVisitedOnceAlreadyChecked;
            }
            else
            {
                List<GenericFront> lReturn = new List<GenericFront>();

                lReturn.Add(new GenericFront(Vector2.Zero, Vector2.Zero, -1));

                return lReturn;
            }
        }

        /// <summary>
        /// Bounds are inclusive: with a playfield width of 100, X from 0 to 99 is inside, and X of
        /// 100 or -1 is outside. Y is checked against the height the same way.
        /// </summary>
        bool SquareCheck_IsInsidePlayfield(Vector2 p_v2Position)
        {
            if (p_v2Position.X < 0 || p_v2Position.X > (playFieldWidth - 1) ||
                p_v2Position.Y < 0 || p_v2Position.Y > (playFieldHeight - 1))
            {
                return false;
            }
            return true;
        }
        #endregion check

        /// <summary>
        /// Works out what the cursor points at and stores it in xPlayerInteraction. Checks run
        /// city, then outposts, then bosses, and each match overwrites the mark and snaps the
        /// position to that object's anchor. So where they overlap, a boss wins over an outpost and
        /// an outpost over the city. With no match, the mark stays Other and the raw position is
        /// kept.
        /// </summary>
        void Input_CursorStatus()
        {
            #region Cursor Status Set
            // Denna funktion kollar vilka element som existerar på den position som spelaren vill mejsla ut/kalka på
            xPlayerInteraction.m_sCursorMark = "Other";

            // m_v2PreviousCursorPosition receives the stored value, which may be a snapped anchor
            // from the last call rather than the raw cursor.
            xPlayerInteraction.m_v2PreviousCursorPosition = xPlayerInteraction.m_v2CursorPosition;
            xPlayerInteraction.m_v2CursorPosition = this.v2_cursorPosition;

            // City
            for (int i = 0; i < 3; i++)
            {
                // The city covers 3 by 3 tiles, with its m_v2Position as the top-left corner.
                for (int j = 0; j < 3; j++)
                {
                    if (
                         v2_cursorPosition
                         ==
                         new Vector2(xCity.m_v2Position.X + i, xCity.m_v2Position.Y + j)
                     )
                    {   // this.v2_cursorPosition existerar i City.m_v2Position[i,j]
                        xPlayerInteraction.m_v2CursorPosition = xCity.m_v2Position;
                        xPlayerInteraction.m_sCursorMark = "City";
                    }
                }
            }
            // Outpost
            for (int i = 0; i < lOutposts.Count; i++)
            {
                // Outposts use the same 3 by 3 footprint, and where outposts overlap, the later
                // one in lOutposts wins.
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        if (
                             v2_cursorPosition
                             ==
                             new Vector2(lOutposts[i].m_v2Position.X + j, lOutposts[i].m_v2Position.Y + k)
                         )
                        {   // this.v2_cursorPosition existerar i Outpost.m_v2Position[j,k]
                            xPlayerInteraction.m_v2CursorPosition = lOutposts[i].m_v2Position;
                            xPlayerInteraction.m_sCursorMark = "Outpost";
                        }
                    }

                }
            }

            // Boss
            for (int i = 0; i < lEnemy.Count; i++)
            {
                if (lEnemy[i].m_sEnemyCategory == "Boss")
                {
                    // Bosses cover 2 by 2 tiles: j % 2 gives the X offset and j / 2 the Y offset,
                    // so j from 0 to 3 yields (0,0), (1,0), (0,1) and (1,1).
                    for (int j = 0; j < 4; j++)
                    {
                        Vector2 v2Pos = new Vector2(lEnemy[i].m_v2Position.X + j % 2, lEnemy[i].m_v2Position.Y + j / 2);

                        if (v2Pos == v2_cursorPosition)
                        {   // om this.v2_cursorPosition == EnemyPosition. kollar i alla enemies som är bossar
                            xPlayerInteraction.m_v2CursorPosition = lEnemy[i].m_v2Position;
                            xPlayerInteraction.m_sCursorMark = "Boss";
                        }
                    }
                }
            }

            #endregion Cursor Status Set
        }

        #endregion main functions
    }
}
