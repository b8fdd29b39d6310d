/*
 * Plain state holders for the Dwarves game: main menu and score screen state, level generation and
 * difficulty settings, sandbox settings, screen fades, tooltips, mouse, keyboard and pad input,
 * options, pathfinding squares, wall drawing records, water and lava fronts, duel and backstab
 * records, and the dwarf unit. Most classes only carry public fields with defaults, so the code
 * that reads and writes them decides their meaning and ranges. The few pieces of logic are
 * InGameHelp's timed message queue, GameStateFade.SwitchState recording a fade target,
 * PlayerInteraction marking every favourite slot empty with -1, Options resetting its defaults,
 * and the Dwarf constructor giving starting stats and a first step by class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    /// <summary>
    /// Headings as the map uses them: 0 up/north, 1 right/east, 2 down/south, 3 left/west.
    /// </summary>
    public enum Direction { N = 0, E = 1, S = 2, W = 3, UP = 0, RIGHT = 1, DOWN = 2, LEFT = 3, North = 0, East = 1, South = 2, West = 3 }

    /// <summary>
    /// Map square values: 0 solid and diggable, 1 open, 3 impassable (stone, the city, the map
    /// edge).
    /// </summary>
    public enum MapSquareType { SOLID = 0, OPEN = 1, BOSS = 3, CITY = 3 }

    // The main menu's level: the first row of doors, or a submenu.
    public enum MenuLevel { mlFirst = 0, mlSecond = 1 }

    // The Bonus Modes buttons in the order they are drawn.
    public enum SkirmishMenuButton { smbEndlessSandbox = 1, smbRush = 2, smbEndless = 3, smbDark = 4, smbHordeMode = 5 }

    // iMainMenu overlays: 0 none, 3 the axe throwing help, 15 a mode's intro card.
    public enum MenuItem { _Title = 0, AxeThrowing = 3, DigModeTowerDefenseBrief = 15 }

    /// <summary>
    /// Main menu state with no methods of its own, so every rule about these fields' ranges is kept
    /// by the code that reads and writes them.
    /// </summary>
    public class MainMenu
    {
        public string m_sSubmenu;
        /// <summary>
        /// Not tied to the MenuLevel enum by type, so the int can hold any value; only 0 and 1 have
        /// names there.
        /// </summary>
        public int m_iMenuLevel;
        public int m_iSelectedLv1 = 0;
        public int m_iSelectedLv2 = 0;
        public int m_iChoise = 0;
        public int m_iActiveCampaignMission = 0;
        public int m_iDoorAnimation = 0;
        public int m_iWaterAnimation = 0;
        public int m_iHoverFrames = 0;
        /// <summary>
        /// Float despite its i prefix, so the fade can move by fractions between frames.
        /// </summary>
        public float m_iInfoBubbleFade = 0;
        public string m_sInfoBubbleHeader = "";
        public string m_sInfoBubbleMessage = "";
        public Color m_cInfoBubbleColor = Color.White;
        public int m_iCreditsHover = 0;
        public int m_iCreditsLoop = 0;

        public bool m_bInMenu = false;
        public bool m_bPlayerWelcomed = false;

        /// <summary>
        /// Twinkles live in this list, and iTimeToNextTwinkle holds the countdown for adding the
        /// next one; both start empty or at zero.
        /// </summary>
        public List<MainMenuTreasureTwinkle> lxTreasureTwinkle = new List<MainMenuTreasureTwinkle>();
        public int iTimeToNextTwinkle = 0;
    }
    /// <summary>
    /// One treasure sparkle on the menu: iCounter starts at 0 and iDeath holds the lifetime given
    /// to the constructor, and comparing the two is left to the caller.
    /// </summary>
    public class MainMenuTreasureTwinkle
    {
        public Vector2 v2Pos;
        public int iCounter;
        public int iDeath;

        public MainMenuTreasureTwinkle(Vector2 p_v2Pos, int p_iExistTime)
        {
            this.v2Pos = p_v2Pos;
            this.iCounter = 0;
            this.iDeath = p_iExistTime;
        }
    }
    /// <summary>
    /// Score screen state with no methods of its own; the Selected and Choise fields for levels one
    /// to six hold the picks of each filter row.
    /// </summary>
    public class ScoreMenu
    {
        public string m_sSubmenu;
        public int m_iMenuLevel;
        public int m_iSelectedLv1 = 0;
        public int m_iSelectedLv2 = 0;
        public int m_iSelectedLv3 = 0;
        public int m_iSelectedLv4 = 0;
        public int m_iSelectedLv5 = 0;
        public int m_iSelectedLv6 = 0;
        public bool bScrollNonBarHover = false;
        public bool bScrollBarSelected = false;
        public bool bScrollBarPressed = false;
        public bool bScrollUpSelected = false;
        public bool bScrollUpPressed = false;
        public bool bScrollDownSelected = false;
        public bool bScrollDownPressed = false;
        public bool bBackHover = false;
        /// <summary>
        /// Starting picks are 1, 2, 1, 1 and 2 for the five levels, not zero.
        /// </summary>
        public int m_iChoiseLv1 = 1;
        public int m_iChoiseLv2 = 2;
        public int m_iChoiseLv3 = 1;
        public int m_iChoiseLv4 = 1;
        public int m_iChoiseLv5 = 2;
        public int iCurrentSearchMode = 0;
        public int iCurrentOffset = 0;
        public int iScoreLength = 0;
        public int iLeadboardEntryCount = 0;

        /// <summary>
        /// fScroll is the current scroll amount, and fScrollHeight has no initializer, so it is 0
        /// until set.
        /// </summary>
        public float fScroll = 0.0f;
        public float fScrollHeight;
        /// <summary>
        /// The mouse position and the scroll value are saved together when a drag starts, so a
        /// later mouse offset can be added to the saved scroll.
        /// </summary>
        public Vector2 v2MouseSnapshot = Vector2.Zero;
        public float fScrollSnapshot = 0.0f;
        public int m_iHoverFrames = 0;
        public bool m_bInMenu = false;

        public bool bScoreLoaded = true;
        public string sScoreStatus = "Fetching HighScores";
        public string sPreviousOne = "";
    }

    /// <summary>
    /// Level generator knobs: random caves, minerals and rock outlining are on by default and
    /// fCaveAmount starts at 1.0; the two cave distances and iAdditionalCaves start at 0.
    /// </summary>
    public class LevelGenerationSettings
    {
        public float fCaveDistanceOnLine;
        public float fCaveLineDistance;
        public int iAdditionalCaves;
        public bool bRandomCaves = true;
        public bool bMineralGeneration = true;
        public bool bRockOutlining = true;
        public float fCaveAmount = 1.0f;

        /// <summary>
        /// Each of the four boss choices starts with the same weight of 10, so none is favoured
        /// until one is changed.
        /// </summary>
        public float fSpiderQueenAsBoss2 = 10.0f;
        public float fSpiderQueenAsBoss1 = 10.0f;
        public float fLichAsBoss2 = 10.0f;
        public float fLichAsBoss1 = 10.0f;

        /// <summary>
        /// Starts empty; each entry names the caves to force or to forbid.
        /// </summary>
        public List<CavePresets> lxCavePresets = new List<CavePresets>();
    }
    /// <summary>
    /// Two cave name lists, both empty on creation, one for caves that must appear and one for
    /// caves that must not.
    /// </summary>
    public class CavePresets
    {
        public List<string> lsForcedCaves = new List<string>();
        public List<string> lsForbiddenCaves = new List<string>();
    }
    /// <summary>
    /// Holds tutorial help: a queue of timed help strings, flags for the help topics and the help
    /// bubbles on screen.
    /// </summary>
    public class InGameHelp
    {
        public int iGamePhase;
        /// <summary>
        /// Help starts switched on for each new instance.
        /// </summary>
        public bool bHelpActive = true;
        public int iHelpStringTimeleft = 0;

        public List<string> lsHelpStrings = new List<string>();

        public bool bShowArrowHelp;
        public bool bShowWallHelp;
        public bool bShowDynamiteHelp;
        public bool bShowHoleHelp;
        public bool bShowSolidifyHelp;

        public bool bMoveCameraHelp;
        public bool bRemoveHelp;

        public List<HelpBubble> lxHelpBubbles = new List<HelpBubble>();

        public string sLastDeath = "";

        /// <summary>
        /// Counts down the time of the message at the head of lsHelpStrings; at zero it drops that
        /// message and starts the next one's timer. Example: "Dig here" (8 characters) gets 8 * 12
        /// = 96 calls before it is removed. An empty queue leaves the timer alone.
        /// </summary>
        public void Update()
        {
            if (lsHelpStrings.Count > 0)
            {
                iHelpStringTimeleft--;
                // Checks for zero or less, so an empty string with a timer of 0 is still removed
                // on the first Update: 0 drops to -1.
                if (iHelpStringTimeleft <= 0)
                {
                    lsHelpStrings.RemoveAt(0);
                    if (lsHelpStrings.Count > 0)
                    {
                        // The new head gets 12 ticks per character, computed only when it reaches
                        // the front.
                        iHelpStringTimeleft = lsHelpStrings[0].Length * 12;
                    }
                }
            }
        }
        /// <summary>
        /// Adds a message at the end of the queue. The timer is set only when the queue was empty,
        /// so adding behind a message that is already showing doesn't restart that message's
        /// countdown. A null string throws on Length when the queue is empty.
        /// </summary>
        public void AddHelpString(string p_sHelpString)
        {
            if (lsHelpStrings.Count == 0)
            {
                iHelpStringTimeleft = p_sHelpString.Length * 12;
            }
            lsHelpStrings.Add(p_sHelpString);
        }
    }
    /// <summary>
    /// One help bubble: its picture, its codex code, and the hover and press state of its close,
    /// codex and help off parts.
    /// </summary>
    public class HelpBubble
    {
        public Texture2D txTexture;
        public string sCodexCode;
        public bool bHover;
        public bool bCloseHover;
        public bool bHoverCodex;
        public bool bHelpOffHover;

        public bool bCloseDown;
        public bool bHelpOffDown;

        /// <summary>
        /// Bubbles wobble until something clears this flag.
        /// </summary>
        public bool bWobble = true;

        public HelpBubble(Texture2D p_txTexture, string p_sCodexCode)
        {
            this.txTexture = p_txTexture;
            this.sCodexCode = p_sCodexCode;
        }
    }

    /// <summary>
    /// Sandbox mode state: its switches, the menu items selected and chosen, how dwarves spawn, and
    /// the slider settings in xSettings with their integer backup.
    /// </summary>
    public class SandboxControls
    {
        public int iGamePhase;
        public bool bSandboxActive = false;
        /// <summary>
        /// Each SandboxControls gets its own settings and backup objects, created with the
        /// instance.
        /// </summary>
        public SandboxSettings xSettings = new SandboxSettings();

        public bool bGenerateCaves = false;
        public bool bGenerateMinerals = false;
        public bool bInvincible = false;
        /// <summary>
        /// Starts true while bInvincible starts false, so protection from enemies is on and general
        /// invincibility is off.
        /// </summary>
        public bool bInvincibleAgainstEnemies = true;
        public bool bDisableMainBuilding = false;

        public int iSelectedSubmenu;
        public int iChosenSubmenu;

        public int iSelectedItem;
        public int iChosenItem;

        public int iDiggerSpawnRate;
        public bool bDiggerRespawn;

        public string sLastDeath = "";
        public string sAuP3 = "uYg";
        public SandboxSettingsBackup xSettingsBackup = new SandboxSettingsBackup();

        public void Update()
        {

        }
    }

    /// <summary>
    /// Sandbox slider state: current water and lava speeds, the slider being held or selected with
    /// its mouse offset, and the flow speed limits.
    /// </summary>
    public class SandboxSettings
    {
        public float fSliderMouseOffset = 0.0f;
        public float fSliderWaterSpeed = 0.0f;
        public int m_iSliderDown;
        public int m_iSliderSelected;

        /// <summary>
        /// Both water and lava flow speeds are bounded from 1 to 50 by these defaults.
        /// </summary>
        public int ciMinWaterFlowSpeed = 1;
        public int ciMaxWaterFlowSpeed = 50;
        public int ciMinLavaFlowSpeed = 1;
        public int ciMaxLavaFlowSpeed = 50;
        public bool bGenerateMinerals = false;
        public bool bGenerateCaves = false;

        public bool bInvincibleTown = false;
        public int iSelected = 0;
        public float fSliderLavaSpeed = 1.0f;
        /// <summary>
        /// New sandbox settings start on Normal difficulty.
        /// </summary>
        public Difficulty.DifficultySetting enDifficulty = Difficulty.DifficultySetting.Normal;
    }
    /// <summary>
    /// Integer copies of the water and lava speeds, both 0 until filled.
    /// </summary>
    public class SandboxSettingsBackup
    {
        public int iWaterSpeed = 0;
        public int iLavaSpeed = 0;
    }
    /// <summary>
    /// Screen fade between game states: SwitchState asks for a fade, and the fade fields hold its
    /// progress.
    /// </summary>
    public class GameStateFade
    {
        /// <summary>
        /// iGameState values as Update and Draw dispatch them. The main menu's gsOptions leads to
        /// the score room (4) and gsCredits to the options (5), as their buttons do.
        /// </summary>
        public enum GameState
        {
            /// <summary>
            /// Each value has two names, so Enum.ToString on such a value may give either one;
            /// compare the numbers, not the text.
            /// </summary>
            MainMenu = 0, Title = 0,
            Game = 1, gsGame = 1,
            Campaign = 2, Paused = 2,
            CodexMenu = 3, gsCodexMenu = 3,
            DwarfHighScoreMenu = 4, gsOptions = 4,
            Options = 5, gsCredits = 5,
            DigModeAxeThrowing = 7, gsHordeMenu = 7,
            Exit = 11, gsQuitting = 11
        }

        /// <summary>
        /// A fade lasts 15 units by default; iFadeProgress is measured against it.
        /// </summary>
        public int iFadeDuration = 15;
        public int iTargetGameState;
        public int iPreviousGameState;
        public int iFadeState = 0;
        public int iFadeProgress = 0;

        public string sAuP2 = "3Tr";

        /// <summary>
        /// Only sets iFadeState to 1 and stores the target; iFadeProgress and iPreviousGameState
        /// keep their old values, and the state itself doesn't change here. Calling it again before
        /// the fade ends replaces the target.
        /// </summary>
        public void SwitchState(int p_iNewState)
        {
            iFadeState = 1;
            iTargetGameState = p_iNewState;
        }
    }

    /// <summary>
    /// Rules for one game: dwarf spawning and respawn, starting gold, rush and dark mode, spawn
    /// percentages for water, lava, treasure, bosses and minions, caps, and the level generation
    /// settings.
    /// </summary>
    public class Difficulty
    {
        //SANDBOXsettings
        public bool m_bDwarfRespawn = true;

        public int m_iDwarfSpawn;
        public int m_iStartingGold;
        public bool m_bRushMode = false;
        public bool m_bDarkMode = false;
        public bool m_bDarkModeExplained = false;

        /// <summary>
        /// A backstab's damage multiplier, 2.0 by default.
        /// </summary>
        public float m_fStealthBackstabMultiplier = 2.0f;

        public int m_iWaterPerc;
        public int m_iLavaPerc;
        public int m_iTreasurePerc;
        public int m_iBoss1Perc;
        public int m_iBoss2Perc;
        public int m_iMinionPerc;
        public int m_iBigTreasurePerc;
        public int m_iMaxBosses;
        public int m_iMaxMinions;

        //BOOMMINE
        public int m_iMineralDistance = 35;

        /// <summary>
        /// Defaults: mineral distance 35, slowdown cooldown 7200, and 200 dwarves left in rush
        /// mode.
        /// </summary>
        public int m_iSlowdownCooldown = 7200;

        public int m_iRushModeDwarfsLeft = 200;

        /// <summary>
        /// No initializer, so a new Difficulty starts at Easy, the enum's 0.
        /// </summary>
        public Difficulty.DifficultySetting m_enDifficulty;
        public enum DifficultySetting
        {
            /// <summary>
            /// Values follow on from 0: Normal 1, Hard 2, the last 3.
            /// </summary>
            Easy = 0,
            Normal,
            Hard,
            TordavoHardcore
        }
        public enum TimeSetting
        {
            /// <summary>
            /// custom is -1 and the rest count up from m5 = 0 to Endless = 4, so custom falls
            /// outside the range the others cover.
            /// </summary>
            custom = -1,
            m5 = 0,
            m15,
            m30,
            m60,
            Endless
        }

        public string m_sAuP1 = "Apx";
        /// <summary>
        /// No initializer, so this starts at m5 (0), not custom.
        /// </summary>
        public TimeSetting m_enTime;
        /// <summary>
        /// Each Difficulty owns its own LevelGenerationSettings, created with it.
        /// </summary>
        public LevelGenerationSettings xLGSettings = new LevelGenerationSettings();
    }
    /// <summary>
    /// Tooltip state: whether it shows, its fade, position, how long the mouse has stayed still,
    /// placement strings, message and category.
    /// </summary>
    public class ToolTip
    {
        public bool m_bTooltipActive = false;
        public int m_iTooltipFade = 0;
        public Vector2 m_v2TooltipPos;
        public int m_iFramesMouseStill;
        public string m_sXOrientation;
        public string m_sYOrientation;
        public string m_sTooltipMessage;
        public string m_sCategory;

        /// <summary>
        /// Sets the message to empty, so it can be read before any tooltip is set; the two
        /// orientation strings and the category stay null.
        /// </summary>
        public ToolTip()
        {
            m_sTooltipMessage = "";
            m_bTooltipActive = false;
        }
    }

    /// <summary>
    /// Bottom HUD state: the item under the mouse, the item pressed, and whether the favourites bar
    /// is up.
    /// </summary>
    public class BottomHUDInteraction
    {
        public int m_iSelected;
        public int m_iPressed;
        public bool m_bFavouritesUp = false;
    }

    /// <summary>
    /// One frame's picture of player input: mouse buttons, cursor and scroll, keys, Xbox 360 pad
    /// buttons, arrow placements and costs, GUI hover, the tooltip and the bottom HUD.
    /// </summary>
    public class PlayerInteraction
    {
        public bool m_bPause = false;
        public bool m_bInactive = false;
        public Vector2 m_v2MousePos = Vector2.Zero;
        /// <summary>
        /// Both arrows start null, meaning none is placed.
        /// </summary>
        public Arrow m_xArrow1 = null;
        public Arrow m_xArrow2 = null;
        public int m_iArrowsTotalCost = 0;
        public int m_iRenewArrow1 = 0;
        public int m_iRenewArrow2 = 0;
        public int m_iCannonStrikeOutpost = 0;
        public string m_sMouseAnimation;
        public bool m_bMouseIsVisible = true;
        public bool m_bRightMouse = false;
        public bool m_bRightMouseDown = false;
        /// <summary>
        /// Most inputs come as a held flag plus Down and Up edge flags.
        /// </summary>
        public bool m_bRightMouseUp = false;
        public Vector2 m_v2RightMouseDownAt;
        public bool m_bLeftMouse = false;
        public bool m_bMiddleMouse = false;
        public Vector2 m_v2LeftMouseDown = Vector2.Zero;
        public bool m_bLeftMouseUp = false;
        public bool m_bLeftMouseDown = false;
        public bool m_bArrowDrag = false;
        public bool m_bSuperButton = false;
        public bool m_bEscape = false;
        public bool m_bEscapeDown = false;
        public bool m_bEscapeUp = false;
        public bool m_bEnterButton = false;
        public bool m_bEnterButtonDown = false;
        public bool m_bEnterButtonUp = false;
        public bool m_bBackspace = false;
        public bool m_bQPressed = false;
        public bool m_bJustSwitchedMouseSetting = false;
        public string m_sMouseDownAt;
        public bool m_bScrollToggle = false;
        public Vector2 m_v2RightMouseOrigin;
        public Vector2 m_v2SnapShotViewPort = Vector2.Zero;

        /// <summary>
        /// The current and previous cursor positions are kept so the movement between frames can be
        /// found.
        /// </summary>
        public Vector2 m_v2CursorPosition = Vector2.Zero;
        public Vector2 m_v2PreviousCursorPosition = Vector2.Zero;
        public string m_sCursorMark;

        /// <summary>
        /// Scroll is kept as an offset, the previous value and their difference for this frame.
        /// </summary>
        public int m_iScrollOffset;
        public int m_iPreviousScroll;
        public int m_iDeltaScroll;
        //gui
        public bool m_bMouseOnGui;
        public bool m_bMouseDownOnGui;
        public bool m_bNewMouseDownOnGui;
        public BottomHUDInteraction m_xBottomHUD = new BottomHUDInteraction();
        public ToolTip m_xToolTip = new ToolTip();

        //360 buttons
        public bool m_b360A = false;
        public bool m_b360AUp = false;
        public bool m_b360ADown = false;
        public bool m_b360B = false;
        public bool m_b360BUp = false;
        public bool m_b360BDown = false;
        public bool m_b360X = false;
        public bool m_b360XUp = false;
        public bool m_b360XDown = false;
        public bool m_b360Y = false;
        public bool m_b360YUp = false;
        public bool m_b360YDown = false;
        public bool m_b360Start = false;
        public bool m_b360StartDown = false;
        public bool m_b360Back = false;
        public bool m_b360BackDown = false;
        public bool m_b360LShoulder = false;
        public bool m_b360LShoulderDown = false;
        public bool m_b360RShoulder = false;
        public bool m_b360RShoulderDown = false;
        public bool m_b360LStick = false;
        public bool m_b360LStickDown = false;
        public bool m_b360RStick = false;
        public bool m_b360RStickDown = false;
        public bool m_b360DPad = false;
        public bool m_b360DPadUp = false;
        public bool m_b360DPadDown = false;
        public bool m_b360DPadRight = false;
        public bool m_b360DPadLeft = false;

        /// <summary>
        /// The pad's D-pad repeat counter starts at 0 and aims for 10.
        /// </summary>
        public float m_f360DPadDelay = 0;
        public float m_f360DPadDelayTarget = 10;

        public float m_fSlowDownProgress;
        public int m_iSlowDownCooldown;

        /// <summary>
        /// Ten favourite slots, filled with -1 by the constructor.
        /// </summary>
        public int[] m_aiFavourites = new int[10];

        //movement
        public int m_iFramesWithoutMousemove = 0;
        public Vector2 m_v2LeftStickPosition = Vector2.Zero;

        /// <summary>
        /// Marks every favourite slot as -1, since a new int array is all zeros and 0 can be a real
        /// entry.
        /// </summary>
        public PlayerInteraction()
        {
            m_bMouseIsVisible = true;
            // Count() here is the LINQ extension on the array, so it gives the 10 from the array's
            // size.
            for(int i = 0; i < m_aiFavourites.Count(); i++)
            {
                m_aiFavourites[i] = -1;
            }
        }
    }
    /// <summary>
    /// Player settings: volumes, GUI and HUD scale, pad and stick speeds, game speed, warning
    /// display, tooltips, help options and flags for what the player has seen.
    /// </summary>
    public class Options
    {
        //sound
        public float m_fMasterVolume = 1.0f;
        public float m_fMusicVolume = 1.0f;
        public float m_fFxVolume = 1.0f;
        public float m_fVoiceVolume = 1.0f;
        //gui

        public bool m_bLargeTextures = false;
        public float m_fLeftStickSpeed = 1.0f;
        public float m_fRightStickSpeed = 1.0f;
        public float m_fPadSpeed = 1.0f;
        public float m_fGUIScale = 1.0f;
        public float m_fDecorations = 0.2f;
        public float m_fHudSize = 1.0f;
        public string m_sDifficulty = "Easy";
        public bool m_bShowTips = true;
        public float m_fGameSpeed = 1.0f;
        public float m_fSpeedUpMultiplier = 5.0f;
        public float m_fForcedGameSpeed = 0.0f;
        public float m_fWarningDisplayScale = 1.0f;
        /// <summary>
        /// 30 * 60 = 1800.
        /// </summary>
        public float m_fWarningDisplayTime = 30.0f * 60;
        public bool m_bPlayWarningTunes = true;
        public float m_fZoomOutMax = 0.2f;
        public Vector2 m_v2WarningDisplayPosition = new Vector2(0.5f, 0.1f);
        public bool m_bArrowDragHelpersOrigin = true;
        public bool m_bArrowDragHelpersEnd = true;
        /// <summary>
        /// No initializer, so these start false; the constructor sets m_bShowTooltips and
        /// m_bEpicHUD to true.
        /// </summary>
        public bool m_bUseCarnivalTiles;
        public bool m_bShowTooltips;
        public bool m_bEpicHUD;
        public int m_iTooltipDelay = 45;
        public bool m_bColorblind;
        public bool m_bHasEnteredTutorial;
        public bool m_bHasStartedArcade;
        public bool m_bHasStartedInCarnival;
        public bool m_bLeftHanded;
        public int m_iDynamicMapSize;

        /// <summary>
        /// 30 * 60 * 60 * 105 = 11,340,000, which fits in an int.
        /// </summary>
        public int m_iTrialTimer = 30 * 60 * 60 * 105;
        /// <summary>
        /// Sets most fields back to the same values as their initializers, and also turns on
        /// m_bShowTooltips and m_bEpicHUD, which have none. Fields it doesn't name, such as
        /// m_bLargeTextures, m_bColorblind and m_iDynamicMapSize, stay false or 0.
        /// </summary>
        public Options()
        {
            m_bArrowDragHelpersEnd = true;
            m_bArrowDragHelpersOrigin = true;
            m_fZoomOutMax = 0.2f;
            m_fRightStickSpeed = 1.0f;
            m_fLeftStickSpeed = 1.0f;
            m_fPadSpeed = 1.0f;
            m_fGameSpeed = 1.0f;
            m_fSpeedUpMultiplier = 5.0f;
            m_fWarningDisplayTime = 30.0f * 60;
            m_fGUIScale = 1.0f;
            m_v2WarningDisplayPosition = new Vector2(0.5f, 0.1f);
            m_fWarningDisplayScale = 1.0f;
            m_fHudSize = 1.0f;
            m_fMasterVolume = 1.0f;
            m_fMusicVolume = 1.0f;
            m_fFxVolume = 1.0f;
            m_fVoiceVolume = 1.0f;
            m_sDifficulty = "Easy";
            m_fDecorations = 0.2f;
            m_bShowTips = true;
            m_bPlayWarningTunes = true;
            m_bShowTooltips = true;
            m_iTooltipDelay = 45;
            m_bEpicHUD = true;
        }
    }

    /// <summary>
    /// One pathfinding node: the constructor sets only the position, so direction, path cost and
    /// estimate start at 0 until the search fills them.
    /// </summary>
    public class AStarSquare
    {
        public Vector2 m_v2Position;
        public int m_iDirection;
        public int m_iPathCost;
        public int m_iEstimate;

        public AStarSquare(Vector2 p_v2Position)
        {
            m_v2Position = p_v2Position;
        }
    }
    /// <summary>
    /// One wall piece to draw: position, a rotation, a disarmed flag, and a type given either as a
    /// string or as a WallType with a rock flag.
    /// </summary>
    public class WallRenderAid
    {
        public Vector2 m_v2Pos;
        public string m_sType;
        public float m_fRotation;
        public bool m_bDisarmed;

        public bool m_bRock;
        public WallType m_enWallType;

        public enum WallType
        {
            Straight,
            InsideCorner,
            OutsideCorner,
            UTurn,
            Island,
            OUTStraight,
            OUTCorner
        }

        /// <summary>
        /// String form: m_enWallType keeps its default, Straight, and m_bRock stays false.
        /// </summary>
        public WallRenderAid(Vector2 p_v2Pos, string p_sType, float p_fRotation, bool p_bDisarmed)
        {
            this.m_v2Pos = p_v2Pos;
            this.m_sType = p_sType;
            this.m_fRotation = p_fRotation;
            this.m_bDisarmed = p_bDisarmed;
        }
        /// <summary>
        /// Enum form: m_sType stays null, so code that reads it must know which constructor was
        /// used.
        /// </summary>
        public WallRenderAid(Vector2 p_v2Pos, WallType p_enType, float p_fRotation, bool p_bRock, bool p_bDisarmed)
        {
            this.m_v2Pos = p_v2Pos;
            this.m_enWallType = p_enType;
            this.m_fRotation = p_fRotation;
            this.m_bRock = p_bRock;
            this.m_bDisarmed = p_bDisarmed;
        }
    }


    /// <summary>
    /// One water front cell: position, direction, the source it came from and its flow speed;
    /// m_fPartialFlow starts at 0.
    /// </summary>
    public class WaterFront
    {
        public Vector2 m_v2Position;
        public int m_iDirection;
        /// <summary>
        /// Despite the by prefix, this is a ushort and can hold source ids up to 65535.
        /// </summary>
        public ushort m_bySourceID;
        public float m_fPartialFlow;
        public float m_fFlowSpeed;

        public WaterFront(Vector2 p_v2Position, int p_iDirection, ushort p_bySourceID, float p_fFlowSpeed)
        {
            this.m_v2Position = p_v2Position;
            this.m_iDirection = p_iDirection;
            this.m_bySourceID = p_bySourceID;
            this.m_fFlowSpeed = p_fFlowSpeed;
        }
    }

    /// <summary>
    /// LavaFront is WaterFront plus m_bIsMarker; m_fPartialFlow starts at 0 too.
    /// </summary>
    public class LavaFront
    {
        public Vector2 m_v2Position;
        public int m_iDirection;
        public ushort m_bySourceID;
        public float m_fPartialFlow;
        public float m_fFlowSpeed;
        public bool m_bIsMarker;

        public LavaFront(Vector2 p_v2Position, int p_iDirection, ushort p_bySourceID, bool p_bMarker, float p_fFlowSpeed)
        {
            this.m_v2Position = p_v2Position;
            this.m_iDirection = p_iDirection;
            this.m_bySourceID = p_bySourceID;
            this.m_fFlowSpeed = p_fFlowSpeed;
            this.m_bIsMarker = p_bMarker;
        }
    }

    /// <summary>
    /// A front with a position only; the flow speed is always set to 250 and the partial flow
    /// starts at 0.
    /// </summary>
    public class PointFront
    {
        public Vector2 m_v2Position;
        public float m_fPartialFlow;
        public float m_fFlowSpeed;

        public PointFront(Vector2 p_v2Position)
        {
            this.m_v2Position = p_v2Position;
            this.m_fFlowSpeed = 250;
        }
    }

    /// <summary>
    /// A front that records where it began, where it is and a length.
    /// </summary>
    public class GenericFront
    {
        public Vector2 m_v2Position;
        public Vector2 m_v2Origin;
        public int m_iLength;

        public GenericFront(Vector2 p_v2Origin, Vector2 p_v2Position, int p_iLength)
        {
            this.m_v2Position = p_v2Position;
            this.m_iLength = p_iLength;
            this.m_v2Origin = p_v2Origin;
        }
    }

    /// <summary>
    /// A lava mark: a position, a direction and a source id, with no flow fields.
    /// </summary>
    public class LavaMark
    {
        public Vector2 m_v2Position;
        public int m_iDirection;
        public ushort m_bySourceID;

        public LavaMark(Vector2 p_v2Position, int p_iDirection, ushort p_bySourceID)
        {
            this.m_v2Position = p_v2Position;
            this.m_iDirection = p_iDirection;
            this.m_bySourceID = p_bySourceID;
        }
    }

    /// <summary>
    /// One fight between a dwarf and an enemy at two squares, with the enemy type and category;
    /// progress and phase both start at 0.
    /// </summary>
    public class Duel
    {
        public Vector2 m_v2PositionDwarf;
        public Vector2 m_v2PositionEnemy;
        public string m_sEnemyType;
        public string m_sEnemyCategory;
        public int m_iDuelProgress = 0;
        public int m_iDuelPhase;

        public Duel(Vector2 p_v2PositionDwarf, Vector2 p_v2PositionEnemy, string p_sEnemyType, string p_sEnemyCategory)
        {
            this.m_v2PositionDwarf = p_v2PositionDwarf;
            this.m_v2PositionEnemy = p_v2PositionEnemy;
            this.m_sEnemyType = p_sEnemyType;
            this.m_sEnemyCategory = p_sEnemyCategory;
        }
    }
    /// <summary>
    /// A backstab record: like Duel, but it also names the backstabber and its progress starts at
    /// 100, not 0.
    /// </summary>
    public class BackStab
    {
        public Vector2 m_v2PositionDwarf;
        public Vector2 m_v2PositionEnemy;
        public string m_sEnemyType;
        public string m_sEnemyCategory;
        public string m_sBackStabber;
        public int m_iBackStabProgress = 100;
        public int m_iBackStabPhase = 0;

        public BackStab(Vector2 p_v2PositionDwarf, Vector2 p_v2PositionEnemy, string p_sEnemyType, string p_sEnemyCategory, string p_sBackStabber)
        {
            this.m_v2PositionDwarf = p_v2PositionDwarf;
            this.m_v2PositionEnemy = p_v2PositionEnemy;
            this.m_sEnemyType = p_sEnemyType;
            this.m_sBackStabber = p_sBackStabber;
            this.m_sEnemyCategory = p_sEnemyCategory;
        }
    }

    /// <summary>
    /// One dwarf unit: position and next square, direction choices, base, arrow and path speeds,
    /// combat stats, levels, path and target, animation and bubble state.
    /// </summary>
    public class Dwarf
    {
        // m_iDirection values.
        public static class Direction
        {
            /// <summary>
            /// Same numbers as the Direction enum: 0 up, 1 right, 2 down, 3 left.
            /// </summary>
            public const int Up = 0, Right = 1, Down = 2, Left = 3;
        }

        // m_iAction values.
        public static class Action
        {
            public const int Walk = 0;
        }

        // m_iAction values: 0 no specific action (walking), 1337 in a duel.
        public enum ESpecificAction { Idle = 0, Duel = 1337 }

        /// <summary>
        /// Target squares the dwarf is heading for; starts empty.
        /// </summary>
        public List<Vector2> m_lv2TargetSquare = new List<Vector2>();
        public Vector2 m_v2Position;
        public Vector2 m_v2BufferPosition;
        public int m_iHomeBase;
        public int m_iTargetBase;
        public int m_iQueuePos;
        public int m_iTransfer;
        public int m_iCursorHover;
        public int m_iInMenu;
        public int m_iFavourite;
        public int m_iDirection;
        public int m_iPreferredDirection;
        public int m_iForbiddenDirection;
        public int m_iDirectionOCD;
        public int m_iAbandonTarget;
        public float m_fDigSpeed;
        public float m_fDigSpeedTrue;
        public float m_fDigSpeedArrow;
        public float m_fActionProgress;
        public float m_fMoveSpeed;
        public float m_fMoveSpeedTrue;
        public float m_fMoveSpeedBase;
        public float m_fMoveSpeedArrow;
        public float m_fMoveSpeedArrowBase;
        public float m_fMoveSpeedPath;
        public float m_fMoveSpeedPathBase;
        public float m_fMoveProgress;
        public int m_iWebbed;
        public int m_iMaxHP;
        public int m_iHP;
        public int m_iToHit;
        public int m_iEvasion;
        public int m_iAttack;
        /// <summary>
        /// Four entries, one per direction 0 to 3.
        /// </summary>
        public int[] m_aiTestedDirections = new int[4];
        public string m_sClass;
        public int m_iExp;
        public int m_iExpForLevel;
        public int m_iLevel;
        public int m_iLSum1;
        public int m_iLSum2;
        public int m_iIsHit;
        public int m_iLevelupAnimation = 0;
        public int m_iSpeedBoostOverride;
        public bool m_bPathOverride = false;
        public int m_iPacify;
        public int m_iAction = 0;
        public int m_iBufferAction;
        public bool b_bInFight;
        public float m_fDynamiteCountdown;
        public int m_iCaution;
        public Vector2 m_v2CautionOnScreen;
        public int m_iBubble;
        public int m_iBubbleDuration;
        public int m_iBubbleCounter;
        public int m_iPathPriority;
        /// <summary>
        /// Both lists start empty and are owned by this dwarf.
        /// </summary>
        public List<Vector2> m_v2PathFindTarget = new List<Vector2>();
        public List<int> m_liPath = new List<int>();
        public Vector2 m_v2BossPos;
        public string m_sObjective;
        public Enemy m_xTargetMinion;
        public bool m_bIsLost = false;
        public int m_iAnimation;
        public string m_sAnimation;
        public int m_iAnimationEffects;

        /// <summary>
        /// Sets level 1 and the two level sums, then starting stats by class name. Only "Regular"
        /// and "Warrior" are matched, case and all; any other name leaves position, direction, home
        /// base, speeds and stats at 0 and the animation null.
        /// </summary>
        public Dwarf(Vector2 p_v2Position, int p_iDirection, string p_sClass, int p_iHomeBase)
        {
            m_sClass = p_sClass;
            m_iLevel = 1;
            // At level 1: (1 * 11) % 7 = 4 and (1 * 7) % 5 = 2.
            m_iLSum1 = (m_iLevel * 11) % 7;
            m_iLSum2 = (m_iLevel * 7) % 5;
            m_v2BossPos = Vector2.Zero;

            // Regular dwarves move and dig at 10, faster on arrows and paths, with 16 HP, 40 to
            // hit, 0 evasion and 3 attack.
            if (p_sClass == "Regular")
            {
                this.m_iHomeBase = p_iHomeBase;
                m_iTransfer = 2;
                m_iDirection = p_iDirection;
                m_v2Position = p_v2Position;
                // The buffer position is one square ahead in the starting direction; for example,
                // position (5, 5) facing 1 gives (6, 5).
                m_v2BufferPosition = m_v2Position + DirectionToVector2(p_iDirection);
                m_fMoveSpeed = m_fMoveSpeedTrue = 10f;
                m_fMoveSpeedArrow = 20f;
                m_fMoveSpeedPath = 20f;
                m_fDigSpeed = 10f;
                m_fDigSpeedTrue = 10f;
                m_fDigSpeedArrow = 15f;
                m_iPreferredDirection = -1;
                m_iForbiddenDirection = -1;
                m_sAnimation = "Walking";

                m_iExpForLevel = 20;
                m_iHP = 16;
                m_iMaxHP = 16;
                m_iToHit = 40;
                m_iEvasion = 0;
                m_iAttack = 3;
            }
            else if (p_sClass == "Warrior")
            {
                this.m_iHomeBase = p_iHomeBase;
                m_iTransfer = 2;
                m_iDirection = p_iDirection;
                m_v2Position = p_v2Position;
                m_v2BufferPosition = m_v2Position + DirectionToVector2(p_iDirection);
                m_fMoveSpeed = m_fMoveSpeedTrue = 8f;
                m_fMoveSpeedArrow = 25f;
                m_fMoveSpeedPath = 30f;
                m_fDigSpeed = 9f;
                m_fDigSpeedTrue = 9f;
                m_fDigSpeedArrow = 9f;
                m_iPreferredDirection = -1;
                m_iForbiddenDirection = -1;
                m_sAnimation = "Walking";

                m_iExpForLevel = 4;
                m_iMaxHP = 60;
                m_iHP = 60;
                m_iToHit = 85;
                m_iEvasion = 15;
                m_iAttack = 10;
            }
            // Runs after the class branch, so the Base fields keep the class's starting speeds
            // after the working speed fields change.
            m_fMoveSpeedBase = m_fMoveSpeedTrue;
            m_fMoveSpeedPathBase = m_fMoveSpeedPath;
            m_fMoveSpeedArrowBase = m_fMoveSpeedArrow;
        }
        /// <summary>
        /// Gives the one-square step for a direction, with y growing downward: 0 gives (0, -1), 1
        /// gives (1, 0), 2 gives (0, 1). Every other value, 3 or anything outside 0 to 3 such as
        /// -1, gives (-1, 0).
        /// </summary>
        private Vector2 DirectionToVector2(int p_iDirection)
        {
            if (p_iDirection == 0)
            {
                return new Vector2(0, -1);
            }
            else if (p_iDirection == 2)
            {
                return new Vector2(0, 1);
            }
            else if (p_iDirection == 1)
            {
                return new Vector2(1, 0);
            }
            else
                return new Vector2(-1, 0);
        }
    }
}
