/*
 * Drives a started game from the main menu into the Score room. It clicks each of the four top
 * tabs, then the arcade tab's two sub-options and its three score views, and escapes back to the
 * menu. Clicks are placed in a 1024-tall design space: y is scaled by fY = screenHeight/1024, and
 * x is shifted by fShift to centre a 1.25-aspect area. Each step is checked on the ScoreMenu's
 * choice fields and on iGameState.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace Dwarves.Tests
{
    // The Score room (state 4): its four tabs, the leaderboard stand-in's three views, and back.
    public class ScoreRoomTests
    {
        [Fact]
        public void ScoreRoomShowsItsTabsAndLeaderboardViewsAndGoesBack()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                int iWidth = GameHarness.Get<int>(xGame, "screenWidth");
                int iHeight = GameHarness.Get<int>(xGame, "screenHeight");
                // The Score door of the main menu.
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 1270, 410));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 4
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));

                ScoreMenu xScore = GameHarness.Get<ScoreMenu>(xGame, "Menu_Score");
                float fY = iHeight / 1024f;
                // Example at 1920x1080: fY is about 1.055 and fShift = 960 - 675 = 285, so tab 1
                // is clicked at x = 285 + 280*1.055, about 580.
                float fShift = iWidth / 2 - iHeight * 1.25f / 2;
                for (int iTab = 1; iTab <= 4; iTab++)
                {
                    GameHarness.Click(xGame, "Interface_Score", new Vector2(fShift + (280 + 240 * (iTab - 1)) * fY, 125 * fY));
                    Assert.Equal(iTab, xScore.m_iChoiseLv1);
                    // The always-false condition just runs 20 frames, letting the tab switch
                    // settle before the state check.
                    GameHarness.StepUntil(xGame, () => false, 20);
                    Assert.Equal(4, GameHarness.Get<int>(xGame, "iGameState"));
                }

                // Arcade tab: the local table, then the leaderboard stand-in's top, around you and
                // friends views, each fetched and built into its rows.
                GameHarness.Click(xGame, "Interface_Score", new Vector2(fShift + 280 * fY, 125 * fY));
                GameHarness.Click(xGame, "Interface_Score", new Vector2(fShift + 210 * fY, 810 * fY));
                Assert.Equal(1, xScore.m_iChoiseLv4);
                GameHarness.StepUntil(xGame, () => false, 10);
                GameHarness.Click(xGame, "Interface_Score", new Vector2(fShift + 210 * fY, 940 * fY));
                Assert.Equal(2, xScore.m_iChoiseLv4);
                object xHighScore = GameHarness.Get<object>(xGame, "xHighScore");
                for (int iView = 1; iView <= 3; iView++)
                {
                    GameHarness.Click(xGame, "Interface_Score", new Vector2(fShift + (500 + 275 * (iView - 1)) * fY, 295 * fY));
                    Assert.Equal(iView, xScore.m_iChoiseLv5);
                    Assert.False(xScore.bScoreLoaded);
                    // bScoreLoaded is false right after the click, and the loop waits up to 200
                    // frames for the fetch and row build to finish.
                    Assert.True(GameHarness.StepUntil(xGame, () => xScore.bScoreLoaded, 200));
                    int iRows = GameHarness.Get<System.Collections.IList>(xHighScore, "xCurrentList").Count;
                    // The first two views must fill exactly ten rows; the third may hold fewer.
                    Assert.True(iView == 3 ? iRows <= 10 : iRows == 10, "rows " + iRows);
                }
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");

                // Escape goes back to the main menu.
                xInput.m_bEscapeDown = true;
                // Escape is held only across this one direct Interface_Score call, so it is read
                // once.
                GameHarness.Call(xGame, "Interface_Score");
                xInput.m_bEscapeDown = false;
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 600));
                // The absence of ErrorLog.txt in the data folder shows the room ran without logged
                // errors.
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
