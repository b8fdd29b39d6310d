/*
 * Runs the fade between game states and tracks achievements and quest progress. A fade-out counts
 * a frame counter up to iFadeDuration. It then does the work for the old state (iGameState) and
 * the target state (xGamestateFade.iTargetGameState), commits the target, and counts a fade-in
 * back. Granted achievements are stored by name and level in dsiAchievementsCollected, written to
 * a plain text file, and queued in lxWonAchievements. Achievement_Render animates that queue one
 * popup at a time. Quest objective counters in lfAltVals[0] are raised by the event hooks at the
 * end, and placeholders in objective text are filled from the same lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SteamWrap;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Steps the fade once per call: iFadeState 1 is fading out, 2 is fading in, and 0 does
        /// nothing here. With iFadeDuration 30, the transition work runs on the 31st fade-out call,
        /// because progress must exceed the duration. Nothing changes state mid-fade.
        /// </summary>
        void GamestateFade_Update()
        {
            // Fade-out phase: the screen darkens while this counter rises, and the state switch
            // happens only once the screen is fully black.
            if (xGamestateFade.iFadeState == 1)
            {
                xGamestateFade.iFadeProgress++;
                // This block runs once per fade, because iFadeState is set to 2 at its end. The
                // outgoing checks run first, then the target checks, then the state is committed.
                if (xGamestateFade.iFadeProgress > xGamestateFade.iFadeDuration)
                {
                    //-------OUTGOING---MODS
                    if (iGameState == (int)GameStateFade.GameState.CodexMenu)
                    {
                        // Leaving the codex resets its state before the controls are unloaded.
                        Codex_Reset();
                        xCodexControls.Unload();    // As of Patch Alpha 0.4.4a, we need to free up xCodexControls' loop in case we need to load in more videos.
                    }
                    else if ((iGameState == (int)GameStateFade.GameState.Game ||
                        iGameState == (int)GameStateFade.GameState.Campaign) &&
                        xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.MainMenu)
                    {
                        // Going back from a level or campaign to the title clears the level and
                        // replaces the sandbox controls with a fresh instance, so sandbox mode is
                        // off on the menu. It also switches to the title music and tells the sound
                        // system the game ended. Demo builds also write the options file here.
                        ClearGame();
                        Menu_Square.m_sOnCursor = "";
                        xSandboxControls = new SandboxControls();
                        xSoundSystem.SwitchMusic("TitleMusicX", "None");
                        xSoundSystem.EndGame();
                        if (bDemo)
                        {
                            SaveOptionsFile();
                        }
                    }// End of Else If States
                    else if (iGameState == (int)GameStateFade.GameState.DigModeAxeThrowing &&
                        xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.MainMenu)
                    {
                        // Leaving axe throwing for the menu only swaps the music; its textures are
                        // unloaded in the MainMenu target branch below.
                        xSoundSystem.SwitchMusic("TitleMusicX", "None");
                    }
                    //---------INCOMING---MODS
                    else if (iGameState == (int)GameStateFade.GameState.Game &&
                        xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.Game)
                    {
                        // Chances are, we just won or lost a level, but enough other stuff might've happened to confuse things up. Let's check!
                        if (xCampaignControls.bCampaignActive &&    // IF we're in Campaign mode, AND
                            ((xCampaignControls.bInTutorial && xCampaignControls.iMission > xTutorialDefinitions.lxMissionDefinitions.Count)
                            || (!xCampaignControls.bInTutorial && xCampaignControls.iMission > xChallengeDefinitions.lxMissionDefinitions.Count)))
                        {
                            // Once the mission index passes the number of missions in the active
                            // set (tutorial or challenge), the target is rewritten to MainMenu.
                            // For example, with 5 definitions and iMission 6, the player is sent
                            // to the menu. Because the target check below reads iTargetGameState
                            // afterwards, the MainMenu branch also runs in this same call.
                            xGamestateFade.iTargetGameState = (int)GameStateFade.GameState.MainMenu;
                            iMainMenu = 0;
                        }
                        else
                        {
                            ClearGame();            // One way or another, we're setting up a new level so we'll clear out the old one first. 
                            // A fresh level is generated immediately after clearing, while the
                            // screen is fully black.
                            GenerateLevel();

                            if (!xSoundSystem.bInitFailed)
                            {
                                // A victory or defeat cue is not left playing into the next level;
                                // the playlist moves on. This is checked only when sound
                                // initialisation succeeded.
                                if (xSoundSystem.cMusicCue.Name == "Victory" ||
                                    xSoundSystem.cMusicCue.Name == "Defeat")
                                {
                                    xSoundSystem.NextInPlaylist();
                                }

                            }
                            
                            iMainMenu = 0;
                            if (bDemo)
                            {
                                SaveOptionsFile();
                            }
                        }







                    }// End of INCOMING---MODS that check BOTH outgoing and incoming states
                    



                    //---------STUFF--WE--DO--NO--MATTER--THIS--CONDITIONS-----------------------




                    if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.CodexMenu)
                    {
                        // Sandbox games keep the in-game textures loaded while the codex is open.
                        if (!xSandboxControls.bSandboxActive)
                        {
                            xTextureHandler.UnloadIngameTextures(); // no real need to unload this if we're just visiting the codex from inside the game -- we'll need 'em soon enough
                        }
                        
                        // iGameState still holds the outgoing state here, because it is only
                        // overwritten after these branches.
                        xCodexControls.iOrigin = iGameState;


                    }
                    else if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.MainMenu)
                    {

                        // Every route to the title clears the level and resets the rush, dark,
                        // campaign and tower-defense flags, so the next start begins from default
                        // modes. Menu textures are loaded before the other texture sets are
                        // released.
                        ClearGame();
                        xDifficulty.m_bRushMode = false;
                        xDifficulty.m_bDarkMode = false;
                        xCampaignControls.bCampaignActive = false;
                        xTowerDefense.bIsActive = false;

                        xTextureHandler.LoadMainMenuTextures();

                        xTextureHandler.UnloadIngameTextures();
                        xTextureHandler.UnloadSandboxTextures();
                        xTextureHandler.UnloadTowerDefenseTextures();
                        xTextureHandler.UnloadAxeThrowTextures();
                    }
                    else if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.Options)
                    {
                        // Like the codex, the options screen is given the outgoing state before
                        // iGameState is overwritten.
                        Menu_Options.m_iSource = iGameState;
                    }
                    else if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.DigModeAxeThrowing)
                    {
                        // Entering axe throwing from the title drops the menu textures, stops the
                        // title cue and restores the music volume modifier to full.
                        if (iGameState == (int)GameStateFade.GameState.MainMenu)
                        {
                            xTextureHandler.UnloadMainMenuTextures();

                            if (!xSoundSystem.bInitFailed)
                            {
                                xSoundSystem.cMusicCue.Stop(AudioStopOptions.AsAuthored);

                                xSoundSystem.fMusicVolumeModTarget = 1.0f;

                            }
                        }

                        // Axe-throwing textures are loaded on every entry, including a restart
                        // from axe throwing itself.
                        xTextureHandler.LoadAxeThrowingTextures();

                        // The mode is initialised both on a first entry from the title and on a
                        // restart from within axe throwing.
                        if (iGameState == (int)GameStateFade.GameState.MainMenu ||
                            iGameState == (int)GameStateFade.GameState.DigModeAxeThrowing)
                        {
                            Init_AxeThrowing();
                            iMainMenu = 0;
                        }

                        // From the title, iMainMenu ends up as AxeThrowing rather than the 0 set
                        // just above, and the menu fade counter restarts.
                        if (iGameState == (int)GameStateFade.GameState.MainMenu)
                        {
                            iMainMenu = (int)MenuItem.AxeThrowing;
                            iMenuFade = 0;

                        }
                    }
                    else if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.Game)
                    {
                        // In-game textures follow the large-texture and carnival-tile options;
                        // sandbox and tower-defense extras are added on top when those modes are
                        // active.
                        xTextureHandler.LoadIngameTextures(xOptions.m_bLargeTextures, xOptions.m_bUseCarnivalTiles);
                        if (xSandboxControls.bSandboxActive)
                        {
                            xTextureHandler.LoadSandboxTextures();
                        }
                        if (xTowerDefense.bIsActive)
                        {
                            xTextureHandler.LoadTowerDefenseTextures();
                        }


                        // Starting a level from the title stops the title cue, generates the
                        // level, and releases the menu textures. At most one intro brief is then
                        // chosen, checked in this order: tower defense, dark mode, first arcade
                        // start. Each brief is shown only while its flag is unset.
                        if (iGameState == (int)GameStateFade.GameState.MainMenu)
                        {
                            if (!xSoundSystem.bInitFailed)
                            {
                                xSoundSystem.cMusicCue.Stop(AudioStopOptions.AsAuthored);

                                xSoundSystem.fMusicVolumeModTarget = 1.0f;

                            }
                            GenerateLevel();
                            iMainMenu = 0;

                            xTextureHandler.UnloadMainMenuTextures();
                        
                            // The tower-defense brief is shown once, and bTowerExplained stops it
                            // from appearing again.
                            if (xTowerDefense.bIsActive)
                            {
                                if (!xTowerDefense.bTowerExplained)
                                {
                                    iMenuFadeOut = -1;   // No immediate fade-out on this screen.
                                    xTowerDefense.bTowerExplained = true;
                                    iMainMenu = (int)MenuItem.DigModeTowerDefenseBrief;
                                }
                            }
                            else if (xDifficulty.m_bDarkMode)
                            {
                                if (!xDifficulty.m_bDarkModeExplained)
                                {
                                    // Dark mode reuses the tower-defense brief menu item and its
                                    // texture slot, loading its own description image into that
                                    // slot.
                                    xTextureHandler.TowerDefense_IntroScreen = xTextureHandler.xInGameContent.Load<Texture2D>("GUI/DarkModeDescription");
                                    iMenuFadeOut = -1;   // No immediate fade-out on this screen.
                                    xDifficulty.m_bDarkModeExplained = true;
                                    iMainMenu = (int)MenuItem.DigModeTowerDefenseBrief;
                                }
                            }
                            else if (bInArcadeMode && !xDifficulty.m_bRushMode && !xOptions.m_bHasStartedArcade)
                            {
                                // The arcade intro is shown only on the first arcade start that is
                                // not rush mode. The options file is saved so m_bHasStartedArcade
                                // keeps the brief from returning.
                                xTextureHandler.TowerDefense_IntroScreen = xTextureHandler.xInGameContent.Load<Texture2D>("GUI/ArcadeIntroScreen");
                                iMenuFadeOut = -1;   // No immediate fade-out on this screen.
                                xOptions.m_bHasStartedArcade = true;
                                iMainMenu = (int)MenuItem.DigModeTowerDefenseBrief;
                                SaveOptionsFile();

                            }
                        }
                        else if (iGameState == (int)GameStateFade.GameState.Game ||
                            iGameState == (int)GameStateFade.GameState.Campaign)
                        {
                            // Game to Game from a running level is a restart. In sandbox mode the
                            // current difficulty is applied again before the level is rebuilt.
                            if (xSandboxControls.bSandboxActive)
                            {
                                SetDifficulty(xDifficulty.m_enDifficulty);
                            }

                            ClearGame();            // One way or another, we're setting up a new level so we'll clear out the old one first. 
                            GenerateLevel();
                            iMainMenu = 0;
                            iMenuFadeOut = -1;      // The pause menu's fade-out is cut short by the restart.
                        }
                    }
                    else if (xGamestateFade.iTargetGameState == (int)GameStateFade.GameState.Exit)
                    {
                        // The Exit target ends the game during the blackout, and the fields below
                        // are still set afterwards.
                        this.Exit();
                    }

                    // Switches to the fade-in and commits the new state. The setup below therefore
                    // sees iGameState as the new state.
                    xGamestateFade.iFadeState = 2;
                    xGamestateFade.iFadeProgress = 0;
                    iGameState = xGamestateFade.iTargetGameState;

                    // Per-state setup on arrival: the codex plays music at a quarter of full
                    // volume, the score and options screens run their startup, and the title gets
                    // a new MainMenu with full music volume.
                    if (iGameState == (int)GameStateFade.GameState.CodexMenu)
                    {
                        xSoundSystem.fMusicVolumeModTarget = 0.25f;
                    }
                    else if (iGameState == (int)GameStateFade.GameState.DwarfHighScoreMenu)
                    {
                        Score_Startup();
                    }
                    else if (iGameState == (int)GameStateFade.GameState.Options)
                    {

                        Options_Startup();
                    }
                    else if (iGameState == (int)GameStateFade.GameState.MainMenu)
                    {
                        Menu_Main = new MainMenu();
                        xSoundSystem.fMusicVolumeModTarget = 1.0f;
                        iStateProgressA = 2;
                    }

                }
            }
            else if (xGamestateFade.iFadeState == 2)
            {
                // Fade-in phase: the overlay lightens as this counter rises, and the fade returns
                // to idle once it exceeds iFadeDuration.
                xGamestateFade.iFadeProgress++;

                // While iIsRunningSlowly is from 1 to 59, the decrement cancels the increment, so
                // the fade-in holds still on those frames instead of only slowing.
                if (this.iIsRunningSlowly > 0 && this.iIsRunningSlowly < 60)
                {
                    // IF we've just found fit to slow down, let's slow this progression down too because otherwise it looks weird.

                    xGamestateFade.iFadeProgress--;

                }

                    if (xGamestateFade.iFadeProgress > xGamestateFade.iFadeDuration)
                    {
                        // Back to idle, so further calls do nothing until another fade is started
                        // with iFadeState 1.
                        xGamestateFade.iFadeState = 0;
                        xGamestateFade.iFadeProgress = 0;
                    }
                

            }
        }
        /// <summary>
        /// Draws a full-screen black overlay by stretching txNoTex over the screen, so spriteBatch
        /// must already be begun. The alpha is progress over duration while fading out and its
        /// complement while fading in. For example, 15 of 30 gives 0.5 in both phases, and 10 of 30
        /// gives about 0.33 out and 0.67 in.
        /// </summary>
        void GamestateFade_Render()
        {
            if (xGamestateFade.iFadeState == 1)
            {
                Color cFade = new Color(Color.Black, ((float)xGamestateFade.iFadeProgress / (float)xGamestateFade.iFadeDuration));


                spriteBatch.Draw(txNoTex, new Rectangle(0, 0, screenWidth, screenHeight), cFade);
            }
            else if (xGamestateFade.iFadeState == 2)
            {
                Color cFade = new Color(Color.Black, (1.0f - ((float)xGamestateFade.iFadeProgress / (float)xGamestateFade.iFadeDuration)));


                spriteBatch.Draw(txNoTex, new Rectangle(0, 0, screenWidth, screenHeight), cFade);


                
            }

        }
        
        




        /// <summary>
        /// Tests whether video playback works by loading a test clip and playing it muted. Any
        /// exception from loading or playing turns bCanPlayVideo off. In every case
        /// bVideoTestCompleted is set, so the test is attempted once per call and its result stays
        /// in the two flags.
        /// </summary>
        void Video_TryRender()
        {
            if (bCanPlayVideo)
            {
                try
                {
                    xVideoLibrary.LoadVid("Codex/Video/LeTest");

                    xVideoPlayer.IsMuted = true;
                    xVideoPlayer.Play(xVideoLibrary.vidCurrentVid);
                    // If the player still reports Stopped after the first Play, Play is issued a
                    // second time.
                    if (xVideoPlayer.State == MediaState.Stopped)
                    {
                        xVideoPlayer.Play(xVideoLibrary.vidCurrentVid);
                    }
                }
                catch { this.bCanPlayVideo = false; }

                // This state check is outside the try, so it also runs after a failed load. A clip
                // that did start is unmuted and stopped straight away.
                if (xVideoPlayer.State == MediaState.Playing)
                {
                    xVideoPlayer.IsMuted = false;
                    xVideoPlayer.Stop();
                }

                bVideoTestCompleted = true;
            }
            else
            {
                bVideoTestCompleted = true;
            }
        }

        /// <summary>
        /// Each call saves the sDebug3 text and counts one more crash. From the tenth call on, a
        /// report with exceptionFatalError's text is sent and the game exits. Fewer than ten calls
        /// only update the counter and the saved string.
        /// </summary>
        void Crash()
        {
            sDebugStringSave = sDebug3;
            iCrashCounter++;
            if (iCrashCounter >= 10)
            {
                SendCrashReport(
                exceptionFatalError.ToString(),
                "EXHIBIT C_");

                this.Exit();
}

            


            
        }


        /// <summary>
        /// Only "English" loads definitions from content; any other language keeps the empty
        /// collection, so no achievements exist. Every definition name is added at level 0 before
        /// the saved file overwrites the levels. Dictionary.Add throws on a name already present,
        /// so dsiAchievementsCollected must be empty when this runs.
        /// </summary>
        void Initialize_Achievements(string p_sLanguage)
        {
            xAchievements.xAchievementCollection = new AchievementCollection();

            if (p_sLanguage == "English")
            {
                xAchievements.xAchievementCollection = this.Content.Load<AchievementCollection>("XML/English/AchievementDefinitions");
            }

            foreach (KeyValuePair<string, AchievementDefinition> kvp in xAchievements.xAchievementCollection.lxAchievementDefinitions)
            {
                xAchievements.dsiAchievementsCollected.Add(kvp.Key, 0);
            }

            _Achievements_Load();

        }
        /// <summary>
        /// Records a tier for a named achievement, queues its popup, unlocks it on the store from
        /// tier 2 and saves the file. A name that is not a key in dsiAchievementsCollected is
        /// ignored.
        /// </summary>
        void Achievement_GrantAchievement(string p_sAchievementName, int p_iLevel)
        {
            // In sandbox mode nothing is recorded, queued, saved or unlocked.
            if (xSandboxControls.bSandboxActive)    // Cheaters will get caught! MUWAHAHAHAHA
            {
                return;
            }


            // Only a higher level is recorded; a grant at or below the stored level is ignored, as
            // is an unknown name. For example, with level 2 stored, a grant of level 1 changes
            // nothing. Raising iShowAchievementLoop from 0 to 1 starts the popup in
            // Achievement_Render.
            if (xAchievements.dsiAchievementsCollected.ContainsKey(p_sAchievementName) &&
                xAchievements.dsiAchievementsCollected[p_sAchievementName] < p_iLevel)
            {
                xAchievements.dsiAchievementsCollected[p_sAchievementName] = p_iLevel;
                xAchievements.iShowAchievementLoop++;

                xAchievements.lxWonAchievements.Add(new WonAchievement(p_sAchievementName,p_iLevel));

                // ADD ACHIEVEMENT TO STEAM!

                if (p_iLevel >= 2)
                {
                    // The store index is the name's position when enumerating
                    // dsiAchievementsCollected, counting from 0. That dictionary was filled in
                    // definition order by Initialize_Achievements and
                    // _Achievements_CreateEmptyFile.
                    int iItNumber = 0;
                    foreach (KeyValuePair<string, int> kvp in xAchievements.dsiAchievementsCollected)
                    {
                        if (kvp.Key == p_sAchievementName)
                        {
                            _xSteamStats.UnlockAchievement(iItNumber);
                            break;  // WE GOT THE ACHIEVEMENT MOTHERFUCKER
                        }
                        iItNumber++;

                        // The numbers 0 to 12 of the class Steam Achievements corresspond to the dictionary entries in "dsiAchievementsCollected"
                        // I chose to make this relationship in this file, and not special the class. Fuck you, Steam! Nyeh!
                    }
                }
                // The whole dictionary is rewritten after every raised level, so the file always
                // matches memory.
                _Achievements_Save();
            }//IF achievement level is greater than the one that has been recorded as the one we have.

        }

        /// <summary>
        /// Checks arcade-only thresholds and grants tiers through Achievement_GrantAchievement.
        /// Each group tests the highest tier first, so at most one tier per group fires in a call.
        /// The m_bOver and bSquaresDug/bMineralsDug flags keep a passed threshold from firing
        /// again.
        /// </summary>
        void _Achievements_CheckForGrant()
        {
            

            if (bInArcadeMode)
            {
                // Other achievements are triggered elsewhere.
                
                if (lOutposts.Count >= 10)
                {
                    int iDiggerSpawners = 0;
                    for (int i = 0; i < lOutposts.Count; i++)
                    {
                        if (lOutposts[i].m_bDiggerSpawn)
                        {
                            iDiggerSpawners++;
                        }
                    }

                    if (iDiggerSpawners >= 20)
                    {
                        _xSteamStats.UnlockAchievement(12);
                        Achievement_GrantAchievement("In The Business", 3);
                    }
                    else if (iDiggerSpawners >= 10)
                    {
                        _xSteamStats.UnlockAchievement(12);
                        Achievement_GrantAchievement("In The Business", 2);
                    }
                    else if (iDiggerSpawners >= 5)
                    {
                        Achievement_GrantAchievement("In The Business", 1);
                    }
                }


                // Gold thresholds are 50000, 25000 and 10000. With 30000 gold and no flags set,
                // the 50000 test fails and the 25000 branch grants tier 2 and unlocks store
                // achievement 7.
                if (!resources.m_bOver50KG && resources.GetGold() >= 50000)
                {
                    resources.m_bOver50KG = true;
                    _xSteamStats.UnlockAchievement(7);
                    Achievement_GrantAchievement("For the Hoard", 3);
                }
                else if (!resources.m_bOver25KG && resources.GetGold() >= 25000)
                {
                    resources.m_bOver25KG = true;
                    _xSteamStats.UnlockAchievement(7);
                    Achievement_GrantAchievement("For the Hoard", 2);
                }
                else if (!resources.m_bOver10KG && resources.GetGold() >= 10000)
                {
                    resources.m_bOver10KG = true;
                    Achievement_GrantAchievement("For the Hoard", 1);
                }

                // The dug-square total adds saved lifetime data to the current game's count. For
                // example, 20000 plus 6000 gives 26000, which reaches tier 2 (25000) but not tier
                // 3 (100000).
                if (!xAchievements.bSquaresDug3 && (xPointlessData.iSquaresDug + xCurrentGamePointlessData.iSquaresDug) >= 100000)
                {
                    xAchievements.bSquaresDug3 = true;
                    Achievement_GrantAchievement("Diggy Kong", 3);
                    _xSteamStats.UnlockAchievement(0);
                }
                else if (!xAchievements.bSquaresDug2 && (xPointlessData.iSquaresDug + xCurrentGamePointlessData.iSquaresDug) >= 25000)
                {
                    xAchievements.bSquaresDug2 = true;
                    Achievement_GrantAchievement("Diggy Kong", 2);
                    _xSteamStats.UnlockAchievement(0);
                }
                else if (!xAchievements.bSquaresDug1 && (xPointlessData.iSquaresDug + xCurrentGamePointlessData.iSquaresDug) >= 5000)
                {
                    xAchievements.bSquaresDug1 = true;
                    Achievement_GrantAchievement("Diggy Kong", 1);
                }

                // Mineral squares use the same pattern with thresholds of 10000, 1000 and 100.
                if (!xAchievements.bMineralsDug3 && (xPointlessData.iMineralSquaresDug + xCurrentGamePointlessData.iMineralSquaresDug) >= 10000)
                {
                    xAchievements.bMineralsDug3 = true;
                    Achievement_GrantAchievement("Beard for Business", 3);
                    _xSteamStats.UnlockAchievement(1);
                }
                else if (!xAchievements.bMineralsDug2 && (xPointlessData.iMineralSquaresDug + xCurrentGamePointlessData.iMineralSquaresDug) >= 1000)
                {
                    xAchievements.bMineralsDug2 = true;
                    _xSteamStats.UnlockAchievement(1);
                    Achievement_GrantAchievement("Beard for Business", 2);
                }
                else if (!xAchievements.bMineralsDug1 && (xPointlessData.iMineralSquaresDug + xCurrentGamePointlessData.iMineralSquaresDug) >= 100)
                {
                    xAchievements.bMineralsDug1 = true;
                    Achievement_GrantAchievement("Beard for Business", 1);
                }

            }
            
        }

        /// <summary>
        /// The icon sheet is a grid 10 icons wide with 104-pixel cells. Each icon is the 102-pixel
        /// square inside its cell, inset by 1 pixel. For example, position 23 is column 3, row 2,
        /// giving the rectangle (313, 209, 102, 102).
        /// </summary>
        Rectangle Achievement_GetSourceRect(int iPos)
        {
            int iColumn = (iPos % 10);
            int iRow = (iPos / 10);

            return new Rectangle((104 * iColumn) + 1, (104 * iRow) + 1, 102, 102);


        }
        /// <summary>
        /// Animates the front entry of lxWonAchievements, which must not be empty, driven by
        /// iShowAchievementLoop. The glow fades in over frames 1 to 15 with the panel hidden, then
        /// fades out over 16 to 30. The panel stays opaque until 120 and then fades over 70 frames
        /// with glimmer particles. The entry is dequeued once the counter passes 190. spriteBatch
        /// must already be begun.
        /// </summary>
        void Achievement_Render()
        {
            // While that other queue is flashing, the popup is neither drawn nor advanced, so its
            // timeline pauses.
            if (xUSoGood.lenUGoodQueue.Count > 0 && xUSoGood.iCurrentFlashCounter > 1)
            {
                return;
            }

            float fAlpha = 1.0f;
            float fAlpha2 = 0.0f;

            int iAdvanceLoopA = 0;
            int iAdvanceLoopB = 15;
            int iAdvanceLoopC = 30;
            int iAdvanceLoopD = 70;
            int iAdvanceLoopE = 120;

            AchievementDefinition ad = xAchievements.xAchievementCollection.lxAchievementDefinitions[xAchievements.lxWonAchievements[0].sID];
            // Levels 1 to 3 become 0 to 2, which select the column of the border strip below.
            int iLevel = xAchievements.lxWonAchievements[0].iLevel - 1;
            string sDesc = ad.sDescriptionLv1;
            if (xAchievements.lxWonAchievements[0].iLevel == 2)
            {
                sDesc = ad.sDescriptionLv2;
            }
            else if (xAchievements.lxWonAchievements[0].iLevel == 3)
            {
                sDesc = ad.sDescriptionLv3;
            }
            sDesc = String_CutToSize(sDesc,310,font);

            if (xAchievements.iShowAchievementLoop == 1)
            {
                // The icon rectangle is computed only on a popup's first frame and reused for the
                // rest of it.
                xAchievements.recIconSource = Achievement_GetSourceRect(ad.iAssetPosition);
            }
            
            // The panel is centred on the point (screenWidth - 290, 180).
            Vector2 v2 = new Vector2((screenWidth - 290), 180) - new Vector2((xTextureHandler.Achievements_Underlay.Width / 2), xTextureHandler.Achievements_Underlay.Height / 2);

            if (xAchievements.iShowAchievementLoop > iAdvanceLoopE)
            {
                // At counter 121 the panel alpha is about 0.99, and at 190 it is 0.
                fAlpha = 1.0f - ((xAchievements.iShowAchievementLoop - iAdvanceLoopE) / 70.0f);

                // During the fade-out, seven glimmer particles per frame are placed at random
                // inside the panel, 30 and 40 pixels in from its top-left corner.
                for (int i = 0; i < 7; i++)
                {
                    Vector2 v2Glim = v2 + new Vector2(30.0f, 40.0f);
                    v2Glim.X += (((float)(randomizer.NextDouble())) * (xTextureHandler.Achievements_Underlay.Width - 60));
                    v2Glim.Y += (((float)(randomizer.NextDouble())) * (xTextureHandler.Achievements_Underlay.Height - 80));

                    AddParticleEffect(v2Glim, "Quest Glimmer", 2.0f, 0.0f, 0.0f);
                }
            }
            else if (xAchievements.iShowAchievementLoop > iAdvanceLoopB)
            {
                fAlpha2 = 1.0f - (((float)xAchievements.iShowAchievementLoop - (float)iAdvanceLoopB) / (iAdvanceLoopC - iAdvanceLoopB));
            }
            else if (xAchievements.iShowAchievementLoop > iAdvanceLoopA)
            {
                fAlpha2 = (((float)xAchievements.iShowAchievementLoop - (float)iAdvanceLoopA) / (iAdvanceLoopB - iAdvanceLoopA));
                if (fAlpha2 > 1.0f)
                {
                    fAlpha2 = 1.0f;
                }

                fAlpha = 0.0f;
            }
            xAchievements.iShowAchievementLoop++;

            // After the last frame, the entry is removed and the stats are pushed and reloaded.
            // The next queued popup, if any, restarts at 1 so its icon rectangle is set. The
            // drawing below still uses the removed entry's definition for this frame.
            if (xAchievements.iShowAchievementLoop > iAdvanceLoopE + 70)
            {
                xAchievements.iShowAchievementLoop = 0;
                xAchievements.lxWonAchievements.RemoveAt(0);
                _xSteamStats.UpdateStatsAchievements();
                _xSteamStats.ReloadStats();

                if (xAchievements.lxWonAchievements.Count > 0)
                {
                    xAchievements.iShowAchievementLoop = 1;
                }
            }

            spriteBatch.Draw(xTextureHandler.Achievements_IconSheet, v2 + new Vector2(68.0f, 19), xAchievements.recIconSource, new Color(Color.White, fAlpha), 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.0f);

            // Between counter values 31 and 69 the panel is drawn through fxGleam with a progress
            // from 0 to about 0.97. This needs the batch to be ended and restarted with the
            // effect. It is restarted afterwards with default Begin settings, so those defaults
            // apply to later draws in this batch.
            if (xAchievements.iShowAchievementLoop > iAdvanceLoopC && xAchievements.iShowAchievementLoop < iAdvanceLoopD)
            {
                this.spriteBatch.End();

                float fGleamProgress = ((float)xAchievements.iShowAchievementLoop - iAdvanceLoopC) / (iAdvanceLoopD - iAdvanceLoopC);

                fxGleam.Parameters["foo"].SetValue(fGleamProgress);
                fxGleam.Parameters["gleamWidth"].SetValue(0.025f);

                // XNA 4: the sprite batch applies the effect's pass itself.
                this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, fxGleam);
                //fxGleam.Begin();

                //fxGleam.CurrentTechnique.Passes[0].Begin();

                spriteBatch.Draw(xTextureHandler.Achievements_Underlay, v2, null, new Color(Color.White, fAlpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

                this.spriteBatch.End();

                //fxGleam.CurrentTechnique.Passes[0].End();

                //fxGleam.End();

                this.spriteBatch.Begin();
            }
            else
            {
                spriteBatch.Draw(xTextureHandler.Achievements_Underlay, v2, null, new Color(Color.White, fAlpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            // Each border frame is 81 by 77 pixels, side by side, so level 3 takes x = 162.
            spriteBatch.Draw(xTextureHandler.Achievements_Borders, v2 + new Vector2(67.5f, 20f), new Rectangle(81 * iLevel, 0, 81, 77), 
                new Color(Color.White, fAlpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

			// The name is drawn twice: a black shadow 4 pixels right and down at half alpha, then
			// the Linen text. Both are rotated 0.05 radians.
			spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, ad.sName, v2+ 
                new Vector2(168+4, 64), new Color(Color.Black, fAlpha * 0.5f), 0.05f, Vector2.Zero, 1.0f,SpriteEffects.None,1.0f);
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, ad.sName, v2 +
                new Vector2(168, 64-4), new Color(Color.Linen, fAlpha), 0.05f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);


            // The glow layer uses the separate fAlpha2, so it can flash while the panel itself is
            // still hidden.
            spriteBatch.Draw(xTextureHandler.Achievements_UnderlayGlow, v2, null, new Color(Color.White, fAlpha2), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
        }



        /// <summary>
        /// Rewrites the file from scratch. It writes two lines starting with '!', then one line per
        /// achievement with the level digit directly followed by the name (for example "2For the
        /// Hoard"), then five more '!' lines. _Achievements_Load skips lines starting with '!' or
        /// '0', so only earned levels are read back.
        /// </summary>
        void _Achievements_Save()
        {
            FileStream fs = new FileStream(sFilePathAchievements, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine("!ZOMG don't cheat man that's not cool brah!");
            sw.WriteLine("!This is just a temporary solution, of course. If we get onto Steam, achievements will be chilling at their crib");

            
            string sLvl;
            foreach (KeyValuePair<string, int> kvp in xAchievements.dsiAchievementsCollected)
            {
                sLvl = "" + kvp.Value;
                sw.WriteLine(sLvl + kvp.Key);
            }

            

            for (int i = 0; i < 5; i++)
            {
                sw.WriteLine("!LOLOLOLOLOL");
            }

            sw.Close();
        }
        /// <summary>
        /// Resets every defined achievement to level 0 and writes that to disk.
        /// </summary>
        void _Achievements_CreateEmptyFile()
        {
            xAchievements.dsiAchievementsCollected.Clear();
            foreach (KeyValuePair<string, AchievementDefinition> kvp in xAchievements.xAchievementCollection.lxAchievementDefinitions)
            {
                xAchievements.dsiAchievementsCollected.Add(kvp.Key, 0);
            }

            _Achievements_Save();
        }
        /// <summary>
        /// A missing file is replaced by an all-zero one, leaving the levels already in memory at
        /// 0. Otherwise each line that is not empty and starts with neither '0' nor '!' is parsed:
        /// a leading '2' or '3' gives that level, any other first character gives 1, and the rest
        /// is the name. The indexer assignment adds a name that has no definition as a new key.
        /// </summary>
        void _Achievements_Load()
        {
            if (!File.Exists(sFilePathAchievements))
            {
                _Achievements_CreateEmptyFile();

                return; // THERE WAS NO ACHIEVEMENTS FILE!
            }


            xHighScore = new HighScore();

            FileStream xFileStream = new FileStream(sFilePathAchievements, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamReader xReader = new StreamReader(xFileStream);

            while (!xReader.EndOfStream)
            {
                string sLine = xReader.ReadLine();
                if (sLine.Length > 0 && sLine[0] != '0' && sLine[0] != '!')
                {
                    int iLvl = 1;
                    if (sLine[0] == '2')
                    {
                        iLvl = 2;
                    }
                    else if (sLine[0] == '3')
                    {
                        iLvl = 3;
                    }
                    string sID = sLine.Substring(1);

                    xAchievements.dsiAchievementsCollected[sID] = iLvl;
                }
            }

            xReader.Close();

            
        }

        /// <summary>
        /// Fills objective placeholders one at a time, replacing "&lt;br&gt;" with line breaks
        /// first. In a placeholder, the letter after '{' picks the source and the digit before '}'
        /// is the list index. "f" prints lfAltVals and "v" prints lv2AltVals. "t" turns a frame
        /// count from lfAltVals into m:ss at 63 frames per second, so 7875 frames is 125 seconds,
        /// shown as "2:05".
        /// </summary>
        string Quest_ParseObjective(string p_sString, QuestObjective p_xObjective)
        {
            bool bLoop = true;

            p_sString = p_sString.Replace("<br>", "\n");

            while (bLoop)
            {
                int iPos = p_sString.IndexOf("{");
                int iPos2 = p_sString.IndexOf("}");

                // The loop ends when no '{' or '}' remains, or when the first '}' comes before the
                // first '{'.
                if (iPos < 0 || iPos2 < 0 || (iPos2 - iPos) < 0)
                {
                    break;
                }
                else
                {
                    string sPlaceholderType = p_sString.Substring(iPos + 1, 1);
                    string sPlaceholderIndex = p_sString.Substring(iPos2 - 1, 1);
                    if (sPlaceholderType == "f")
                    {
                        int j = (int)Convert.ToDouble(sPlaceholderIndex);
                        string sAdd = "" + p_xObjective.lfAltVals[j];

                        // String.Replace swaps every copy of this exact placeholder at once, so
                        // repeated placeholders need no extra passes.
                        p_sString = p_sString.Replace(p_sString.Substring(iPos, iPos2 - iPos + 1), sAdd);
                    }
                    else if (sPlaceholderType == "v")
                    {
                        int j = (int)Convert.ToDouble(sPlaceholderIndex);
                        string sAdd = "" + p_xObjective.lv2AltVals[j];

                        p_sString = p_sString.Replace(p_sString.Substring(iPos, iPos2 - iPos + 1), sAdd);
                    }
                    else if (sPlaceholderType == "t")
                    {
                        int j = (int)Convert.ToDouble(sPlaceholderIndex);
                        int iFrames = (int)p_xObjective.lfAltVals[j];

                        int iTotalSeconds = (iFrames / 63);
                        string sExtra = "";
                        if (iTotalSeconds%60 < 10)
                        {
                            sExtra = "0";
                        }
                        string sAdd = (iTotalSeconds / 60) + ":" + sExtra + (iTotalSeconds % 60);

                        p_sString = p_sString.Replace(p_sString.Substring(iPos, iPos2 - iPos + 1), sAdd);
                    }
                    else
                    {
                        // An unknown placeholder letter sends the menu to the title and stops
                        // parsing, so the rest of the text keeps its braces.
                        iMainMenu = (int)MenuItem._Title;    // Oh god a major error!
                        break;
                    }
                }





            }

            return p_sString;
        }



        /// <summary>
        /// Raises counters on every objective of quests that are neither completed nor failed.
        /// Quantity objectives add the gold value, square objectives add 1, and quality objectives
        /// add 1 only when the mineral type equals lfAltVals[2] truncated to an int. Only
        /// lfAltVals[0] changes; completion flags are not touched.
        /// </summary>
        void Quest_CheckForUpdate_Minerals(int iValueInGold, int iValueInType)
        {
            for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
            {
                if (!xCampaignControls.lxQuestLog[i].bCompleted && !xCampaignControls.lxQuestLog[i].bFailed)
                {
                    for (int j = 0; j < xCampaignControls.lxQuestLog[i].lxObjectives.Count; j++)
                    {
                        QuestObjective xTemp = xCampaignControls.lxQuestLog[i].lxObjectives[j];

                        if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.MineMineralQuantity)
                        {
                            xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + iValueInGold;
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.MineMineralSquares)
                        {
                            xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.MineMineralQuality)
                        {
                            if (iValueInType == (int)xTemp.lfAltVals[2])
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                            
                        }

                        



                    }// End of for loop through objectives
                }// End of IF not completed
            }// End of for loop through quest log
        }
        /// <summary>
        /// For active quests, any disarm counts toward TrapAny, and the "Lava" and "Water" types
        /// count toward their own objectives. An "Overlay" disarm marks DontTrapUnknown objectives
        /// as failed. That sets bFailed on the objective, not on the quest.
        /// </summary>
        void Quest_CheckForUpdate_Disarm(string sType, int iCaveSize)
        {
            for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
            {
                if (!xCampaignControls.lxQuestLog[i].bCompleted && !xCampaignControls.lxQuestLog[i].bFailed)
                {
                    for (int j = 0; j < xCampaignControls.lxQuestLog[i].lxObjectives.Count; j++)
                    {
                        QuestObjective xTemp = xCampaignControls.lxQuestLog[i].lxObjectives[j];

                        if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.TrapAny)
                        {
                            xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.TrapLava)
                        {
                            if (sType == "Lava")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                            
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.TrapWater)
                        {
                            if (sType == "Water")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.DontTrapUnknown)
                        {
                            if (sType == "Overlay")
                            {
                                xTemp.bFailed = true;
                            }
                        }




                    }// End of for loop through objectives
                }// End of IF not completed
            }// End of for loop through quest log
        }
        /// <summary>
        /// For active quests, each kill counts toward KillMinions, and "Goblin", "Spider" and
        /// "Shaman" also count toward their matching objective.
        /// </summary>
        void Quest_CheckForUpdate_KillMinions(string sEnemyType, string sDeathSource)
        {
            for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
            {
                if (!xCampaignControls.lxQuestLog[i].bCompleted && !xCampaignControls.lxQuestLog[i].bFailed)
                {
                    for (int j = 0; j < xCampaignControls.lxQuestLog[i].lxObjectives.Count; j++)
                    {
                        QuestObjective xTemp = xCampaignControls.lxQuestLog[i].lxObjectives[j];

                        if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillMinions)
                        {
                            xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillGoblins)
                        {
                            if (sEnemyType == "Goblin")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }

                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillSpiders)
                        {
                            if (sEnemyType == "Spider")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillShaman)
                        {
                            if (sEnemyType == "Shaman")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }




                    }// End of for loop through objectives
                }// End of IF not completed
            }// End of for loop through quest log
        }

        /// <summary>
        /// Same pattern for bosses: KillBosses counts every call, and Shaman, SpiderQueen and Lich
        /// match by type name. KillShaman objectives are also matched by
        /// Quest_CheckForUpdate_KillMinions, so a shaman passed to both methods adds 2.
        /// </summary>
        void Quest_CheckForUpdate_KillBosses(string sEnemyType, string sDeathSource)
        {
            for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
            {
                if (!xCampaignControls.lxQuestLog[i].bCompleted && !xCampaignControls.lxQuestLog[i].bFailed)
                {
                    for (int j = 0; j < xCampaignControls.lxQuestLog[i].lxObjectives.Count; j++)
                    {
                        QuestObjective xTemp = xCampaignControls.lxQuestLog[i].lxObjectives[j];

                        if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillBosses)
                        {
                            xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillShaman)
                        {
                            if (sEnemyType == "Shaman")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillSpiderQueen)
                        {
                            if (sEnemyType == "SpiderQueen")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }
                        else if (xTemp.enObjectiveType == QuestObjective.ObjectiveType.KillLich)
                        {
                            if (sEnemyType == "Lich")
                            {
                                xTemp.lfAltVals[0] = xTemp.lfAltVals[0] + 1;
                            }
                        }




                    }// End of for loop through objectives
                }// End of IF not completed
            }// End of for loop through quest log
        }
        
        


        

    }
}
