using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    // The Bonus Modes menu (Sandbox, Rush, Endless, Dark), each from the main menu to its end.
    public class BonusModesTests
    {
        // A new press over the game's HUD at p_v2Pos, as UpdateInputWindows hands it to MouseOverGUI.
        private static void PressOnGui(Game1 p_xGame, Vector2 p_v2Pos)
        {
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            xInput.m_v2MousePos = p_v2Pos;
            xInput.m_bLeftMouse = false;
            xInput.m_bNewMouseDownOnGui = true;
            GameHarness.Call(p_xGame, "MouseOverGUI");
            xInput.m_bNewMouseDownOnGui = false;
        }

        // Main menu: the Bonus Modes door, then button p_iButton of the Skirmish list (four buttons).
        private static void StartBonusMode(Game1 p_xGame, int p_iButton)
        {
            float fXScale = GameHarness.Get<int>(p_xGame, "screenWidth") / 1920f;
            GameHarness.Click(p_xGame, "Interface_MainMenu", GameHarness.Design(p_xGame, 670, 590));
            Assert.Equal("Skirmish", GameHarness.Get<MainMenu>(p_xGame, "Menu_Main").m_sSubmenu);
            GameHarness.Click(p_xGame, "Interface_MainMenu", GameHarness.Centre(p_xGame) + new Vector2(0, (-180 + 120 * (p_iButton - 1)) * fXScale));
            if (p_iButton == 3)
            {
                // Endless asks for a difficulty first: Easy.
                Assert.Equal("Endless", GameHarness.Get<MainMenu>(p_xGame, "Menu_Main").m_sSubmenu);
                GameHarness.Click(p_xGame, "Interface_MainMenu", GameHarness.Centre(p_xGame) + new Vector2(0, -180 * fXScale));
            }
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 1
                && GameHarness.Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 600));
        }

        // Rush: the 200th dwarf to die ends the game; the score goes to the rush table and HurrDurr.
        [Fact]
        public void RushEndsWhenItsLastDwarfDiesAndKeepsTheScore()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                StartBonusMode(xGame, 2);
                Difficulty xDifficulty = GameHarness.Get<Difficulty>(xGame, "xDifficulty");
                Assert.True(xDifficulty.m_bRushMode);
                Assert.Equal(200, xDifficulty.m_iRushModeDwarfsLeft);
                GameHarness.StepUntil(xGame, () => GameHarness.Get<System.Collections.IList>(xGame, "lDwarf").Count > 0, 1200);
                xDifficulty.m_iRushModeDwarfsLeft = 1;
                GameHarness.Call(xGame, "KillDwarf", 0);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 1200));

                GameHarness.Get<TextInput>(xGame, "xInputHighScore").sCurrentInput = "Urist";
                GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction").m_bEnterButtonDown = true;
                GameHarness.Call(xGame, "Interface_HighScore");
                PointlessData xSaved = SaveLoad.LoadPointlessData(Path.Combine(sData, "HurrDurr"));
                Assert.Contains(xSaved.lxRushModeEntries, e => e.sName == "Urist" && e.iScore > 0);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    
        // Sandbox: its HUD's Dwarfs tab and first item put a sandbox dwarf on the cursor; the
        // Settings tab opens the settings panel. (The mouse buttons can't be held under SDL's
        // offscreen driver, so the press goes to MouseOverGUI as UpdateInputWindows passes it.)
        [Fact]
        public void SandboxPaletteAndSettingsOpenFromItsHud()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                StartBonusMode(xGame, 1);
                SandboxControls xSandbox = GameHarness.Get<SandboxControls>(xGame, "xSandboxControls");
                Assert.True(xSandbox.bSandboxActive);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 0, 300));
                float fGUI = GameHarness.Get<float>(xGame, "fGUIScale");
                float fCentre = GameHarness.Get<int>(xGame, "screenWidth") / 2;
                PressOnGui(xGame, new Vector2(fCentre + (-570 + 297) * fGUI, 85 * fGUI));
                Assert.Equal(2, xSandbox.iChosenSubmenu);
                PressOnGui(xGame, new Vector2(fCentre + (-458 + 32) * fGUI, 136 * fGUI));
                Assert.Equal(1, xSandbox.iChosenItem);
                Assert.Equal("Sandbox", GameHarness.Get<SquareMenu>(xGame, "Menu_Square").m_sOnCursor);

                PressOnGui(xGame, new Vector2(fCentre + (-570 + 822) * fGUI, 85 * fGUI));
                Assert.Equal(10, GameHarness.Get<int>(xGame, "iMainMenu"));
                xGame.RunOneFrame();
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    
        // Endless: F2 does nothing until every cave is explored, then ends the game.
        [Fact]
        public void EndlessEndsOnF2OnceEveryCaveIsExplored()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                StartBonusMode(xGame, 3);
                Assert.Equal(Difficulty.TimeSetting.Endless, GameHarness.Get<Difficulty>(xGame, "xDifficulty").m_enTime);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 0, 300));
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                GameHarness.HoldKeys(Keys.F2);
                GameHarness.StepUntil(xGame, () => false, 3);
                GameHarness.HoldKeys();
                Assert.NotEqual("Seppuku!", xCity.m_sCauseOfDeath);
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iGameState"));

                System.Collections.IList lCave = GameHarness.Get<System.Collections.IList>(xGame, "lCave");
                for (int i = 0; i < lCave.Count; i++)
                {
                    GameHarness.Call(xGame, "Cave_Open", i, xCity.m_v2Position);
                }
                Assert.True(xCity.m_bEndlessDeathActive);
                GameHarness.HoldKeys(Keys.F2);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();
                Assert.Equal("Seppuku!", xCity.m_sCauseOfDeath);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 2, 1500));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Dark: the intro card; in the drawn frame a dwarf out of the city stands in its own sight
        // while the map's corner, out of sight, is black; the time limit ends it with the
        // dark-mode table offered.
        [Fact]
        public void DarkShowsItsCardDrawsFogOutOfTheDwarvesSightAndEndsOnTime()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                StartBonusMode(xGame, 4);
                Assert.True(GameHarness.Get<Difficulty>(xGame, "xDifficulty").m_bDarkMode);
                Assert.Equal(15, GameHarness.Get<int>(xGame, "iMainMenu"));
                GameHarness.CloseIntroCard(xGame);
                GameHarness.StepUntil(xGame, () => false, 200);
                Dwarf xDwarf = GameHarness.Get<List<Dwarf>>(xGame, "lDwarf").Find(x => x.m_iTransfer == 0);
                Assert.NotNull(xDwarf);
                Assert.NotEqual(Color.Black, GameHarness.Middle(xGame, GameHarness.DrawCentredOn(xGame, xDwarf.m_v2Position)));
                Assert.Equal(1, GameHarness.Get<byte[,]>(xGame, "abyGameMapFogOfWar")[5, 5]);
                Assert.Equal(Color.Black, GameHarness.Middle(xGame, GameHarness.DrawCentredOn(xGame, new Vector2(5, 5))));

                GameHarness.RunOutTheTimer(xGame);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 1500));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    
        // Base Defend from the main menu: its card, a tower picked with key 1 and set on a
        // buildable square, the wave's enemies shot at, and the base's fall ending it with the
        // tower-defence table offered.
        [Fact]
        public void BaseDefendPlacesTowersThatFireAndEndsWithItsTable()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 1400, 800));
                TowerDefenseControls xTD = GameHarness.Get<TowerDefenseControls>(xGame, "xTowerDefense");
                Assert.True(xTD.bIsActive);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1
                    && GameHarness.Get<int>(xGame, "iMainMenu") == 15 && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                GameHarness.CloseIntroCard(xGame);

                GameHarness.HoldKeys(Keys.D1);
                GameHarness.StepUntil(xGame, () => false, 2);
                GameHarness.HoldKeys();
                Assert.Equal("Tower1", GameHarness.Get<SquareMenu>(xGame, "Menu_Square").m_sOnCursor);

                // The click on the map that follows (mouse buttons can't be held under SDL's
                // offscreen driver): what UpdateInputWindows does for "Tower1", on the first
                // buildable square by the enemies' gate.
                Vector2 v2Gate = xTD.lxSpawnSigns[0].v2Pos;
                Vector2 v2Spot = -Vector2.One;
                for (int i = 0; i < 144; i++)
                {
                    Vector2 v2Try = v2Gate + new Vector2(i % 12 - 6, i / 12 - 6);
                    if ((v2Spot.X < 0 || Vector2.Distance(v2Try, v2Gate) < Vector2.Distance(v2Spot, v2Gate))
                        && (bool)GameHarness.Call(xGame, "TowerDefense_TryAddTower", v2Try))
                    {
                        v2Spot = v2Try;
                    }
                }
                Assert.True(v2Spot.X >= 0);
                byte[,] abyMap = GameHarness.Get<byte[,]>(xGame, "abyGameMap");
                GameHarness.Get<Resources>(xGame, "resources").AddGold(-TowerDefenseControls.ciArrowTowerCost);
                GameHarness.Call(xGame, "AddElement_Tower", v2Spot, TDTower.TowerType.Arrow);
                for (int i = 0; i < 4; i++)
                {
                    abyMap[(int)v2Spot.X + i % 2, (int)v2Spot.Y + i / 2] = 3;
                }
                // It is drawn on its squares.
                Texture2D txTower = (Texture2D)GameHarness.Call(xGame, "TowerDefense_GetTowerTexture", TDTower.TowerType.Arrow);
                Assert.Equal(GameHarness.ColourOf(txTower), GameHarness.Middle(xGame, GameHarness.DrawCentredOn(xGame, v2Spot)));
                // Its squares are no longer buildable, nor is the map's rim.
                Assert.False((bool)GameHarness.Call(xGame, "TowerDefense_TryAddTower", v2Spot));
                Assert.False((bool)GameHarness.Call(xGame, "TowerDefense_TryAddTower", new Vector2(1, 1)));

                // The wave comes (S speeds the game up), the tower shoots, the base falls.
                GameHarness.HoldKeys(Keys.S);
                Assert.True(GameHarness.StepUntil(xGame, () => xTD.lxBullets.Count > 0, 3000));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 6000));
                GameHarness.HoldKeys();
                Assert.Equal("An enemy destroyed the base!", GameHarness.Get<City>(xGame, "xCity").m_sCauseOfDeath);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
