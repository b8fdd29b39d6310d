using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace Dwarves.Tests
{
    public class RenderPlayfieldTests
    {
        // Starts a game from the main menu as its buttons do: difficulty, time, then the fade to
        // the game state, which builds the level.
        private static void StartGame(Game1 p_xGame, string p_sDifficulty, Difficulty.TimeSetting p_enTime, bool p_bDarkMode)
        {
            typeof(Game1).GetMethod("SetDifficulty", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                .Invoke(p_xGame, new object[] { p_sDifficulty });
            Difficulty xDifficulty = GameHarness.Get<Difficulty>(p_xGame, "xDifficulty");
            xDifficulty.m_enTime = p_enTime;
            xDifficulty.m_bDarkMode = p_bDarkMode;
            GameHarness.Get<GameStateFade>(p_xGame, "xGamestateFade").SwitchState((int)GameStateFade.GameState.Game);
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 1, 200), "no game started");

            // A mode's first game opens with its introduction screen (menu 15); Enter closes it
            GameHarness.HoldKeys(Microsoft.Xna.Framework.Input.Keys.Enter);
            GameHarness.StepUntil(p_xGame, () => false, 2);
            GameHarness.HoldKeys();
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iMainMenu") == 0, 100), "introduction still open");
        }

        // Draws frames of the game; the crash screen (-10) must never come up.
        private static void DrawFrames(Game1 p_xGame, int p_iFrames)
        {
            bool bCrashed = GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == -10, p_iFrames);
            Assert.False(bCrashed, bCrashed ? GameHarness.Get<System.Exception>(p_xGame, "exceptionFatalError").ToString() : "");
        }

        [Fact]
        public void GamesDrawWithoutCrashingAndDwarvesLiftTheFogOfWar()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0
                    && GameHarness.Get<int>(xGame, "iStateProgressA") == 2, 2000), "no main menu");

                // Arcade: map, city, dwarves and HUD are drawn every frame
                StartGame(xGame, "Normal", Difficulty.TimeSetting.m15, false);
                DrawFrames(xGame, 600);
                Assert.NotEmpty(GameHarness.Get<List<Dwarf>>(xGame, "lDwarf"));

                // Back to the menu, then Dark mode: each settled dwarf stands in cleared fog, while
                // the far corner of the map stays dark
                GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").SwitchState((int)GameStateFade.GameState.MainMenu);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 200), "no way back to the menu");
                StartGame(xGame, "Hard", Difficulty.TimeSetting.m60, true);
                DrawFrames(xGame, 600);

                byte[,] abyFog = GameHarness.Get<byte[,]>(xGame, "abyGameMapFogOfWar");
                List<Dwarf> lxDwarves = GameHarness.Get<List<Dwarf>>(xGame, "lDwarf");
                int iSettled = 0;
                foreach (Dwarf xDwarf in lxDwarves)
                {
                    if (xDwarf.m_iTransfer != 0)
                    {
                        continue;
                    }
                    iSettled++;
                    for (int x = -1; x <= 1; x++)
                    {
                        for (int y = -1; y <= 1; y++)
                        {
                            Assert.Equal(0, abyFog[(int)xDwarf.m_v2Position.X + x, (int)xDwarf.m_v2Position.Y + y]);
                        }
                    }
                }
                Assert.True(iSettled > 0, "no dwarf out of the city");
                Assert.Equal(1, abyFog[5, 5]);
            }
        }
    }
}
