/*
 * Tests two things on a running Arcade game: how a built wall changes the path maps, and how the
 * high-score card and end menu lead into a new game. The first test waits until both open-wave
 * lists of the first dynamic map are empty, so the path maps are settled. It then picks a routed
 * cave square and walls it with a Shift-held click. It then waits for the walking maps to drop the
 * square while the digging map keeps it. The second test runs the timer out, types a name, and
 * restarts from the end menu.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    public class RestartAndWallTests
    {
        // Square offsets of the path directions: 0 north, 1 east, 2 south, 3 west.
        private static readonly Vector2[] s_av2Steps = { new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0) };

        // Whether some open neighbour of p_v2Square routes home through it on map p_xMap.
        private static bool RoutedThrough(Game1.DynamicMap p_xMap, byte[,] p_abyMap, Vector2 p_v2Square)
        {
            // Each direction is tried from the far side: the neighbour lies one step against it,
            // and the neighbour's stored direction must point back onto the square. For example,
            // for square (10,10) and step east, neighbour (9,10) with direction 1 gives
            // (9,10)+(1,0) = (10,10).
            foreach (Vector2 v2Step in s_av2Steps)
            {
                Vector2 v2Next = p_v2Square - v2Step;
                // The path arrays are indexed in the map's own coordinates, so the map offset is
                // taken off the world position first.
                Vector2 v2Local = v2Next - p_xMap.v2MapOffset;
                int iDir = p_xMap.SquareDirRegularPath[(int)v2Local.X, (int)v2Local.Y];
                // The iDir < 4 test comes before indexing s_av2Steps, so any larger stored value
                // is passed over rather than read out of range.
                if (p_abyMap[(int)v2Next.X, (int)v2Next.Y] == 1 && iDir < 4 && v2Next + s_av2Steps[iDir] == p_v2Square)
                {
                    return true;
                }
            }
            return false;
        }

        // A wall built with Shift+click on a square the city's route runs through: once the path
        // maps have caught up, the walking route goes round it (or is cut), while the digging
        // route still runs through it.
        [Fact]
        public void AWallOnTheRouteClosesItForWalkingButNotForDigging()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                Game1.DynamicMap xMap = GameHarness.Get<List<Game1.DynamicMap>>(xGame, "lDynamicMaps")[0];
                byte[,] abyMap = GameHarness.Get<byte[,]>(xGame, "abyGameMap");
                Assert.True(GameHarness.StepUntil(xGame, () => xMap.lv2OpenWaveRegular.Count == 0 && xMap.lv2OpenWaveWall.Count == 0, 600));

                Vector2 v2City = GameHarness.Get<City>(xGame, "xCity").m_v2Position;
                Vector2 v2Wall = new Vector2(-1, -1);
                // Both loop conditions also test v2Wall.X < 0, so the scan stops at the first
                // square that qualifies.
                for (int x = (int)v2City.X - 30; x < v2City.X + 30 && v2Wall.X < 0; x++)
                {
                    for (int y = (int)v2City.Y - 30; y < v2City.Y + 30 && v2Wall.X < 0; y++)
                    {
                        Vector2 v2 = new Vector2(x, y);
                        Vector2 v2Local = v2 - xMap.v2MapOffset;
                        // The square must lie more than 3 steps along the route but below 60000,
                        // the value the later check expects once walking through the square is
                        // cut.
                        if (abyMap[x, y] == 1 && xMap.SquareLengthRegularPath[(int)v2Local.X, (int)v2Local.Y] > 3
                            && xMap.SquareLengthRegularPath[(int)v2Local.X, (int)v2Local.Y] < 60000 && RoutedThrough(xMap, abyMap, v2)
                            && (string)GameHarness.Call(xGame, "CheckPosition", v2, 0, "") == "Empty Cave"
                            && (bool)GameHarness.Call(xGame, "SquareCheck_IsClear", v2))
                        {
                            v2Wall = v2;
                        }
                    }
                }
                Assert.True(v2Wall.X >= 0, "no routed cave square near the city");

                // Holding LeftShift with the button held builds a wall, which the next line checks
                // as map value 2.
                GameHarness.OnSquare(xGame, v2Wall, "Held", Keys.LeftShift);
                Assert.Equal(2, abyMap[(int)v2Wall.X, (int)v2Wall.Y]);
                Vector2 v2WallLocal = v2Wall - xMap.v2MapOffset;
                // The path maps catch up over later frames, so the test steps until no neighbour
                // routes through the wall and its walking length reads 60000.
                Assert.True(GameHarness.StepUntil(xGame, () => !RoutedThrough(xMap, abyMap, v2Wall)
                    && xMap.SquareLengthRegularPath[(int)v2WallLocal.X, (int)v2WallLocal.Y] == 60000, 1500));
                Assert.True(xMap.SquareLengthWallPath[(int)v2WallLocal.X, (int)v2WallLocal.Y] < 60000);
            }
        }

        // Enter on the high-score card submits the typed name (an empty one is not taken) and
        // shows "Saved!", then the end menu; Enter there starts a new game at once, of the same
        // mode: the same difficulty, map size and time limit, on a new level.
        [Fact]
        public void EnterSavesTheNamedScoreThenOnTheEndMenuStartsANewGameOfTheSameMode()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 3, 2);
                GameHarness.CloseIntroCard(xGame);
                City xOldCity = GameHarness.Get<City>(xGame, "xCity");
                GameHarness.RunOutTheTimer(xGame);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 3000));
                // The first Enter, on an empty name, must leave the card open. Every key is held
                // one frame and released the next, so each one counts as a new press.
                foreach (Keys xKey in new[] { Keys.Enter, Keys.U, Keys.R, Keys.I, Keys.S, Keys.T, Keys.Enter })
                {
                    Assert.Equal(4, GameHarness.Get<int>(xGame, "iMainMenu"));
                    GameHarness.HoldKeys(xKey);
                    xGame.RunOneFrame();
                    GameHarness.HoldKeys();
                    xGame.RunOneFrame();
                }
                Assert.Equal(7, GameHarness.Get<int>(xGame, "iMainMenu"));
                Assert.Same(xOldCity, GameHarness.Get<City>(xGame, "xCity"));
                // The name typed as URIST is expected in lower case in the saved line.
                Assert.Contains("*urist;", File.ReadAllText(Path.Combine(sData, "highscores.txt")));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 2, 300));
                Assert.Equal(2, GameHarness.Get<int>(xGame, "iGameState"));

                GameHarness.HoldKeys(Keys.Enter);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();
                // A new City object shows that a new level was built, not the old one resumed.
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1
                    && GameHarness.Get<City>(xGame, "xCity") != xOldCity
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                Difficulty xDifficulty = GameHarness.Get<Difficulty>(xGame, "xDifficulty");
                Assert.Equal(Difficulty.DifficultySetting.Hard, xDifficulty.m_enDifficulty);
                Assert.Equal(Difficulty.TimeSetting.m15, xDifficulty.m_enTime);
                Assert.True(GameHarness.Get<bool>(xGame, "bInArcadeMode"));
                Assert.Equal(850, GameHarness.Get<int>(xGame, "playFieldWidth"));
                // The range allows 60 counts off the new timer before this check: 63*60*15 =
                // 56700, so anything from 56640 up passes.
                Assert.InRange(GameHarness.Get<City>(xGame, "xCity").m_iTimeLeft, 63 * 60 * 15 - 60, 63 * 60 * 15);
                Assert.Equal(0, GameHarness.Get<int>(xGame, "iMainMenu"));
            }
        }
    }
}
