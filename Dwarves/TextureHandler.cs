/*
 * Keeps one shared set of game textures and one font, split into groups that are loaded and
 * released separately for each part of the game. The main menu, in-game, sandbox, tower defense
 * and axe throwing groups each have their own ContentManager, built from the global one, and a
 * boolean flag. Each Load method returns early when its flag says the group is loaded, and each
 * Unload method calls its manager's Unload, which disposes every asset in that group, then clears
 * the flag. One more group is loaded through the global manager and is never unloaded here.
 * Callers read the public fields directly, so a group's Load must run before its fields are drawn,
 * and after its Unload the fields still point at disposed textures until that Load runs again.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Dwarves
{
    // A wild globally accessible texture handler appeared!
    public class TextureHandler
    {
        /// <summary>
        /// Created in the constructor. It owns every asset that LoadMainMenuTextures loads,
        /// including GUI_ScoreMenu_ScoreFont and Achievements_InScore, so UnloadMainMenuTextures
        /// disposes all of them at once.
        /// </summary>
        public ContentManager xMainMenuContent;
        /// <summary>
        /// Guards both directions: while it is true LoadMainMenuTextures does nothing, and while it
        /// is false UnloadMainMenuTextures does nothing. Repeated calls of either are therefore
        /// no-ops.
        /// </summary>
        public Boolean bMainMenuContentLoaded;

        /// <summary>
        /// Owns the textures LoadIngameTextures picks, including the variants chosen by its two
        /// arguments. UnloadIngameTextures disposes the whole set in one call.
        /// </summary>
        public ContentManager xInGameContent;
        /// <summary>
        /// Set at the start of LoadIngameTextures and cleared by UnloadIngameTextures. While it is
        /// true, further load calls return before their arguments are even read.
        /// </summary>
        public Boolean bInGameContentLoaded;

        /// <summary>
        /// Holds only the three sandbox interface textures, which are the fields
        /// LoadSandboxTextures fills.
        /// </summary>
        public ContentManager xSandboxContent;
        public Boolean bSandboxContentLoaded;

        /// <summary>
        /// This is the manager passed to the constructor, not one created here. LoadGlobalTextures
        /// loads through it, and nothing in this class unloads it.
        /// </summary>
        public ContentManager xGlobalContent;
        /// <summary>
        /// Despite where it is declared, this flag belongs to the tower defense group:
        /// LoadTowerDefenseTextures and UnloadTowerDefenseTextures are the methods that test and
        /// set it. The global group has no flag at all.
        /// </summary>
        public Boolean bTDContentLoaded;

        /// <summary>
        /// Owns the tower defense textures; the flag that tracks it is bTDContentLoaded.
        /// </summary>
        public ContentManager xTowerDefenseContent;
        /// <summary>
        /// Tracks the axe throwing group held in xAxeThrowContent. LoadAxeThrowingTextures sets it
        /// and UnloadAxeThrowTextures clears it.
        /// </summary>
        public Boolean bATContentLoaded;

        /// <summary>
        /// Built like the other group managers, from the global manager's service provider and root
        /// directory.
        /// </summary>
        public ContentManager xAxeThrowContent;

        /// <summary>
        /// Loaded with the main menu group, so UnloadMainMenuTextures disposes it along with the
        /// menu textures.
        /// </summary>
        public SpriteFont GUI_ScoreMenu_ScoreFont;

        /// <summary>
        /// LoadMainMenuTextures fills the menu scenery fields down to GUI_MainMenuWater.
        /// Background, midground and foreground come straight from GUI/MainMenu, and the rest come
        /// from GUI/MainMenu/Animations.
        /// </summary>
        public Texture2D GUI_MainMenuBackground;
        public Texture2D GUI_MainMenuMidground;
        public Texture2D GUI_MainMenuForeground;
        public Texture2D GUI_MainMenuArcadescreen;
        public Texture2D GUI_MainMenuBush;
        public Texture2D GUI_MainMenuBushF;
        public Texture2D GUI_MainMenuMosspigg;
        public Texture2D GUI_MainMenuDrow;
        public Texture2D GUI_MainMenuSkirmish;
        public Texture2D GUI_MainMenuSkirmish_Spark;
        public Texture2D GUI_MainMenuFire;
        public Texture2D GUI_MainMenuCodex_A;
        public Texture2D GUI_MainMenuDoor;
        public Texture2D GUI_MainMenuDwarflord;
        public Texture2D GUI_MainMenuLizard;
        public Texture2D GUI_MainMenuFlag;
        public Texture2D GUI_MainMenuFDwarf;
        public Texture2D GUI_MainMenuDragonEyes;
        public Texture2D GUI_MainMenuLotsofDwarfs;
        public Texture2D GUI_MainMenuStick;
        public Texture2D GUI_MainMenuWater;

        /// <summary>
        /// Both credits textures belong to the main menu group. The background is read from the
        /// Creditsscreen asset.
        /// </summary>
        public Texture2D GUI_MainMenuCredits;
        public Texture2D GUI_MainMenuCreditsBackground;

        /// <summary>
        /// Selection overlays from GUI/MainMenu/Selects, loaded with the main menu group. The tower
        /// defense selection is the separate GUI_MainMenuSelection_TowerDefense field further down.
        /// </summary>
        public Texture2D GUI_MainMenuSelection_Arcade;
        public Texture2D GUI_MainMenuSelection_Codex;
        public Texture2D GUI_MainMenuSelection_Skirmish;
        public Texture2D GUI_MainMenuSelection_Options;
        public Texture2D GUI_MainMenuSelection_Exit;
        public Texture2D GUI_MainMenuSelection_Score;
        public Texture2D GUI_MainMenuSelection_Campaign;

        /// <summary>
        /// Part of the main menu group.
        /// </summary>
        public Texture2D GUI_MainMenuPo2Logo;

        /// <summary>
        /// Loaded by LoadGlobalTextures from the Codex folder, so no group unload disposes it.
        /// </summary>
        public Texture2D GUI_CodexDancingDwarfs;

        /// <summary>
        /// All four overlays are loaded by LoadGlobalTextures and stay loaded across every group
        /// unload.
        /// </summary>
        public Texture2D GUI_OptionsGraphicsOverlay;
        public Texture2D GUI_OptionsSoundOverlay;
        public Texture2D GUI_OptionsGameplayOverlay;
        public Texture2D GUI_OptionsCarnivalLol;

        /// <summary>
        /// Its asset sits under GUI/OptionsMenu, yet it is loaded through xMainMenuContent, so
        /// UnloadMainMenuTextures disposes it.
        /// </summary>
        public Texture2D GUI_ScoreGlobalLocal;

        /// <summary>
        /// GUI_EnterHighscore is global. GUI_ClickForHelp belongs to the in-game group and is
        /// disposed with it.
        /// </summary>
        public Texture2D GUI_EnterHighscore;
        public Texture2D GUI_ClickForHelp;

        /// <summary>
        /// LoadSandboxTextures is the only method here that assigns these three fields.
        /// </summary>
        public Texture2D GUI_SandboxMain;
        public Texture2D GUI_SandboxIcons;
        public Texture2D GUI_SandboxSettingsUnderlay;

        /// <summary>
        /// Part of the in-game group.
        /// </summary>
        public Texture2D GUI_NotEnoughMoney;

        /// <summary>
        /// Achievements_InScore belongs to the main menu group. The remaining six achievement
        /// textures are global, so they outlive every group unload.
        /// </summary>
        public Texture2D Achievements_InScore;
        public Texture2D Achievements_Underlay;
        public Texture2D Achievements_UnderlayGlow;
        public Texture2D Achievements_AchievementUnlocked;
        public Texture2D Achievements_TestIcon;
        public Texture2D Achievements_IconSheet;
        public Texture2D Achievements_Borders;

        /// <summary>
        /// Logo_Norbefen is global, while Logo_AlneDor belongs to the main menu group.
        /// </summary>
        public Texture2D Logo_Norbefen;
        public Texture2D Logo_AlneDor;
        // Credits pages: Music, Voices and Sound Design.
        public Texture2D Logo_Tonescroll, GUI_MainMenu_Yogscast, Logo_ElectricBloo;

        /// <summary>
        /// Both are loaded by LoadGlobalTextures rather than with the in-game group.
        /// </summary>
        public Texture2D GUI_InGame_CityHPBar;
        public Texture2D GUI_InGame_CityHPRam;

        /// <summary>
        /// Part of the main menu group.
        /// </summary>
        public Texture2D GUI_MainMenu_Infobox;

        /// <summary>
        /// Global; read from the GUI/MainMenu/Codex asset.
        /// </summary>
        public Texture2D GUI_Codex_Background;

        /// <summary>
        /// Global; read from the GUI/MainMenu/Options asset.
        /// </summary>
        public Texture2D GUI_Options_Background;

        /// <summary>
        /// The score background is in the main menu group and reads the ScoreRoom asset. The stripe
        /// is global and reads DarkStripe.
        /// </summary>
        public Texture2D GUI_Score_Background;
        public Texture2D GUI_Background_Stripe;

        /// <summary>
        /// The campaign fields that LoadGlobalTextures assigns are global. GUI_Campaign_WinMission
        /// reads the Camp_screen asset.
        /// </summary>
        public Texture2D GUI_Campaign_VoicedBy;
        public Texture2D GUI_Campaign_InfoTileset;
        public Texture2D GUI_Campaign_Guide;
        public Texture2D GUI_Campaign_WinMission;
        public Texture2D GUI_Campaign_LoseMission;
        public Texture2D GUI_Campaign_TempEnding;

        /// <summary>
        /// Global; loaded from Sprites/Effects.
        /// </summary>
        public Texture2D Effects_GlimmerParticle;

        /// <summary>
        /// All nine campaign tip textures are loaded by LoadGlobalTextures from GUI/Campaign/Tips.
        /// </summary>
        public Texture2D GUI_CampaignTips_BuildWalls;
        public Texture2D GUI_CampaignTips_DrawArrows;
        public Texture2D GUI_CampaignTips_Dynamite;
        public Texture2D GUI_CampaignTips_Hole;
        public Texture2D GUI_CampaignTips_MakeSolid;
        public Texture2D GUI_CampaignTips_MoveCamera;
        public Texture2D GUI_CampaignTips_Remove;
        public Texture2D GUI_CampaignTips_CallHome;
        public Texture2D GUI_CampaignTips_TrainWarrior;

        /// <summary>
        /// Part of the in-game group; read from the HelpOff asset.
        /// </summary>
        public Texture2D GUI_Tips_TurnOff;

        /// <summary>
        /// Both are in the in-game group.
        /// </summary>
        public Texture2D GUI_NewHighscore;
        public Texture2D GUI_NewHighscoreGlow;

        // Enemy textures
        public Texture2D EnemyMinion_SmallSpider;
        /// <summary>
        /// Part of the in-game group. EnemyMinion_Blob switches between the Blob and Blob_small
        /// assets according to bLargeTextures.
        /// </summary>
        public Texture2D EnemyMinion_Spider;
        public Texture2D EnemyMinion_Blob_Small;
        public Texture2D EnemyMinion_Blob;
        public Texture2D EnemyMinion_Zombie;
        public Texture2D EnemyMinion_Skeleton;
        public Texture2D EnemyMinion_SpiderEggSmall;
        public Texture2D EnemyMinion_SpiderEggBig;

        // Enemy Icons
        public Texture2D EnemyIcon_Drow;
        /// <summary>
        /// Filled by LoadIngameTextures from Sprites/Enemies/Icons.
        /// </summary>
        public Texture2D EnemyIcon_Goblin;
        public Texture2D EnemyIcon_Zombie;
        public Texture2D EnemyIcon_Spider;
        public Texture2D EnemyIcon_Skeleton;
        public Texture2D EnemyIcon_Blob;
        public Texture2D EnemyIcon_Shaman;
        public Texture2D EnemyIcon_Lich;
        public Texture2D EnemyIcon_Dragon;
        public Texture2D EnemyIcon_Spiderqueen;

        // Lich textures
        public Texture2D Effect_LichExplosion;
        /// <summary>
        /// Part of the in-game group, and loaded whatever the texture size setting.
        /// </summary>
        public Texture2D Effect_LichHit;
        public Texture2D Effect_LichPhantom;

        // Spiders
        public Texture2D Effect_SpiderDig;

        // Skeleton textures
        public Texture2D Effect_SkeletonBoom;

        // Boss textures
        public Texture2D EnemyBoss_Lich;
        /// <summary>
        /// EnemyBoss_Lich follows bLargeTextures, EnemyBoss_Spiderqueen always reads the small
        /// asset, and EnemyBoss_Dragon reads Blank in both cases.
        /// </summary>
        public Texture2D EnemyBoss_Spiderqueen;
        public Texture2D EnemyBoss_Dragon;

        public Texture2D Effect_SkeletonWeaponThrow;

        // Spiderqueen Boss textures
        public Texture2D Effect_SpiderNet;


        // Dragon Boss textures
        public Texture2D Effect_WarningEcho;

        // General
        public Texture2D Particle_Spark;

        // Background
        public Texture2D Background_City;
        /// <summary>
        /// City, WallDecorations, GroundDecorations and SpecialBuildings switch to their _Carnival
        /// assets when bUseCarnival is set. Walls and GrowGrass always use a single asset.
        /// </summary>
        public Texture2D Background_Walls;
        public Texture2D Background_WallDecorations;
        public Texture2D Background_GroundDecorations;
        public Texture2D Background_SpecialBuildings;
        public Texture2D Background_GrowGrass;

        // Towers!
        public Texture2D TowerDefense_Tower1;
        /// <summary>
        /// Tower fields are loaded through xTowerDefenseContent by LoadTowerDefenseTextures. Asset
        /// names do not always follow the field names; for example, Tower2Projectile reads T2P1.
        /// </summary>
        public Texture2D TowerDefense_Tower1Projectile;
        public Texture2D TowerDefense_Tower1Hit;

        public Texture2D TowerDefense_Tower2;
        public Texture2D TowerDefense_Tower2Projectile;

        public Texture2D TowerDefense_Tower3;

        public Texture2D TowerDefense_Tower4;
        
            // Effect textures
            public Texture2D TowerDefense_Tower3Spike;

            /// <summary>
            /// Read from the flame and blueflame assets in the tower defense group.
            /// </summary>
            public Texture2D TowerDefense_Tower4RedFlame;
            public Texture2D TowerDefense_Tower4BlueFlame;

        public Texture2D TowerDefense_Tower5;
            /// <summary>
            /// Read from the poison asset.
            /// </summary>
            public Texture2D TowerDefense_Tower5Poison;

        public Texture2D TowerDefense_Tower6;
            /// <summary>
            /// Read from the Bignet asset.
            /// </summary>
            public Texture2D TowerDefense_Tower6Net;

        public Texture2D TowerDefense_Tower7;
            /// <summary>
            /// Read from the missile asset.
            /// </summary>
            public Texture2D TowerDefense_Tower7Missile;

        public Texture2D TowerDefense_Tower8;
            /// <summary>
            /// Read from the electric asset.
            /// </summary>
            public Texture2D TowerDefense_Tower8Bolt;

        // Level select screen stuff
        public Texture2D TowerDefense_BuyBox;

            // Gate
            public Texture2D TowerDefense_Gate;
            /// <summary>
            /// The enabled and disabled gate are both in the tower defense group; the disabled one
            /// reads Disabledgate.
            /// </summary>
            public Texture2D TowerDefense_GateDisabled;

            // Circle
            public Texture2D TowerDefense_Circle;

        // Towerdefense intro screen
        public Texture2D TowerDefense_IntroScreen;

        /// <summary>
        /// Both are in the in-game group. The pointer arrow reads the HelloIAmArrow asset.
        /// </summary>
        public Texture2D GUI_PointerArrow;
        public Texture2D GUI_CannonTarget;

        /// <summary>
        /// These assets sit in the Background folder or at the content root, but they are loaded
        /// through xMainMenuContent, so they live and die with the main menu group.
        /// </summary>
        public Texture2D GUI_MainMenu_LogoGlow;
        public Texture2D GUI_MainMenu_LogoNeutral;
        public Texture2D GUI_MainMenu_LogoText;
        public Texture2D GUI_MainMenu_Tripwire;
        public Texture2D GUI_MainMenu_Brimerix;
        /// <summary>
        /// Part of the in-game group, whichever background variant is chosen.
        /// </summary>
        public Texture2D Background_WaterLavaFlowdown;

        // Tilesets
        public Texture2D Background_GrassTiles;
        /// <summary>
        /// In-game tilesets, read from Grasstiles and Dirttiles.
        /// </summary>
        public Texture2D Background_DirtTiles;

        // USoGood
        public Texture2D GUI_USoGood_Underlay;
        /// <summary>
        /// Every GUI_USoGood field is loaded by LoadIngameTextures from GUI/USoGood, so
        /// UnloadIngameTextures disposes all of them.
        /// </summary>
        public Texture2D GUI_USoGood_UnderlayGlow;
        public Texture2D GUI_USoGood_15Minions;
        public Texture2D GUI_USoGood_50Diggers;
        public Texture2D GUI_USoGood_100Diggers;
        public Texture2D GUI_USoGood_250Diggers;
        public Texture2D GUI_USoGood_500Diggers;
        public Texture2D GUI_USoGood_1000Diggers;
        public Texture2D GUI_USoGood_25Minerals;
        public Texture2D GUI_USoGood_50Minerals;
        public Texture2D GUI_USoGood_100Minerals;
        public Texture2D GUI_USoGood_200Minerals;
        public Texture2D GUI_USoGood_Lvl10Digger;
        public Texture2D GUI_USoGood_Lvl15Digger;
        public Texture2D GUI_USoGood_Lvl20Digger;
        public Texture2D GUI_USoGood_Lvl10Warrior;
        public Texture2D GUI_USoGood_Lvl15Warrior;
        public Texture2D GUI_USoGood_Lvl20Warrior;
        public Texture2D GUI_USoGood_CityExpanded;
        public Texture2D GUI_USoGood_500Squares;
        public Texture2D GUI_USoGood_1KSquares;
        public Texture2D GUI_USoGood_5KSquares;
        public Texture2D GUI_USoGood_10KSquares;
        public Texture2D GUI_USoGood_25KSquares;
        public Texture2D GUI_USoGood_50KSquares;
        public Texture2D GUI_USoGood_100KSquares;
        public Texture2D GUI_USoGood_Shaman;
        public Texture2D GUI_USoGood_Lich;
        public Texture2D GUI_USoGood_Spiderqueen;
        public Texture2D GUI_USoGood_CaveTrapped;
        public Texture2D GUI_USoGood_10Warriors;
        public Texture2D GUI_USoGood_Allowance;

        // Central menu (Tower Defense)
        public Texture2D GUI_MainMenu_TowerDefense;
        /// <summary>
        /// Both are in the main menu group. The button reads Animations/Basedefense, and the
        /// selection reads Selects/Towerdefense.
        /// </summary>
        public Texture2D GUI_MainMenuSelection_TowerDefense;

        #region Axe Throwing Textures

        /// <summary>
        /// The two backgrounds are read from Carnival/Bgr by LoadAxeThrowingTextures.
        /// </summary>
        public Texture2D AxeThrow_BgrBottom;
        public Texture2D AxeThrow_BgrTop;
        public Texture2D AxeThrow_Mockup;

        // Character states
        public Texture2D AxeThrow_Char_IdleUp;
        /// <summary>
        /// The Up and Down fields read assets named Back and Front; Left and Right keep their own
        /// names.
        /// </summary>
        public Texture2D AxeThrow_Char_IdleRight;
        public Texture2D AxeThrow_Char_IdleDown;
        public Texture2D AxeThrow_Char_IdleLeft;

        public Texture2D AxeThrow_Char_MoveUp;
        public Texture2D AxeThrow_Char_MoveRight;
        public Texture2D AxeThrow_Char_MoveDown;
        public Texture2D AxeThrow_Char_MoveLeft;

        public Texture2D AxeThrow_Char_ThrowUp;
        public Texture2D AxeThrow_Char_ThrowRight;
        public Texture2D AxeThrow_Char_ThrowDown;
        public Texture2D AxeThrow_Char_ThrowLeft;

        // Axe states
        public Texture2D AxeThrow_Axe_Up;
        /// <summary>
        /// The axe directions use the same Back/Front mapping. Stuck and Ammo are the two
        /// direction-free axe textures.
        /// </summary>
        public Texture2D AxeThrow_Axe_Right;
        public Texture2D AxeThrow_Axe_Down;
        public Texture2D AxeThrow_Axe_Left;
        public Texture2D AxeThrow_Axe_Stuck;
        public Texture2D AxeThrow_Axe_Ammo;

        // CROWD!
        public Texture2D AxeThrow_Cheer01;
        /// <summary>
        /// Crowd frames read the hurra1 to hurra5 assets, in order.
        /// </summary>
        public Texture2D AxeThrow_Cheer02;
        public Texture2D AxeThrow_Cheer03;
        public Texture2D AxeThrow_Cheer04;
        public Texture2D AxeThrow_Cheer05;

        /// <summary>
        /// Read from the thedude asset.
        /// </summary>
        public Texture2D AxeThrow_TheDude;

        /// <summary>
        /// Goblin, elf and zombie each have a normal and a hit texture; Block has a single texture.
        /// </summary>
        public Texture2D AxeThrow_Target_Goblin;
        public Texture2D AxeThrow_Target_GoblinHit;
        public Texture2D AxeThrow_Target_Elf;
        public Texture2D AxeThrow_Target_ElfHit;
        public Texture2D AxeThrow_Target_Zombie;
        public Texture2D AxeThrow_Target_ZombieHit;
        public Texture2D AxeThrow_Target_Block;

        /// <summary>
        /// Interface textures sit directly in the Carnival folder.
        /// </summary>
        public Texture2D AxeThrow_Interface_Bubble;
        public Texture2D AxeThrow_Interface_Gold;
        public Texture2D AxeThrow_Interface_Combo;
        public Texture2D AxeThrow_Interface_Help;

        #endregion

        /// <summary>
        /// Keeps the given manager for the global group and creates one new manager for each of the
        /// five other groups. A null argument throws a NullReferenceException as soon as its
        /// ServiceProvider is read.
        /// </summary>
        public TextureHandler(ContentManager GlobalContent)
        {
            // Stored unchanged; LoadGlobalTextures loads through this reference.
            xGlobalContent = GlobalContent;

            // Each manager shares the root directory, so an asset name resolves to the same file
            // in every group. Each one still keeps its own cache and disposes only what it loaded,
            // so unloading one group leaves the others drawable.
            xMainMenuContent = new ContentManager(GlobalContent.ServiceProvider, GlobalContent.RootDirectory);
            xInGameContent = new ContentManager(GlobalContent.ServiceProvider, GlobalContent.RootDirectory);
            xSandboxContent = new ContentManager(GlobalContent.ServiceProvider, GlobalContent.RootDirectory);
            xTowerDefenseContent = new ContentManager(GlobalContent.ServiceProvider, GlobalContent.RootDirectory);
            xAxeThrowContent = new ContentManager(GlobalContent.ServiceProvider, GlobalContent.RootDirectory);
        }

        /// <summary>
        /// Loads most textures that are used throughout the main menu.
        /// </summary>
        public void LoadMainMenuTextures()
        {
            // A second call while the group is loaded returns here, before any Load runs.
            if (bMainMenuContentLoaded)
                return;

            // The flag is set before the loads. If one Load throws, the flag stays true and later
            // calls return here without retrying; UnloadMainMenuTextures still clears it.
            bMainMenuContentLoaded = true;

            // Achievement stuff
            Achievements_InScore = xMainMenuContent.Load<Texture2D>("GUI/Achievements/Achievements");

            // Loaded through the menu manager, so the score font is disposed whenever the main
            // menu group is unloaded.
            GUI_ScoreMenu_ScoreFont = xMainMenuContent.Load<SpriteFont>("Fonts/score");

            // Main menu animated
            GUI_MainMenuWater = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Water");
            // Load returns the cached instance when an asset name repeats within this manager, so
            // calling this method again after an unload reads each file once more.
            GUI_MainMenuLotsofDwarfs = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/LotsofDwarfs");
            GUI_MainMenuStick = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Stick");
            GUI_MainMenuDragonEyes = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Dragoneyes");
            GUI_MainMenuFDwarf = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/FDwarf");
            GUI_MainMenuDoor = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Door");
            GUI_MainMenuDwarflord = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Dwarflord");
            GUI_MainMenuLizard = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Lizard");
            GUI_MainMenuFlag = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Flag");
            GUI_MainMenuBackground = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Background");
            
            // The layer order on screen is decided where these fields are drawn; load order here
            // has no effect.
            GUI_MainMenuMidground = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Midground");
            GUI_MainMenuForeground = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Foreground");

            // The arcade screen is read from Animations/Arcade.
            GUI_MainMenuArcadescreen = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Arcade");

            GUI_MainMenuSkirmish = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Skirmish");
            // The spark is a separate texture from its skirmish button.
            GUI_MainMenuSkirmish_Spark = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Skirmish_Spark");

            GUI_MainMenuMosspigg = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Mosspigg");
            GUI_MainMenuDrow = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Drow");
       
            GUI_MainMenuBush = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Bush");
            GUI_MainMenuBushF = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/BushF");

            GUI_MainMenuFire = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Fire");
            GUI_MainMenuCodex_A = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Codex_A");

            // This is the credits texture itself; its background is loaded separately from
            // Creditsscreen.
            GUI_MainMenuCredits = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Credits");

            GUI_MainMenuSelection_Arcade = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Arcade");
            GUI_MainMenuSelection_Codex = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Codex");
            GUI_MainMenuSelection_Skirmish = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Skirmish");
            GUI_MainMenuSelection_Options = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Options");
            GUI_MainMenuSelection_Exit = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Exit");
            GUI_MainMenuSelection_Score = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Score");
            GUI_MainMenuSelection_Campaign = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Campaign");

            // The info box is read from GUI/MainMenu/Infobox.
            GUI_MainMenu_Infobox = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Infobox");

            // Read from the options folder but owned by the menu manager.
            GUI_ScoreGlobalLocal = xMainMenuContent.Load<Texture2D>("GUI/OptionsMenu/Global_local");

            // The score room is part of the main menu group, so the score screen needs this group
            // loaded.
            GUI_Score_Background = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/ScoreRoom");

            // The Po2Logo asset is read from GUI/MainMenu.
            GUI_MainMenuPo2Logo = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Po2Logo");

            // Logo background stuff
            GUI_MainMenu_LogoGlow = xMainMenuContent.Load<Texture2D>("Background/GlowX");
            // These read the Background folder but through the menu manager, so the in-game group
            // does not share these instances.
            GUI_MainMenu_LogoNeutral = xMainMenuContent.Load<Texture2D>("Background/NeutralX");
            GUI_MainMenu_LogoText = xMainMenuContent.Load<Texture2D>("Background/LogoText");
            // These two names have no folder prefix, so they resolve directly under the shared
            // root directory.
            GUI_MainMenu_Tripwire = xMainMenuContent.Load<Texture2D>("Tripwire");
            GUI_MainMenu_Brimerix = xMainMenuContent.Load<Texture2D>("Brimerix");

            // The new Tower Defense button thing
            GUI_MainMenu_TowerDefense = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Animations/Basedefense");
            // The selection overlay for the tower defense button.
            GUI_MainMenuSelection_TowerDefense = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Selects/Towerdefense");
            // Credits
            GUI_MainMenuCreditsBackground = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/Creditsscreen");
            
            // Logo
            Logo_AlneDor = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/alnedor_logo");
            // Three credits logos loaded after the Alnedor logo; all four share the main menu
            // lifetime.
            Logo_Tonescroll = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/tonescroll_logo");
            GUI_MainMenu_Yogscast = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/yogscast_logo");
            Logo_ElectricBloo = xMainMenuContent.Load<Texture2D>("GUI/MainMenu/electricbloo_logo");
        }

        /// <summary>
        /// Unloads all textures used for the main menu.
        /// </summary>
        public void UnloadMainMenuTextures()
        {
            // Calling this before any load, or twice in a row, does nothing.
            if (!bMainMenuContentLoaded)
                return;

            // Disposes every asset loaded through this manager, including the font. The fields
            // keep their references, so they must not be drawn until LoadMainMenuTextures runs
            // again.
            xMainMenuContent.Unload();

            // Cleared only after Unload, so the next LoadMainMenuTextures call reloads the whole
            // group.
            bMainMenuContentLoaded = false;
        }

        /// <summary>
        /// Unloads Axe Throwing textures
        /// </summary>
        public void UnloadAxeThrowTextures()
        {
            // Returns when the axe throwing group is not marked as loaded.
            if (!bATContentLoaded)
                return;

            // Disposes all carnival textures; the AxeThrow fields then hold disposed objects until
            // the next load.
            xAxeThrowContent.Unload();

            // Clearing this flag lets LoadAxeThrowingTextures run its loads again.
            bATContentLoaded = false;
        }

        /// <summary>
        /// Releases the in-game group. This is the step that lets a later LoadIngameTextures call
        /// pick new texture size or carnival choices.
        /// </summary>
        public void UnloadIngameTextures()
        {
            // Returns at once if nothing is loaded.
            if (!bInGameContentLoaded)
                return;

            // Disposes every in-game texture, whichever variants were chosen.
            xInGameContent.Unload();
            bInGameContentLoaded = false;
        }

        /// <summary>
        /// Releases the three sandbox textures loaded by LoadSandboxTextures.
        /// </summary>
        public void UnloadSandboxTextures()
        {
            if (!bSandboxContentLoaded)
                return;

            // After this call the sandbox fields still point at disposed textures until
            // LoadSandboxTextures runs again.
            xSandboxContent.Unload();
            bSandboxContentLoaded = false;
        }

        /// <summary>
        /// Loads all textures used for axe throwing
        /// </summary>
        public void LoadAxeThrowingTextures()
        {
            // Returns early when the group is already loaded.
            if (bATContentLoaded)
                return;

            // All paths are relative to the shared root directory, under Carnival.
            AxeThrow_BgrBottom = xAxeThrowContent.Load<Texture2D>("Carnival/Bgr/Bottom");
            AxeThrow_BgrTop = xAxeThrowContent.Load<Texture2D>("Carnival/Bgr/Top");

            // The front asset feeds the Down field and the back asset feeds the Up field.
            AxeThrow_Char_IdleUp = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Idle_Back");
            AxeThrow_Char_IdleRight = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Idle_Right");
            AxeThrow_Char_IdleDown = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Idle_Front");
            AxeThrow_Char_IdleLeft = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Idle_Left");

            AxeThrow_Char_MoveUp = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Move_Back");
            AxeThrow_Char_MoveRight = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Move_Right");
            AxeThrow_Char_MoveDown = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Move_Front");
            AxeThrow_Char_MoveLeft = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Move_Left");

            // Throw textures read assets spelled Trow_, with the same Back/Front mapping.
            AxeThrow_Char_ThrowUp = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Trow_Back");
            AxeThrow_Char_ThrowRight = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Trow_Right");
            AxeThrow_Char_ThrowDown = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Trow_Front");
            AxeThrow_Char_ThrowLeft = xAxeThrowContent.Load<Texture2D>("Carnival/Char/Trow_Left");

            AxeThrow_Axe_Up = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Back");
            AxeThrow_Axe_Right = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Right");
            AxeThrow_Axe_Down = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Front");
            AxeThrow_Axe_Left = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Left");
            AxeThrow_Axe_Stuck = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Stuck");
            AxeThrow_Axe_Ammo = xAxeThrowContent.Load<Texture2D>("Carnival/Axe/Axe_Ammo");

            // Five crowd frames are loaded in order.
            AxeThrow_Cheer01 = xAxeThrowContent.Load<Texture2D>("Carnival/Crowd/hurra1");
            AxeThrow_Cheer02 = xAxeThrowContent.Load<Texture2D>("Carnival/Crowd/hurra2");
            AxeThrow_Cheer03 = xAxeThrowContent.Load<Texture2D>("Carnival/Crowd/hurra3");
            AxeThrow_Cheer04 = xAxeThrowContent.Load<Texture2D>("Carnival/Crowd/hurra4");
            AxeThrow_Cheer05 = xAxeThrowContent.Load<Texture2D>("Carnival/Crowd/hurra5");

            // Each target has a normal texture and a hit texture, except Block.
            AxeThrow_Target_Goblin = xAxeThrowContent.Load<Texture2D>("Carnival/Target/Goblin_target");
            AxeThrow_Target_GoblinHit = xAxeThrowContent.Load<Texture2D>("Carnival/Target/Goblin_hit");
            AxeThrow_Target_Elf = xAxeThrowContent.Load<Texture2D>("Carnival/Target/Elf_target");
            AxeThrow_Target_ElfHit = xAxeThrowContent.Load<Texture2D>("Carnival/Target/Elf_hit");
            AxeThrow_Target_Zombie = xAxeThrowContent.Load<Texture2D>("Carnival/Target/zombie_target");
            AxeThrow_Target_ZombieHit = xAxeThrowContent.Load<Texture2D>("Carnival/Target/zombie_hit");
            AxeThrow_Target_Block = xAxeThrowContent.Load<Texture2D>("Carnival/Target/Block");

            // The speech bubble, gold, combo and help textures sit directly in the Carnival
            // folder.
            AxeThrow_Interface_Bubble = xAxeThrowContent.Load<Texture2D>("Carnival/Pratbubbla");
            AxeThrow_Interface_Gold = xAxeThrowContent.Load<Texture2D>("Carnival/Gold");
            AxeThrow_Interface_Combo = xAxeThrowContent.Load<Texture2D>("Carnival/Combo");
            AxeThrow_Interface_Help = xAxeThrowContent.Load<Texture2D>("Carnival/Help");

            // Loaded last, just before the flag is set.
            AxeThrow_TheDude = xAxeThrowContent.Load<Texture2D>("Carnival/thedude");

            // Set only after every load has returned. If a Load throws, the flag stays false and
            // the next call tries again; assets already cached in the manager are returned without
            // being read twice.
            bATContentLoaded = true;
        }

        /// <summary>
        /// These three textures are loaded through xSandboxContent, so UnloadSandboxTextures is the
        /// call that disposes them, and bSandboxContentLoaded records them.
        /// </summary>
        public void LoadSandboxTextures()
        {
            // Returns early when the sandbox group is already loaded.
            if (bSandboxContentLoaded)
                return;

            // The main sandbox interface reads from GUI, while the icons and settings underlay
            // read from GUI/Sandbox.
            GUI_SandboxMain = xSandboxContent.Load<Texture2D>("GUI/GUIMainInterface_Sandbox");
            GUI_SandboxIcons = xSandboxContent.Load<Texture2D>("GUI/Sandbox/SandboxIcons");
            GUI_SandboxSettingsUnderlay = xSandboxContent.Load<Texture2D>("GUI/Sandbox/SandboxSetting");

            // Set after all three loads have succeeded.
            bSandboxContentLoaded = true;
        }

        /// <summary>
        /// Loads most of the textures used ingame, unless special ability etc. is launched.
        /// </summary>
        public void LoadIngameTextures(Boolean bLargeTextures, Boolean bUseCarnival)
        {
            // Returns when the group is loaded, ignoring both arguments. For example, loading with
            // bLargeTextures false and then calling again with true keeps Blob_small until
            // UnloadIngameTextures runs.
            if (bInGameContentLoaded)
                return;

            // Set before loading, as in the main menu loader, so a Load that throws leaves the
            // group marked as loaded.
            bInGameContentLoaded = true;

            // Minion / Miscellaneus
            EnemyMinion_SmallSpider = xInGameContent.Load<Texture2D>("Sprites/Enemies/MiniSpider");
            // When bLargeTextures is true, the large Blob and Litch assets are chosen; otherwise
            // the _small ones are.
            if (bLargeTextures)
            {
                EnemyMinion_Blob = xInGameContent.Load<Texture2D>("Sprites/Enemies/Blob");
                EnemyBoss_Lich = xInGameContent.Load<Texture2D>("Sprites/Enemies/Litch");
                // Both branches assign Blank to the dragon boss, so its texture does not depend on
                // the texture size.
                EnemyBoss_Dragon = xInGameContent.Load<Texture2D>("Blank");
            }
            else
            {
                EnemyMinion_Blob = xInGameContent.Load<Texture2D>("Sprites/Enemies/Blob_small");
                EnemyBoss_Lich = xInGameContent.Load<Texture2D>("Sprites/Enemies/Litch_small");
                EnemyBoss_Dragon = xInGameContent.Load<Texture2D>("Blank");
            }
            
            // Always the small spider queen asset, whatever bLargeTextures is set to.
            EnemyBoss_Spiderqueen = xInGameContent.Load<Texture2D>("Sprites/Enemies/Spiderqueen_small");

            // These minions have a single asset each.
            EnemyMinion_Zombie = xInGameContent.Load<Texture2D>("Sprites/Enemies/Zombie");
            EnemyMinion_Spider = xInGameContent.Load<Texture2D>("Sprites/Enemies/Spider");
            EnemyMinion_Skeleton = xInGameContent.Load<Texture2D>("Sprites/Enemies/Skeleton");
            // The grass grown in-game reads Background/Grass, which is separate from the
            // Grasstiles tileset loaded below.
            Background_GrowGrass = xInGameContent.Load<Texture2D>("Background/Grass");
            // The small and big eggs read EggLiten and EggStor.
            EnemyMinion_SpiderEggSmall = xInGameContent.Load<Texture2D>("Sprites/Enemies/EggLiten");
            EnemyMinion_SpiderEggBig = xInGameContent.Load<Texture2D>("Sprites/Enemies/EggStor");

            // Icons
            EnemyIcon_Drow = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Drow_icon");
            // One icon per enemy type, all loaded from Sprites/Enemies/Icons.
            EnemyIcon_Goblin = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Goblin_icon");
            EnemyIcon_Spider = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Spider_icon");
            EnemyIcon_Zombie = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Zombie_icon");
            EnemyIcon_Blob = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Blob_icon");
            EnemyIcon_Shaman = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Shaman_icon");
            EnemyIcon_Lich = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Lich_icon");
            EnemyIcon_Spiderqueen = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Spiderqueen_icon");
            EnemyIcon_Skeleton = xInGameContent.Load<Texture2D>("Sprites/Enemies/Icons/Skeleton_icon");

            // Boss effects
            Effect_LichExplosion = xInGameContent.Load<Texture2D>("Sprites/Effects/LichExplosion");
            // The three lich effects are read from Sprites/Effects.
            Effect_LichHit = xInGameContent.Load<Texture2D>("Sprites/Effects/LichHit");
            Effect_LichPhantom = xInGameContent.Load<Texture2D>("Sprites/Effects/LichPhantom");

            // Skeletons
            Effect_SkeletonBoom = xInGameContent.Load<Texture2D>("Sprites/Effects/SkeletonBoom");

            // Spiderqueen
            Effect_SpiderNet = xInGameContent.Load<Texture2D>("Sprites/Effects/Net");

            // Particle effects
            Particle_Spark = xInGameContent.Load<Texture2D>("Sprites/Effects/Spark");

            // Background stuff
            Background_Walls = xInGameContent.Load<Texture2D>("Background/Walls");

            // With bUseCarnival set, the four decoration layers read their _Carnival assets. For
            // example, Background_City reads City_Carnival instead of City. Background_Walls is
            // the same either way.
            if (bUseCarnival)
            {
                Background_City = xInGameContent.Load<Texture2D>("Background/City_Carnival");
                Background_WallDecorations = xInGameContent.Load<Texture2D>("Background/WallDecorations_Carnival");
                Background_GroundDecorations = xInGameContent.Load<Texture2D>("Background/GroundDecorations_Carnival");
                Background_SpecialBuildings = xInGameContent.Load<Texture2D>("Background/SpecialBuildings_Carnival");
            }
            else
            {
                Background_City = xInGameContent.Load<Texture2D>("Background/City");
                Background_WallDecorations = xInGameContent.Load<Texture2D>("Background/WallDecorations");
                Background_GroundDecorations = xInGameContent.Load<Texture2D>("Background/GroundDecorations");
                Background_SpecialBuildings = xInGameContent.Load<Texture2D>("Background/SpecialBuildings");
            }
            // Loaded for both carnival and normal backgrounds.
            Background_WaterLavaFlowdown = xInGameContent.Load<Texture2D>("Background/WaterLavaFlowdown");

            // Various
            GUI_ClickForHelp = xInGameContent.Load<Texture2D>("GUI/ClickForHelp");
            // The help toggle reads the HelpOff asset.
            GUI_Tips_TurnOff = xInGameContent.Load<Texture2D>("GUI/HelpOff");
            GUI_CannonTarget = xInGameContent.Load<Texture2D>("GUI/CannonTarget");
            GUI_NewHighscore = xInGameContent.Load<Texture2D>("GUI/NewHighscore");
            GUI_NewHighscoreGlow = xInGameContent.Load<Texture2D>("GUI/NewHighscoreGlow");
            // Part of the in-game group, like the other GUI textures loaded here.
            GUI_NotEnoughMoney = xInGameContent.Load<Texture2D>("GUI/NotEnoughMoney");

            // The best arrow!
            GUI_PointerArrow = xInGameContent.Load<Texture2D>("GUI/HelloIAmArrow");

            // Tilesets
            Background_GrassTiles = xInGameContent.Load<Texture2D>("Background/Grasstiles");
            // The dirt tileset sits next to the grass tileset in the Background folder.
            Background_DirtTiles = xInGameContent.Load<Texture2D>("Background/Dirttiles");

            #region USoGood
            // The underlay and its glow come first; the reward images follow.
            GUI_USoGood_Underlay = xInGameContent.Load<Texture2D>("GUI/USoGood/Rewarder");
            GUI_USoGood_UnderlayGlow = xInGameContent.Load<Texture2D>("GUI/USoGood/Rewarder_glow");
            GUI_USoGood_Lvl20Warrior = xInGameContent.Load<Texture2D>("GUI/USoGood/Warriorlv20");
            GUI_USoGood_Lvl15Warrior = xInGameContent.Load<Texture2D>("GUI/USoGood/Warriorlv15");
            GUI_USoGood_Lvl10Warrior = xInGameContent.Load<Texture2D>("GUI/USoGood/Warriorlv10");
            GUI_USoGood_CityExpanded = xInGameContent.Load<Texture2D>("GUI/USoGood/Cityexpanded");

            // Digger count rewards from 50 to 1000.
            GUI_USoGood_50Diggers = xInGameContent.Load<Texture2D>("GUI/USoGood/50Diggers");
            GUI_USoGood_100Diggers = xInGameContent.Load<Texture2D>("GUI/USoGood/100Diggers");
            GUI_USoGood_250Diggers = xInGameContent.Load<Texture2D>("GUI/USoGood/250Diggers");
            GUI_USoGood_500Diggers = xInGameContent.Load<Texture2D>("GUI/USoGood/500Diggers");
            GUI_USoGood_1000Diggers = xInGameContent.Load<Texture2D>("GUI/USoGood/1000Diggers");

            // The minion and warrior count rewards.
            GUI_USoGood_15Minions = xInGameContent.Load<Texture2D>("GUI/USoGood/15minions");
            GUI_USoGood_10Warriors = xInGameContent.Load<Texture2D>("GUI/USoGood/10warriors");

            // Mineral rewards from 25 to 200.
            GUI_USoGood_25Minerals = xInGameContent.Load<Texture2D>("GUI/USoGood/25minerals");
            GUI_USoGood_50Minerals = xInGameContent.Load<Texture2D>("GUI/USoGood/50minerals");
            GUI_USoGood_100Minerals = xInGameContent.Load<Texture2D>("GUI/USoGood/100minerals");
            GUI_USoGood_200Minerals = xInGameContent.Load<Texture2D>("GUI/USoGood/200minerals");

            // The cave reward reads the Cave asset.
            GUI_USoGood_CaveTrapped = xInGameContent.Load<Texture2D>("GUI/USoGood/Cave");

            // Square count rewards from 500 to 100K.
            GUI_USoGood_500Squares = xInGameContent.Load<Texture2D>("GUI/USoGood/500Squares");
            GUI_USoGood_1KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/1KSquares");
            GUI_USoGood_5KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/5KSquares");
            GUI_USoGood_10KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/10KSquares");
            GUI_USoGood_25KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/25KSquares");
            GUI_USoGood_50KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/50KSquares");
            GUI_USoGood_100KSquares = xInGameContent.Load<Texture2D>("GUI/USoGood/100KSquares");
            
            // Digger level rewards at levels 10, 15 and 20.
            GUI_USoGood_Lvl10Digger = xInGameContent.Load<Texture2D>("GUI/USoGood/Diggerlv10");
            GUI_USoGood_Lvl15Digger = xInGameContent.Load<Texture2D>("GUI/USoGood/Diggerlv15");
            GUI_USoGood_Lvl20Digger = xInGameContent.Load<Texture2D>("GUI/USoGood/Diggerlv20");

            // The Allowance reward image.
            GUI_USoGood_Allowance = xInGameContent.Load<Texture2D>("GUI/USoGood/Allowance");

            // Boss rewards for the spider queen, shaman and lich.
            GUI_USoGood_Spiderqueen = xInGameContent.Load<Texture2D>("GUI/USoGood/Spiderqueen");

            GUI_USoGood_Shaman = xInGameContent.Load<Texture2D>("GUI/USoGood/Shaman");
            GUI_USoGood_Lich = xInGameContent.Load<Texture2D>("GUI/USoGood/Lich");
            #endregion
        }

        /// <summary>
        /// Loads the tower defense group through xTowerDefenseContent; it returns early when the
        /// group is already loaded.
        /// </summary>
        public void LoadTowerDefenseTextures()
        {
            // Returns when bTDContentLoaded is already true.
            if (bTDContentLoaded)
                return;

            // Tower 1 has a tower texture, a projectile texture and a hit texture.
            TowerDefense_Tower1 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower1");
            TowerDefense_Tower1Projectile = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower1projectile");
            TowerDefense_Tower1Hit = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower1hit");

            TowerDefense_Tower2 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower2");
            // Read from the T2P1 asset.
            TowerDefense_Tower2Projectile = xTowerDefenseContent.Load<Texture2D>("TowerDefense/T2P1");

            TowerDefense_Tower3 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower3");

            // Towers 4 to 8 are loaded here; their effect textures follow below.
            TowerDefense_Tower4 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower4");
            TowerDefense_Tower5 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower5");
            TowerDefense_Tower6 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower6");
            TowerDefense_Tower7 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower7");
            TowerDefense_Tower8 = xTowerDefenseContent.Load<Texture2D>("TowerDefense/tower8");

            // The tower 3 spike effect reads the T3A asset.
            TowerDefense_Tower3Spike = xTowerDefenseContent.Load<Texture2D>("TowerDefense/T3A");

            // Tower 4 has two flame textures, red and blue.
            TowerDefense_Tower4RedFlame = xTowerDefenseContent.Load<Texture2D>("TowerDefense/flame");
            TowerDefense_Tower4BlueFlame = xTowerDefenseContent.Load<Texture2D>("TowerDefense/blueflame");

            TowerDefense_Tower5Poison = xTowerDefenseContent.Load<Texture2D>("TowerDefense/poison");

            // The tower 6 net reads Bignet.
            TowerDefense_Tower6Net = xTowerDefenseContent.Load<Texture2D>("TowerDefense/Bignet");

            TowerDefense_Tower7Missile = xTowerDefenseContent.Load<Texture2D>("TowerDefense/missile");

            TowerDefense_Tower8Bolt = xTowerDefenseContent.Load<Texture2D>("TowerDefense/electric");

            // Level select and intro screen textures share the tower defense lifetime.
            TowerDefense_BuyBox = xTowerDefenseContent.Load<Texture2D>("TowerDefense/buybox");
            TowerDefense_Gate = xTowerDefenseContent.Load<Texture2D>("TowerDefense/Gate");
            TowerDefense_GateDisabled = xTowerDefenseContent.Load<Texture2D>("TowerDefense/Disabledgate");
            TowerDefense_Circle = xTowerDefenseContent.Load<Texture2D>("TowerDefense/circle");
            // The intro screen reads the TowerDefenseHelp asset.
            TowerDefense_IntroScreen = xTowerDefenseContent.Load<Texture2D>("TowerDefense/TowerDefenseHelp");

            // Set last, so if a Load throws the group stays unmarked and the next call tries
            // again.
            bTDContentLoaded = true;
        }
        /// <summary>
        /// Disposes the tower defense group and clears its flag. It does nothing when the group is
        /// not loaded.
        /// </summary>
        public void UnloadTowerDefenseTextures()
        {
            if (!bTDContentLoaded)
                return;

            // The tower fields keep their references, so they must not be drawn until
            // LoadTowerDefenseTextures runs again.
            xTowerDefenseContent.Unload();

            // Cleared so the next LoadTowerDefenseTextures call reloads the group.
            bTDContentLoaded = false;
        }

        /// <summary>
        /// Loads the textures that are used in all contexts.
        /// These are never unloaded.
        /// </summary>
        public void LoadGlobalTextures(ContentManager GlobalContent)
        {
            // Achievemeeeeeeeeents
            Achievements_Underlay = xGlobalContent.Load<Texture2D>("GUI/Achievements/Achievements_Bgr");
            // Every load here goes through xGlobalContent, the manager stored by the constructor.
            // There is no loaded flag, so a repeated call runs each Load again, which that manager
            // answers from its cache by asset name.
            Achievements_UnderlayGlow = xGlobalContent.Load<Texture2D>("GUI/Achievements/Achievements_BgrGlow");
            Achievements_AchievementUnlocked = xGlobalContent.Load<Texture2D>("GUI/Achievements/AchievementUnlocked");
            Achievements_TestIcon = xGlobalContent.Load<Texture2D>("GUI/Achievements/Icons/Achievement_TestIcon");
            Achievements_IconSheet = xGlobalContent.Load<Texture2D>("GUI/Achievements/Icons/Ikoner");
            Achievements_Borders = xGlobalContent.Load<Texture2D>("GUI/Achievements/Ram");

            // Campaign
            GUI_Campaign_TempEnding = xGlobalContent.Load<Texture2D>("GUI/Campaign/TempEnding");
            // The nine campaign tips all come from GUI/Campaign/Tips.
            GUI_CampaignTips_TrainWarrior = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/TrainWarrior");
            GUI_CampaignTips_CallHome = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/CallHome");
            GUI_CampaignTips_BuildWalls = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/BuildWalls");
            GUI_CampaignTips_DrawArrows = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/DrawArrows");
            GUI_CampaignTips_Dynamite = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/Dynamite");
            GUI_CampaignTips_Hole = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/Hole");
            GUI_CampaignTips_MakeSolid = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/MakeSolid");
            GUI_CampaignTips_MoveCamera = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/MoveCamera");
            GUI_CampaignTips_Remove = xGlobalContent.Load<Texture2D>("GUI/Campaign/Tips/Remove");

            Effects_GlimmerParticle = xGlobalContent.Load<Texture2D>("Sprites/Effects/GlimmerParticle");
            // The warning echo is global, so it stays loaded even when the in-game group is
            // unloaded.
            Effect_WarningEcho = xGlobalContent.Load<Texture2D>("GUI/WarningEcho");
            // The win screen reads the Camp_screen asset.
            GUI_Campaign_WinMission = xGlobalContent.Load<Texture2D>("GUI/Campaign/Camp_screen");
            GUI_Campaign_Guide = xGlobalContent.Load<Texture2D>("GUI/Campaign/GUIDwarfGuide");
            GUI_Campaign_InfoTileset = xGlobalContent.Load<Texture2D>("GUI/Campaign/GUIInfo");
            GUI_Campaign_VoicedBy = xGlobalContent.Load<Texture2D>("GUI/Campaign/VoicedBy");

            // Options
            GUI_Options_Background = xGlobalContent.Load<Texture2D>("GUI/MainMenu/Options");

            // The city life bar and its frame are global textures.
            GUI_InGame_CityHPBar = xGlobalContent.Load<Texture2D>("GUI/CityLifeBar");
            GUI_InGame_CityHPRam = xGlobalContent.Load<Texture2D>("GUI/CityLifeBar_ram");

            // This asset name has no folder, so it resolves at the content root.
            Logo_Norbefen = xGlobalContent.Load<Texture2D>("Norbefen");

            // Global, so the highscore entry screen works without the in-game group loaded.
            GUI_EnterHighscore = xGlobalContent.Load<Texture2D>("GUI/EnterHighscore");

            // Options
            GUI_OptionsGameplayOverlay = xGlobalContent.Load<Texture2D>("GUI/OptionsMenu/Gameplay");
            // All options overlays are loaded from GUI/OptionsMenu.
            GUI_OptionsSoundOverlay = xGlobalContent.Load<Texture2D>("GUI/OptionsMenu/Sound");
            GUI_OptionsGraphicsOverlay = xGlobalContent.Load<Texture2D>("GUI/OptionsMenu/Graphics");
            GUI_OptionsCarnivalLol = xGlobalContent.Load<Texture2D>("GUI/OptionsMenu/CarnivalLol");
            
            // Codex
            GUI_CodexDancingDwarfs = xGlobalContent.Load<Texture2D>("Codex/DancingDwarf");

            // The dark stripe comes from GUI/MainMenu but through the global manager, so it is
            // never unloaded by this class.
            GUI_Background_Stripe = xGlobalContent.Load<Texture2D>("GUI/MainMenu/DarkStripe");

            // The codex background is global, unlike the main menu textures stored in the same
            // folder.
            GUI_Codex_Background = xGlobalContent.Load<Texture2D>("GUI/MainMenu/Codex");
        }
    }
}
