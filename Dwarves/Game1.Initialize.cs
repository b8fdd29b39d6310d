/*
 * Sets up the game object before the first frame: the constructor stores the Steam helpers and
 * asks for a 24-bit depth plus 8-bit stencil buffer, and the field initializers build the menus,
 * option sets, gameplay constants and empty entity lists. Initialize then loads the codex fonts
 * and the saved options, settles the back buffer size and fullscreen flag, applies them, and only
 * then builds the resolution list and the three render targets from the applied presentation
 * parameters. If any step in that sequence throws, the game is put into a crash state instead of
 * stopping. Steam stats and the base XNA initialization run in either case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using SteamWrap;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Only stores references and creates the device manager; the graphics device itself does
        /// not exist yet, so all device-dependent work waits for Initialize.
        /// </summary>
        public Game1(SteamWrapper p_wrap, SteamStats p_stats)
        {
            _xSteamWrap = p_wrap;
            _xSteamStats = p_stats;
            _xSteamLeaderboards = new SteamLeaderboards();
            graphics = new GraphicsDeviceManager(this);
            // The stencil part of this format is requested here because preferences must be set
            // before the device is created.
            graphics.PreferredDepthStencilFormat = Microsoft.Xna.Framework.Graphics.DepthFormat.Depth24Stencil8;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// XNA 4 has no device caps: the largest texture side is the graphics profile's limit.
        /// </summary>
        private int GetMaxTextureSize()
        {
            // For example, a HiDef device reports 4096 and a Reach device 2048; no real hardware
            // query is made.
            return GraphicsDevice.GraphicsProfile == GraphicsProfile.HiDef ? 4096 : 2048;
        }

        ScoreMenu Menu_Score = new ScoreMenu();

        //code of highscore
        HighScore xHighScore = new HighScore();
        /// <summary>
        /// Both debug switches are forced to false at the start of Initialize, so these initial
        /// values only last until then.
        /// </summary>
        bool bTordavoDebug = true;     // enables some functionality wanted during development
        bool bUseDebugFeatures = true;  // If true, most debug functionality that needs to be turned on manually is enabled at start

        bool bNoWelcome = true;     // Used for debugging, when true, skips the welcome screen
        /// <summary>
        /// Starts at -1 and is not changed anywhere in this file.
        /// </summary>
        int iCarnivalCheck = -1;
        string sCDKey = "adjselkfna8u22"; // You need this to get into debug options (maybe)

        bool bCrashRestart = true;  // Used to switch crash behavior from quitting the game to restarting to main menu
        string sDVersion = "xaB76iiK"; // string that is compared to file to make sure all dwarfs are compatible

        string csVersion = "v1.05 Papaya";

        string sDifficulty = "Easy";  // Display name for current difficulty

        /// <summary>
        /// Separate from fontCodexCategory and fontCodexEntry, which Initialize loads directly
        /// through the content manager.
        /// </summary>
        FontLibrary libFonts = new FontLibrary();  // Dictionary that maps font names to fonts and serves them upon request

        #region Paths
        //Paths
        string sFilePathConfig = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Dwarfs/" + "config.txt";  //where is the config stored
        /// <summary>
        /// Each of these paths is the application data folder plus "/Dwarfs/" plus a file name;
        /// sAppData is that folder alone, and Initialize creates it when missing.
        /// </summary>
        string sFilePathHighscores = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Dwarfs/" + "highscores.txt";
        string sFilePathAchievements = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Dwarfs/" + "achievements.lol";
        string sFilePathErrorLog = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Dwarfs/" + "ErrorLog.txt";
        string sAppData = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Dwarfs/";
        #endregion

        bool bUseNiceWalls = true;
        bool bCanPlayVideo = true;

        Vector2 v2StdOffset = new Vector2(29, 29);
        SquareMenu Menu_Square = new SquareMenu();
        PauseMenu Menu_Pause = new PauseMenu();

        OptionsMenu Menu_Options = new OptionsMenu();

        /// <summary>
        /// Nine hit rectangles, one per pause menu entry index 0 to 8.
        /// </summary>
        Rectangle[] crPauseMenuOption = new Rectangle[9];  // This is the hit area of the pause menu options

        MainMenu Menu_Main = new MainMenu();  // The data for the main menu
        AxeThrowingGame xAxeThrow = new AxeThrowingGame();

        Random randomizer = new Random();

        Resources resources = new Resources();    // all graphics and sound resources
        Options xOptions = new Options();     // Contains all settings modifiable in-game and stored in options file
        /// <summary>
        /// Options_Backup fills this copy at the end of the settings block in Initialize, once the
        /// slider positions have been derived from the loaded options.
        /// </summary>
        Options xBackupOptions = new Options();  // Backup of the settings if the player makes changes he does not want after all
        Difficulty xDifficulty = new Difficulty();  // Contains all starting values for different game modes

        bool bDidRender = true;
        Stopwatch Timer = new Stopwatch();
        Stopwatch Timer2 = new Stopwatch();
        LinkedList<Vector2> ren_lv2FogTargets = new LinkedList<Vector2>();
        string sCrashKeysTyped = "";

        #region State-of-the-Game-Variables
        /*
        -1   Starting up
         0   welcome logo
         1   Main Menu
         2   In Game
         3   Credits
         4   Pause Menu
         5   Options
         6   Victory/Defeat
         7   reserved for menu fade in / out
         8   Achievements
         9   Tutorial
        10   CARNIVAL!
        11   Exit Game
        12   Codex
        13   Axe Throwing Game
         */

        GameStateFade xGamestateFade = new GameStateFade();  // Manager class for the game state fading
        /// <summary>
        /// Holds the codex contents for the menu, while xCurrentGamePointlessData below holds only
        /// what the player has picked up in the current game.
        /// </summary>
        PointlessData xPointlessData = new PointlessData();  // The data class for the codex menu

        PointlessData xCurrentGamePointlessData = new PointlessData(); // The data class for the game codex data picked up by the player
        InGameHelp xInGameHelp = new InGameHelp();      // The data class for the in-game help system

        SandboxControls xSandboxControls = new SandboxControls();
        BuildingsManager xSpecialBuildings = new BuildingsManager();

        USoGoodMaster xUSoGood = new USoGoodMaster();  // Controls the USoGood special feature

        TowerDefenseControls xTowerDefense = new TowerDefenseControls();

        /// <summary>
        /// Begins at -1, the starting-up state in the table above; a failed Initialize sets it to
        /// -10, which lies outside the listed states.
        /// </summary>
        int iGameState = -1;
        int iMenuFadeOut = -1;
        #endregion

        #region Building-costs
        //costs for everything
        int ciCostBeer = 50;
        int ciCostDynamite = 50;
        int ciCostOutpost = 500;
        int ciCostGreenArrowStart = 5;
        int ciCostGreenArrow = 5;
        int ciCostRedArrow = 5;
        int ciCostSolidify = 75;
        int ciCostStoneWall = 30;
        int ciCostWarrior = 100;
        int ciCostTraining = 15;
        #endregion
        #region Mineral-values
        //values of the minerals
        int ciMineralBronze = 50;
        int ciMineralSilver = 75;
        int ciMineralGold = 100;
        int ciMineralCrystal = 150;
        #endregion

        #region Score-related-Constants
        //Score rewards
        int ciScorePerSquare = 10;
        int ciScorePerGold = 5;
        int ciScorePerMinion = 100;
        int ciScorePerBoss = 20000;
        int ciScorePerCaveDisarmed = 10000;
        int ciTower1Cost = 100;
        int ciTower2Cost = 200;
        int ciTower3Cost = 300;
        /// <summary>
        /// Score multipliers are fractions, so 0.05 is five percent per counted dwarf.
        /// </summary>
        double ciScoreMultiPerLiveDwarf = 0.05;
        double ciScoreMultiPerMaxDwarf = 0.05;
        #endregion

        #region WorldConstants
        // Constants for ingame values
        float cfDynamiteTimer = 300f;

        int ciDwarfSpawnDelay = 1200;
        int ciWaterFlowSpeed = 50;
        int ciLavaFlowSpeed = 50;
        int ciWarriorSpawn = 1;
        int ciOutpostCannonRadius = 50;
        int ciEnemyViewrange = 15;
        #endregion

        string sErrorMessageToPlayer = "";
        List<int> liDebugPath = new List<int>();
        City xCity = new City();
        PlayerInteraction xPlayerInteraction = new PlayerInteraction();
        Tutorial xTutorial = new Tutorial();

        float fZoom = 1.234f;

        string sLastWarning = "";

        private List<WaterFront> lWaterFront = new List<WaterFront>();
        private List<LavaFront> lLavaFront = new List<LavaFront>();
        private List<LavaMark> lLavaMark = new List<LavaMark>();
        private List<GrowingGrass> lGrowingGrass = new List<GrowingGrass>();
        private List<Dwarf> lDwarf = new List<Dwarf>();
        private List<Enemy> lEnemy = new List<Enemy>();
        private List<Cave> lCave = new List<Cave>();
        private List<StoneWall> lStoneWall = new List<StoneWall>();
        /// <summary>
        /// A set rather than a list, so adding the same hole position twice keeps a single entry.
        /// </summary>
        private HashSet<Vector2> lHole = new HashSet<Vector2>();
        private List<Arrow> lArrow = new List<Arrow>();
        private List<DynamicEffect> lDynamicEffects = new List<DynamicEffect>();
        private List<StaticEffect> lStaticEffects = new List<StaticEffect>();
        private List<Particle> lGUIParticles = new List<Particle>();
        private List<Particle> lParticles = new List<Particle>();
        private List<Particle> lParticlesGround = new List<Particle>();
        private List<Dynamite> lDynamite = new List<Dynamite>();
        private List<Mine> lMine = new List<Mine>();
        private List<Duel> lDuel = new List<Duel>();
        private List<BackStab> lBackStab = new List<BackStab>();
        private List<PointFront> lPointFront = new List<PointFront>();
        private List<WallMerge> lWallMerge = new List<WallMerge>();
        private List<Treasure> lTreasure = new List<Treasure>();
        private List<Warning> lWarning = new List<Warning>();
        private List<Outpost> lOutposts = new List<Outpost>();
        private List<DynamicMap> lDynamicMaps = new List<DynamicMap>();
        private List<int> lDisarmedWaterSource = new List<int>();
        private List<int> lDisarmedLavaSource = new List<int>();

        CaveDecorations xDecorations = new CaveDecorations();

        /// <summary>
        /// Both source counters start at 1 rather than 0.
        /// </summary>
        ushort byWaterSources = 1;
        ushort byLavaSources = 1;

        Achievements xAchievements = new Achievements(); // keeps track of achievements

        // Settings for graphic-mode changes
        // Read in Initialize: the display modes need the platform that the Game constructor brings up.
        DisplayModeCollection lxAllDisplayModes;
        /// <summary>
        /// Filled in Initialize together with lsResolutionList; every add to one is paired with an
        /// add to the other, so index i in both lists describes the same mode.
        /// </summary>
        List<DisplayMode> lxSupportedDisplayModes = new List<DisplayMode>();
        List<String> lsResolutionList = new List<String>();

        protected override void Initialize()
        {
            // The fonts are loaded before the try block, so a missing font file throws out of
            // Initialize instead of reaching the crash handler below.
            lxAllDisplayModes = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;
            fontCodexCategory = Content.Load<SpriteFont>("Fonts/fontCodexCategory");
            fontCodexEntry = Content.Load<SpriteFont>("Fonts/fontCodexEntry");

            bTordavoDebug = false;
            bUseDebugFeatures = false;
            try
            {
                // A VideoPlayer that cannot be constructed only disables video playback through
                // bCanPlayVideo; the rest of startup continues.
                xVideoPlayer = new VideoPlayer();
            }
            catch
            {
                bCanPlayVideo = false;
            }
            #region load-graphics-settings
            try
            {
                // Creates the save folder before LoadOptions and SaveOptionsFile run, since both
                // use files inside it.
                if (!Directory.Exists(sAppData))
                {
                    Directory.CreateDirectory(sAppData);
                }
                // Default window size: desktops at least 1280 pixels wide get 1280x720, narrower
                // ones 1024x768. These are only defaults for LoadOptions to replace.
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
                // When LoadOptions returns false, the game falls back to the full desktop
                // resolution in fullscreen; the options file is written before IsFullScreen is set
                // to true.
                if (!LoadOptions())
                {
                    graphics.PreferredBackBufferWidth = graphics.GraphicsDevice.DisplayMode.Width;
                    graphics.PreferredBackBufferHeight = graphics.GraphicsDevice.DisplayMode.Height;
                    SaveOptionsFile();
                    graphics.IsFullScreen = true;
                }

                // The threshold of 2000 sits between the two values GetMaxTextureSize can return;
                // the player message is stored before throwing so the crash screen can show it.
                if (GetMaxTextureSize() < 2000)
                {
                    sErrorMessageToPlayer = "Your graphics card does not support textures of a width \ngreater than 1024, which is required to run Dwarfs!\nPress Enter to exit\n\n We're sorry =(";
                    throw new System.Exception("Max Texture Height Less Than 2000! Max Texture Height is: " + GetMaxTextureSize());
                }

                // Worked case: HiDef gives 4096, which is not below 4000, so large textures are
                // on; Reach gives 2048, so they are off.
                if (GetMaxTextureSize() < 4000)
                {
                    xOptions.m_bLargeTextures = false;
                }
                else
                {
                    xOptions.m_bLargeTextures = true;
                }

                // Applies the size and fullscreen choices above; everything after this reads the
                // resulting PresentationParameters, so this call must stay before the resolution
                // string and the render targets are built.
                graphics.ApplyChanges();

                //get aspect ratio of current display mode.
                double dAspectRatio = graphics.GraphicsDevice.DisplayMode.AspectRatio;
                //get refreshrate of curr
                float fRefreshRate = 0f; // XNA 4 display modes carry no refresh rate

                // Shown in the options menu as width, "x", height with no spaces, e.g. "1280x720",
                // unlike the spaced entries in lsResolutionList.
                Menu_Options.m_sCurrentResolution = graphics.GraphicsDevice.PresentationParameters.BackBufferWidth + "x" + graphics.GraphicsDevice.PresentationParameters.BackBufferHeight;

                DisplayMode Dis_16_9 = null;
                DisplayMode Dis_5_4 = null;
                bool bContains16_9 = false;
                bool bContains5_4 = false;
                bool bContainsDefault16_9 = false;
                bool bContainsDefault5_4 = false;

                // First pass only looks for 1280x720 and 1280x1024 modes in Color format; because
                // the inner condition is constant, each match sets the matching "contains" flag
                // and the last match found is kept.
                foreach (DisplayMode dmMode in lxAllDisplayModes)
                {
                    //is 16:9?
                    if (dmMode.Width == 1280 && dmMode.Height == 720 && dmMode.Format == Microsoft.Xna.Framework.Graphics.SurfaceFormat.Color)
                    {
                        if (true) // every XNA 4 mode counts as the current refresh rate
                        {
                            bContains16_9 = true;
                            Dis_16_9 = dmMode;
                        }
                        else if (!bContains16_9)
                        {
                            bContainsDefault16_9 = true;
                            Dis_16_9 = dmMode;
                        }
                    }

                    if (dmMode.Width == 1280 && dmMode.Height == 1024 && dmMode.Format == Microsoft.Xna.Framework.Graphics.SurfaceFormat.Color)
                    {
                        if (true) // every XNA 4 mode counts as the current refresh rate
                        {
                            bContains5_4 = true;
                            Dis_5_4 = dmMode;
                        }
                        else if (!bContains5_4)
                        {
                            bContainsDefault5_4 = true;
                            Dis_5_4 = dmMode;
                        }
                    }
                }

                bool bDidInsert16_9 = false;
                bool bDidInsert5_4 = false;

                // Second pass builds the parallel lists of modes offered in the options menu.
                foreach (DisplayMode dmMode in lxAllDisplayModes)
                {
                    DisplayMode dmCurrDisplay = dmMode;
                    string sAddon = "";

                    if (!bContains16_9)
                    {
                        // A stored default 16:9 mode is inserted at most once, just before the
                        // first enumerated mode wider than 1280 or equal in width and taller than
                        // 720, and only when bContainsDefault16_9 is set.
                        if (bContainsDefault16_9 && !bDidInsert16_9)
                        {
                            if (dmCurrDisplay.Width > 1280 || dmCurrDisplay.Width == 1280 && dmCurrDisplay.Height > 720)
                            {
                                bDidInsert16_9 = true;
                                lxSupportedDisplayModes.Add(Dis_16_9);
                                if (dAspectRatio == Dis_16_9.AspectRatio)
                                {
                                    // A "*" marks entries whose aspect ratio exactly matches the
                                    // desktop's, e.g. "1280 x 720*" on a 16:9 desktop.
                                    sAddon = "*";
                                }
                                lsResolutionList.Add(Dis_16_9.Width + " x " + Dis_16_9.Height + sAddon);
                                // Reset so the marker from the inserted default does not carry
                                // over to the current mode's entry below.
                                sAddon = "";
                            }
                        }
                    }

                    if (!bContains5_4)
                    {
                        // Same single insertion as for 16:9, with 1024 as the height bound for the
                        // 1280-wide case.
                        if (bContainsDefault5_4 && !bDidInsert5_4)
                        {
                            if (dmCurrDisplay.Width > 1280 || dmCurrDisplay.Width == 1280 && dmCurrDisplay.Height > 1024)
                            {
                                bDidInsert5_4 = true;
                                lxSupportedDisplayModes.Add(Dis_5_4);
                                if (dAspectRatio == Dis_5_4.AspectRatio)
                                {
                                    sAddon = "*";
                                }
                                lsResolutionList.Add(Dis_5_4.Width + " x " + Dis_5_4.Height + sAddon);
                                sAddon = "";
                            }
                        }
                    }

                    // Only Color modes at least 800 pixels wide are offered; narrower modes and
                    // other formats are skipped in both lists.
                    if (dmCurrDisplay.Width >= 800 && dmCurrDisplay.Format == Microsoft.Xna.Framework.Graphics.SurfaceFormat.Color)
                    {
                        lxSupportedDisplayModes.Add(dmCurrDisplay);
                        if (dAspectRatio == dmCurrDisplay.AspectRatio)
                        {
                            sAddon = "*";
                        }
                        lsResolutionList.Add(dmCurrDisplay.Width + " x " + dmCurrDisplay.Height + sAddon);
                    }
                }

                // Syncs the options menu with the fullscreen state that was just applied,
                // including the forced fullscreen of the fallback path.
                Menu_Options.m_bFullscreen = graphics.IsFullScreen;

                if (xOptions.m_bShowTooltips)
                {
                    // Maps a delay of 30 to 0 and 150 to 1, e.g. 90 gives (90 - 30) / 120 = 0.5;
                    // with tooltips off the slider sits at its end value 1.
                    Menu_Options.m_fSliderTooltip = ((float)(xOptions.m_iTooltipDelay - 30) / 120);
                }
                else
                {
                    Menu_Options.m_fSliderTooltip = 1f;
                }

                // Maps a display time of 60 to 0 and 3600 to 1.
                Menu_Options.m_fSlideWarningTime = (xOptions.m_fWarningDisplayTime - 60) / 3540;

                // Works on the reciprocal of the zoom limit: 0.1 gives (10 - 4) / 6 = 1, and 0.25
                // gives (4 - 4) / 6 = 0.
                Menu_Options.m_fSlideSpeedBost = (1f / xOptions.m_fZoomOutMax - 4) / 6;

                // Maps a scale of 0.5 to 0 and 2.0 to 1, e.g. 1.25 gives 0.75 / 1.5 = 0.5.
                Menu_Options.m_fSlideWarningSize = (xOptions.m_fWarningDisplayScale - 0.5f) / 1.5f;

                // Taken after the options are loaded and the sliders derived, so the backup
                // matches what the options menu opens with.
                Options_Backup();

                #endregion
                this.IsMouseVisible = true;
                #region OSsensitive
                this.Window.Title = "Dwarfs!";
                #endregion
                #region Load&Create-Initial-Class-Variables

                // The video library reads through the same content manager as the fonts.
                xVideoLibrary = new VideoLibrary(Content);

                // The scene target copies the back buffer's size, format, depth format and
                // multisample count, so it must be created after ApplyChanges; with
                // DiscardContents its contents cannot be relied on after switching targets.
                ren_SceneRenderTarget = new RenderTarget2D(
                   this.GraphicsDevice,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, this.graphics.GraphicsDevice.PresentationParameters.BackBufferFormat,
                   this.graphics.GraphicsDevice.PresentationParameters.DepthStencilFormat,
                   this.graphics.GraphicsDevice.PresentationParameters.MultiSampleCount, RenderTargetUsage.DiscardContents);

                // Same size as the scene target but always in Color format.
                ren_GUIRenderTarget = new RenderTarget2D(
                   this.GraphicsDevice,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color,
                   this.graphics.GraphicsDevice.PresentationParameters.DepthStencilFormat,
                   this.graphics.GraphicsDevice.PresentationParameters.MultiSampleCount, RenderTargetUsage.DiscardContents);

                // Fog of war gets its own Color target of the same size, built in the same way as
                // the GUI target.
                ren_FogOfWarRenderTarget = new RenderTarget2D(
                   this.GraphicsDevice,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                   this.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color,
                   this.graphics.GraphicsDevice.PresentationParameters.DepthStencilFormat,
                   this.graphics.GraphicsDevice.PresentationParameters.MultiSampleCount, RenderTargetUsage.DiscardContents);
                #endregion
            }
            catch (Exception e)
            {
                // Any exception from the settings or setup steps switches to the crash path
                // instead of ending Initialize; the exception is kept for later display.
                Crash();
                iGameState = -10;
                exceptionFatalError = e;
            }
            // Runs whether or not the block above failed, so Steam stats are set up even in the
            // crash state.
            _xSteamStats.InitializeLocalUser();
            // Must stay last: the XNA base Initialize goes on to call LoadContent, which expects
            // the device settings and targets prepared above.
            base.Initialize();
        }
    }
}
