using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    // Drives the main menu as the player's clicks do: the menu code reads the cursor and the
    // button flags from xPlayerInteraction, so a click is a held frame and a release frame.
    internal static class ArcadeDriver
    {

        // A click at p_v2Pos on the main menu.
        public static void ClickMenu(Game1 p_xGame, Vector2 p_v2Pos)
        {
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            xInput.m_v2MousePos = p_v2Pos;
            xInput.m_bLeftMouse = true;
            xInput.m_bLeftMouseDown = true;
            GameHarness.Call(p_xGame, "Interface_MainMenu");
            xInput.m_bLeftMouse = false;
            xInput.m_bLeftMouseDown = false;
            xInput.m_bLeftMouseUp = true;
            GameHarness.Call(p_xGame, "Interface_MainMenu");
            xInput.m_bLeftMouseUp = false;
            p_xGame.RunOneFrame();
        }

        // The main menu's Play door (first level, box 1) on the 1920x1080 design.
        public static Vector2 PlayDoor(Game1 p_xGame)
        {
            float fXScale = GameHarness.Get<int>(p_xGame, "screenWidth") / 1920f;
            float fYOffset = GameHarness.Get<int>(p_xGame, "screenHeight") - 1080 * fXScale;
            return new Vector2(1020 * fXScale, fYOffset / 2 + 785 * fXScale);
        }

        // Button p_iButton (1..4) of the centred second-level list.
        public static Vector2 ListButton(Game1 p_xGame, int p_iButton)
        {
            int iW = GameHarness.Get<int>(p_xGame, "screenWidth");
            int iH = GameHarness.Get<int>(p_xGame, "screenHeight");
            return new Vector2(iW / 2, iH / 2 + (-180 + 120 * (p_iButton - 1)) * iW / 1920f);
        }

        // The tutorial prompt's Skip button.
        public static Vector2 SkipTutorial(Game1 p_xGame)
        {
            return new Vector2(GameHarness.Get<int>(p_xGame, "screenWidth") / 2 + 80, GameHarness.Get<int>(p_xGame, "screenHeight") / 2 + 215);
        }

        // Main menu, Play, (Skip tutorial), difficulty, time; steps until the level runs.
        public static void StartArcade(Game1 p_xGame, int p_iDifficulty, int p_iTime)
        {
            GameHarness.ReachMainMenu(p_xGame);
            ClickMenu(p_xGame, PlayDoor(p_xGame));
            MainMenu xMenu = GameHarness.Get<MainMenu>(p_xGame, "Menu_Main");
            if (xMenu.m_sSubmenu == "WannaTutorial")
            {
                ClickMenu(p_xGame, SkipTutorial(p_xGame));
            }
            Assert.Equal("Arcade", xMenu.m_sSubmenu);
            ClickMenu(p_xGame, ListButton(p_xGame, p_iDifficulty));
            Assert.Equal("TimeSelect", xMenu.m_sSubmenu);
            ClickMenu(p_xGame, ListButton(p_xGame, p_iTime));
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 1
                && GameHarness.Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 600));
        }

        // Dismisses the Arcade intro card with Enter, as the player does.
        public static void CloseIntroCard(Game1 p_xGame)
        {
            GameHarness.HoldKeys(Keys.Enter);
            p_xGame.RunOneFrame();
            GameHarness.HoldKeys();
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iMainMenu") == 0, 60));
        }

        // One frame of held input on the playfield, fed in as the tutorial's takeover does:
        // the game keeps the cursor and the held button set here and reads the keys held. The
        // camera is centred on p_v2Square, so the cursor at the screen centre points at it.
        public static void HoldOnSquare(Game1 p_xGame, Vector2 p_v2Square, bool p_bLeft, params Keys[] p_axKeys)
        {
            Tutorial xTutorial = GameHarness.Get<Tutorial>(p_xGame, "xTutorial");
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            GameHarness.Set(p_xGame, "fZoom", 1f);
            GameHarness.Set(p_xGame, "v2ViewPort", p_v2Square * 58 + new Vector2(29, 29));
            xTutorial.bTakeOver = true;
            xInput.m_v2MousePos = new Vector2(GameHarness.Get<int>(p_xGame, "screenWidth") / 2, GameHarness.Get<int>(p_xGame, "screenHeight") / 2);
            xInput.m_bLeftMouse = p_bLeft;
            GameHarness.HoldKeys(p_axKeys);
            p_xGame.RunOneFrame();
            GameHarness.HoldKeys();
            xInput.m_bLeftMouse = false;
            xTutorial.bTakeOver = false;
        }

        // Esc in play opens the pause menu, which stays open.
        public static void OpenPause(Game1 p_xGame)
        {
            GameHarness.HoldKeys(Keys.Escape);
            p_xGame.RunOneFrame();
            GameHarness.HoldKeys();
            for (int i = 0; i < 20; i++)
            {
                p_xGame.RunOneFrame();
            }
            Assert.Equal(1, GameHarness.Get<int>(p_xGame, "iMainMenu"));
        }

        // A click at a point of the options panel, given on its 1024-high virtual layout.
        public static void ClickOptions(Game1 p_xGame, float p_fX, float p_fY)
        {
            int iW = GameHarness.Get<int>(p_xGame, "screenWidth");
            int iH = GameHarness.Get<int>(p_xGame, "screenHeight");
            float fScaling = iH / 1024f;
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            xInput.m_v2MousePos = new Vector2(iW / 2 - iH * 1.25f / 2f + p_fX * fScaling, p_fY * fScaling);
            xInput.m_bLeftMouse = true;
            xInput.m_bLeftMouseDown = true;
            GameHarness.Call(p_xGame, "Interface_Options");
            xInput.m_bLeftMouse = false;
            xInput.m_bLeftMouseDown = false;
        }

        // Lets the timer run out on the next frame, with its checksums kept as the timer code keeps them.
        public static void RunOutTheTimer(Game1 p_xGame)
        {
            City xCity = GameHarness.Get<City>(p_xGame, "xCity");
            Resources xResources = GameHarness.Get<Resources>(p_xGame, "resources");
            xCity.m_iTimeLeft = 1;
            xResources.m_iTChecksum1 = 1 % 43;
            xResources.m_iTChecksum2 = (1 * 9) % 11;
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 2, 10));
        }

        // Starts a game over an existing data folder, as a later start of the program does.
        public static Game1 StartAgain(string p_sDataFolder)
        {
            GameHarness.KeepGlLoaded();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(p_sDataFolder));
            SteamWrap.SteamWrapper xWrapper = new SteamWrap.SteamWrapper();
            Assert.Equal(0, xWrapper.InitializeSteam());
            return new Game1(xWrapper, new SteamWrap.SteamStats());
        }

        // The first open, clear cave square next to open ground within p_iRange of the city.
        public static Vector2 FindEmptyCave(Game1 p_xGame, int p_iRange)
        {
            Vector2 v2City = GameHarness.Get<City>(p_xGame, "xCity").m_v2Position;
            byte[,] abyMap = GameHarness.Get<byte[,]>(p_xGame, "abyGameMap");
            for (int r = 3; r < p_iRange; r++)
            {
                for (int x = (int)v2City.X - r; x <= v2City.X + r; x++)
                {
                    for (int y = (int)v2City.Y - r; y <= v2City.Y + r; y++)
                    {
                        Vector2 v2 = new Vector2(x, y);
                        if (abyMap[x, y] == 1 && (string)GameHarness.Call(p_xGame, "CheckPosition", v2, 0, "") == "Empty Cave"
                            && (bool)GameHarness.Call(p_xGame, "SquareCheck_IsClear", v2))
                        {
                            return v2;
                        }
                    }
                }
            }
            throw new Xunit.Sdk.XunitException("no open cave square near the city");
        }
    }

    public class ArcadeTests
    {
        // Main menu -> Play -> Skip tutorial -> Normal -> 5 min: the level is generated at the
        // Normal map size, the timer is set, the answer is kept in config.txt and the intro card shows.
        [Fact]
        public void ArcadeFromTheMainMenuGeneratesTheLevelAndShowsTheIntroCard()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 2, 1);
                Assert.True(GameHarness.Get<bool>(xGame, "bInArcadeMode"));
                Assert.Equal(700, GameHarness.Get<int>(xGame, "playFieldWidth"));
                Assert.Equal(Difficulty.TimeSetting.m5, GameHarness.Get<Difficulty>(xGame, "xDifficulty").m_enTime);
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                Assert.InRange(xCity.m_iTimeLeft, 63 * 60 * 5 - 600, 63 * 60 * 5);
                Assert.Equal(15, GameHarness.Get<int>(xGame, "iMainMenu"));
                string sConfig = File.ReadAllText(Path.Combine(sData, "config.txt"));
                Assert.Contains("#HasRunTutorial :1;", sConfig);
                Assert.Contains("#HasStartedArcade :1;", sConfig);

                ArcadeDriver.CloseIntroCard(xGame);
                int iTime = xCity.m_iTimeLeft;
                for (int i = 0; i < 10; i++)
                {
                    xGame.RunOneFrame();
                }
                Assert.True(xCity.m_iTimeLeft < iTime);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Shift+click builds a wall for its cost, Ctrl+click solidifies rock, Q/W/E pick the
        // remove, dynamite and outpost tools, S speeds the game up and Space starts the slow-down.
        [Fact]
        public void PlayBuildsAndSolidifiesForGoldAndTakesTheToolAndSpeedKeys()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 1);
                ArcadeDriver.CloseIntroCard(xGame);
                Resources xResources = GameHarness.Get<Resources>(xGame, "resources");
                byte[,] abyMap = GameHarness.Get<byte[,]>(xGame, "abyGameMap");

                Vector2 v2Cave = ArcadeDriver.FindEmptyCave(xGame, 60);
                int iGold = xResources.GetGold();
                int iWallCost = GameHarness.Get<int>(xGame, "ciCostStoneWall");
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, true, Keys.LeftShift);
                Assert.Equal(2, abyMap[(int)v2Cave.X, (int)v2Cave.Y]);
                Assert.Single(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                Assert.Equal(iGold - iWallCost, xResources.GetGold());

                // Rock next to the city's open ground: map value 0 becomes solid (3).
                Vector2 v2City = GameHarness.Get<City>(xGame, "xCity").m_v2Position;
                Vector2 v2Rock = new Vector2(-1, -1);
                for (int x = (int)v2City.X - 8; x < v2City.X + 11 && v2Rock.X < 0; x++)
                {
                    if (abyMap[x, (int)v2City.Y - 8] == 0)
                    {
                        v2Rock = new Vector2(x, v2City.Y - 8);
                    }
                }
                iGold = xResources.GetGold();
                int iSolidifyCost = GameHarness.Get<int>(xGame, "ciCostSolidify");
                ArcadeDriver.HoldOnSquare(xGame, v2Rock, true, Keys.LeftControl);
                Assert.Equal(3, abyMap[(int)v2Rock.X, (int)v2Rock.Y]);
                Assert.Equal(iGold - iSolidifyCost, xResources.GetGold());

                SquareMenu xSquare = GameHarness.Get<SquareMenu>(xGame, "Menu_Square");
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.Q);
                Assert.Equal("Remove", xSquare.m_sOnCursor);
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false);
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.Q);
                Assert.Equal("", xSquare.m_sOnCursor);
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.W);
                Assert.Equal("Dynamite", xSquare.m_sOnCursor);
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.E);
                Assert.Equal("Outpost", xSquare.m_sOnCursor);

                Options xOptions = GameHarness.Get<Options>(xGame, "xOptions");
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.S);
                Assert.Equal(xOptions.m_fSpeedUpMultiplier, xOptions.m_fGameSpeed);
                Assert.True(xOptions.m_fSpeedUpMultiplier > 1f);
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false);
                Assert.Equal(1f, xOptions.m_fGameSpeed);
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, false, Keys.Space);
                Assert.True(xInput.m_fSlowDownProgress > 0);
                Assert.True(xInput.m_iSlowDownCooldown > 0);

                // Enter jumps the camera to the oldest warning.
                GameHarness.Call(xGame, "AddElement_Warning", v2City + new Vector2(4, 2), 0);
                GameHarness.Call(xGame, "AddElement_Warning", v2City + new Vector2(-6, 3), 0);
                GameHarness.Set(xGame, "v2ViewPort", v2City * 58 + new Vector2(2000, 2000));
                GameHarness.HoldKeys(Keys.Enter);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();
                Vector2 v2View = GameHarness.Get<Vector2>(xGame, "v2ViewPort");
                Assert.InRange(Vector2.Distance(v2View, (v2City + new Vector2(4, 2)) * 58), 0f, 60f);
            }
        }

        // A Shift+click on open ground that is not a clear cave square, or without the gold,
        // builds nothing and costs nothing.
        [Fact]
        public void AWallNeedsAClearCaveSquareAndTheGold()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 1);
                ArcadeDriver.CloseIntroCard(xGame);
                Resources xResources = GameHarness.Get<Resources>(xGame, "resources");
                Vector2 v2City = GameHarness.Get<City>(xGame, "xCity").m_v2Position;
                int iGold = xResources.GetGold();
                ArcadeDriver.HoldOnSquare(xGame, v2City + new Vector2(1, 1), true, Keys.LeftShift);
                Assert.Empty(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                Assert.Equal(iGold, xResources.GetGold());

                Vector2 v2Cave = ArcadeDriver.FindEmptyCave(xGame, 60);
                xResources.AddBonanis(-xResources.GetGold());
                ArcadeDriver.HoldOnSquare(xGame, v2Cave, true, Keys.LeftShift);
                Assert.Empty(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                Assert.Equal(1, GameHarness.Get<byte[,]>(xGame, "abyGameMap")[(int)v2Cave.X, (int)v2Cave.Y]);
            }
        }

        // The timer runs out: the end-of-game board scores the game, the score qualifies, the
        // typed name goes to highscores.txt and the leaderboard stand-in, and Main Menu goes back.
        [Fact]
        public void TheTimerEndsTheGameAndTheNamedHighScoreIsSaved()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 1);
                ArcadeDriver.CloseIntroCard(xGame);
                ArcadeDriver.RunOutTheTimer(xGame);
                Assert.Equal("The time ran out!", GameHarness.Get<City>(xGame, "xCity").m_sCauseOfDeath);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 3000));

                foreach (Keys xKey in new[] { Keys.U, Keys.R, Keys.I, Keys.S, Keys.T })
                {
                    GameHarness.HoldKeys(xKey);
                    GameHarness.Call(xGame, "Interface_HighScore");
                    GameHarness.HoldKeys();
                    GameHarness.Call(xGame, "Interface_HighScore");
                }
                Assert.Equal("urist", GameHarness.Get<TextInput>(xGame, "xInputHighScore").sCurrentInput);
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");
                xInput.m_v2MousePos = new Vector2(GameHarness.Get<int>(xGame, "screenWidth") / 2 - 130, GameHarness.Get<int>(xGame, "screenHeight") / 2 + 145);
                xInput.m_bLeftMouse = true;
                GameHarness.Call(xGame, "Interface_HighScore");
                xInput.m_bLeftMouse = false;
                xInput.m_bLeftMouseUp = true;
                GameHarness.Call(xGame, "Interface_HighScore");
                xInput.m_bLeftMouseUp = false;

                int iScore = GameHarness.Get<Resources>(xGame, "resources").m_iScoreTotal;
                string[] asLines = File.ReadAllLines(Path.Combine(sData, "highscores.txt"));
                int iEasy = Array.IndexOf(asLines, "#ARCADE_EASY");
                int iNormal = Array.IndexOf(asLines, "#ARCADE_NORMAL");
                Assert.Contains("*urist;" + iScore, asLines[iEasy..iNormal]);
                object xBoards = GameHarness.Get<object>(GameHarness.Get<object>(xGame, "_xSteamLeaderboards"), "m_dxBoards");
                Assert.True(((System.Collections.IDictionary)xBoards).Contains("0_0"));

                GameHarness.Call(xGame, "MenuInput", 8);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 300));
            }
        }

        // Esc opens the pause menu; Resume closes it; Restart asks first and then starts a new
        // level; Codex and Options open their screens (Options comes back to the game on
        // Cancel); Main Menu goes back to the main menu.
        [Fact]
        public void ThePauseMenuResumesRestartsOpensCodexAndOptionsAndLeaves()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 2);
                ArcadeDriver.CloseIntroCard(xGame);
                ArcadeDriver.OpenPause(xGame);
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                int iTime = xCity.m_iTimeLeft;
                xGame.RunOneFrame();
                Assert.Equal(iTime, xCity.m_iTimeLeft);

                GameHarness.Call(xGame, "MenuInput", 1);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 0, 60));

                ArcadeDriver.OpenPause(xGame);
                PauseMenu xPause = GameHarness.Get<PauseMenu>(xGame, "Menu_Pause");
                GameHarness.Call(xGame, "MenuInput", 2);
                Assert.Equal(2, xPause.m_iUSure);
                Assert.Same(xCity, GameHarness.Get<City>(xGame, "xCity"));
                GameHarness.Call(xGame, "MenuConfirmedInput", 2);
                // Updates without draws, as when the game runs slowly, until the new level is made.
                for (int i = 0; i < 600 && GameHarness.Get<City>(xGame, "xCity") == xCity; i++)
                {
                    GameHarness.Call(xGame, "Update", new GameTime());
                }
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<City>(xGame, "xCity") != xCity
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iGameState"));
                Assert.InRange(GameHarness.Get<City>(xGame, "xCity").m_iTimeLeft, 63 * 60 * 15 - 60, 63 * 60 * 15);

                ArcadeDriver.OpenPause(xGame);
                GameHarness.Call(xGame, "MenuInput", 3);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 5, 600));
                Assert.Equal(1, GameHarness.Get<OptionsMenu>(xGame, "Menu_Options").m_iSource);
                GameHarness.Call(xGame, "MenuInput", 12);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iMainMenu"));

                GameHarness.Call(xGame, "MenuInput", -1);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 3
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                GameHarness.HoldKeys(Keys.Escape);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iMainMenu"));

                GameHarness.Call(xGame, "MenuInput", 4);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 600));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Options from the main menu: Colorblind ticked and confirmed is written to config.txt
        // and read back at the next start; a change then cancelled is dropped; a broken
        // config.txt gives the defaults and is written anew.
        [Fact]
        public void OptionsAreWrittenToConfigReadBackAndABrokenConfigGivesTheDefaults()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                float fXScale = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                float fYOffset = GameHarness.Get<int>(xGame, "screenHeight") - 1080 * fXScale;
                ArcadeDriver.ClickMenu(xGame, new Vector2(367 * fXScale, fYOffset / 2 + 300 * fXScale));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 5
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));

                ArcadeDriver.ClickOptions(xGame, 280, 125);
                ArcadeDriver.ClickOptions(xGame, 1126, 413);
                Assert.True(GameHarness.Get<OptionsMenu>(xGame, "Menu_Options").m_bColorblind);
                ArcadeDriver.ClickOptions(xGame, 280, 945);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                Assert.Contains("#Colorblind :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));

                ArcadeDriver.ClickMenu(xGame, new Vector2(367 * fXScale, fYOffset / 2 + 300 * fXScale));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 5
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                ArcadeDriver.ClickOptions(xGame, 280, 125);
                ArcadeDriver.ClickOptions(xGame, 1126, 413);
                ArcadeDriver.ClickOptions(xGame, 980, 945);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                Assert.Contains("#Colorblind :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
            }
            using (Game1 xGame = ArcadeDriver.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
            }
            File.WriteAllText(Path.Combine(sData, "config.txt"), "#Resolution_Width :wide;\n#Colorblind :1;\n");
            using (Game1 xGame = ArcadeDriver.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.False(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                string sConfig = File.ReadAllText(Path.Combine(sData, "config.txt"));
                Assert.Contains("#Colorblind :0;", sConfig);
                Assert.Contains("#HasRunTutorial :0;", sConfig);
            }
        }

        // A tier granted during play shows its pop-up, is saved to achievements.lol and, from
        // tier 2, unlocked on the Steam stand-in; the next start reads it back and passes it on.
        [Fact]
        public void AnAchievementGrantedInPlayIsSavedReadBackAndPassedToSteam()
        {
            string sData;
            int iIndex;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 1);
                ArcadeDriver.CloseIntroCard(xGame);
                Achievements xAchievements = GameHarness.Get<Achievements>(xGame, "xAchievements");
                iIndex = new List<string>(xAchievements.dsiAchievementsCollected.Keys).IndexOf("For the Hoard");
                Assert.True(iIndex >= 0);
                GameHarness.Get<Resources>(xGame, "resources").AddBonanis(25000);
                xGame.RunOneFrame();
                Assert.Equal(2, xAchievements.dsiAchievementsCollected["For the Hoard"]);
                Assert.Contains(xAchievements.lxWonAchievements, x => x.sID == "For the Hoard");
                Assert.True(xAchievements.iShowAchievementLoop > 0);
                Assert.Contains("2For the Hoard", File.ReadAllLines(Path.Combine(sData, "achievements.lol")));
                Assert.True(GameHarness.Get<SteamWrap.SteamStats>(xGame, "_xSteamStats").IsAchievementUnlocked(iIndex));
            }
            using (Game1 xGame = ArcadeDriver.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.Equal(2, GameHarness.Get<Achievements>(xGame, "xAchievements").dsiAchievementsCollected["For the Hoard"]);
                Assert.True(GameHarness.Get<SteamWrap.SteamStats>(xGame, "_xSteamStats").IsAchievementUnlocked(iIndex));
            }
        }

        // A broken HurrDurr falls back to BurrFlurr, which the start keeps; the Arcade game's
        // statistics are merged into HurrDurr at its end; with both files broken the defaults
        // are used and written back.
        [Fact]
        public void LifetimeStatisticsFallBackToTheBackupAndAreMergedAtTheEnd()
        {
            string sData = Path.Combine(Directory.CreateTempSubdirectory("dwarves").FullName, "Dwarfs");
            Directory.CreateDirectory(sData);
            string sMain = Path.Combine(sData, "HurrDurr");
            string sBackup = Path.Combine(sData, "BurrFlurr");
            PointlessData xSaved = new PointlessData();
            xSaved.iSquaresDug = 77;
            xSaved.iWallsBuilt = 5;
            SaveLoad.SavePointlessData(xSaved, sBackup);
            File.WriteAllText(sMain, "broken");
            using (Game1 xGame = ArcadeDriver.StartAgain(sData))
            {
                ArcadeDriver.StartArcade(xGame, 1, 1);
                Assert.Equal(77, GameHarness.Get<PointlessData>(xGame, "xPointlessData").iSquaresDug);
                Assert.Equal(77, SaveLoad.LoadPointlessData(sBackup).iSquaresDug);
                ArcadeDriver.CloseIntroCard(xGame);
                ArcadeDriver.HoldOnSquare(xGame, ArcadeDriver.FindEmptyCave(xGame, 60), true, Keys.LeftShift);
                ArcadeDriver.RunOutTheTimer(xGame);
                PointlessData xMerged = SaveLoad.LoadPointlessData(sMain);
                Assert.Equal(6, xMerged.iWallsBuilt);
                Assert.True(xMerged.iSquaresDug >= 77);
            }
            File.WriteAllText(sMain, "broken");
            File.WriteAllText(sBackup, "broken");
            using (Game1 xGame = ArcadeDriver.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                PointlessData xDefaults = GameHarness.Get<PointlessData>(xGame, "xPointlessData");
                Assert.Equal(0, xDefaults.iWallsBuilt);
                Assert.Equal(10, xDefaults.lxRushModeEntries.Count);
                Assert.Equal(10, SaveLoad.LoadPointlessData(sMain).lxDarkModeEntries.Count);
            }
        }
    }
}
