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
    }
}
