/*
 * Loads the game's content at startup and drives its per-frame update. LoadContent restores the
 * persistent challenge and high score record from a main save file, falling back to a backup copy.
 * It then applies the demo limit and loads the audio banks. Next it sets screen-dependent GUI
 * scaling, allocates the map arrays and loads textures, fonts, shaders and text collections, then
 * syncs achievements. A failure in the gameworld block puts the game in state -10, which Update
 * handles as a crash screen that sends a report, writes a log or exits. Update polls the platform
 * services and sound, reads input, then dispatches on iGameState and iMainMenu, timing input and
 * update for a debug readout.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once before the first Update. Each stage has its own try block: a save-data failure
        /// logs and requests exit, an audio failure only switches the sound system, and a gameworld
        /// failure leaves the game in state -10 instead of throwing.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.GraphicsDevice);
            spriteBatch2 = new SpriteBatch(base.GraphicsDevice);

            try
            {
                // Both mission collections load before the save file because every branch below
                // sizes the challenge list from the challenge definition count.
                xTutorialDefinitions = Content.Load<MissionCollection>("XML/English/TutorialDefinitions");
                xChallengeDefinitions = Content.Load<MissionCollection>("XML/English/ChallengeDefinitions");
                // A missing main file takes the first-run branch at the bottom. The backup is
                // consulted only when the main file exists but fails to load.
                if (File.Exists(sAppData + "HurrDurr"))
                {
                    Boolean bMainLoadFailed = false;
                    Boolean bBackupLoadFailed = false;
                    try
                    {
                        // Any exception from this load, such as a corrupt file, is swallowed and
                        // only marks the main load as failed.
                        xPointlessData = SaveLoad.LoadPointlessData(sAppData + "HurrDurr");
                        
                    }
                    catch
                    {
                        bMainLoadFailed = true;
                    }
                    if (bMainLoadFailed)
                    {
                        try
                        {
                            // Tried only after the main file failed. A successful backup leaves
                            // bBackupLoadFailed false, so the repair branch below runs with
                            // bMainLoadFailed still true.
                            xPointlessData = SaveLoad.LoadPointlessData(sAppData + "BurrFlurr");
                            
                        }
                        catch
                        {
                            bBackupLoadFailed = true;
                        }
                    }

                    // Reached only when both the main file and the backup failed to load. bBackupLoadFailed
                    // stays false when the main file loaded, so the else branch runs for a file
                    // read from either copy.
                    if (bBackupLoadFailed)
                    {
                        // Builds a fresh record with one zero per challenge definition and ten
                        // "-Empty-" entries scoring 0 in each of the three high score tables. It
                        // then writes this record over the main file so the next start loads it
                        // directly; the backup file is not touched here.
                        xPointlessData = new PointlessData();
                        xPointlessData.liChallengesCompleted = new List<int>();
                        for (int i = 0; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                        {
                            xPointlessData.liChallengesCompleted.Add(0);
                        }
                        xPointlessData.lxTowerDefenseEntries = new List<HighScoreEntry>();
                        for (int i = 0; i < 10; i++)
                        {
                            xPointlessData.lxTowerDefenseEntries.Add(new HighScoreEntry("-Empty-", 0));
                        }
                        xPointlessData.lxRushModeEntries = new List<HighScoreEntry>();
                        for (int i = 0; i < 10; i++)
                        {
                            xPointlessData.lxRushModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                        }
                        xPointlessData.lxDarkModeEntries = new List<HighScoreEntry>();
                        for (int i = 0; i < 10; i++)
                        {
                            xPointlessData.lxDarkModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                        }
                        SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");

                    }
                    else
                    {
                        try
                        {
                            // Pads the completion list with zeros when more challenges are defined
                            // than the save holds. For example, a save with 12 entries and 15
                            // definitions gains three zeros; a longer list is left as is. A null
                            // list throws here and lands in the catch.
                            for (int i = xPointlessData.liChallengesCompleted.Count; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                            {
                                xPointlessData.liChallengesCompleted.Add(0);
                            }
                        }
                        catch
                        {
                            // Rebuilds the record and lets Merge bring over what it takes from the
                            // old one. The loop adds to liChallengesCompleted without creating it,
                            // so the PointlessData constructor must supply that list.
                            PointlessData xOldData = xPointlessData;
                            xPointlessData = new PointlessData();
                            for (int i = 0; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                            {
                                xPointlessData.liChallengesCompleted.Add(0);
                            }
                            xPointlessData.Merge(xOldData);
                        }

                        // Each table must hold exactly ten entries. A null table, or one of any
                        // other length, is replaced by ten empty entries, so its earlier scores
                        // are dropped rather than trimmed or padded.
                        if (xPointlessData.lxRushModeEntries == null || xPointlessData.lxRushModeEntries.Count != 10)
                        {
                            xPointlessData.lxRushModeEntries = new List<HighScoreEntry>();
                            for (int i = 0; i < 10; i++)
                            {
                                xPointlessData.lxRushModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                            }
                        }
                        if (xPointlessData.lxDarkModeEntries == null || xPointlessData.lxDarkModeEntries.Count != 10)
                        {
                            xPointlessData.lxDarkModeEntries = new List<HighScoreEntry>();
                            for (int i = 0; i < 10; i++)
                            {
                                xPointlessData.lxDarkModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                            }
                        }
                        if (xPointlessData.lxTowerDefenseEntries == null || xPointlessData.lxTowerDefenseEntries.Count != 10)
                        {
                            xPointlessData.lxTowerDefenseEntries = new List<HighScoreEntry>();
                            for (int i = 0; i < 10; i++)
                            {
                                xPointlessData.lxTowerDefenseEntries.Add(new HighScoreEntry("-Empty-", 0));
                            }
                        }

                        // Overwrites the backup with the main file only when the main file
                        // loaded: copying a file that failed to load would replace the good
                        // backup with the bad one.
                        if (!bMainLoadFailed)
                        {
                            File.Copy(sAppData + "HurrDurr", sAppData + "BurrFlurr", true);
                        }
                    }
                }
                else
                {
                    // With no save file the defaults are written into the existing xPointlessData
                    // instance rather than a new one. Unlike the branch where both files failed,
                    // nothing is saved here.
                    xPointlessData.liChallengesCompleted = new List<int>();
                    for (int i = 0; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                    {
                        xPointlessData.liChallengesCompleted.Add(0);
                    }
                    xPointlessData.lxTowerDefenseEntries = new List<HighScoreEntry>();
                    for (int i = 0; i < 10; i++)
                    {
                        xPointlessData.lxTowerDefenseEntries.Add(new HighScoreEntry("-Empty-", 0));
                    }
                    xPointlessData.lxRushModeEntries = new List<HighScoreEntry>();
                    for (int i = 0; i < 10; i++)
                    {
                        xPointlessData.lxRushModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                    }
                    xPointlessData.lxDarkModeEntries = new List<HighScoreEntry>();
                    for (int i = 0; i < 10; i++)
                    {
                        xPointlessData.lxDarkModeEntries.Add(new HighScoreEntry("-Empty-", 0));
                    }

                    
                }

            }
            catch (Exception ex)
            {
                // Any exception from the mission collections or the record handling is written to
                // ErrorLol.txt in the app data folder, and exit is requested. base.Exit() returns,
                // so the loading below still runs.
                sDebug3 = "Error In Loading P-Data";
                OutputError(sAppData + "ErrorLol.txt", ex);
                base.Exit();
            }

            

            // A build whose sDVersion differs from this fixed string runs as a demo. A trial timer
            // above 113400 first triggers recreation of the default options file, and then the cap
            // is written into xOptions.
            if (sDVersion != "xaB76iiK")
            {
                bDemo = true;
                if (xOptions.m_iTrialTimer > 113400)
                {
                    CreateDefaultOptionsFile();
                    xOptions.m_iTrialTimer = 113400;
                }
            }
           
            //Audio
            try
            {
                // The engine and both banks are created in order. An exception from any of them
                // makes the catch build the sound system through its bool constructor instead.
                // audioEngine stays null only if its own constructor failed.
                audioEngine = new AudioEngine("Content/Sound/Zound.xgs");
                waveBank = new WaveBank(audioEngine, "Content/Sound/MusicWaveBank.xwb");
                soundBank = new SoundBank(audioEngine, "Content/Sound/MusicSoundBank.xsb");

                xSoundSystem = new SoundSystem(audioEngine, soundBank, waveBank);
                // The playlist is shuffled only when all three audio objects were created.
                SoundSystem_RandomizePlaylist();
            }
            catch (Exception)
            {
                xSoundSystem = new SoundSystem(true);
               
            }
            

            //Main Gameworld

            try
            {
                //device
                device = graphics.GraphicsDevice;
                // The back buffer size is read once here. The GUI scale, the stick start position
                // and the first pause menu column below are derived from it.
                screenWidth = device.PresentationParameters.BackBufferWidth;
                screenHeight = device.PresentationParameters.BackBufferHeight;
                fGUIScale = 1f;
                // Screens narrower than 1280 pixels shrink the GUI proportionally; wider ones keep
                // 1. The option then blends in, giving a factor of 0.5 at m_fGUIScale 0 and 1 at
                // m_fGUIScale 1. For example, width 1024 gives 0.8, and an option of 0.5
                // multiplies that by 0.75 for 0.6.
                if (screenWidth < 1280)
                {
                    fGUIScale = (float)screenWidth / 1280f;
                }
                fGUIScale *= 0.5f + xOptions.m_fGUIScale * 0.5f;
                // Unlike fGUIScale, this ratio is not capped at 1, so a 1920-wide screen gives
                // 1.5.
                fScaleVs1280p = (float)screenWidth / 1280f;
                IsMouseVisible = false;
                // Update repeats this check every frame and calls audioEngine.Update only while
                // the flag is false.
                if (audioEngine == null)
                {
                    xSoundSystem.bInitFailed = true;
                }

                recCurrentScreen = new Rectangle(0, 0, 0, 0);
                // The virtual stick starts at the screen centre, for example (640, 360) on a
                // 1280x720 back buffer, using integer halves.
                xPlayerInteraction.m_v2LeftStickPosition = new Vector2(screenWidth / 2, screenHeight / 2);

                // State -10 means a crash was already recorded. The return skips the rest of the
                // method, including the axe throw render target at the end.
                if (iGameState == -10)
                {
                    return;
                }

                // The first five pause menu buttons form a 225-wide column starting 110 pixels
                // left of centre, with tops 100 pixels apart from 175 to 575. The last four sit at
                // fixed coordinates in a two-by-two grid that does not follow the screen width.
                crPauseMenuOption[0] = new Rectangle(screenWidth / 2 - 110, 175, 225, 75);
                crPauseMenuOption[1] = new Rectangle(screenWidth / 2 - 110, 275, 225, 75);
                crPauseMenuOption[2] = new Rectangle(screenWidth / 2 - 110, 375, 225, 75);
                crPauseMenuOption[3] = new Rectangle(screenWidth / 2 - 110, 475, 225, 75);
                crPauseMenuOption[4] = new Rectangle(screenWidth / 2 - 110, 575, 225, 75);
                crPauseMenuOption[5] = new Rectangle(400, 500, 225, 75);
                crPauseMenuOption[6] = new Rectangle(650, 500, 225, 75);
                crPauseMenuOption[7] = new Rectangle(400, 600, 225, 75);
                crPauseMenuOption[8] = new Rectangle(650, 600, 225, 75);


                //variables
                playFieldWidth = 1000;
                playFieldHeight = 1000;


                // Every map layer is a 1000 by 1000 grid indexed by the same coordinates. The
                // eight byte grids take one million bytes each and the three 16-bit grids two
                // million each, about 14 million bytes in total.
                abyGameMap = new byte[playFieldWidth, playFieldHeight];
                abyGameMapOverlay = new short[playFieldWidth, playFieldHeight];
                abyGameMapWater = new ushort[playFieldWidth, playFieldHeight];
                abyGameMapLava = new ushort[playFieldWidth, playFieldHeight];
                abyGameMapNoEntry = new byte[playFieldWidth, playFieldHeight];
                abyGameMapMinerals = new byte[playFieldWidth, playFieldHeight];
                abyGameMapDisarmed = new byte[playFieldWidth, playFieldHeight];
                abyGameMapFogOfWar = new byte[playFieldWidth, playFieldHeight];
                abyGameMapEntities = new byte[playFieldWidth, playFieldHeight];
                xDecorations.abyGroundDecorations = new byte[playFieldWidth, playFieldHeight];
                xDecorations.abyWallDecorations = new byte[playFieldWidth, playFieldHeight];


                v2ViewPort = new Vector2(29000f, 29000f);



                randSeedA = randomizer.Next(1000);
                randSeedB = randomizer.Next(1000);
               

                // sDebug3 is overwritten before each group of loads, so after a failure it names
                // the group that was loading when the exception reached the catch below.
                sDebug3 = "TextureHandler now";
                // The handler loads the global and main menu texture sets here. The debug path
                // below swaps the menu set for the axe throwing set.
                xTextureHandler = new TextureHandler(Content);
                xTextureHandler.LoadGlobalTextures(Content);
                xTextureHandler.LoadMainMenuTextures();
                
                sDebug3 = "Clock and Cooldown";
                txClock = Content.Load<Texture2D>("clock");
                txCooldown = Content.Load<Texture2D>("Cooldown");
                sDebug3 = "Notex to LogoText";
                txNoTex = Content.Load<Texture2D>("notexture");
                txBlank = Content.Load<Texture2D>("Blank");
                txTextBG = Content.Load<Texture2D>("GUI/TextBG");
                sDebug3 = "BgTiles and CaveWall";
                txBgTiles = Content.Load<Texture2D>(@"Background/Tileset");
                sDebug3 = "City to Treasure";
                txSummonTarget = Content.Load<Texture2D>("Sprites/SummonTarget");
                txGreenArrow = Content.Load<Texture2D>(@"Background/GreenArrow");
                txTreasure = Content.Load<Texture2D>("Background/Treasure");
                sDebug3 = "ExpCircle to Buttons";
                txExpCircle = Content.Load<Texture2D>("Sprites/ExpCircle");
                txBossCircle = Content.Load<Texture2D>("Sprites/Bosscirkel");
                txGreenHPCircle = Content.Load<Texture2D>("Sprites/GreenCtile");
                txBlueHPCircle = Content.Load<Texture2D>("Sprites/BlueCtile");
                txMarkerGreen = Content.Load<Texture2D>("GUI/MarkerGreen");
                txMarkerBoss = Content.Load<Texture2D>("GUI/Bossmarkering");
                txMarkerCity = Content.Load<Texture2D>("GUI/Husmarkering");
                txMarkerGreenZoom = Content.Load<Texture2D>("GUI/MarkerGreenzooom");
                sDebug3 = "Scoreboard to LevelBubbla";
                txPauseMenu = Content.Load<Texture2D>("GUI/PauseMenu");
                txNumericTileset = Content.Load<Texture2D>(@"GUI/Numerictileset");
                txNumbersGUI = Content.Load<Texture2D>(@"GUI/NumbersGUI");
                txNumbersPlus = Content.Load<Texture2D>(@"GUI/NumbersPlus");
                txNumbersMinus = Content.Load<Texture2D>(@"GUI/NumbersMinus");
                txNumbersScore = Content.Load<Texture2D>(@"GUI/NumbersScore");
                txLevelBubbla = Content.Load<Texture2D>("GUI/LevelBubbla");
                sDebug3 = "Dynamite and Icons";
                txDynamite = Content.Load<Texture2D>("Sprites/Dynamite");
                txDynamiteCountdown = Content.Load<Texture2D>("Sprites/Effects/DynamiteCountdown");
                txIconDigger = Content.Load<Texture2D>("Sprites/diggerIcon");
                txIconWarrior = Content.Load<Texture2D>("Sprites/warriorIcon");
                sDebug3 = "Effects";
                txDwarfDeath = Content.Load<Texture2D>("Sprites/Death");
                txMinionDeath = Content.Load<Texture2D>("Sprites/Deathminion");
                txGoblinDeath = Content.Load<Texture2D>("Sprites/Deathgoblin");
                txBossDeath = Content.Load<Texture2D>("Sprites/Deathboss");
                txDiggingDust = Content.Load<Texture2D>("Sprites/Effects/DiggingDust");
                txRockExplode = Content.Load<Texture2D>("Sprites/Effects/RockExplode30f70p");
                txCoin = Content.Load<Texture2D>("GUI/Money");
                txLavaParticle = Content.Load<Texture2D>("Sprites/Effects/LavaParticle");
                txShockwaveBlue = Content.Load<Texture2D>("Sprites/Effects/ShockwaveBlue");
                txFeather = Content.Load<Texture2D>("Sprites/Effects/Feather");
                txSmoke01 = Content.Load<Texture2D>("Sprites/Effects/Smoke_01");
                txSmoke02 = Content.Load<Texture2D>("Sprites/Effects/Smoke_02");
                txSmoke03 = Content.Load<Texture2D>("Sprites/Effects/Smoke_03");
                txSmoke04 = Content.Load<Texture2D>("Sprites/Effects/Smoke_04");
                txHurtStar = Content.Load<Texture2D>("Sprites/Effects/HurtStar");
                txAttention = Content.Load<Texture2D>("Sprites/Effects/Attention");
                txMiss = Content.Load<Texture2D>("Sprites/Effects/Miss");
                sDebug3 = "TopGuiAndStuff";
                txGUIMin = Content.Load<Texture2D>("GUI/Min");
                txGUISec = Content.Load<Texture2D>("GUI/Sec");
                txGUIX = Content.Load<Texture2D>("GUI/X");
                txGreenMarkerLength = Content.Load<Texture2D>("GUI/Greenmarker_length");
                txRedCircle = Content.Load<Texture2D>("Sprites/RedC");
                txGUIMousepointer = Content.Load<Texture2D>("GUI/GUIMousepointer");
                txGUISlash = Content.Load<Texture2D>("GUI/GUISlash");
                txGUITiles = Content.Load<Texture2D>("GUI/GUITiles");
                txGUITilesCity = Content.Load<Texture2D>("GUI/GUITilesCity");
                txGUIMainInterface = Content.Load<Texture2D>(@"GUI/GUIMainInterface");
                txGUICodexMenu = Content.Load<Texture2D>(@"GUI/GUICodexMenu");
                txWarning = Content.Load<Texture2D>("GUI/Warning");
                txWarningCircleInner = Content.Load<Texture2D>("GUI/WarningcirkelInner");
                txWarningCircleOuter = Content.Load<Texture2D>("GUI/WarningcirkelOuter");
                txLevelUp = Content.Load<Texture2D>("Sprites/Effects/LevelUp");
                txGlitter = Content.Load<Texture2D>(@"Sprites/Effects/GlitterTiles");
                sDebug3 = "Dwarfs and Enemies";
                //scale options
                if (xOptions.m_bLargeTextures)
                {
                    txGoblins = Content.Load<Texture2D>("Sprites/Goblins");
                    txDrows = Content.Load<Texture2D>("Sprites/Enemies/Drow");
                    txShaman = Content.Load<Texture2D>("Sprites/Shaman_Complete");
                    txDwarfDiggers = Content.Load<Texture2D>("Sprites/Diggers");
                    txDwarfWarriors = Content.Load<Texture2D>("Sprites/Warriors");
                }
                else
                {
                    txGoblins = Content.Load<Texture2D>("Sprites/Goblins_small");
                    txDrows = Content.Load<Texture2D>("Sprites/Enemies/Drow_small");
                    txShaman = Content.Load<Texture2D>("Sprites/Shaman_Complete_small");
                    txDwarfDiggers = Content.Load<Texture2D>("Sprites/Diggers_small");
                    txDwarfWarriors = Content.Load<Texture2D>("Sprites/Warriors_small");
                    
                }


                //Fonts

                sDebug3 = "Fonts";
                fontLarge = Content.Load<SpriteFont>("LargeFont");
                fontLargeUnderlay = Content.Load<SpriteFont>("LargeFontOverlay");
                font = Content.Load<SpriteFont>("myFont");
                fontMenu = Content.Load<SpriteFont>("MenuFont");
                fontMenuHeader = Content.Load<SpriteFont>("MenuFontHeader");
                fontTiny = Content.Load<SpriteFont>("Tiny");
                fontCodexDescription = Content.Load<SpriteFont>("Fonts/fontCodexDescription");
                libFonts.LoadTextures(Content);
                sDebug3 = "Done With TxLoad";

                xInputHighScore = new TextInput(libFonts.HighScoreInput, 350, 20);
                xTextInput = new TextInput(font);

                //Shaders
                fxGradient = Content.Load<Effect>("gradientShader");
                fxCooldown = Content.Load<Effect>("shaderCooldown");
                fxGleam = Content.Load<Effect>(@"Shaders/shaderGleam");
                fxBlur = Content.Load<Effect>(@"Shaders/shaderBlur");

                //Codex
                Initialize_Codex("English", Content);

                //Achievement Definitions
                Initialize_Achievements("English");

                //Load the gameplay speeches
                xSpeeches = Content.Load<SpeechCollection>("XML/English/SpeechCollection");
                // Campaign controls take the speech dictionary, so the speech collection has to be
                // loaded just before.
                xCampaignControls = new CampaignControls(xSpeeches.dxSpeeches);


                _HighScore_LoadScores();

                

                // Each entry's position in the enumeration of dsiAchievementsCollected is passed
                // as its index to UnlockAchievement, so the index follows the dictionary's
                // enumeration order. Only values of 2 or more unlock; for example, the third entry
                // with value 2 unlocks index 2.
                Int32 iAchIndex = 0;
                foreach (KeyValuePair<String, Int32> kvpCol in xAchievements.dsiAchievementsCollected)
                {
                    if (kvpCol.Value >= 2)
                    {
                        _xSteamStats.UnlockAchievement(iAchIndex);
                    }
                    iAchIndex++;
                }

                _xSteamStats.ReloadStats();

                

                
                
                

                // Debug path: starts straight in the axe throwing game (state 7) on Normal
                // difficulty, skipping the main menu. It can optionally reset every collected
                // achievement to 0 first.
                if (bTordavoDebug)
                {
                    SetDifficulty("Normal");
                    if (bEraseThemAchievements)
                    {

                        foreach (KeyValuePair<String, AchievementDefinition> kvpAch in xAchievements.xAchievementCollection.lxAchievementDefinitions)
                        {
                            // Each reset is followed by its own _Achievements_Save call, so the
                            // save runs once per definition.
                            xAchievements.dsiAchievementsCollected[kvpAch.Key] = 0;
                            _Achievements_Save();
                        }


                    }
                    iGameState = 7;

                    xTextureHandler.LoadAxeThrowingTextures();
                    // The axe throwing textures load before the main menu set is unloaded, and
                    // then the axe throwing game is initialised with the menu index at 0.
                    xTextureHandler.UnloadMainMenuTextures();

                    iMainMenu = 0;

                    Init_AxeThrowing();

                }

            }
            catch (Exception e)
            {
                // Any failure from the device setup through the debug path lands here and skips
                // the remaining steps of the block. The stored exception is what the crash screen
                // in Update sends or logs.
                Crash();
                iGameState = -10;
                exceptionFatalError = e;
            }
            try
            {
                // Creates a 1920 by 1280 target in the display's format with no depth buffer. A
                // failure here is ignored and leaves rt2dAxeThrow as it was.
                rt2dAxeThrow = new RenderTarget2D(device, 1920, 1280, false, device.DisplayMode.Format, DepthFormat.None);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Shuts down the platform wrapper when content is unloaded.
        /// </summary>
        protected override void UnloadContent()
        {
            _xSteamWrap.ExitSteam();
        }
        
        /// <summary>
        /// Runs once per frame. The platform and sound step comes first, and its failure enters
        /// state -10 and ends the frame before base.Update. Input follows, then the state dispatch,
        /// with input and update timed separately.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            try
            {
                _xSteamStats.UpdateStatsAchievements();
                _xSteamWrap.RunFrame();
                _xSteamLeaderboards.UpdateLeaderboards();

                // iCarnivalCheck at -1 means the check has not yet run. It waits until GetTestStat
                // returns something other than -1, then sets 0 so it does not run again unless
                // reset to -1.
                if(iCarnivalCheck == -1 && _xSteamStats.GetTestStat() != -1)
                {
                    iCarnivalCheck = 0;

                    // True only when all eight axe throwing achievements are present with a value
                    // above 0. ContainsKey is tested first for every name, so the short-circuiting
                    // && never reaches the indexer for a missing key, which would throw.
                    Boolean bYeahNawhFrickYou = xAchievements.dsiAchievementsCollected.ContainsKey("Bronze Axe") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Silver Axe") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Gold Axe") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Headshot!") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("You Perv!") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Pole Dancer") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Try Again") &&
                        xAchievements.dsiAchievementsCollected.ContainsKey("Sharpshooter") &&
                        xAchievements.dsiAchievementsCollected["Bronze Axe"] > 0&&
                        xAchievements.dsiAchievementsCollected["Silver Axe"] >0  &&
                        xAchievements.dsiAchievementsCollected["Gold Axe"] >0 &&
                        xAchievements.dsiAchievementsCollected["Headshot!"] >0 &&
                        xAchievements.dsiAchievementsCollected["You Perv!"] > 0 &&
                        xAchievements.dsiAchievementsCollected["Pole Dancer"] > 0 &&
                        xAchievements.dsiAchievementsCollected["Try Again"] > 0 &&
                        xAchievements.dsiAchievementsCollected["Sharpshooter"] > 0;

                    // Any one of the three conditions grants the carnival content. Otherwise the
                    // carnival tile option is forced off and Options_Backup is called.
                    if (_xSteamWrap.HasLolApp() || _xSteamStats.GetTestStat() == 1337 || bYeahNawhFrickYou)
                    {
                        bHasCarnival = true;
                    }
                    else
                    {
                        xOptions.m_bUseCarnivalTiles = false;
                        Options_Backup();
                    }
                }
                

                UpdateSoundSystem();

                if (audioEngine == null)
                {
                    xSoundSystem.bInitFailed = true;
                }
                // audioEngine.Update runs only while sound init has not failed. A null engine sets
                // the flag just above, so this call is never made on a null engine.
                if (!xSoundSystem.bInitFailed)
                {
                    audioEngine.Update();
                }
                _HighScore_UpdateThreads();
                
            }
            catch (Exception e)
            {
                Crash();
                iGameState = -10;
                exceptionFatalError = e;
                return;
            }
            
            // Counts update frames; the debug readouts below refresh when it is a multiple of 30.
            // The crash state decrements it again at the end of its block, so it does not advance
            // on the crash screen.
            iTrueFrameUpdates++;


            // The stopwatch first times only the input step, then is reset after that readout to
            // time the state update.
            Timer.Reset();
            Timer.Start();
            try
            {
                // Uses keyboard and mouse input by default, and the 360 path when bUsing360Mode is
                // set.
                if (!bUsing360Mode)
                {
                    UpdateInputWindows();
                }
                else
                {
                    UpdateInput360();
                }
            }
            catch (Exception e)
            {
                // Unlike the other failure paths, an input exception sends a crash report and
                // requests exit at once instead of showing the crash screen.
                Crash();
                SendCrashReport(e.ToString());
                base.Exit();
            }
             Timer.Stop();
             if (iTrueFrameUpdates % 30 == 0)
             {
                 // Elapsed ticks are shown as ticks / 160000 * 500, that is ticks / 320, so 3200
                 // ticks display as 10 %. The = here restarts sDebug2, and the update time line
                 // later appends to it.
                 sDebug2 = "Input Time: " + (Timer.ElapsedTicks / 160000f * 500f) + " %";
             }
            Timer.Reset();
            Timer.Start();

            // The fade and GUI effects update in every state, the crash screen included.
            GamestateFade_Update();
            UpdateGUIEffects();

            #region OMG
            if (iGameState == -10)
            {
                #region Yeah
                // Crash screen: Enter sends the stored exception as a crash report, and Escape
                // writes it to the error log path instead. In offline mode the log goes to
                // errorlog.txt under the working directory, and the game exits on the first crash
                // frame without waiting for a key.
                if (xPlayerInteraction.m_bEnterButtonDown)
                {
                    SendCrashReport(exceptionFatalError.ToString());
                    base.Exit();
                }
                else if (xPlayerInteraction.m_bEscapeDown || bOfflineMode)
                {
                    if (!bOfflineMode)
                    {
                        OutputError(sFilePathErrorLog, exceptionFatalError);
                    }
                    else
                    {
                        OutputError("errorlog.txt", exceptionFatalError);
                    }
                    
                    base.Exit();
                }

                KeyboardState ksCrashKeys = Keyboard.GetState();
                if (ksCrashKeys.IsKeyDown(Keys.H))
                {
                    if (!bCrashKeyHeld)
                    {
                        iCrashKeyCount ++;
                        sCrashKeysTyped += "H";
                    }
                    bCrashKeyHeld = true;
                }else if (ksCrashKeys.IsKeyDown(Keys.I))
                {
                    if (!bCrashKeyHeld)
                    {
                        iCrashKeyCount++;
                        sCrashKeysTyped += "I";
                    }
                    bCrashKeyHeld = true;
                }else if (ksCrashKeys.IsKeyDown(Keys.O))
                {
                    if (!bCrashKeyHeld)
                    {
                        iCrashKeyCount++;
                        sCrashKeysTyped += "O";
                    }
                    bCrashKeyHeld = true;
                }
                else { bCrashKeyHeld = false; }

                // After four counted presses, the typed letters plus an underscore go with the
                // report. The count then drops to -40, so 44 more presses would be needed before a
                // second send if frames continue before exit.
                if (iCrashKeyCount >= 4)
                {
                    iCrashKeyCount = -40;
                    
                    SendCrashReport(exceptionFatalError.ToString(),sCrashKeysTyped + "_");
                    base.Exit();
                }



                iTrueFrameUpdates--;
                #endregion
            }
            // State 0 is the main menu, and only menu 11 needs per-frame work here. This check and
            // the crash state are separate ifs, while states 1 to 10 form one else-if chain.
            if (iGameState == 0)
            {
                if (iMainMenu == 11) { Interface_CampaignText(); }
            }
            if (iGameState == 1)
            {
                // Menu 0 of state 1 is live gameplay: the field, events, dynamic maps, quests and
                // sandbox updates run between resources.CheckTheAccount and
                // resources.BalanceTheAccount. An exception enters state -10 and returns, skipping
                // BalanceTheAccount and the achievement check.
                if (iMainMenu == 0)
                {
                    try
                    {
                        resources.CheckTheAccount();
                        UpdateGamefield();
                        NonSpeedEvents();
                        UpdateDynamicMaps();
                        Update_CampaignQuests();
                        if (xSandboxControls.bSandboxActive)
                        {
                            UpdateSandbox();
                        }
                        resources.BalanceTheAccount();
                    }
                    catch (Exception e)
                    {
                        Crash();
                        iGameState = -10;
                        exceptionFatalError = e;
                        return;
                    }
                }
                else if (iMainMenu == 14) { Campaign_UpdateAutoPilot(); }
                else if (iMainMenu == 15)
                {
                    // Menu 15 shows the introduction for whichever mode is set up: tower defense
                    // when xTowerDefense.bIsActive is true, otherwise dark mode.
                    if (xTowerDefense.bIsActive)
                    {
                        TowerDefense_IntroductionInterface();
                    }
                    else { DarkMode_IntroductionInterface(); }
                }
                

                // Achievement grants are checked in every state 1 menu, not only during play.
                _Achievements_CheckForGrant();
            }

            else if (iGameState == 2)
            {
                EndGame();
                UpdateEffects();
            }
            else if (iGameState == 6)
            {
                TowerDefense_MainUpdate();
            }
            else if (iGameState == 10)
            {
                // State 10 waits for any of four inputs, then starts a fade targeting main menu
                // state 0 and switches to the title music. It does not change iGameState itself.
                if (xPlayerInteraction.m_bEscapeDown || xPlayerInteraction.m_bEnterButtonDown || xPlayerInteraction.m_bLeftMouseDown || xPlayerInteraction.m_bRightMouseDown)
                {
                    xGamestateFade.iFadeState = 1;
                    xGamestateFade.iTargetGameState = 0;
                    xSoundSystem.SwitchMusic("TitleMusicX", "None");

                }
            }

            Timer.Stop();

            // bDidRender is cleared on every update. An update that finds it still false had no
            // render flagged since the previous update, so it counts as running slowly.
            if (!bDidRender)
            {
                iIsRunningSlowly ++;
            }
            bDidRender = false;

            if (iTrueFrameUpdates % 30 == 0)
            {
                // Appends the update time on the same percent scale. Outside state -10 the counter
                // is unchanged since the input readout, so both lines refresh on the same frame.
                sDebug2 += "\nUpdate Time: " + (Timer.ElapsedTicks / 160000f * 500f) + " %";
            }

            #endregion


            // Reached only when no failure path returned early, so the framework's base update is
            // skipped on frames that enter the crash state.
            base.Update(gameTime);
        }
    }
}
