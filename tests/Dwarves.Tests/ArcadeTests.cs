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
        public static void StepToMainMenu(Game1 p_xGame)
        {
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 0
                && GameHarness.Get<int>(p_xGame, "iStateProgressA") == 2, 2000));
        }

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
            StepToMainMenu(p_xGame);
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
    }
}
