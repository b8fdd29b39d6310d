using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SteamWrap;
using Xunit;

namespace Dwarves.Tests
{
    // The Carnival (axe throwing, state 7) and the purchase check that offers it.
    public class CarnivalTests
    {
        // Bought (the test's own call on the stand-in): Bonus Modes shows a fifth button that
        // opens the Carnival; ten axes thrown with Space at the walking targets score, and the end
        // grants medals and keeps the best score in config.txt.
        [Fact]
        public void BoughtCarnivalOpensFromBonusModesAndKeepsTheBestScore()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.Get<SteamWrapper>(xGame, "_xSteamWrap").SetLolAppOwned(true);
                GameHarness.ReachMainMenu(xGame);
                Assert.True(GameHarness.Get<bool>(xGame, "bHasCarnival"));
                float fXScale = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 670, 590));
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Centre(xGame) + new Vector2(0, 240 * fXScale));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 7
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));

                AxeThrowingGame xAxe = GameHarness.Get<AxeThrowingGame>(xGame, "xAxeThrow");
                Assert.Equal(10, xAxe.iRemainingAxes);
                // Its card (best score) first; Enter closes it.
                Assert.Equal(3, GameHarness.Get<int>(xGame, "iMainMenu"));
                GameHarness.CloseIntroCard(xGame);
                // Arrow keys move the thrower.
                float fX = xAxe.xChar.v2Pos.X;
                GameHarness.HoldKeys(Keys.Right);
                GameHarness.StepUntil(xGame, () => false, 5);
                Assert.True(xAxe.xChar.v2Pos.X > fX && xAxe.xChar.iDir == 1);
                fX = xAxe.xChar.v2Pos.X;
                GameHarness.HoldKeys(Keys.Left);
                GameHarness.StepUntil(xGame, () => false, 5);
                GameHarness.HoldKeys();
                xGame.RunOneFrame();
                Assert.True(xAxe.xChar.v2Pos.X < fX && xAxe.xChar.iDir == 3);
                GameHarness.HoldKeys(Keys.Up);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();

                // Throws up: the first two when a target in the near lane will cross the axe's line.
                for (int iThrow = 0; iThrow < 10; iThrow++)
                {
                    GameHarness.StepUntil(xGame, () => !xAxe.xChar.bInAxeThrow && (iThrow > 1 || xAxe.lxLaneOfTargets[0].Exists(t => !t.bHit
                        && System.Math.Abs(t.v2Pos.X + t.v2Dir.X * t.fVelocity * 42 - (xAxe.xChar.v2Pos.X + 30)) < 12)), 600);
                    GameHarness.HoldKeys(Keys.Space);
                    xGame.RunOneFrame();
                    GameHarness.HoldKeys();
                    xGame.RunOneFrame();
                    Assert.Equal(9 - iThrow, xAxe.iRemainingAxes);
                }
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 2, 600));
                Assert.True(xAxe.iGoblinsHit > 0, "score " + xAxe.iScore);
                Assert.Equal(xAxe.iScore, xAxe.iHighScore);
                // Medals: Bronze Axe only from 500 up; Try Again only without a hit.
                Achievements xMedals = GameHarness.Get<Achievements>(xGame, "xAchievements");
                Assert.Equal(xAxe.iScore >= 500, xMedals.dsiAchievementsCollected["Bronze Axe"] > 0);
                Assert.Equal(0, xMedals.dsiAchievementsCollected["Try Again"]);
                Assert.Contains("#Hurr :" + xAxe.iScore + ";", File.ReadAllText(Path.Combine(sData, "config.txt")));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    
        // Unpaid (the stand-in's answer), test stat 0: no Carnival, and the fifth button's place
        // picks nothing; holding all eight axe medals at the session's check offers it.
        [Fact]
        public void UnpaidHasNoCarnivalUntilAllEightAxeMedals()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.False(GameHarness.Get<bool>(xGame, "bHasCarnival"));
                float fXScale = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 670, 590));
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Centre(xGame) + new Vector2(0, 290 * fXScale));
                MainMenu xMenu = GameHarness.Get<MainMenu>(xGame, "Menu_Main");
                Assert.Equal(0, xMenu.m_iSelectedLv2);
                Assert.Equal(0, GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState);

                string[] asMedals = { "Bronze Axe", "Silver Axe", "Gold Axe", "Headshot!", "You Perv!", "Pole Dancer", "Try Again", "Sharpshooter" };
                for (int i = 0; i < asMedals.Length - 1; i++)
                {
                    GameHarness.Call(xGame, "Achievement_GrantAchievement", asMedals[i], 3);
                }
                // The check runs once a session, on its first frame: seven medals are not enough.
                GameHarness.Set(xGame, "iCarnivalCheck", -1);
                xGame.RunOneFrame();
                Assert.False(GameHarness.Get<bool>(xGame, "bHasCarnival"));
                GameHarness.Call(xGame, "Achievement_GrantAchievement", asMedals[7], 3);
                GameHarness.Set(xGame, "iCarnivalCheck", -1);
                xGame.RunOneFrame();
                Assert.True(GameHarness.Get<bool>(xGame, "bHasCarnival"));
            }
        }
    }
}
