using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace Dwarves.Tests
{
    // The playfield renderer, read back from the frame the game draws.
    public class RenderPlayfieldTests
    {
        // An Arcade game draws 600 frames without reaching the crash state; in its frame the city's
        // picture lies on the city's squares, a solid square shows the wall art and a dug one does not.
        [Fact]
        public void AnArcadeFrameShowsTheCityAndTheWallsWhereTheyLie()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 2, 2);
                GameHarness.CloseIntroCard(xGame);
                bool bCrashed = GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == -10, 600);
                Assert.False(bCrashed, bCrashed ? GameHarness.Get<System.Exception>(xGame, "exceptionFatalError").ToString() : "");

                // The middle of the city's 5x5 picture, in its colour where no unit walks
                int iWidth = GameHarness.Get<int>(xGame, "screenWidth");
                int iHeight = GameHarness.Get<int>(xGame, "screenHeight");
                TextureHandler xTextures = GameHarness.Get<TextureHandler>(xGame, "xTextureHandler");
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                Color[] acFrame = GameHarness.DrawCentredOn(xGame, xCity.m_v2Position + Vector2.One);
                Color cCity = GameHarness.ColourOf(xTextures.Background_City);
                int iCity = 0;
                for (int x = -90; x < 90; x++)
                {
                    for (int y = -90; y < 90; y++)
                    {
                        iCity += acFrame[(iHeight / 2 + y) * iWidth + iWidth / 2 + x] == cCity ? 1 : 0;
                    }
                }
                Assert.True(iCity > 180 * 180 / 2, "city pixels " + iCity);

                Color cWalls = GameHarness.ColourOf(xTextures.Background_Walls);
                Assert.Equal(cWalls, GameHarness.Middle(xGame, GameHarness.DrawCentredOn(xGame, FindSquare(xGame, 0).Value)));
                Vector2? v2Dug = null;
                Assert.True(GameHarness.StepUntil(xGame, () => (v2Dug = FindSquare(xGame, 1)) != null, 3000), "nothing dug");
                Assert.NotEqual(cWalls, GameHarness.Middle(xGame, GameHarness.DrawCentredOn(xGame, v2Dug.Value)));
            }
        }

        // A visible square of map value p_byMap (0 solid, without minerals; 1 dug) near the city
        // and outside the town, with no unit on or next to it; null when there is none.
        private static Vector2? FindSquare(Game1 p_xGame, byte p_byMap)
        {
            Vector2 v2City = GameHarness.Get<City>(p_xGame, "xCity").m_v2Position;
            byte[,] abyMap = GameHarness.Get<byte[,]>(p_xGame, "abyGameMap");
            short[,] aiOverlay = GameHarness.Get<short[,]>(p_xGame, "abyGameMapOverlay");
            byte[,] abyMinerals = GameHarness.Get<byte[,]>(p_xGame, "abyGameMapMinerals");
            List<Vector2> lv2Units = GameHarness.Get<List<Dwarf>>(p_xGame, "lDwarf").ConvertAll(x => x.m_v2Position);
            lv2Units.AddRange(GameHarness.Get<List<Enemy>>(p_xGame, "lEnemy").ConvertAll(x => x.m_v2Position));
            for (int r = 4; r < 40; r++)
            {
                for (int x = (int)v2City.X - r; x <= v2City.X + r; x++)
                {
                    for (int y = (int)v2City.Y - r; y <= v2City.Y + r; y++)
                    {
                        Vector2 v2 = new Vector2(x, y);
                        if (abyMap[x, y] == p_byMap && aiOverlay[x, y] <= 0 && (p_byMap == 1 || abyMinerals[x, y] == 0)
                            && !(bool)GameHarness.Call(p_xGame, "City_IsGroundNice", v2) && !lv2Units.Exists(u => Vector2.Distance(u, v2) < 1.5f))
                        {
                            return v2;
                        }
                    }
                }
            }
            return null;
        }
    }
}
