using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    public class ArcadePlayTests
    {
        // A click on a square: press and release on it. p_iOption, when not 0, is the open
        // menu's option under the pointer, as the menu's hover code leaves it for each frame.
        private static void ClickSquare(Game1 p_xGame, Vector2 p_v2Square, int p_iOption)
        {
            SquareMenu xSquare = GameHarness.Get<SquareMenu>(p_xGame, "Menu_Square");
            if (p_iOption != 0)
            {
                xSquare.m_iSelected = p_iOption;
            }
            GameHarness.OnSquare(p_xGame, p_v2Square, "Press");
            if (p_iOption != 0)
            {
                xSquare.m_iSelected = p_iOption;
            }
            GameHarness.OnSquare(p_xGame, p_v2Square, "Release");
        }

        // One frame at zoom p_fZoom with p_iDelta as the frame's wheel delta, which the input
        // code keeps from the last real frame while the tutorial has taken over.
        private static void Wheel(Game1 p_xGame, float p_fZoom, int p_iDelta)
        {
            Tutorial xTutorial = GameHarness.Get<Tutorial>(p_xGame, "xTutorial");
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            GameHarness.Set(p_xGame, "fZoom", p_fZoom);
            xInput.m_v2MousePos = GameHarness.Centre(p_xGame);
            xInput.m_iDeltaScroll = p_iDelta;
            xTutorial.bTakeOver = true;
            p_xGame.RunOneFrame();
            xTutorial.bTakeOver = false;
            xInput.m_iDeltaScroll = 0;
        }

        // A free outpost site: the 7x7 area the placement code checks around the cursor, away
        // from the city; its middle square may still be rock, which the test digs out.
        private static Vector2 FindOutpostSite(Game1 p_xGame)
        {
            Vector2 v2City = GameHarness.Get<City>(p_xGame, "xCity").m_v2Position;
            int iOffset = GameHarness.Get<City>(p_xGame, "xCity").m_iOutpostOffset;
            short[,] aiOverlay = GameHarness.Get<short[,]>(p_xGame, "abyGameMapOverlay");
            for (int r = iOffset + 2; r < 60; r++)
            {
                for (int x = (int)v2City.X - r; x <= v2City.X + r; x++)
                {
                    for (int y = (int)v2City.Y - r; y <= v2City.Y + r; y++)
                    {
                        if (Math.Abs(x - (v2City.X + 1)) <= iOffset && Math.Abs(y - 1 - (v2City.Y + 1)) <= iOffset)
                        {
                            continue;
                        }
                        bool bFree = (bool)GameHarness.Call(p_xGame, "SquareCheck_IsClear", x, y, "Outpost");
                        for (int i = 0; i < 7 && bFree; i++)
                        {
                            for (int j = 0; j < 7 && bFree; j++)
                            {
                                if (i == 0 || i == 6 || j == 0 || j == 6)
                                {
                                    bFree = aiOverlay[x - 3 + i, y - 4 + j] == 0;
                                }
                                else
                                {
                                    bFree = (bool)GameHarness.Call(p_xGame, "SquareCheck_IsClear", x - 3 + i, y - 4 + j, "Outpost");
                                }
                            }
                        }
                        if (bFree)
                        {
                            return new Vector2(x, y);
                        }
                    }
                }
            }
            throw new Xunit.Sdk.XunitException("no outpost site near the city");
        }

        // Dynamite (W), an outpost (E), the city menu's warrior and call home, a favourite
        // dwarf recalled with its number key, and the camera keys and wheel.
        [Fact]
        public void PlayPlacesDynamiteAndOutpostsTrainsAndCallsHomeRecallsFavouritesAndMovesTheCamera()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                Resources xResources = GameHarness.Get<Resources>(xGame, "resources");
                SquareMenu xSquare = GameHarness.Get<SquareMenu>(xGame, "Menu_Square");
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                List<Dynamite> lDynamite = GameHarness.Get<List<Dynamite>>(xGame, "lDynamite");
                List<Outpost> lOutposts = GameHarness.Get<List<Outpost>>(xGame, "lOutposts");
                List<Dwarf> lDwarf = GameHarness.Get<List<Dwarf>>(xGame, "lDwarf");
                xResources.AddGold(5000);

                // W, then a press on a clear cave square: the charge is laid there for its price
                // and the tool is put away.
                Vector2 v2Cave = GameHarness.FindEmptyCave(xGame, 60);
                int iGold = xResources.GetGold();
                int iDynamiteCost = GameHarness.Get<int>(xGame, "ciCostDynamite");
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.W);
                Assert.Equal("Dynamite", xSquare.m_sOnCursor);
                GameHarness.OnSquare(xGame, v2Cave, "Press");
                GameHarness.OnSquare(xGame, v2Cave, "Release");
                Assert.Single(lDynamite);
                Assert.Equal(v2Cave, lDynamite[0].m_v2Position);
                Assert.Equal(iGold - iDynamiteCost, xResources.GetGold());
                Assert.Equal("", xSquare.m_sOnCursor);

                // A charge laid on the square a walking dwarf steps onto blows there: it is gone
                // and the square is holed.
                Vector2 v2Ahead = new Vector2(-1, -1);
                Vector2[] av2Step = { new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0) };
                for (int iTry = 0; iTry < 600 && v2Ahead.X < 0; iTry++)
                {
                    xGame.RunOneFrame();
                    foreach (Dwarf xDwarf in lDwarf)
                    {
                        Vector2 v2 = xDwarf.m_v2Position + av2Step[xDwarf.m_iDirection];
                        if (xDwarf.m_iAction == 0 && xDwarf.m_fMoveProgress < 300
                            && (string)GameHarness.Call(xGame, "CheckPosition", v2, 0, "") == "Empty Cave"
                            && (bool)GameHarness.Call(xGame, "SquareCheck_IsClear", v2))
                        {
                            v2Ahead = v2;
                            break;
                        }
                    }
                }
                Assert.True(v2Ahead.X >= 0);
                int iCharges = lDynamite.Count;
                GameHarness.OnSquare(xGame, v2Ahead, "", Keys.W);
                GameHarness.OnSquare(xGame, v2Ahead, "Press");
                GameHarness.OnSquare(xGame, v2Ahead, "Release");
                Assert.Equal(iCharges + 1, lDynamite.Count);
                HashSet<Vector2> lHole = GameHarness.Get<HashSet<Vector2>>(xGame, "lHole");
                Assert.True(GameHarness.StepUntil(xGame, () => (int)GameHarness.Call(xGame, "Dynamite_GetIndex", v2Ahead) == -1, 600));
                Assert.Contains(v2Ahead, lHole);

                // E, then a press on a free site: the outpost is built around it for its price.
                Vector2 v2Site = FindOutpostSite(xGame);
                GameHarness.Get<byte[,]>(xGame, "abyGameMap")[(int)v2Site.X, (int)v2Site.Y] = 1;
                iGold = xResources.GetGold();
                int iOutpostCost = GameHarness.Get<int>(xGame, "ciCostOutpost");
                int iOutposts = lOutposts.Count;
                GameHarness.OnSquare(xGame, v2Site, "", Keys.E);
                Assert.Equal("Outpost", xSquare.m_sOnCursor);
                GameHarness.OnSquare(xGame, v2Site, "Press");
                GameHarness.OnSquare(xGame, v2Site, "Release");
                Assert.Equal(iOutposts + 1, lOutposts.Count);
                Assert.Equal(v2Site - new Vector2(1, 2), lOutposts[iOutposts].m_v2Position);
                Assert.Equal(iGold - iOutpostCost, xResources.GetGold());
                Assert.Equal("", xSquare.m_sOnCursor);

                // A click on the city opens its menu.
                Vector2 v2CitySquare = xCity.m_v2Position + new Vector2(1, 1);
                ClickSquare(xGame, v2CitySquare, 0);
                Assert.True(xSquare.m_bInMenu);
                Assert.Equal("City", xSquare.m_sSubmenu);
                // Its first option trains a warrior for the price: counted at once and queued,
                // and the queue lets it out of the city door. The counts are read just before the
                // release, as the city's own spawns also count.
                xSquare.m_iSelected = 1;
                GameHarness.OnSquare(xGame, v2CitySquare, "Press");
                xSquare.m_iSelected = 1;
                iGold = xResources.GetGold();
                int iWarriors = xCity.m_iWarriors;
                int iWarriorsOut = lDwarf.FindAll(x => x.m_sClass == "Warrior").Count + xCity.m_iBuyQueue;
                GameHarness.OnSquare(xGame, v2CitySquare, "Release");
                Assert.Equal(iWarriors + 1, xCity.m_iWarriors);
                Assert.Equal(iWarriorsOut + 1, lDwarf.FindAll(x => x.m_sClass == "Warrior").Count + xCity.m_iBuyQueue);
                Assert.Equal(iGold - GameHarness.Get<int>(xGame, "ciCostWarrior"), xResources.GetGold());
                Assert.True(xSquare.m_bInMenu);

                // Its second option calls home: a city warrior out of the city's 5x5 home box is
                // given the Return Home objective. The new warrior is stood on a clear cave square
                // away from the city, with the entity counts moved as the game moves a dwarf.
                Assert.True(GameHarness.StepUntil(xGame, () => lDwarf.Exists(x => x.m_sClass == "Warrior" && x.m_iHomeBase == -1), 600));
                Dwarf xWarrior = lDwarf.Find(x => x.m_sClass == "Warrior" && x.m_iHomeBase == -1);
                Vector2 v2Away = new Vector2(-1, -1);
                for (int x = (int)xCity.m_v2Position.X - 12; x < xCity.m_v2Position.X + 12 && v2Away.X < 0; x++)
                {
                    for (int y = (int)xCity.m_v2Position.Y - 12; y < xCity.m_v2Position.Y + 12 && v2Away.X < 0; y++)
                    {
                        Vector2 v2 = new Vector2(x, y);
                        if (Vector2.Distance(v2, xCity.m_v2Position) > 6 && (int)GameHarness.Call(xGame, "Dynamite_GetIndex", v2) == -1
                            && (string)GameHarness.Call(xGame, "CheckPosition", v2, 0, "") == "Empty Cave"
                            && (bool)GameHarness.Call(xGame, "SquareCheck_IsClear", v2))
                        {
                            v2Away = v2;
                        }
                    }
                }
                byte[,] abyEntities = GameHarness.Get<byte[,]>(xGame, "abyGameMapEntities");
                abyEntities[(int)xWarrior.m_v2Position.X, (int)xWarrior.m_v2Position.Y] -= 1;
                xWarrior.m_v2Position = v2Away;
                xWarrior.m_v2BufferPosition = v2Away;
                xWarrior.m_fMoveProgress = 0;
                abyEntities[(int)v2Away.X, (int)v2Away.Y] += 1;
                Assert.NotEqual("Return Home", xWarrior.m_sObjective);
                if (!xSquare.m_bInMenu)
                {
                    ClickSquare(xGame, v2CitySquare, 0);
                }
                Assert.Equal("City", xSquare.m_sSubmenu);
                ClickSquare(xGame, v2CitySquare, 2);
                Assert.Equal("Return Home", xWarrior.m_sObjective);

                // A favourite: a click on the warrior opens its menu (the first click may only
                // close the open city menu, as the cursor square stays frozen while a menu is
                // open), its first option the favourite icons, and the first icon puts it in
                // slot 0; key 1 then centres the camera on it.
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");
                int iWarrior = lDwarf.IndexOf(xWarrior);
                for (int iTry = 0; iTry < 5 && xInput.m_aiFavourites[0] != iWarrior; iTry++)
                {
                    xSquare.m_iSelected = 0;
                    Vector2 v2Dwarf = xWarrior.m_v2Position;
                    ClickSquare(xGame, v2Dwarf, 0);
                    if (xSquare.m_bInMenu && xSquare.m_sSubmenu == "WarriorDwarf")
                    {
                        ClickSquare(xGame, v2Dwarf, 1);
                        Assert.Equal("SetFavourite", xSquare.m_sSubmenu);
                        ClickSquare(xGame, v2Dwarf, 1);
                    }
                }
                Assert.Equal(iWarrior, xInput.m_aiFavourites[0]);
                Assert.Equal(1, xWarrior.m_iFavourite);
                Assert.False(xSquare.m_bInMenu);
                GameHarness.OnSquare(xGame, v2CitySquare, "", Keys.D1);
                Assert.InRange(Vector2.Distance(GameHarness.Get<Vector2>(xGame, "v2ViewPort"), xWarrior.m_v2Position * 58), 0f, 58f);

                // Arrow keys move the camera 10 px a frame at zoom 1, 20 with Shift.
                Vector2 v2Start = v2CitySquare * 58 + new Vector2(29, 29);
                GameHarness.OnSquare(xGame, v2CitySquare, "", Keys.Right);
                Assert.Equal(v2Start + new Vector2(10, 0), GameHarness.Get<Vector2>(xGame, "v2ViewPort"));
                GameHarness.OnSquare(xGame, v2CitySquare, "", Keys.Left, Keys.LeftShift);
                Assert.Equal(v2Start + new Vector2(-20, 0), GameHarness.Get<Vector2>(xGame, "v2ViewPort"));
                GameHarness.OnSquare(xGame, v2CitySquare, "", Keys.Up);
                Assert.Equal(v2Start + new Vector2(0, -10), GameHarness.Get<Vector2>(xGame, "v2ViewPort"));
                GameHarness.OnSquare(xGame, v2CitySquare, "", Keys.Down, Keys.RightShift);
                Assert.Equal(v2Start + new Vector2(0, 20), GameHarness.Get<Vector2>(xGame, "v2ViewPort"));

                // The wheel: the frame's wheel delta scales the zoom by delta/1500, so a notch
                // back at zoom 1 gives 0.92 and a notch forward at 0.5 gives 0.54.
                Wheel(xGame, 1f, -120);
                Assert.Equal(0.92f, GameHarness.Get<float>(xGame, "fZoom"), 3);
                Wheel(xGame, 0.5f, 120);
                Assert.Equal(0.54f, GameHarness.Get<float>(xGame, "fZoom"), 3);
            }
        }
    }
}
