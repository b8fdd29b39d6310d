using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    // The Codex from the main menu and from the in-game help, and the credits on the menu's banner.
    public class CodexTests
    {
        // Main menu -> Codex: the first entry, a category opened and an entry chosen from the list
        // with its image and line breaks, and Back to the main menu.
        [Fact]
        public void TheCodexFromTheMainMenuShowsAChosenEntryAndGoesBack()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 1713, 808));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 3
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 200));
                CodexControls xCodex = GameHarness.Get<CodexControls>(xGame, "xCodexControls");
                Assert.Equal(new Vector2(0, 1), xCodex.MenuChoise);
                Assert.Same(xCodex.CodexContentManager.Load<Texture2D>("Codex/Images/Welcome"), xCodex.xImage);

                // The list as Interface_Codex lays it out: "The Basics" open with one entry, then
                // "Controls", then "Tools".
                float fH = GameHarness.Get<int>(xGame, "screenHeight");
                float fNum = fH / 1024f;
                float fCat = GameHarness.Get<SpriteFont>(xGame, "fontCodexCategory").MeasureString("N").Y;
                float fEntry = GameHarness.Get<SpriteFont>(xGame, "fontCodexEntry").MeasureString("N").Y + 5;
                float fLeft = GameHarness.Get<int>(xGame, "screenWidth") / 2 - fH * 1.25f / 2f;
                float fTools = 30 + 2 * fCat + fEntry;
                GameHarness.Click(xGame, "Interface_Codex", new Vector2(fLeft + 100, (fTools + fCat / 2) * fNum));
                Assert.True(xCodex.lbCategoryExpanded[2]);
                GameHarness.Click(xGame, "Interface_Codex", new Vector2(fLeft + 100, (fTools + fCat + fEntry * 1.5f) * fNum));
                Assert.Equal(new Vector2(2, 2), xCodex.MenuChoise);
                Assert.Same(xCodex.CodexContentManager.Load<Texture2D>("Codex/Images/Walls"), xCodex.xImage);
                string sText = xCodex.CodexCollection.lxCodexCategories[2].lxCodexEntries[1].sEntryDescription;
                Assert.Contains("\n\n", sText);
                Assert.DoesNotContain("(br)", sText);
                GameHarness.StepUntil(xGame, () => false, 5);

                Texture2D txWalls = xCodex.xImage;
                GameHarness.Click(xGame, "Interface_Codex", new Vector2(fLeft + 1230 * fNum, 975 * fNum));
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 200));

                // Leaving unloads the Codex's content: the next load of an entry's image is a new one.
                Assert.True(GameHarness.StepUntil(xGame, () => !xCodex.bUnloading, 100));
                Assert.NotSame(txWalls, xCodex.CodexContentManager.Load<Texture2D>("Codex/Images/Walls"));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Tutorial 1's tip bubble: "click for help" opens the Codex at the entry it names, in its
        // opened category, and Escape goes back to the mission where it was.
        [Fact]
        public void TheTipBubbleOpensTheCodexAtItsEntryAndEscapeReturnsToTheMission()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                CampaignControls xCampaign = GameHarness.Get<CampaignControls>(xGame, "xCampaignControls");
                float fX = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                GameHarness.OpenCampaignList(xGame, -1);
                GameHarness.Click(xGame, "Interface_MainMenu", new Vector2(275, 340) * fX);
                Assert.True(xCampaign.bInTutorial);
                Assert.Equal(1, xCampaign.iMission);
                Assert.True(GameHarness.Play(xGame, null, () => xCampaign.txInfoBubble != null && GameHarness.Get<int>(xGame, "iMainMenu") == 0, 3000), "no tip");
                Assert.Equal("MovingAround", xCampaign.sInfoBubbleCodexPath);

                float fScale = GameHarness.Get<float>(xGame, "fScaleVs1280p");
                GameHarness.Click(xGame, "Interface_Campaign", new Vector2(195, 190) * fScale);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 3
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 200));
                CodexControls xCodex = GameHarness.Get<CodexControls>(xGame, "xCodexControls");
                Assert.Equal(new Vector2(1, 1), xCodex.MenuChoise);
                Assert.Equal("Moving Around", xCodex.CodexCollection.lxCodexCategories[1].lxCodexEntries[0].sEntryName);
                Assert.Same(xCodex.CodexContentManager.Load<Texture2D>("Codex/Images/MovingAround"), xCodex.xImage);
                Assert.True(xCodex.lbCategoryExpanded[1]);

                GameHarness.HoldKeys(Keys.Escape);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1, 200));
                GameHarness.HoldKeys();
                Assert.True(xCampaign.bCampaignActive);
                Assert.Equal("Finding Purpose", xCampaign.lxQuestLog[0].sName);
                GameHarness.StepUntil(xGame, () => false, 10);
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iGameState"));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // The main menu's banner: each click on it turns to the next credit page, and after the
        // last page the first comes again.
        [Fact]
        public void TheBannerCyclesTheCreditPagesOnEachClick()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                MainMenu xMenu = GameHarness.Get<MainMenu>(xGame, "Menu_Main");
                for (int i = 1; i <= 7; i++)
                {
                    GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 345, 85));
                    Assert.Equal(i, xMenu.m_iCreditsLoop);
                    Assert.Equal(0, xMenu.m_iSelectedLv1);
                    GameHarness.StepUntil(xGame, () => false, 1);
                    Assert.True(xMenu.m_iCreditsHover > 0);
                }
                Assert.Equal(0, GameHarness.Get<int>(xGame, "iGameState"));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
