using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.IO.Compression;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
#if false // repeats of the fields in Game1.FieldsAndBossUpdates.cs and Game1.Initialize.cs
        // SPRITE BATCH
        SpriteBatch spriteBatch;

        private TextureHandler xTextureHandler;
		

		private int playFieldWidth, playFieldHeight;
        private byte[,] abyGameMap;
        private short[,] abyGameMapOverlay;
        private byte[,] abyGameMapNoEntry;

        private int screenWidth, screenHeight;

        private OptionsMenu Menu_Options;
        private Options xOptions;
        private Options xBackupOptions;

        private Difficulty xDifficulty;

        private TowerDefenseControls xTowerDefense;

		// GAME_STATES
		private int iMainMenu, iMenuFade, iMenuFadeOut;
		private string sDebug1;

        private City xCity;
        private PlayerInteraction xPlayerInteraction;

        private List<Dwarf> lDwarf;
        private List<Enemy> lEnemy;
        private List<Arrow> lArrow;
#endif

        /// <summary>
        /// Copies the saved settings back over the current ones; left-handed mouse goes the other
        /// way, from the current options to the menu.
        /// </summary>
        public void Options_Restore()
        {
            // Settings
            Menu_Options.bLeftHandedMouse = xOptions.m_bLeftHanded;
            xOptions.m_fLeftStickSpeed = xBackupOptions.m_fLeftStickSpeed;
            xOptions.m_fRightStickSpeed = xBackupOptions.m_fRightStickSpeed;
            xOptions.m_fPadSpeed = xBackupOptions.m_fPadSpeed;
            xOptions.m_sDifficulty = xBackupOptions.m_sDifficulty;
            xOptions.m_fGameSpeed = xBackupOptions.m_fGameSpeed;
            xOptions.m_fWarningDisplayScale = xBackupOptions.m_fWarningDisplayScale;
            xOptions.m_fWarningDisplayTime = xBackupOptions.m_fWarningDisplayTime;
            xOptions.m_v2WarningDisplayPosition = xBackupOptions.m_v2WarningDisplayPosition;
            xOptions.m_bArrowDragHelpersOrigin = xBackupOptions.m_bArrowDragHelpersOrigin;
            xOptions.m_bArrowDragHelpersEnd = xBackupOptions.m_bArrowDragHelpersEnd;
            xOptions.m_bShowTooltips = xBackupOptions.m_bShowTooltips;
            xOptions.m_bEpicHUD = xBackupOptions.m_bEpicHUD;
            xOptions.m_iTooltipDelay = xBackupOptions.m_iTooltipDelay;
            
            // Sound & Music
            xOptions.m_fMasterVolume = xBackupOptions.m_fMasterVolume;
            xOptions.m_fVoiceVolume = xBackupOptions.m_fVoiceVolume;
            xOptions.m_fMusicVolume = xBackupOptions.m_fMusicVolume;
            xOptions.m_fFxVolume = xBackupOptions.m_fFxVolume;
            xOptions.m_bPlayWarningTunes = xBackupOptions.m_bPlayWarningTunes;
            
            // Video
            xOptions.m_fDecorations = xBackupOptions.m_fDecorations;
            xOptions.m_fGUIScale = xBackupOptions.m_fGUIScale;
            xOptions.m_fZoomOutMax = xBackupOptions.m_fZoomOutMax;

            // ETC
            xOptions.m_bShowTips = xBackupOptions.m_bShowTips;
            xOptions.m_bColorblind = xBackupOptions.m_bColorblind;
            xOptions.m_bUseCarnivalTiles = xBackupOptions.m_bUseCarnivalTiles;
        }
        /// <summary>
        /// Only upper limits are enforced; values below the valid range pass through.
        /// </summary>
        public void Options_CheckAgainstMaxValues()
        {
            // Max values: Bug that would occur if changing resolution to smaller, value can be too high
            // VOLUME
            // FXVol
            if (xOptions.m_fFxVolume > 1.0f)
            {
                xOptions.m_fFxVolume = 1.0f;
            }

            // Master Volume
            if (xOptions.m_fMasterVolume > 1.0f)
            {
                xOptions.m_fMasterVolume = 1.0f;
            }

            // MusicVolume
            if (xOptions.m_fMusicVolume > 1.0f)
            {
                xOptions.m_fMusicVolume = 1.0f;
            }

            // VoiceVolume
            if (xOptions.m_fVoiceVolume > 1.0f)
            {
                xOptions.m_fVoiceVolume = 1.0f;
            }

            // WarningDisplayScale
            if (xOptions.m_fWarningDisplayScale > 2.0f)
            {
                xOptions.m_fWarningDisplayScale = 2.0f;
            }

            // WarningDisplayTime
            if (xOptions.m_fWarningDisplayTime > 3600.0f)
            {
                xOptions.m_fWarningDisplayTime = 3600.0f;
            }
            
            // GUIScale
            if (xOptions.m_fGUIScale > 1.0f)
            {
                xOptions.m_fGUIScale = 1.0f;
            }
            
            // HudSize
            if (xOptions.m_fHudSize > 1.0f)
            {
                xOptions.m_fHudSize = 1.0f;
            }
        }

        public bool SquareCheck_AtLeastOneAdjecentSquareOpen(int x, int y)
        {
            // First, check if 1 square is EMPTY.
            if (abyGameMap[x, y - 1] != (int)MapSquareType.SOLID && abyGameMap[x, y - 1] != (int)MapSquareType.BOSS &&
                (!xDifficulty.m_bDarkMode || abyGameMapOverlay[x, y - 1] <= 0))
            {
                return true;
            }  
            else if (abyGameMap[x, y + 1] != (int)MapSquareType.SOLID && abyGameMap[x, y + 1] != (int)MapSquareType.BOSS &&
                (!xDifficulty.m_bDarkMode || abyGameMapOverlay[x, y + 1] <= 0))
            {
                return true;
            }
            else if (abyGameMap[x + 1, y] != (int)MapSquareType.SOLID && abyGameMap[x + 1, y] != (int)MapSquareType.BOSS &&
                (!xDifficulty.m_bDarkMode || abyGameMapOverlay[x + 1, y] <= 0))
            {
                return true;
            }
            else if (abyGameMap[x - 1, y] != (int)MapSquareType.SOLID && abyGameMap[x - 1, y] != (int)MapSquareType.BOSS &&
                (!xDifficulty.m_bDarkMode || abyGameMapOverlay[x - 1, y] <= 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Default search budget of 10000 expanded squares.
        /// </summary>
        private List<int> FindPath(Vector2 Origin, Vector2 Goal, string p_sEntity)
        {
            return FindPath(Origin, Goal, p_sEntity, 10000);
        }
        private List<int> FindPath(Vector2 Origin, Vector2 Goal, string p_sEntity, int p_iMaxLength)
        {
            bool bGoalFound = false;
            Vector2 v2CurrPos = Origin;

            int iDoOnlyXTimes = 0;
            List<AStarSquare> lPotentialSquare = new List<AStarSquare>();
            List<AStarSquare> lCheckedSquare = new List<AStarSquare>();

            List<int> liReturnedPath = new List<int>();


            lPotentialSquare.Add(new AStarSquare(v2CurrPos));

            while (!bGoalFound)
            {
                int iChosenLowestSquare = FindPath_FindLowestIndex(lPotentialSquare);

                if (iChosenLowestSquare > -1)
                {
                    v2CurrPos = lPotentialSquare[iChosenLowestSquare].m_v2Position;

                    for (int i = 0; i < 4; i++)
                    {
                        // Check if the current square is a border square that will crash the 5x5 size checks (plus infinite loop)
                        if (TordavoMath.IsCloseToBorder(v2CurrPos, playFieldWidth, playFieldHeight, 3))
                        {
                            break;
                        }

                        Vector2 v2NewCheckedPosition;
                        if (i == (int)Direction.UP)
                        {
                            v2NewCheckedPosition = v2CurrPos + new Vector2(0, -1);
                        }
                        else if (i == (int)Direction.RIGHT)
                        {
                            v2NewCheckedPosition = v2CurrPos + new Vector2(1, 0);
                        }
                        else if (i == (int)Direction.DOWN)
                        {
                            v2NewCheckedPosition = v2CurrPos + new Vector2(0, 1);
                        }
                        else
                        {
                            v2NewCheckedPosition = v2CurrPos + new Vector2(-1, 0);
                        }

                        int iSquareInListIndex = FindPath_CheckNode(lCheckedSquare, v2NewCheckedPosition);

                        // A neighbour already expanded is never revisited, and no-entry, boss and
                        // city squares are never entered; the city is reached by aiming at the
                        // square one step inside it, as the digger callers do with the +1,+1
                        // offset.
                        if (iSquareInListIndex <= -1 && abyGameMapNoEntry[(int)v2NewCheckedPosition.X, (int)v2NewCheckedPosition.Y] <= 0
                            && abyGameMap[(int)v2NewCheckedPosition.X, (int)v2NewCheckedPosition.Y] != (int)MapSquareType.BOSS &&
                            abyGameMap[(int)v2NewCheckedPosition.X, (int)v2NewCheckedPosition.Y] != (int)MapSquareType.CITY)
                        {
                            // Check if its a wall, its not a wall i seriously hope?!
                            if (p_sEntity != "Dwarf To Boss" && p_sEntity != "TD_DIGGER" && abyGameMap[(int)v2NewCheckedPosition.X, (int)v2NewCheckedPosition.Y] == (int)MapSquareType.SOLID)
                            {
                                continue;
                            }
                            // Check if there's a special TD_DIGGERKUK arrow, sometimes the enemies wander out from the main maze and then die.
                            else if (p_sEntity == "TD_DIGGERKUK" && Arrow_GetIndexOfExtension(v2NewCheckedPosition) >= 0)
                            {
                                continue;
                            }
                            // Check if there's a Dwarf in the square, since most units don't want to walk through enemies.
                            else if ((p_sEntity == "Dwarf To Boss" || p_sEntity == "WDwarf To Minion") && Dwarf_GetIndex(v2NewCheckedPosition) >= 0)
                            {
                                continue;
                            }
                            // Check if there's an Minion in that square.
                            else if (p_sEntity == "MinionToBase" && Enemy_GetIndex(v2NewCheckedPosition) >= 0)
                            {
                                continue;
                            }
                            // Check if theres a hole in that square: Well, i don't want to go there.
                            else if (Hole_ExistAt(v2NewCheckedPosition))
                            {
                                continue;
                            }
                            else if (p_sEntity != "Some Stonewall-digging enemy" && StoneWall_GetIndex(v2NewCheckedPosition) >= 0)
                            {
                                continue;
                            }
                            // Else Add, did not pass Check
                            else
                            {
                                iSquareInListIndex = FindPath_CheckNode(lPotentialSquare, v2NewCheckedPosition);

                                if (iSquareInListIndex > -1)
                                {
                                    int iAddedCost = 10;
                                    // The re-cost check tests the square being updated, not the
                                    // current one, so reaching a known solid square costs 50 per
                                    // step while a new solid square costs 20; the digger pays 10
                                    // either way.
                                    if (abyGameMap[(int)lPotentialSquare[iSquareInListIndex].m_v2Position.X, (int)lPotentialSquare[iSquareInListIndex].m_v2Position.Y] == (int)MapSquareType.SOLID
                                    && p_sEntity != "TD_DIGGER")
                                    {
                                        iAddedCost = 50;
                                    }
                                    // Only the path cost is lowered here; the estimate stays as
                                    // first computed, so the ordering by cost plus estimate still
                                    // holds.
                                    if (lPotentialSquare[iSquareInListIndex].m_iPathCost > lPotentialSquare[iChosenLowestSquare].m_iPathCost + iAddedCost)
                                    {
                                        lPotentialSquare[iSquareInListIndex].m_iPathCost = lPotentialSquare[iChosenLowestSquare].m_iPathCost + iAddedCost;
                                        lPotentialSquare[iSquareInListIndex].m_iDirection = i;
                                    }
                                }
                                else
                                {
                                    lPotentialSquare.Add(new AStarSquare(v2NewCheckedPosition));
                                    int iEstimate = 0;

                                    int iPossibleEstimate = (int)(v2NewCheckedPosition.X - Goal.X);
                                    if (iPossibleEstimate < 0)
                                    {
                                        iPossibleEstimate = iPossibleEstimate * (-1);
                                    }
                                    iEstimate += iPossibleEstimate;
                                    iPossibleEstimate = (int)(v2NewCheckedPosition.Y - Goal.Y);
                                    // Direction codes are 0 up, 1 right, 2 down, 3 left; the walk
                                    // back reverses each stored step, e.g. direction 1 (moved
                                    // right) means the parent is at X-1, so changing this order
                                    // breaks path reconstruction.
                                    if (iPossibleEstimate < 0)
                                    {
                                        iPossibleEstimate = iPossibleEstimate * (-1);
                                    }
                                    iEstimate += iPossibleEstimate;

                                    if (abyGameMap[(int)v2NewCheckedPosition.X, (int)v2NewCheckedPosition.Y] == (int)MapSquareType.SOLID)
                                    {
                                        lPotentialSquare[lPotentialSquare.Count - 1].m_iPathCost = lPotentialSquare[iChosenLowestSquare].m_iPathCost + 20;
                                    }
                                    else
                                    {
                                        lPotentialSquare[lPotentialSquare.Count - 1].m_iPathCost = lPotentialSquare[iChosenLowestSquare].m_iPathCost + 10;
                                    }
                                    // The estimate is the Manhattan distance times 10, matching
                                    // the 10 per open step; e.g. a square at (5,7) with goal (8,3)
                                    // gets 3+4=7, estimate 70.
                                    lPotentialSquare[lPotentialSquare.Count - 1].m_iEstimate = iEstimate * 10;

                                    lPotentialSquare[lPotentialSquare.Count - 1].m_iDirection = i;
                                }
                            }
                        }
                    }
                    lCheckedSquare.Add(lPotentialSquare[iChosenLowestSquare]);


                    if (lPotentialSquare[iChosenLowestSquare].m_v2Position == Goal)
                    {
                        bGoalFound = true;
                        break;
                    }

                } // if FindPath_FindLowestIndex != -1
                else
                {
                    break;
                }
                iDoOnlyXTimes++;
                // p_iMaxLength counts expanded squares, not path steps; when it is exceeded the
                // search fails even if a route exists.
                if (iDoOnlyXTimes > p_iMaxLength)
                {
                    break;
                }
                // The expanded square is removed only after the goal and iteration checks, so
                // breaking out early leaves it in the open list; this is harmless because the list
                // is discarded.
                lPotentialSquare.RemoveAt(iChosenLowestSquare);
            }
            // We have Goal Founds
            if (!bGoalFound)
            {
                // Fail
                liReturnedPath.Clear();
                // The result is always non-empty: -1 alone means no path, and a goal equal to the
                // origin also returns -1 because no steps are collected.
                liReturnedPath.Add(-1);
            }
            else
            {
                int iPathNode = FindPath_CheckNode(lCheckedSquare, Goal);

                // Only squares in the checked list are followed, so every parent of the goal must
                // have been moved to lCheckedSquare before this walk; a direction that points at
                // an unchecked square makes the lookup return -1 and the index throws.
                while (lCheckedSquare[iPathNode].m_v2Position != Origin)
                {
                    liReturnedPath.Add(lCheckedSquare[iPathNode].m_iDirection);

                    Vector2 v2DirFixer = lCheckedSquare[iPathNode].m_v2Position;

                    if (lCheckedSquare[iPathNode].m_iDirection == 0)
                    {
                        v2DirFixer.Y++;
                    }
                    else if (lCheckedSquare[iPathNode].m_iDirection == 1)
                    {
                        v2DirFixer.X--;
                    }
                    else if (lCheckedSquare[iPathNode].m_iDirection == 2)
                    {
                        v2DirFixer.Y--;
                    }
                    else if (lCheckedSquare[iPathNode].m_iDirection == 3)
                    {
                        v2DirFixer.X++;
                    }
                    iPathNode = FindPath_CheckNode(lCheckedSquare, v2DirFixer);
                }
                liReturnedPath.Reverse();
            }

            if (liReturnedPath.Count == 0)
            {
                liReturnedPath.Add(-1);
            }
            return liReturnedPath;
        }

        /// <summary>
        /// Linear scan of the open list, so each expansion costs time proportional to the list
        /// size.
        /// </summary>
        private int FindPath_FindLowestIndex(List<AStarSquare> List)
        {
            // Returns -1 only for an empty list; the sentinel 100000000 assumes cost plus estimate
            // stays below it, and ties keep the earliest square.
            int iLowest = -1, iLowest2 = 100000000;

            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].m_iPathCost + List[i].m_iEstimate < iLowest2)
                {
                    iLowest = i;                    
                    iLowest2 = List[i].m_iPathCost + List[i].m_iEstimate;
                }
            }
            return iLowest;
        }

        /// <summary>
        /// Linear search by exact position; -1 when absent.
        /// </summary>
        private int FindPath_CheckNode(List<AStarSquare> List, Vector2 p_v2Position)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].m_v2Position == p_v2Position)
                {
                    return i;
                }
            }
            return -1;
        }
        
        private int FindPath_CheckNode(List<GenericFront> List, Vector2 p_v2Position)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].m_v2Position == p_v2Position)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Breadth-first flood over open squares from p_v2Origin, spreading at most p_iLifespan
        /// squares and each branch at most p_iLifespan steps, telling the receivers it meets;
        /// returns the square where it stopped early, or Vector2.Zero when the flood runs out.
        /// </summary>
        private Vector2 FindPath_Beacon(Vector2 p_v2Origin, int p_iLifespan, string p_sReceiver, int p_iMaxReceivers, bool p_bOverride, string p_sSource)
        {
            Vector2 v2CurrPos = p_v2Origin;

            List<GenericFront> lFront = new List<GenericFront>();
            List<GenericFront> lChecked = new List<GenericFront>();

            // Add les base
            lFront.Add(new GenericFront(v2CurrPos, v2CurrPos, p_iLifespan));

            // p_iLifespan counts processed squares, so a lifespan of 0 never checks even the
            // origin square itself.
            while ((lFront.Count > 0 && p_iLifespan > 0))
            {
                v2CurrPos = lFront[0].m_v2Position;
                
                for (int i = 0; i < 4; i++)
                {
                    Vector2 v2Temp;
                    if (i == 0)
                    {
                        v2Temp = v2CurrPos + new Vector2(0, -1);
                    }
                    else if (i == 1)
                    {
                        v2Temp = v2CurrPos + new Vector2(1, 0);
                    }
                    else if (i == 2)
                    {
                        v2Temp = v2CurrPos + new Vector2(0, 1);
                    }
                    else
                    {
                        v2Temp = v2CurrPos + new Vector2(-1, 0);
                    }

                    
                    // Check squares that are passable.
                    if (abyGameMap[(int)v2Temp.X, (int)v2Temp.Y] == (int)MapSquareType.OPEN && !Hole_ExistAt(v2Temp) && StoneWall_GetIndex(v2Temp) < 0)
                    {
                        int iCheck = -1;
                        // Check if the spot is in Checked
                        for (int k = 0; k < lChecked.Count; k++)
                        {
                            if (lChecked[k].m_v2Position == v2Temp)
                            {
                                iCheck = 0;
                            }
                        }
                        // Not in check, Check if the spot is in Front
                        if (iCheck <= -1)
                        {
                            iCheck = -1;
                            for (int k = 0; k < lFront.Count; k++)
                            {
                                if (lFront[k].m_v2Position == v2Temp)
                                {
                                    iCheck = 0;
                                }
                            }
                            // If the pos is not in front, Check the length.
                            if (iCheck <= -1)
                            {
                                // m_iLength falls by one per step outward, so a front of length 0
                                // is checked but adds no neighbours.
                                if (lFront[0].m_iLength > 0)
                                {
                                    lFront.Add(new GenericFront(lFront[0].m_v2Origin, v2Temp, lFront[0].m_iLength - 1));
                                }
                            }
                        }
                    } // SquareExist
                } // for f

                // Add the old position to Checked.
                lChecked.Insert(0, lFront[0]);

                // Check for dwarves!
                
                if (p_sReceiver == "Dwarf")
                {
                    int iDwarf = Dwarf_GetIndex(lFront[0].m_v2Position);
                    if (iDwarf >= 0)
                    {
                          // 20110224 Fix, dont overshadow enemies, aka, if there's a minion in the path first, prioritize that.
                        if (p_sSource == "Minion")
                        {
                            return lFront[0].m_v2Position;
                        }
                        else if (p_sSource == "Treasure")
                        {
                            if (PathFind_AddTarget(lFront[0].m_v2Origin, "Dwarf", iDwarf, p_bOverride))
                            {
                                // Each accepted receiver uses one slot; the flood returns once the
                                // last slot is used, so p_iMaxReceivers of 0 or 1 both stop after
                                // the first.
                                if (p_iMaxReceivers > 1)
                                {
                                    p_iMaxReceivers--;
                                }
                                else
                                {
                                    return lFront[0].m_v2Position;
                                }
                            }
                        }
                    }
                }
                else if (p_sReceiver == "Warrior Dwarf")
                {
                    int iDwarf = Dwarf_GetIndex(lFront[0].m_v2Position);
                    if (iDwarf >= 0 && lDwarf[iDwarf].m_sClass == "Warrior")
                    {
                        if (lDwarf[iDwarf].m_iPacify > 0)
                        {
                            sDebug1 = "Han vill inte!";
                        }
                        else if (p_sSource == "Minion")
                        {
                            // The minion is looked up by the beacon origin; the code assumes an
                            // enemy is there, since iEnemy is used as an index without checking
                            // for -1.
                            int iEnemy = Enemy_GetIndex(p_v2Origin, true);

                            if (lDwarf[iDwarf].m_iAction == 1337) // Mining
                            {
                                sDebug1 = "Lol";
                            }
                            else if (!lDwarf[iDwarf].m_bPathOverride
                                && (lDwarf[iDwarf].m_xTargetMinion == null || Vector2.DistanceSquared(lEnemy[iEnemy].m_v2BufferPosition, lDwarf[iDwarf].m_v2Position) < Vector2.DistanceSquared(lDwarf[iDwarf].m_xTargetMinion.m_v2BufferPosition, lDwarf[iDwarf].m_v2Position)))
                            {                                
                                lDwarf[iDwarf].m_xTargetMinion = lEnemy[iEnemy];
                                if (p_iMaxReceivers > 1)
                                {
                                    p_iMaxReceivers--;
                                }
                                else
                                {
                                    return lFront[0].m_v2Position;
                                }
                            }
                        }
                        else if (p_sSource == "Boss" && (lDwarf[iDwarf].m_iDirectionOCD < 2
                            || lDwarf[iDwarf].m_iSpeedBoostOverride > 0)
                            && lDwarf[iDwarf].m_iPacify == 0
                            && lDwarf[iDwarf].m_iAction != 1337) // Not mining
                        {
                            int iEnemy = Enemy_GetIndex(p_v2Origin);
                            if (iEnemy != -1)
                            {
                                lDwarf[iDwarf].m_v2BossPos = lEnemy[iEnemy].m_v2Position;

                                lDwarf[iDwarf].m_xTargetMinion = null;
                                
                                if (lDwarf[iDwarf].m_iBubble != 3)
                                {
                                    SoundSystem_PlaySound(lDwarf[iDwarf].m_v2Position, "DwarfAngry", SoundSystem.SoundCategory.MidLevelSounds);
                                    lDwarf[iDwarf].m_iBubble = 3;
                                    lDwarf[iDwarf].m_iBubbleDuration = 200;
                                }
                                // Else force him to be more angry if Angry is his bubble (ex grabbed another one, go angry)
                                else if (lDwarf[iDwarf].m_iBubbleCounter > 40)
                                {
                                    lDwarf[iDwarf].m_iBubbleCounter = 40;
                                }
                            }
                        }
                    }
                }
                else if (p_sReceiver == "Regular Dwarf")
                {
                    int iDwarf = Dwarf_GetIndex(lFront[0].m_v2Position);
                    if (iDwarf >= 0 && lDwarf[iDwarf].m_sClass == "Regular")
                    {
                          // Dont Overshadow enemies, aka, if there's a minion in the path first, prioritize that.
                        if (p_sSource == "Minion")
                        {
                            return lFront[0].m_v2Position;
                        }
                        if (lDwarf[iDwarf].m_iBubble != 2)
                        {
                            SoundSystem_PlaySound(lDwarf[iDwarf].m_v2Position, "DwarfFindGold", SoundSystem.SoundCategory.MidLevelSounds);
                            lDwarf[iDwarf].m_iBubble = 2;
                            lDwarf[iDwarf].m_iBubbleDuration = 150;
                        }
                        else if (lDwarf[iDwarf].m_iBubbleCounter > 40)
                        {
                            lDwarf[iDwarf].m_iBubbleCounter = 40;
                        }

                        if (PathFind_AddTarget(lFront[0].m_v2Origin, "Dwarf", iDwarf, p_bOverride))
                        {
                            if (p_iMaxReceivers > 1)
                            {
                                p_iMaxReceivers--;
                            }
                            else
                            {
                                return lFront[0].m_v2Position;
                            }
                        }
                    }
                }
                else if (p_sReceiver == "Boss")
                {
                    int iBoss = Enemy_GetIndex(lFront[0].m_v2Position);
                    if (iBoss >= 0 && lEnemy[iBoss].m_sEnemyCategory == "Boss")
                    {
                        // The boss beacon returns the first boss square reached; other enemies it
                        // passes are ignored.
                        return lEnemy[iBoss].m_v2Position;
                    }
                }

                lFront.RemoveAt(0);
                p_iLifespan--;
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Adds p_v2Position to the dwarf's targets kept sorted nearest first by squared distance
        /// from the dwarf; returns true if the target is already present or was added, false when
        /// an override is refused or the type is not "Dwarf".
        /// </summary>
        private bool PathFind_AddTarget(Vector2 p_v2Position, string p_sType, int p_iIndex, bool p_bOverrideAll)
        {
            if (p_sType == "Dwarf")
            {
                for (int i = 0; i < lDwarf[p_iIndex].m_v2PathFindTarget.Count; i++)
                {
                    if (lDwarf[p_iIndex].m_v2PathFindTarget[i] == p_v2Position)
                    {
                        return true;
                    }
                }
                // An override clears all existing targets unless the dwarf already follows an
                // override path, in which case nothing is added.
                if (p_bOverrideAll)
                {
                    if (!lDwarf[p_iIndex].m_bPathOverride)
                    {
                        lDwarf[p_iIndex].m_v2PathFindTarget.Clear();
                    }
                    else
                    {
                        return false; // Dont add a new goal.. Means Dwarf has a Path
                    }
                }
                // Priority 0 is raised to 1; a higher priority set elsewhere is kept.
                if (lDwarf[p_iIndex].m_iPathPriority == 0)
                {
                    lDwarf[p_iIndex].m_iPathPriority = 1; // Scout Wave
                }
                if (lDwarf[p_iIndex].m_v2PathFindTarget.Count == 0)
                {
                    lDwarf[p_iIndex].m_v2PathFindTarget.Add(p_v2Position);
                }
                else
                {
                    bool bBetween = false;
                    for (int i = 0; i < lDwarf[p_iIndex].m_v2PathFindTarget.Count; i++)
                    {
                        // Inserted before the first target that is not nearer, so equal distances
                        // put the new target first.
                        if (Vector2.DistanceSquared(p_v2Position, lDwarf[p_iIndex].m_v2Position) <= Vector2.DistanceSquared(lDwarf[p_iIndex].m_v2PathFindTarget[i], lDwarf[p_iIndex].m_v2Position))
                        {
                            lDwarf[p_iIndex].m_v2PathFindTarget.Insert(i, p_v2Position);
                            bBetween = true;
                            break;
                        }
                    }
                    if (!bBetween)
                    {
                        lDwarf[p_iIndex].m_v2PathFindTarget.Add(p_v2Position);
                    }
                }
                if (lDwarf[p_iIndex].m_v2PathFindTarget.Count > 1)
                {
                    List<Vector2> lv2TempObject = new List<Vector2>();
                    lv2TempObject.Add(lDwarf[p_iIndex].m_v2PathFindTarget[0]);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes only the first matching entry from each dwarf's target list.
        /// </summary>
        private void PathFind_RemoveTarget(Vector2 p_v2Position, string p_sType)
        {
            if (p_sType == "Dwarf")
            {
                for (int i = 0; i < lDwarf.Count; i++)
                {
                    for (int j = 0; j < lDwarf[i].m_v2PathFindTarget.Count; j++)
                    {
                        if (lDwarf[i].m_v2PathFindTarget[j] == p_v2Position)
                        {
                            lDwarf[i].m_v2PathFindTarget.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        private List<Vector2> FieldOfView_BruteForce(Vector2 v2Pos)
        {
            // Rays are cast to up to 128 points on a radius-15 circle; squares hit by several rays
            // appear more than once in the result.
            List<Vector2> lv2EndSquares = FieldOfView_GetEndSquares(v2Pos, 15);
            List<Vector2> lv2SeenSquares = new List<Vector2>();


            for (int i = 0; i < lv2EndSquares.Count; i++)
            {
                FieldOfView_Line((int)v2Pos.X, (int)v2Pos.Y, (int)lv2EndSquares[i].X, (int)lv2EndSquares[i].Y, lv2SeenSquares);
            }


            return lv2SeenSquares;
        }

        private List<Vector2> FieldOfView_GetEndSquares(Vector2 p_v2Origin, int iViewRange)
        {
            List<Vector2> lv2TempVector = new List<Vector2>();
            int iCircleDetail = 128;
            Vector2 v2TempPos;

            for (int i = 0; i < iCircleDetail; i++)
            {
                // With 128 samples a radius of 15 gives about 94 circle squares, enough that
                // neighbouring rays leave no gaps at the rim; duplicates from rounding are
                // dropped.
                double angle = ((double)i / iCircleDetail) * (Math.PI * 2);

                float px = (float)Math.Cos(angle);
                float py = (float)Math.Sin(angle);
                int x = (int)Math.Round(p_v2Origin.X + (px * iViewRange));
                int y = (int)Math.Round(p_v2Origin.Y + (py * iViewRange));

                v2TempPos = new Vector2(x, y);
                if (!lv2TempVector.Contains(v2TempPos))
                {
                    lv2TempVector.Add(v2TempPos);
                }
            }

            return lv2TempVector;
        }

        /// <summary>
        /// Bresenham walk from (x1,y1) toward (x2,y2); the start square is not tested, but every
        /// later square including the end must be OPEN and inside the map, otherwise false.
        /// </summary>
        private bool LineOfSight_UninterruptedLine(int x1, int y1, int x2, int y2)
        {
            Point p1 = new Point(x1, y1);
            Point p2 = new Point(x2, y2);
            bool bSteep = Math.Abs(p2.Y - p1.Y) > Math.Abs(p2.X - p1.X);

            Point temp;

            // Steep lines swap X and Y so the loop always steps one unit along the longer axis;
            // the swap is undone when indexing the map.
            if (bSteep)
            {
                temp = new Point(p1.X, p1.Y);
                p1 = new Point(temp.Y, temp.X);
                temp = p2;
                p2 = new Point(temp.Y, temp.X);
            }

            int deltax = Math.Abs(p2.X - p1.X);
            int deltay = Math.Abs(p2.Y - p1.Y);
            int error = 0;
            int deltaerr = deltay;
            int ystep = 0;
            int xstep = 0;
            int y = p1.Y;
            int x = p1.X;

            if (p1.Y < p2.Y)
            {
                ystep = 1;
            }
            else
            {
                ystep = -1;
            }
            if (p1.X < p2.X)
            {
                xstep = 1;
            }
            else
            {
                xstep = -1;
            }

            int iMapX = 0;
            int iMapY = 0;

            while (x != p2.X)
            {
                x += xstep;
                error += deltaerr;

                // Comparing 2*error with deltax keeps the step within integers; e.g. from (0,0) to
                // (4,1) Y steps up once, at x=2.
                if (2 * error > deltax)
                {
                    y += ystep;
                    error -= deltax;
                }

                if (bSteep)
                {
                    iMapX = y;
                    iMapY = x;
                }
                else
                {
                    iMapX = x;
                    iMapY = y;
                }

                // The & operators evaluate every bound; the map is indexed [column,row], so the
                // first index is checked against the width.
                if (iMapX >= 0 & iMapX < playFieldWidth & iMapY >= 0 & iMapY < playFieldHeight)
                {
                    if (abyGameMap[iMapX, iMapY] != (int)MapSquareType.OPEN)
                    {
                        // Collided!
                        return false;
                    }
                }
                else
                {
                    // Misslyckades
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds each open square on the line after the start until the first non-open square or the
        /// map edge; the blocking square itself is not added.
        /// </summary>
        private void FieldOfView_Line(int x1, int y1, int x2, int y2, List<Vector2> lv2SeenSquares)
        {
            Point p1 = new Point(x1, y1);
            Point p2 = new Point(x2, y2);

            // DOES THE LINE GET STEEPER THAN PI/4?
            bool steep = Math.Abs(p2.Y - p1.Y) > Math.Abs(p2.X - p1.X);

            Point swap;

            if (steep)
            {
                swap = new Point(p1.X, p1.Y);
                p1 = new Point(swap.Y, swap.X);
                swap = p2;
                p2 = new Point(swap.Y, swap.X);
            }

            int deltax = Math.Abs(p2.X - p1.X);
            int deltay = Math.Abs(p2.Y - p1.Y);
            int error = 0;
            int deltaerr = deltay;
            int ystep = 0;
            int xstep = 0;
            int y = p1.Y;
            int x = p1.X;

            if (p1.Y < p2.Y)
            {
                ystep = 1;
            }
            else
            {
                ystep = -1;
            }
            if (p1.X < p2.X)
            {
                xstep = 1;
            }
            else
            {
                xstep = -1;
            }
            
            //Let's Set Incrementers.

            int iMapX = 0;
            int iMapY = 0;

            while (x != p2.X)
            {
                x += xstep;
                error += deltaerr;

                if (2 * error > deltax)
                {
                    y += ystep;
                    error -= deltax;
                }

                if (steep)
                {
                    iMapX = y;
                    iMapY = x;
                }
                else
                {
                    iMapX = x;
                    iMapY = y;
                }

                if (iMapX >= 0 & iMapX < playFieldWidth & iMapY >= 0 & iMapY < playFieldHeight)
                {
                    if (abyGameMap[iMapX, iMapY] != (int)MapSquareType.OPEN)
                    {
                        break;
                    }
                    lv2SeenSquares.Add(new Vector2(iMapX, iMapY));
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Spawns the digger, clears the 5x5 area around v2Pos to OPEN, and plans and records its
        /// route to the city; v2Pos must be at least 2 squares from every edge.
        /// </summary>
        public void TowerDefense_SpawnDiggerDwarf(Vector2 v2Pos)
        {
            AddElement_Dwarf(v2Pos, 0);
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    abyGameMap[(int)v2Pos.X - 2 + i, (int)v2Pos.Y - 2 + j] = (int)MapSquareType.OPEN;
                }
            }

            // The digger is taken as the last dwarf, so AddElement_Dwarf must append to lDwarf.
            Dwarf xDigger = xTowerDefense.xDiggingDwarf = lDwarf[lDwarf.Count - 1];
            xDigger.m_iAction = -2; // fetches its directive next frame
            // An experience target this large keeps the digger from levelling up in practice.
            xDigger.m_iExpForLevel = 1000000000;

            xDigger.m_v2PathFindTarget.Add(xCity.m_v2Position + new Vector2(1, 1));
            xDigger.m_iPathPriority = 3;
            xDigger.m_liPath = FindPath(v2Pos, xDigger.m_v2PathFindTarget[0], "TD_DIGGER");

            // Visuals
            Vector2 v2Temp = v2Pos;
            xTowerDefense.lv2DwarfPath.Add(v2Pos);
            // Each path step moves one square, so the drawn route has one more point than the
            // path; a failed path of -1 still adds one step.
            for (int i = 0; i < xDigger.m_liPath.Count; i++)
            {
                v2Temp += DirectionToVector2(xDigger.m_liPath[i]);
                xTowerDefense.lv2DwarfPath.Add(v2Temp);
            }
        }

        public void TowerDefense_RecalculateDwarfPath()
        {
            if (xTowerDefense.xDiggingDwarf == null)
            {
                return;
            }

            xTowerDefense.lv2DwarfPath.Clear();
            xTowerDefense.liVisitedArrows.Clear();
            List<int> lPath = new List<int>();
            // The path starts from the buffered position, the square the digger is moving to, not
            // where he is drawn.
            lPath = FindPath(xTowerDefense.xDiggingDwarf.m_v2BufferPosition, xCity.m_v2Position + new Vector2(1, 1), "TD_DIGGER");
            Vector2 v2CurrPos = xTowerDefense.xDiggingDwarf.m_v2BufferPosition;

            int iTemp = -1;
            for (int i = 0; i < lPath.Count; i++)
            {
                // The walk stops at the first arrow square and hands over to the arrow-following
                // draw; the full path is still given to the digger.
                xTowerDefense.lv2DwarfPath.Add(v2CurrPos);

                // Check for arrow
                iTemp = Arrow_GetIndex(v2CurrPos);
                if (iTemp >= 0)
                {
                    TowerDefense_FollowArrowPath(iTemp, v2CurrPos);
                    break;
                }

                v2CurrPos += DirectionToVector2(lPath[i]);
            }

            xTowerDefense.xDiggingDwarf.m_liPath = lPath;
            xTowerDefense.xDiggingDwarf.m_iPathPriority = 1;
            xTowerDefense.xDiggingDwarf.m_v2PathFindTarget.Clear();
            xTowerDefense.xDiggingDwarf.m_v2PathFindTarget.Add(xCity.m_v2Position + new Vector2(1, 1));
        }
        public void TowerDefense_FollowArrowPath(int iArrow, Vector2 v2CurrPos)
        {
            // Prevent recursive loop ; check if we have a visited arrow in our pathfind already
            if (xTowerDefense.liVisitedArrows.Contains(iArrow))
            {
                return;
            }
            else
            {
                xTowerDefense.liVisitedArrows.Add(iArrow);
            }

            // Draw it lol

            Arrow xArrow = lArrow[iArrow];
            Vector2 v2Dir = DirectionToVector2(xArrow.m_iDirection);

            // The route is pushed m_iLength squares along the arrow, e.g. length 3 pointing right
            // from (10,5) ends at (13,5).
            for (int i = 0; i < xArrow.m_iLength; i++)
            {
                v2CurrPos += v2Dir;
                xTowerDefense.lv2DwarfPath.Add(v2CurrPos);
            }

            iArrow = Arrow_GetIndex(v2CurrPos);
            if (iArrow >= 0)
            {
                TowerDefense_FollowArrowPath(iArrow, v2CurrPos);
                return;
            }


            List<int> lTempPath = new List<int>();
            lTempPath = FindPath(v2CurrPos, xCity.m_v2Position + new Vector2(1, 1), "TD_DIGGER");

            for (int i = 0; i < lTempPath.Count; i++)
            {
                // The arrow test comes before the step, so the first iteration checks the arrow
                // end square again; that arrow was already visited and returns at once.
                iArrow = Arrow_GetIndex(v2CurrPos);
                if (iArrow >= 0)
                {
                    TowerDefense_FollowArrowPath(iArrow, v2CurrPos);
                    return;
                }

                v2CurrPos += DirectionToVector2(lTempPath[i]);
                xTowerDefense.lv2DwarfPath.Add(v2CurrPos);
            }
        }

        public void TowerDefense_IntroductionInterface()
        {
            if (xPlayerInteraction.m_bRightMouseDown || xPlayerInteraction.m_bEnterButtonDown || xPlayerInteraction.m_bEscapeDown)
            {
                // A fade-out value of 1000 drops 100 per rendered frame, so the intro closes after
                // about 10 frames.
                iMenuFadeOut = 1000;
                AddElement_Warning(new Vector2(30, 30), 2,
                    "Wave One! Use your Digger wisely to create the Perfect Maze!", Color.Red);
            }
        }

        public void DarkMode_IntroductionInterface()
        {
            if (xPlayerInteraction.m_bRightMouseDown || xPlayerInteraction.m_bEnterButtonDown || xPlayerInteraction.m_bEscapeDown)
            {
                iMenuFadeOut = 1000;
            }
        }

        // Render the tower defense intro screen
        public void TowerDefense_IntroductionRender()
        {
            // Decide Position and shit
            float fScale = (screenWidth / 1600f);
            float fAlpha = 1.0f;
            float fMaxWidth = 1f;
            Color cColor = Color.White;

            iMenuFade++;
            // The width grows from 0.95 to about 1.02 over frames 1 to 12, then eases back toward
            // 1.0 by frame 16, a short bounce as the screen opens.
            if (iMenuFade < 13)
            {
                fMaxWidth = 0.95f + 0.07f * (iMenuFade / 13f);
            }
            else if (iMenuFade < 17)
            {
                fMaxWidth = 1.02f - 0.02f * (iMenuFade / 17f);
            }

            if (iMenuFade < 17)
            {
                // Alpha rises from about 0.44 to 1.0 over the first 16 frames.
                fAlpha = 0.4f + 0.6f * (iMenuFade / 17f);
                cColor = new Color(Color.White, fAlpha);
            }

            // Fadeout
            if (iMenuFadeOut >= 0)
            {
                // The decrease runs before the scale and alpha use it, so the first fade frame
                // already shows 900/1000, scale 0.97 and alpha about 0.9.
                iMenuFadeOut -= 100;

                fMaxWidth = 0.7f + 0.3f * (iMenuFadeOut / 1000f);
                fAlpha = 0.05f + 0.95f * (iMenuFadeOut / 1000f);
                cColor = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    // -1 marks the fade as done so this branch is skipped until the value is set
                    // to 1000 again.
                    iMenuFadeOut = -1;
                    iMainMenu = 0; // no overlay
                }
            }

            spriteBatch.Draw(xTextureHandler.TowerDefense_IntroScreen, new Vector2(screenWidth / 2, screenHeight / 2), null, cColor, 0.0f,
                new Vector2((xTextureHandler.TowerDefense_IntroScreen.Width / 2) + 25, (xTextureHandler.TowerDefense_IntroScreen.Height / 2)),
                    fScale * fMaxWidth, SpriteEffects.None, 1f);
        }
    }
}
