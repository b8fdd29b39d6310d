/*
 * Handles boss deaths, outpost destruction, the plain-text options file, per-difficulty setup of
 * costs and map size, clearing a game, error logging, crash reports, and conversion between
 * direction numbers and unit vectors. The options file is a series of "#Key :value;" lines:
 * SaveOptionsFile and CreateDefaultOptionsFile write it, and LoadOptions reads it back line by
 * line, matching on the key. LoadOptions and SetDifficulty both assign the cost and mineral
 * fields, so whichever runs later decides their values. ChangePlayfieldSize allocates the per-tile
 * arrays at the new size, and ClearGame zeroes them in place using the current playfield size.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SteamWrap;
#endregion
namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Ends the boss at index i in lEnemy. It frees any dwarves that were heading for it,
        /// awards the boss-specific bonus, spawns the death effect, updates quests and kill counts,
        /// and finally removes the enemy.
        /// </summary>
        private void KillBoss(int i)
        {
            for (int j = 0; j < lDwarf.Count; j++)
            {
                // Each dwarf remembers the position of the boss it is fighting, so an exact
                // position match picks out the dwarves tied to this boss.
                if (lDwarf[j].m_v2BossPos == lEnemy[i].m_v2Position)
                {
                    // Clearing the targets and path and zeroing the priority lets the dwarf's next
                    // path search start from scratch. A Vector2.Zero boss position marks the dwarf
                    // as no longer bound to a boss.
                    lDwarf[j].m_v2PathFindTarget.Clear();
                    lDwarf[j].m_liPath.Clear();
                    lDwarf[j].m_iPathPriority = 0;
                    lDwarf[j].m_v2BossPos = Vector2.Zero;
                }
            }
            // Only the Shaman plays a death sound. The three named types each add their own bonus,
            // and any other type adds none.
            if (lEnemy[i].m_sEnemyType == "Shaman")
            {
                SoundSystem_PlaySound(lEnemy[i].m_v2Position, "ShamanDies", SoundSystem.SoundCategory.MidLevelSounds);
                USoGood_Add(USoGoodMaster.UGood.KilledShaman);
            }
            else if (lEnemy[i].m_sEnemyType == "Spiderqueen")
            {
                USoGood_Add(USoGoodMaster.UGood.KilledSpiderqueen);
            }
            else if (lEnemy[i].m_sEnemyType == "Lich")
            {
                USoGood_Add(USoGoodMaster.UGood.KilledLich);
            }
            AddDynamicEffect(lEnemy[i].m_v2Position, lEnemy[i].m_iDirection, "ShamanDeath");
            Quest_CheckForUpdate_KillBosses(lEnemy[i].m_sEnemyType, "");
            xCurrentGamePointlessData.iBossKills++;
            // Arcade tiers compare the sum of this game's boss kills and the stored total against
            // 60, 30 and 10, highest first, so only one tier is granted per kill. Example: 25
            // stored plus 5 now gives 30, which grants tier 2 and also unlocks Steam achievement
            // 13.
            if (bInArcadeMode)
            {
                if (xCurrentGamePointlessData.iBossKills +
                    xPointlessData.iBossKills >= 60)
                {
                    _xSteamStats.UnlockAchievement(13);
                    Achievement_GrantAchievement("Slayer of Kings", 3);
                }
                else if (xCurrentGamePointlessData.iBossKills +
                    xPointlessData.iBossKills >= 30)
                {
                    _xSteamStats.UnlockAchievement(13);
                    Achievement_GrantAchievement("Slayer of Kings", 2);
                }
                else if (xCurrentGamePointlessData.iBossKills +
                    xPointlessData.iBossKills >= 10)
                {
                    Achievement_GrantAchievement("Slayer of Kings", 1);
                }
            }
            // Removal comes last because every earlier step reads lEnemy[i], and removing first
            // would shift another enemy into that index.
            RemoveElement_Enemy(i);
        }
        /// <summary>
        /// Tears down outpost i. It kills the dwarves based there, empties the outpost's
        /// pathfinding map, and flags the outpost as destroyed. The outpost entry is kept in
        /// lOutposts, so the indices of the other outposts and their maps stay valid.
        /// </summary>
        private void DestroyOutpost(int i)
        {
            for (int j = 0; j < lDwarf.Count; j++)
            {
                if (lDwarf[j].m_iHomeBase == i)
                {
                    // The post-decrement passes j and then steps the counter back by one, so the
                    // loop checks index j again. This matters when KillDwarf takes the dwarf out
                    // of lDwarf and shifts the following dwarves down one place.
                    KillDwarf(j--, "Lava");
                }
            }

            // Outpost i's dynamic map is stored at index i + 1. Its arrays shrink to 1x1 and its
            // size drops to zero, which frees the large grids while keeping the entry in the list.
            lDynamicMaps[i + 1].SquareDirRegularPath = new byte[1, 1];
            lDynamicMaps[i + 1].SquareLengthRegularPath = new ushort[1, 1];
            lDynamicMaps[i + 1].iHeight = 0;
            lDynamicMaps[i + 1].iWidth = 0;
            lDynamicMaps[i + 1].hv2CloseWaveRegular.Clear();
            lDynamicMaps[i + 1].hv2OpenWaveRegular.Clear();
            lDynamicMaps[i + 1].hv2CloseWaveWall.Clear();
            lDynamicMaps[i + 1].hv2OpenWaveWall.Clear();
            lDynamicMaps[i + 1].v2MapTarget = Vector2.Zero;
            lDynamicMaps[i + 1].v2MapOffset = Vector2.Zero;
            lOutposts[i].m_fBuildProgress = 0;
            lOutposts[i].m_bIsDestroyed = true;
            // Along with the destroyed flag, the outpost is moved to a spot off the map.
            lOutposts[i].m_v2Position = new Vector2(-100, -100);
            // A spawn location of -1 means the city no longer spawns at any outpost.
            if (xCity.m_iSpawnLocation == i)
            {
                xCity.m_iSpawnLocation = -1;
            }
        }
        /// <summary>
        /// Writes the current settings to sFilePathConfig, replacing the whole file, in the "#Key
        /// :value;" form that LoadOptions parses. Booleans are written as 1 or 0.
        /// </summary>
        private void SaveOptionsFile()
        {
            int iFullScreen = 0;
            if (graphics.IsFullScreen)
            {
                iFullScreen = 1;
            }
            int iTooltips = 1;
            if (!xOptions.m_bShowTooltips)
            {
                iTooltips = 0;
            }
            int iArrowHelpStart = 1;
            if (!xOptions.m_bArrowDragHelpersOrigin)
            {
                iArrowHelpStart = 0;
            }
            int iArrowHelpEnd = 1;
            if (!xOptions.m_bArrowDragHelpersEnd)
            {
                iArrowHelpEnd = 0;
            }
            int iWarningTunes = 1;
            if (!xOptions.m_bPlayWarningTunes)
            {
                iWarningTunes = 0;
            }
            int iShowTips = 1;
            if (!xOptions.m_bShowTips)
            {
                iShowTips = 0;
            }
            int HasRunTutorial = 1;
            if (!xOptions.m_bHasEnteredTutorial)
            {
                HasRunTutorial = 0;
            }
            int LeftHanded = 1;
            if (!xOptions.m_bLeftHanded)
            {
                LeftHanded = 0;
            }
            int StartedArcade = 1;
            if (!xOptions.m_bHasStartedArcade)
            {
                StartedArcade = 0;
            }
            int iColorblind = 0;
            if (xOptions.m_bColorblind)
            {
                iColorblind = 1;
            }
            int iCarnyTiles = 0;
            if (xOptions.m_bUseCarnivalTiles)
            {
                iCarnyTiles = 1;
            }
            // FileMode.Create empties an existing file, so any line not written below is lost,
            // including keys that only LoadOptions reads, such as costs.
            System.IO.FileStream writer_stream = new System.IO.FileStream(this.sFilePathConfig, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(writer_stream);
            writer.WriteLine("!Feel free to change your options here, but keep in mind that incorrect use may cause in-game issues.");
            writer.WriteLine("#Resolution_Width :" + graphics.PreferredBackBufferWidth + ";");
            writer.WriteLine("#Resolution_Height :" + graphics.PreferredBackBufferHeight + ";");
            writer.WriteLine("#FullScreen :" + iFullScreen + ";");
            writer.WriteLine("#WarningDisplayScale :" + xOptions.m_fWarningDisplayScale + ";");
            writer.WriteLine("#WarningDisplayTime :" + xOptions.m_fWarningDisplayTime + ";");
            writer.WriteLine("#ShowTooltips :" + iTooltips + ";");
            writer.WriteLine("#TooltipDelay :" + xOptions.m_iTooltipDelay + ";");
            writer.WriteLine("#ArrowHelpStart :" + iArrowHelpStart + ";");
            writer.WriteLine("#ArrowHelpEnd :" + iArrowHelpEnd + ";");
            writer.WriteLine("#MinZoom :" + xOptions.m_fZoomOutMax + ";");
            writer.WriteLine("#MasterVolume :" + xOptions.m_fMasterVolume + ";");
            writer.WriteLine("#MusicVolume :" + xOptions.m_fMusicVolume + ";");
            writer.WriteLine("#FxVolume :" + xOptions.m_fFxVolume + ";");
            writer.WriteLine("#VoiceVolume :" + xOptions.m_fVoiceVolume + ";");
            writer.WriteLine("#WarningTunes :" + iWarningTunes + ";");
            // The WarningLoc key stores m_iTrialTimer, and LoadOptions reads it back into the same
            // field.
            writer.WriteLine("#WarningLoc :" + xOptions.m_iTrialTimer + ";");
            writer.WriteLine("#GUIScale :" + xOptions.m_fGUIScale + ";");
            writer.WriteLine("#Decorations :" + xOptions.m_fDecorations + ";");
            writer.WriteLine("#HelpOnEasy :" + iShowTips + ";");
            writer.WriteLine("#HasRunTutorial :" + HasRunTutorial + ";");
            writer.WriteLine("#IsLeftHanded :" + LeftHanded + ";");
            writer.WriteLine("#HasStartedArcade :" + StartedArcade + ";");
            writer.WriteLine("#Colorblind :" + iColorblind + ";");
            // Hurr holds xAxeThrow.iHighScore.
            writer.WriteLine("#Hurr :" + xAxeThrow.iHighScore + ";");
            // Carni is always saved as 1, whatever m_bHasStartedInCarnival holds.
            writer.WriteLine("#Carni :1;");
            writer.WriteLine("#CarnyTiles :" + iCarnyTiles + ";");
            // Closing the StreamWriter also closes writer_stream underneath it and flushes the
            // buffered lines to disk.
            writer.Close();
        }
        /// <summary>
        /// Resets the resolution, windowed mode and xOptions, then writes a full default options
        /// file. Only the resolution and the few values read from the fresh Options object match
        /// what is in memory. The other lines are fixed text that takes effect the next time
        /// LoadOptions reads the file.
        /// </summary>
        private void CreateDefaultOptionsFile()
        {
            // A display at least 1280 pixels wide gets 1280x720, and anything narrower gets
            // 1024x768. For example, a 1366-wide display gets 1280x720, and a 1024-wide one gets
            // 1024x768.
            if (graphics.GraphicsDevice.DisplayMode.Width >= 1280)
            {
                graphics.PreferredBackBufferWidth = 1280;
                graphics.PreferredBackBufferHeight = 720;
            }
            else
            {
                graphics.PreferredBackBufferWidth = 1024;
                graphics.PreferredBackBufferHeight = 768;
            }
            graphics.IsFullScreen = false;
            int iFullScreen = 0;
            // Replacing xOptions drops any values LoadOptions had already applied, which is the
            // point when this runs from LoadOptions' failure path.
            xOptions = new Options();
            // i holds the 1 or 0 written for ShowTooltips, taken from the default Options object.
            int i = 1;
            if (!xOptions.m_bShowTooltips)
            {
                i = 0;
            }
            System.IO.FileStream writer_stream = new System.IO.FileStream(sFilePathConfig, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(writer_stream);
            writer.WriteLine("!Feel free to change your options here, but keep in mind that incorrect use may cause in-game issues.");
            writer.WriteLine("#Resolution_Width :" + graphics.PreferredBackBufferWidth + ";");
            writer.WriteLine("#Resolution_Height :" + graphics.PreferredBackBufferHeight + ";");
            writer.WriteLine("#FullScreen :" + iFullScreen + ";");
            writer.WriteLine("#WarningDisplayScale :" + xOptions.m_fWarningDisplayScale + ";");
            writer.WriteLine("#WarningDisplayTime :" + xOptions.m_fWarningDisplayTime + ";");
            writer.WriteLine("#ShowTooltips :" + i + ";");
            writer.WriteLine("#TooltipDelay :" + xOptions.m_iTooltipDelay + ";");
            writer.WriteLine("#ArrowHelpStart :1;");
            writer.WriteLine("#ArrowHelpEnd :1;");
            // The lines from here down are written as literals and are not copied into xOptions in
            // this method.
            writer.WriteLine("#MinZoom :0.2;");
            writer.WriteLine("#MasterVolume :0.75;");
            writer.WriteLine("#MusicVolume :1.0;");
            writer.WriteLine("#FxVolume :1.0;");
            writer.WriteLine("#VoiceVolume :1.0;");
            writer.WriteLine("#WarningTunes :1;");
            writer.WriteLine("#WarningLoc :113400;");
            writer.WriteLine("#GUIScale :1.0;");
            writer.WriteLine("#Decorations :0.5;");
            writer.WriteLine("#HelpOnEasy :1;");
            writer.WriteLine("#HelpOnNormal :1;");
            writer.WriteLine("#HasRunTutorial :0;");
            writer.WriteLine("#IsLeftHanded :0;");
            writer.WriteLine("#HasStartedArcade :0;");
            writer.WriteLine("#Colorblind :0;");
            writer.WriteLine("#Hurr :0;");
            writer.WriteLine("#Carni :0;");
            writer.WriteLine("#CarnyTiles :0;");
            writer.Close();
        }
        /// <summary>
        /// Applies the options file on top of the current xOptions and fields, and returns true
        /// only when every line was parsed. If the file is missing, or any line throws, it writes a
        /// default file instead and returns false. Options_CheckAgainstMaxValues runs only after a
        /// successful read.
        /// </summary>
        private bool LoadOptions()
        {
            if (!System.IO.File.Exists(this.sFilePathConfig))
            {
                this.CreateDefaultOptionsFile();
                return false;
            }

            // The File.Exists check above means OpenOrCreate opens the existing file here.
            System.IO.FileStream reader_stream = new System.IO.FileStream(this.sFilePathConfig, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            System.IO.StreamReader reader = new System.IO.StreamReader(reader_stream);
            string sLine;
            int iFirst, iNum;
            string sTemp;
            double dValue;
            try
            {
                while (!reader.EndOfStream)
                {
                    sLine = reader.ReadLine();
                    //Ignores any line without a #, e.g. comments beginning with '!'
                    if (sLine.Contains("#"))
                    {
                        // The value is the text between the first ':' and the first ';'. For
                        // example, in "#MasterVolume :0.75;" the colon is at index 14, so iFirst
                        // is 15, the semicolon is at 19, iNum is 4, and sTemp is "0.75".
                        iFirst = sLine.IndexOf(":") + 1;
                        iNum = sLine.IndexOf(";") - iFirst;
                        sTemp = sLine.Substring(iFirst, iNum);
                        dValue = Convert.ToDouble(sTemp);

                        // Keys are matched with Contains in this fixed order, and the first match
                        // wins. A line with an unrecognised key is parsed for its value but
                        // otherwise ignored.
                        if (sLine.Contains("#Wall_Cost"))
                        {
                            // These cost and mineral keys are never written by SaveOptionsFile or
                            // CreateDefaultOptionsFile. They only take effect if they are added to
                            // the file by hand.
                            this.ciCostStoneWall = (int)dValue;
                        }
                        else if (sLine.Contains("#GreenArrow_Cost"))
                        {
                            this.ciCostGreenArrow = (int)dValue;
                        }
                        else if (sLine.Contains("#RedArrow_Cost"))
                        {
                            this.ciCostRedArrow = (int)dValue;
                        }
                        else if (sLine.Contains("#Solidify_Cost"))
                        {
                            this.ciCostSolidify = (int)dValue;
                        }
                        else if (sLine.Contains("#Dynamite_Cost"))
                        {
                            this.ciCostDynamite = (int)dValue;
                        }
                        else if (sLine.Contains("#Bronze_Value"))
                        {
                            ciMineralBronze = (int)dValue;
                        }
                        else if (sLine.Contains("#Silver_Value"))
                        {
                            ciMineralSilver = (int)dValue;
                        }
                        else if (sLine.Contains("#Gold_Value"))
                        {
                            ciMineralGold = (int)dValue;
                        }
                        else if (sLine.Contains("#Crystal_Value"))
                        {
                            ciMineralCrystal = (int)dValue;
                        }
                        else if (sLine.Contains("#Resolution_Width"))
                        {
                            // A stored width larger than the current display mode is clamped to
                            // the display width. The height is handled the same way below.
                            if (dValue > graphics.GraphicsDevice.DisplayMode.Width)
                            {
                                graphics.PreferredBackBufferWidth = graphics.GraphicsDevice.DisplayMode.Width;
                            }
                            else
                            {
                                graphics.PreferredBackBufferWidth = (int)dValue;
                            }
                        }
                        else if (sLine.Contains("#Resolution_Height"))
                        {
                            if (dValue > graphics.GraphicsDevice.DisplayMode.Height)
                            {
                                graphics.PreferredBackBufferHeight = graphics.GraphicsDevice.DisplayMode.Height;
                            }
                            else
                            {
                                graphics.PreferredBackBufferHeight = (int)dValue;
                            }
                        }
                        else if (sLine.Contains("#FullScreen"))
                        {
                            // FullScreen can only switch fullscreen on here. Any value other than
                            // 1 leaves the current setting as it is.
                            if (dValue == 1)
                            {
                                graphics.IsFullScreen = true;
                            }
                        }
                        else if (sLine.Contains("#SpeedUpMultiplier"))
                        {

                        }
                        else if (sLine.Contains("#WarningDisplayScale"))
                        {
                            xOptions.m_fWarningDisplayScale = (float)dValue;
                        }
                        else if (sLine.Contains("#WarningDisplayTime"))
                        {
                            xOptions.m_fWarningDisplayTime = (float)dValue;
                        }
                        else if (sLine.Contains("#ShowTooltips"))
                        {
                            // The on/off flags only move away from their defaults: ShowTooltips,
                            // ArrowHelp, WarningTunes and HelpOnEasy can only be cleared by a 0,
                            // and the flags below can only be set by a 1. Any other value leaves
                            // the flag as it was before loading.
                            if (dValue == 0)
                            {
                                xOptions.m_bShowTooltips = false;
                            }
                        }
                        else if (sLine.Contains("#TooltipDelay"))
                        {
                            xOptions.m_iTooltipDelay = (int)dValue;
                        }
                        else if (sLine.Contains("#ArrowHelpStart"))
                        {
                            if (dValue == 0)
                            {
                                xOptions.m_bArrowDragHelpersOrigin = false;
                            }
                        }
                        else if (sLine.Contains("#ArrowHelpEnd"))
                        {
                            if (dValue == 0)
                            {
                                xOptions.m_bArrowDragHelpersEnd = false;
                            }
                        }
                        else if (sLine.Contains("#MinZoom"))
                        {
                            xOptions.m_fZoomOutMax = (float)dValue;
                        }
                        else if (sLine.Contains("#MasterVolume"))
                        {
                            xOptions.m_fMasterVolume = (float)dValue;
                        }
                        else if (sLine.Contains("#MusicVolume"))
                        {
                            xOptions.m_fMusicVolume = (float)dValue;
                        }
                        else if (sLine.Contains("#FxVolume"))
                        {
                            xOptions.m_fFxVolume = (float)dValue;
                        }
                        else if (sLine.Contains("#VoiceVolume"))
                        {
                            xOptions.m_fVoiceVolume = (float)dValue;
                        }
                        else if (sLine.Contains("#WarningLoc"))
                        {
                            xOptions.m_iTrialTimer = (int)dValue;
                        }
                        else if (sLine.Contains("#WarningTunes"))
                        {
                            if (dValue == 0)
                            {
                                xOptions.m_bPlayWarningTunes = false;
                            }
                        }
                        else if (sLine.Contains("#GUIScale"))
                        {
                            xOptions.m_fGUIScale = (float)dValue;
                        }
                        else if (sLine.Contains("#Decorations"))
                        {
                            xOptions.m_fDecorations = (float)dValue;
                        }
                        else if (sLine.Contains("#HelpOnEasy"))
                        {
                            if (dValue == 0)
                            {
                                xOptions.m_bShowTips = false;
                            }
                        }
                        else if (sLine.Contains("#HasRunTutorial"))
                        {
                            if (dValue == 1)
                            {
                                xOptions.m_bHasEnteredTutorial = true;
                            }
                        }
                        else if (sLine.Contains("#IsLeftHanded"))
                        {
                            if (dValue == 1)
                            {
                                xOptions.m_bLeftHanded = true;
                            }
                        }
                        else if (sLine.Contains("#HasStartedArcade"))
                        {
                            if (dValue == 1)
                            {
                                xOptions.m_bHasStartedArcade = true;
                            }
                        }
                        else if (sLine.Contains("#Colorblind"))
                        {
                            if(dValue == 1)
                            {
                                xOptions.m_bColorblind = true;
                            }
                        }
                        else if(sLine.Contains("#Hurr"))
                        {
                            xAxeThrow.iHighScore = (int)dValue;
                        }
                        else if (sLine.Contains("#Carni"))
                        {
                            // "#CarnyTiles" does not contain "#Carni", so this branch does not
                            // catch the CarnyTiles line before the branch below.
                            if (dValue == 1)
                            {
                                xOptions.m_bHasStartedInCarnival = true;
                            }
                        }
                        else if (sLine.Contains("#CarnyTiles"))
                        {
                            if (dValue == 1)
                            {
                                xOptions.m_bUseCarnivalTiles = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // The reader is closed before the default file is written, so this read handle is
                // released before the same path is opened again for writing.
                reader.Close();
                this.CreateDefaultOptionsFile();
                return false;
            }
            reader.Close();
            this.Options_CheckAgainstMaxValues();
            return true;
        }
        /// <summary>
        /// Stores the new size and allocates fresh per-tile arrays indexed [x, y], which the
        /// runtime fills with zeros. Whatever was in the old maps is discarded. The viewport is
        /// centred on the map, for example at (350, 350) for a 700x700 field.
        /// </summary>
        private void ChangePlayfieldSize(int p_iWidth, int p_iHeight)
        {
            this.playFieldHeight = p_iHeight;
            this.playFieldWidth = p_iWidth;
            this.abyGameMap = new byte[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapOverlay = new short[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapWater = new ushort[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapLava = new ushort[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapNoEntry = new byte[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapMinerals = new byte[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapDisarmed = new byte[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapFogOfWar = new byte[this.playFieldWidth, this.playFieldHeight];
            this.abyGameMapEntities = new byte[this.playFieldWidth, this.playFieldHeight];

            this.xDecorations.abyGroundDecorations = new byte[this.playFieldWidth, this.playFieldHeight];
            this.xDecorations.abyWallDecorations = new byte[this.playFieldWidth, this.playFieldHeight];
            this.xDecorations.abyWallDecorationAppearcounter = new byte[this.playFieldWidth, this.playFieldHeight];
            this.xDecorations.abyGroundDecorationAppearcounter = new byte[this.playFieldWidth, this.playFieldHeight];
            this.v2ViewPort = new Vector2(playFieldWidth / 2, playFieldHeight / 2);
        }
        /// <summary>
        /// Resets the state of a game: it replaces the manager objects, clears every entity list
        /// and the dynamic maps, and zeroes the main tile arrays. The arrays must already be
        /// allocated at playFieldWidth by playFieldHeight, or the loops below go out of range.
        /// </summary>
        private void ClearGame()
        {
            resources = new Resources();
            xCity = new City();
            xSpecialBuildings = new BuildingsManager();
            xUSoGood = new USoGoodMaster();
            // Every favourite slot is set to -1.
            for (int i = 0; i < xPlayerInteraction.m_aiFavourites.Length; i++)
            {
                xPlayerInteraction.m_aiFavourites[i] = -1;
            }
            lArrow.Clear();
            lDwarf.Clear();
            lCave.Clear();
            lDuel.Clear();
            lDynamicEffects.Clear();
            lDynamite.Clear();
            lEnemy.Clear();
            lHole.Clear();
            lGrowingGrass.Clear();
            lLavaFront.Clear();
            lLavaMark.Clear();
            lMine.Clear();
            lPointFront.Clear();
            lStaticEffects.Clear();
            lStoneWall.Clear();
            lWallMerge.Clear();
            lWaterFront.Clear();
            lTreasure.Clear();
            lWarning.Clear();
            lDisarmedWaterSource.Clear();
            lDisarmedLavaSource.Clear();
            this.lParticles.Clear();
            this.lParticlesGround.Clear();
            lOutposts.Clear();
            xTowerDefense.lxTowers.Clear();
            xTowerDefense.lxBullets.Clear();
            xTowerDefense.lxSpawnSigns.Clear();
            lDynamicMaps.Clear();

            // The arrays are zeroed in place rather than reallocated, so their size stays whatever
            // ChangePlayfieldSize last set.
            for (int iCountX = 0; iCountX < this.playFieldWidth; iCountX++)
            {
                for (int iCountY = 0; iCountY < this.playFieldHeight; iCountY++)
                {
                    this.abyGameMap[iCountX, iCountY] = 0;
                    this.abyGameMapLava[iCountX, iCountY] = 0;
                    this.abyGameMapNoEntry[iCountX, iCountY] = 0;
                    this.abyGameMapOverlay[iCountX, iCountY] = 0;
                    this.abyGameMapWater[iCountX, iCountY] = 0;
                    this.abyGameMapMinerals[iCountX, iCountY] = 0;
                    this.abyGameMapDisarmed[iCountX, iCountY] = 0;
                    this.abyGameMapEntities[iCountX, iCountY] = 0;
                    this.xDecorations.abyGroundDecorations[iCountX, iCountY] = 0;
                    this.xDecorations.abyWallDecorations[iCountX, iCountY] = 0;
                }
            }

            // Both source counters restart at 1, not 0.
            this.byWaterSources = 1;
            this.byLavaSources = 1;
            iStateProgressA = 0;
            iStateProgressB = 0;
            // Random.Next(1000) gives each seed a value from 0 to 999.
            this.randSeedA = randomizer.Next(1000);
            this.randSeedB = randomizer.Next(1000);
            xPlayerInteraction.m_fSlowDownProgress = 0;
            xPlayerInteraction.m_iSlowDownCooldown = 0;
            this.Menu_Square.m_bInMenu = false;
            this.iFrameUpdates = 0;
        }
        /// <summary>
        /// Maps the enum to the matching string overload. Any value other than the four listed
        /// changes nothing.
        /// </summary>
        private void SetDifficulty(Difficulty.DifficultySetting enDifficulty)
        {
            if (enDifficulty == Difficulty.DifficultySetting.Easy)
            {
                SetDifficulty("Easy");
            }
            else if (enDifficulty == Difficulty.DifficultySetting.Normal)
            {
                SetDifficulty("Normal");
            }
            else if (enDifficulty == Difficulty.DifficultySetting.Hard)
            {
                SetDifficulty("Hard");
            }
            else if (enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
            {
                SetDifficulty("TordavoHardcore");
            }
        }
        /// <summary>
        /// Applies the shared defaults first (respawn on, 200 rush-mode dwarfs, mineral values
        /// 75/100/125/150), then the costs, flow speeds, spawn delay and map size for the named
        /// level. Any other string leaves the shared defaults applied but keeps the old map size
        /// and costs. Because ChangePlayfieldSize replaces every tile array, this discards the
        /// current map.
        /// </summary>
        private void SetDifficulty(string sDifficulty)
        {
            xDifficulty.m_bDwarfRespawn = true;
            xDifficulty.m_iRushModeDwarfsLeft = 200;
            this.ciMineralBronze = 75;
            this.ciMineralSilver = 100;
            this.ciMineralGold = 125;
            this.ciMineralCrystal = 150;

            // From Easy up to TordavoHardcore, the map grows from 500 to 1000 tiles square and the
            // dwarf spawn delay falls from 2200 to 1000. Water flow speed rises from 6 to 28, lava
            // flow speed from 3 to 13, and the backstab multiplier from 1.5 to 5.0.
            if (sDifficulty == "Easy")
            {
                xOptions.m_sDifficulty = "Easy";
                this.ciDwarfSpawnDelay = 2200;

                ChangePlayfieldSize(500, 500);
                this.ciCostBeer = 50;
                this.ciCostDynamite = 25;
                this.ciCostOutpost = 250;
                this.ciCostGreenArrowStart = 0;
                this.ciCostGreenArrow = 5;
                this.ciCostRedArrow = 5;
                this.ciCostRemove = 0;
                this.ciCostSolidify = 50;
                this.ciCostStoneWall = 20;
                this.ciCostWarrior = 75;
                this.ciWaterFlowSpeed = 6;
                this.ciLavaFlowSpeed = 3;
                this.ciCostTraining = 10;
                xDifficulty.m_fStealthBackstabMultiplier = 1.5f;
                this.ciWarriorSpawn = 1;
                xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Easy;                
            }
            else if (sDifficulty == "Normal")
            {
                xOptions.m_sDifficulty = "Normal";
                this.ciDwarfSpawnDelay = 1600;
                ChangePlayfieldSize(700, 700);
                this.ciCostBeer = 50;
                this.ciCostDynamite = 50;
                this.ciCostOutpost = 500;
                this.ciCostGreenArrowStart = 5;
                this.ciCostGreenArrow = 5;
                this.ciCostRedArrow = 5;
                this.ciCostRemove = 0;
                this.ciCostSolidify = 75;
                this.ciCostStoneWall = 30;
                this.ciCostWarrior = 100;
                this.ciWaterFlowSpeed = 13;
                this.ciLavaFlowSpeed = 5;
                this.ciCostTraining = 15;
                xDifficulty.m_fStealthBackstabMultiplier = 3.0f;
                this.ciWarriorSpawn = 1;
                xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Normal;
            }
            else if (sDifficulty == "Hard")
            {
                ChangePlayfieldSize(850, 850);
                xOptions.m_sDifficulty = "Hard";
                this.ciDwarfSpawnDelay = 1200;
                this.ciCostBeer = 50;
                this.ciCostDynamite = 60;
                this.ciCostOutpost = 500;
                this.ciCostGreenArrowStart = 5;
                this.ciCostGreenArrow = 5;
                this.ciCostRedArrow = 5;
                this.ciCostRemove = 0;
                this.ciCostSolidify = 100;
                this.ciCostStoneWall = 50;
                this.ciCostWarrior = 125;
                this.ciWaterFlowSpeed = 25;
                this.ciLavaFlowSpeed = 7;
                this.ciCostTraining = 20;
                xDifficulty.m_fStealthBackstabMultiplier = 4.0f;
                this.ciWarriorSpawn = 1;
                xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Hard;
            }
            else if (sDifficulty == "TordavoHardcore")
            {
                xOptions.m_sDifficulty = "TordavoHardcore";
                this.ciDwarfSpawnDelay = 1000;
                ChangePlayfieldSize(1000, 1000);
                this.ciCostBeer = 50;
                this.ciCostDynamite = 60;
                this.ciCostOutpost = 500;
                this.ciCostGreenArrowStart = 5;
                this.ciCostGreenArrow = 5;
                this.ciCostRedArrow = 5;
                this.ciCostRemove = 0;
                this.ciCostSolidify = 100;
                this.ciCostStoneWall = 50;
                this.ciCostWarrior = 150;
                this.ciWaterFlowSpeed = 28;
                this.ciLavaFlowSpeed = 13;
                this.ciCostTraining = 20;
                xDifficulty.m_fStealthBackstabMultiplier = 5.0f;
                this.ciWarriorSpawn = 1;
                xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.TordavoHardcore;
            }
        }

        /// <summary>
        /// Appends an exception report to the log at p_sLocation. The notice header is written only
        /// when the file did not exist before this call. Each entry records the version, the log
        /// path, the full exception text and sDebug3.
        /// </summary>
        private void OutputError(string p_sLocation, Exception e)
        {
            bool bCreated = false;
            if (!System.IO.File.Exists(p_sLocation))
            {
                bCreated = true;
            }

            // FileMode.Append creates the file if it is missing, so the existence check has to
            // come before this open.
            System.IO.FileStream writer_stream = new System.IO.FileStream(p_sLocation, System.IO.FileMode.Append, System.IO.FileAccess.Write);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(writer_stream);
            if (bCreated)
            {
                writer.WriteLine("PLEASE SEND THIS LOG TO bugreport@studio.example OR POST IT IN THE DEBUG SECTION OF OUR FORUM!");
                writer.WriteLine("");
                writer.WriteLine("...sorry :<");
            }
            writer.WriteLine("");
            writer.WriteLine("--- New Exception ---");
            writer.WriteLine("Version: " + this.csVersion);
            writer.WriteLine("Location: " + p_sLocation);
            writer.WriteLine("Generic Exception Handler: {0}", e.ToString());
            writer.WriteLine("Meow: " + sDebug3);
            writer.Close();
            writer_stream.Close();
        }

        /// <summary>
        /// Appends the message as a single line to "Output.txt", resolved against the current
        /// working directory. No header or timestamp is added.
        /// </summary>
        private void OutputErrorImmediate(string Message)
        {
            System.IO.FileStream writer_stream = new System.IO.FileStream("Output.txt", System.IO.FileMode.Append, System.IO.FileAccess.Write);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(writer_stream);
            writer.WriteLine(Message);
            writer.Close();
            writer_stream.Close();
        }
        /// <summary>
        /// Sends the message with an empty prefix.
        /// </summary>
        public void SendCrashReport(string p_sMessage)
        {
            SendCrashReport(p_sMessage, "");
        }

        /// <summary>
        /// Sends a crash report as a synchronous HTTP GET, so the call blocks until the server
        /// answers or the request fails. The query carries the version and a message made of the
        /// frame count, the prefix, sDebugStringSave and p_sMessage, joined by underscores. Any
        /// exception is swallowed, so reporting never throws to the caller.
        /// </summary>
        public void SendCrashReport(string p_sMessage, string p_sPrefix)
        {
            try
            {
                string sAddress =
                    "http://crashreports.example/dwarfs/addcrashreport.php?Version=" +
                    this.csVersion + "&Message=" +
                    this.iTrueFrameUpdates + "_" + p_sPrefix + sDebugStringSave +
                    "_" + p_sMessage;
                System.Net.WebRequest xRequest = System.Net.WebRequest.Create(sAddress);
                using (System.Net.WebResponse xGetResult = xRequest.GetResponse())
                using (System.IO.StreamReader xResponseReader = new System.IO.StreamReader(xGetResult.GetResponseStream()))
                {
                    // The response body is read and discarded. Reading it to the end completes the
                    // request before the response is disposed.
                    xResponseReader.ReadToEnd();
                }
            }
            catch { }

        }

        /// <summary>
        /// Turns a direction number into a unit vector in screen coordinates, where negative Y is
        /// up, so North is (0, -1). The input is reduced modulo 4 first, so 5 is treated as 1. In
        /// C# a negative input keeps its sign after %, and any remainder matching none of North,
        /// South or East returns (-1, 0).
        /// </summary>
        public Vector2 DirectionToVector2(int p_iDirection)
        {
            p_iDirection %= 4;
            if (p_iDirection == (int)Direction.North)
            {
                return new Vector2(0, -1);
            }
            else if (p_iDirection == (int)Direction.South)
            {
                return new Vector2(0, 1);
            }
            else if (p_iDirection == (int)Direction.East)
            {
                return new Vector2(1, 0);
            }
            else
            {
                return new Vector2(-1, 0);
            }
        }

        /// <summary>
        /// Reverses DirectionToVector2 using exact float equality. Only the three listed unit
        /// vectors are recognised, and every other vector, including zero and diagonals, returns
        /// West.
        /// </summary>
        public int Vector2ToDirection(Vector2 p_v2Direction)
        {
            if (p_v2Direction == new Vector2(0, -1))
            {
                return (int)Direction.North;
            }
            if (p_v2Direction == new Vector2(0, 1))
            {
                return (int)Direction.South;
            }
            if (p_v2Direction == new Vector2(1, 0))
            {
                return (int)Direction.East;
            }
            return (int)Direction.West;
        }
    }    
}
