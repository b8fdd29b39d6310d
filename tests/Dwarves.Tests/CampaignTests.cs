using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    // The campaign from the main menu's door: mission lists, a challenge played to its win and lose
    // screens through its speeches and quest, and the axes kept in the lifetime data.
    public class CampaignTests
    {
        [Fact]
        public void AChallengeFromTheDoorIsWonThenTheNextIsLostAndRetried()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                MainMenu xMenu = GameHarness.Get<MainMenu>(xGame, "Menu_Main");
                CampaignControls xCampaign = GameHarness.Get<CampaignControls>(xGame, "xCampaignControls");
                float fX = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;

                // The door opens the campaign menu; its two buttons open the lists of the XML data.
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Design(xGame, 1620, 495));
                Assert.Equal("CampaignA", xMenu.m_sSubmenu);
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Centre(xGame) + new Vector2(0, -80 * fX));
                Assert.Equal("CampaignTutorial", xMenu.m_sSubmenu);
                Assert.Equal(7, GameHarness.Get<MissionCollection>(xGame, "xTutorialDefinitions").lxMissionDefinitions.Count);
                GameHarness.Click(xGame, "Interface_MainMenu", new Vector2(-100, -100));
                Assert.Equal("CampaignA", xMenu.m_sSubmenu);
                GameHarness.Click(xGame, "Interface_MainMenu", GameHarness.Centre(xGame) + new Vector2(0, 80 * fX));
                Assert.Equal("CampaignChallenges", xMenu.m_sSubmenu);
                Assert.Equal(5, GameHarness.Get<MissionCollection>(xGame, "xChallengeDefinitions").lxMissionDefinitions.Count);

                // Second row: "Cheating Death", survive the lava caves.
                GameHarness.Click(xGame, "Interface_MainMenu", new Vector2(275, 400) * fX);
                Assert.True(xCampaign.bCampaignActive && !xCampaign.bInTutorial);
                Assert.Equal(2, xCampaign.iMission);
                HashSet<string> lsSpeeches = new HashSet<string>();
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xCampaign.lxQuestLog.Count > 0, 3000), "no quest");
                Assert.Contains("Campaign 8 Welcome", lsSpeeches);
                Assert.Contains("Campaign 8 Rundown", lsSpeeches);
                Assert.Equal("Cheating Death", xCampaign.lxQuestLog[0].sName);
                Assert.Equal(300, GameHarness.Get<int>(xGame, "playFieldWidth"));

                // The survival countdown runs out: the end speech, then the win screen with its axes.
                xCampaign.lxQuestLog[0].lxObjectives[0].lfAltVals[0] = 2;
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => GameHarness.Get<int>(xGame, "iMainMenu") == 12, 1500), "no win");
                Assert.Contains("Campaign 8 End", lsSpeeches);
                int iAxes = GameHarness.Get<PointlessData>(xGame, "xPointlessData").liChallengesCompleted[1];
                Assert.InRange(iAxes, 2, 3);
                Assert.Equal(iAxes, xCampaign.iAxesThisMission);
                Assert.Equal(iAxes, SaveLoad.LoadPointlessData(Path.Combine(sData, "HurrDurr")).liChallengesCompleted[1]);

                // Next Mission starts challenge 3, timed; when its time runs out short of the
                // points, the lose screen comes, and Retry plays it again from the start.
                GameHarness.Click(xGame, "Interface_CampaignWin", GameHarness.Centre(xGame) + new Vector2(-175, 200));
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xCampaign.lxQuestLog.Count > 0, 3000), "no next quest");
                Assert.Equal(3, xCampaign.iMission);
                Assert.Equal("Point S-Press", xCampaign.lxQuestLog[0].sName);
                GameHarness.Get<City>(xGame, "xCity").m_iTimeLeft = 2;
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => GameHarness.Get<int>(xGame, "iMainMenu") == 13, 3000), "no loss");
                Assert.Equal(0, GameHarness.Get<PointlessData>(xGame, "xPointlessData").liChallengesCompleted[2]);
                GameHarness.Click(xGame, "Interface_CampaignLoss", GameHarness.Centre(xGame) + new Vector2(-155, 200));
                Assert.True(GameHarness.StepUntil(xGame, () => xCampaign.lxQuestLog.Count == 0, 100));
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xCampaign.lxQuestLog.Count > 0, 3000), "no retry");
                Assert.Equal(3, xCampaign.iMission);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Tutorial 1: each "find the minerals" objective is met when the view shows its corner, and
        // the four done, the next speech and quest follow.
        [Fact]
        public void TheFirstTutorialsLookAroundQuestIsMetByMovingTheView()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                CampaignControls xCampaign = GameHarness.Get<CampaignControls>(xGame, "xCampaignControls");
                float fX = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                GameHarness.OpenCampaignList(xGame, -1);
                GameHarness.Click(xGame, "Interface_MainMenu", new Vector2(275, 340) * fX);
                // The pointer rests mid-screen, off the edges that scroll the view.
                Mouse.SetPosition((int)GameHarness.Centre(xGame).X, (int)GameHarness.Centre(xGame).Y);
                HashSet<string> lsSpeeches = new HashSet<string>();
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xCampaign.lxQuestLog.Count > 0 && GameHarness.Get<int>(xGame, "iMainMenu") == 0, 3000));
                Assert.Equal(new[] { "Campaign 1 Welcome", "Campaign 1 Camera" }, lsSpeeches);
                Quest xQuest = xCampaign.lxQuestLog[0];
                Assert.Equal("Finding Purpose", xQuest.sName);
                Assert.DoesNotContain(xQuest.lxObjectives, o => o.bCompleted);

                // Up and right shows the north-eastern corner first, and only it.
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xQuest.lxObjectives[0].bCompleted, 600, Keys.Up, Keys.Right));
                Assert.False(xQuest.lxObjectives[1].bCompleted || xQuest.lxObjectives[2].bCompleted || xQuest.lxObjectives[3].bCompleted);
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xQuest.lxObjectives[1].bCompleted, 600, Keys.Left, Keys.LeftShift));
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xQuest.lxObjectives[3].bCompleted, 600, Keys.Down, Keys.LeftShift));
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xQuest.lxObjectives[2].bCompleted, 600, Keys.Right, Keys.LeftShift));
                Assert.True(GameHarness.Play(xGame, lsSpeeches, () => xCampaign.lxQuestLog.Exists(q => q.sName == "Pick and Choose"), 600));
                Assert.Contains("Campaign 1 Quests", lsSpeeches);
                Assert.Contains("Campaign 1 Arrows", lsSpeeches);
                Assert.Equal("Arrow", xCampaign.sInfoBubbleCodexPath);
            }
        }

        // A lifetime file from before the last challenges were added is padded to the challenge
        // list, keeping its results, so the list can show each challenge's axes.
        [Fact]
        public void AnOlderLifetimeFileIsPaddedToTheChallengeList()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                PointlessData xOld = new PointlessData();
                xOld.liChallengesCompleted.Add(3);
                xOld.liChallengesCompleted.Add(1);
                Directory.CreateDirectory(sData);
                SaveLoad.SavePointlessData(xOld, Path.Combine(sData, "HurrDurr"));
                GameHarness.ReachMainMenu(xGame);
                Assert.Equal(new List<int> { 3, 1, 0, 0, 0 }, GameHarness.Get<PointlessData>(xGame, "xPointlessData").liChallengesCompleted);

                // The challenge list draws the hovered row's axes from it.
                MainMenu xMenu = GameHarness.Get<MainMenu>(xGame, "Menu_Main");
                float fX = GameHarness.Get<int>(xGame, "screenWidth") / 1920f;
                GameHarness.OpenCampaignList(xGame, 1);
                GameHarness.Set(xGame, "iMenuFadeOut", -1);
                for (int i = 0; i < 5; i++)
                {
                    GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction").m_v2MousePos = new Vector2(275, 340 + 60 * i) * fX;
                    GameHarness.Call(xGame, "Interface_MainMenu");
                    Assert.Equal(i, xMenu.m_iActiveCampaignMission);
                    GameHarness.StepUntil(xGame, () => false, 1);
                }
                Assert.Equal("CampaignChallenges", xMenu.m_sSubmenu);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
