/*
 * Drives a real Game1 through the test harness, frame by frame, to check Arcade play from end to
 * end: entry from the menu and level generation, gold-priced building and tools, the keyboard
 * shortcuts, the end-of-game high score, the pause menu, and the files that keep options,
 * achievements and lifetime statistics. Each test starts the game on a data folder handed back by
 * GameHarness.Start, or reuses that folder through StartAgain to check what a later start reads
 * back. Input is faked in two ways: keys held while a frame runs, or PlayerInteraction's mouse
 * fields set around a direct call to an interface method. Waits go through StepUntil with a frame
 * cap, and its result is asserted. The three private helpers at the end share the pause, main-menu
 * Options and options-panel click sequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dwarves.Tests
{
    public class ArcadeTests
    {
        // Main menu -> Play -> Skip tutorial -> Normal -> 5 min: the level is generated at the
        // Normal map size, the timer is set, the answer is kept in config.txt and the intro card shows.
        [Fact]
        public void ArcadeFromTheMainMenuGeneratesTheLevelAndShowsTheIntroCard()
        {
            // sData is the game's data folder, where config.txt, highscores.txt, achievements.lol
            // and ErrorLog.txt are read.
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                // The arguments 2 and 1 pick Normal and 5 min here. Other tests pass 1, 1, whose
                // high score lands in the easy section, or 1, 2, whose restarted level gets the
                // 15-minute timer.
                GameHarness.StartArcade(xGame, 2, 1);
                Assert.True(GameHarness.Get<bool>(xGame, "bInArcadeMode"));
                // 700 is the play-field width that the Normal size gives.
                Assert.Equal(700, GameHarness.Get<int>(xGame, "playFieldWidth"));
                Assert.Equal(Difficulty.TimeSetting.m5, GameHarness.Get<Difficulty>(xGame, "xDifficulty").m_enTime);
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                // The upper bound is 63 * 60 * 5 = 18900. The lower bound, 18300, allows up to 600
                // ticks to be spent between generation and this check.
                Assert.InRange(xCity.m_iTimeLeft, 63 * 60 * 5 - 600, 63 * 60 * 5);
                // Menu value 15 is the intro card, which CloseIntroCard dismisses next.
                Assert.Equal(15, GameHarness.Get<int>(xGame, "iMainMenu"));
                string sConfig = File.ReadAllText(Path.Combine(sData, "config.txt"));
                // Skipping the tutorial still writes the tutorial flag as 1, next to the Arcade
                // flag.
                Assert.Contains("#HasRunTutorial :1;", sConfig);
                Assert.Contains("#HasStartedArcade :1;", sConfig);

                GameHarness.CloseIntroCard(xGame);
                // The timer is sampled only after the card is closed, so ten frames of play must
                // lower it.
                int iTime = xCity.m_iTimeLeft;
                for (int i = 0; i < 10; i++)
                {
                    xGame.RunOneFrame();
                }
                Assert.True(xCity.m_iTimeLeft < iTime);
                // A missing ErrorLog.txt in the data folder is this test's check that the run
                // logged no error.
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Shift+click builds a wall for its cost, Ctrl+click solidifies rock, Q/W/E pick the
        // remove, dynamite and outpost tools, S speeds the game up and Space starts the slow-down.
        [Fact]
        public void PlayBuildsAndSolidifiesForGoldAndTakesTheToolAndSpeedKeys()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                Resources xResources = GameHarness.Get<Resources>(xGame, "resources");
                byte[,] abyMap = GameHarness.Get<byte[,]>(xGame, "abyGameMap");

                // An untouched cave square has map value 1, as the wall test below asserts after a
                // refused build.
                Vector2 v2Cave = GameHarness.FindEmptyCave(xGame, 60);
                int iGold = xResources.GetGold();
                int iWallCost = GameHarness.Get<int>(xGame, "ciCostStoneWall");
                // Shift with the button held builds at once: the square goes from 1 to 2, a single
                // StoneWall is listed and exactly the wall price is taken.
                GameHarness.OnSquare(xGame, v2Cave, "Held", Keys.LeftShift);
                Assert.Equal(2, abyMap[(int)v2Cave.X, (int)v2Cave.Y]);
                Assert.Single(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                Assert.Equal(iGold - iWallCost, xResources.GetGold());

                // Rock next to the city's open ground: map value 0 becomes solid (3).
                Vector2 v2City = GameHarness.Get<City>(xGame, "xCity").m_v2Position;
                // (-1, -1) marks "not found yet"; the loop stops at the first rock square (value
                // 0) on the row eight squares above the city, scanning from X - 8 to X + 10.
                Vector2 v2Rock = new Vector2(-1, -1);
                for (int x = (int)v2City.X - 8; x < v2City.X + 11 && v2Rock.X < 0; x++)
                {
                    if (abyMap[x, (int)v2City.Y - 8] == 0)
                    {
                        v2Rock = new Vector2(x, v2City.Y - 8);
                    }
                }
                // Gold is read again because the wall has just changed it.
                iGold = xResources.GetGold();
                int iSolidifyCost = GameHarness.Get<int>(xGame, "ciCostSolidify");
                // Ctrl with the button held turns rock (0) into solid rock (3) for the solidify
                // price.
                GameHarness.OnSquare(xGame, v2Rock, "Held", Keys.LeftControl);
                Assert.Equal(3, abyMap[(int)v2Rock.X, (int)v2Rock.Y]);
                Assert.Equal(iGold - iSolidifyCost, xResources.GetGold());

                SquareMenu xSquare = GameHarness.Get<SquareMenu>(xGame, "Menu_Square");
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.Q);
                Assert.Equal("Remove", xSquare.m_sOnCursor);
                // The empty frame lets Q go up between the two presses, so the second press puts
                // the Remove tool away and the cursor is left empty.
                GameHarness.OnSquare(xGame, v2Cave, "");
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.Q);
                Assert.Equal("", xSquare.m_sOnCursor);
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.W);
                Assert.Equal("Dynamite", xSquare.m_sOnCursor);
                // E straight after W replaces Dynamite with Outpost; no toggle back to empty is
                // needed between tools.
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.E);
                Assert.Equal("Outpost", xSquare.m_sOnCursor);

                Options xOptions = GameHarness.Get<Options>(xGame, "xOptions");
                // While S is held the game speed equals the speed-up multiplier; the next frame
                // without S sets it back to 1, so the speed-up lasts only while the key is held.
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.S);
                Assert.Equal(xOptions.m_fSpeedUpMultiplier, xOptions.m_fGameSpeed);
                Assert.True(xOptions.m_fSpeedUpMultiplier > 1f);
                GameHarness.OnSquare(xGame, v2Cave, "");
                Assert.Equal(1f, xOptions.m_fGameSpeed);
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");
                // One Space press starts both the slow-down progress and its cooldown.
                GameHarness.OnSquare(xGame, v2Cave, "", Keys.Space);
                Assert.True(xInput.m_fSlowDownProgress > 0);
                Assert.True(xInput.m_iSlowDownCooldown > 0);

                // Enter jumps the camera to the oldest warning.
                GameHarness.Call(xGame, "AddElement_Warning", v2City + new Vector2(4, 2), 0);
                GameHarness.Call(xGame, "AddElement_Warning", v2City + new Vector2(-6, 3), 0);
                // The view is moved 2000 px away in both axes, so a jump is plain; squares are 58
                // px, and the check allows 60 px around the first warning.
                GameHarness.Set(xGame, "v2ViewPort", v2City * 58 + new Vector2(2000, 2000));
                GameHarness.HoldKeys(Keys.Enter);
                xGame.RunOneFrame();
                // HoldKeys with no keys releases Enter, so later frames do not repeat the jump.
                GameHarness.HoldKeys();
                Vector2 v2View = GameHarness.Get<Vector2>(xGame, "v2ViewPort");
                Assert.InRange(Vector2.Distance(v2View, (v2City + new Vector2(4, 2)) * 58), 0f, 60f);
            }
        }

        // A Shift+click on open ground that is not a clear cave square, or without the gold,
        // builds nothing and costs nothing.
        [Fact]
        public void AWallNeedsAClearCaveSquareAndTheGold()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                Resources xResources = GameHarness.Get<Resources>(xGame, "resources");
                Vector2 v2City = GameHarness.Get<City>(xGame, "xCity").m_v2Position;
                int iGold = xResources.GetGold();
                // The city square at offset (1, 1) is not a clear cave square, so no wall is built
                // and the gold does not move.
                GameHarness.OnSquare(xGame, v2City + new Vector2(1, 1), "Held", Keys.LeftShift);
                Assert.Empty(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                Assert.Equal(iGold, xResources.GetGold());

                Vector2 v2Cave = GameHarness.FindEmptyCave(xGame, 60);
                // Adding the negative of the current gold leaves exactly zero.
                xResources.AddGold(-xResources.GetGold());
                GameHarness.OnSquare(xGame, v2Cave, "Held", Keys.LeftShift);
                Assert.Empty(GameHarness.Get<List<StoneWall>>(xGame, "lStoneWall"));
                // With no gold the cave square keeps its map value 1.
                Assert.Equal(1, GameHarness.Get<byte[,]>(xGame, "abyGameMap")[(int)v2Cave.X, (int)v2Cave.Y]);
            }
        }

        // The timer runs out: the end-of-game board scores the game, the score qualifies, the
        // typed name goes to highscores.txt and the leaderboard stand-in, and Main Menu goes back.
        [Fact]
        public void TheTimerEndsTheGameAndTheNamedHighScoreIsSaved()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                GameHarness.RunOutTheTimer(xGame);
                Assert.Equal("The time ran out!", GameHarness.Get<City>(xGame, "xCity").m_sCauseOfDeath);
                // Menu value 4 is the end board that Interface_HighScore serves; up to 3000 frames
                // are allowed for it to appear after the timer ends.
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 4, 3000));

                // Each letter is held for one call and released for the next, so the text input
                // sees every key go down once; the keys arrive as the lowercase "urist".
                foreach (Keys xKey in new[] { Keys.U, Keys.R, Keys.I, Keys.S, Keys.T })
                {
                    GameHarness.HoldKeys(xKey);
                    GameHarness.Call(xGame, "Interface_HighScore");
                    GameHarness.HoldKeys();
                    GameHarness.Call(xGame, "Interface_HighScore");
                }
                Assert.Equal("urist", GameHarness.Get<TextInput>(xGame, "xInputHighScore").sCurrentInput);
                PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(xGame, "xPlayerInteraction");
                // The mouse is put at (-130, +145) from the screen centre, then pressed in one
                // call and released in the next, which saves the typed name.
                xInput.m_v2MousePos = new Vector2(GameHarness.Get<int>(xGame, "screenWidth") / 2 - 130, GameHarness.Get<int>(xGame, "screenHeight") / 2 + 145);
                xInput.m_bLeftMouse = true;
                GameHarness.Call(xGame, "Interface_HighScore");
                xInput.m_bLeftMouse = false;
                xInput.m_bLeftMouseUp = true;
                GameHarness.Call(xGame, "Interface_HighScore");
                xInput.m_bLeftMouseUp = false;

                // The score written must equal the total that Resources holds at the end.
                int iScore = GameHarness.Get<Resources>(xGame, "resources").m_iScoreTotal;
                string[] asLines = File.ReadAllLines(Path.Combine(sData, "highscores.txt"));
                int iEasy = Array.IndexOf(asLines, "#ARCADE_EASY");
                int iNormal = Array.IndexOf(asLines, "#ARCADE_NORMAL");
                // The slice asLines[iEasy..iNormal] holds the easy header and its entries and
                // stops before the normal header, because the 1, 1 start is Easy.
                Assert.Contains("*urist;" + iScore, asLines[iEasy..iNormal]);
                // The leaderboards object is read by reflection twice: first the field on the
                // game, then its m_dxBoards dictionary, which must now hold key "0_0".
                object xBoards = GameHarness.Get<object>(GameHarness.Get<object>(xGame, "_xSteamLeaderboards"), "m_dxBoards");
                Assert.True(((System.Collections.IDictionary)xBoards).Contains("0_0"));

                // Option 8 on the end board is Main Menu; game state 0 is the main menu.
                GameHarness.Call(xGame, "MenuInput", 8);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 300));
            }
        }

        // Esc opens the pause menu; Resume closes it; Restart asks first and then starts a new
        // level; Codex and Options open their screens (Options comes back to the game on
        // Cancel); Main Menu goes back to the main menu.
        [Fact]
        public void ThePauseMenuResumesRestartsOpensCodexAndOptionsAndLeaves()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                // 1, 2 gives the 15-minute timer that the restarted level is checked against.
                GameHarness.StartArcade(xGame, 1, 2);
                GameHarness.CloseIntroCard(xGame);
                OpenPause(xGame);
                City xCity = GameHarness.Get<City>(xGame, "xCity");
                int iTime = xCity.m_iTimeLeft;
                // While the pause menu is open a frame leaves the timer as it was.
                xGame.RunOneFrame();
                Assert.Equal(iTime, xCity.m_iTimeLeft);

                // Option 1, Resume, brings the menu value back to 0, meaning no menu is open.
                GameHarness.Call(xGame, "MenuInput", 1);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iMainMenu") == 0, 60));

                OpenPause(xGame);
                PauseMenu xPause = GameHarness.Get<PauseMenu>(xGame, "Menu_Pause");
                GameHarness.Call(xGame, "MenuInput", 2);
                // Option 2, Restart, first sets m_iUSure to 2 and keeps the same City until
                // MenuConfirmedInput confirms it.
                Assert.Equal(2, xPause.m_iUSure);
                Assert.Same(xCity, GameHarness.Get<City>(xGame, "xCity"));
                GameHarness.Call(xGame, "MenuConfirmedInput", 2);
                // Updates without draws, as when the game runs slowly, until the new level is made.
                for (int i = 0; i < 600 && GameHarness.Get<City>(xGame, "xCity") == xCity; i++)
                {
                    GameHarness.Call(xGame, "Update", new GameTime());
                }
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<City>(xGame, "xCity") != xCity
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iGameState"));
                // 63 * 60 * 15 = 56700, with 60 ticks of slack below it.
                Assert.InRange(GameHarness.Get<City>(xGame, "xCity").m_iTimeLeft, 63 * 60 * 15 - 60, 63 * 60 * 15);

                OpenPause(xGame);
                GameHarness.Call(xGame, "MenuInput", 3);
                // Option 3 opens Options (game state 5), and m_iSource 1 records that it came from
                // the pause menu.
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 5, 600));
                Assert.Equal(1, GameHarness.Get<OptionsMenu>(xGame, "Menu_Options").m_iSource);
                // Option 12 is Cancel; it goes back to play (state 1) with the pause menu still
                // open.
                GameHarness.Call(xGame, "MenuInput", 12);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iMainMenu"));

                // Option -1 opens the Codex (state 3); one Esc frame leaves it and returns to play
                // with the pause menu open.
                GameHarness.Call(xGame, "MenuInput", -1);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 3
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));
                GameHarness.HoldKeys(Keys.Escape);
                xGame.RunOneFrame();
                GameHarness.HoldKeys();
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 1, 600));
                Assert.Equal(1, GameHarness.Get<int>(xGame, "iMainMenu"));

                // Option 4 leaves for the main menu (state 0), and the run must have logged no
                // error.
                GameHarness.Call(xGame, "MenuInput", 4);
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0, 600));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }

        // Options from the main menu: Colorblind and the left-handed mouse ticked and confirmed
        // are written to config.txt and read back at the next start, whose Options show the box
        // ticked and keep it on Confirm; a change then cancelled is dropped; a broken config.txt
        // gives the defaults and is written anew.
        [Fact]
        public void OptionsAreWrittenToConfigReadBackAndABrokenConfigGivesTheDefaults()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                OpenOptions(xGame);

                // The first tab at (280, 125), then the box at (1126, 413): at this point only the
                // menu's copy of Colorblind is set.
                ClickOptions(xGame, 280, 125);
                ClickOptions(xGame, 1126, 413);
                Assert.True(GameHarness.Get<OptionsMenu>(xGame, "Menu_Options").m_bColorblind);
                // The Gameplay tab's left-handed box.
                ClickOptions(xGame, 980, 125);
                ClickOptions(xGame, 632, 317);
                // (280, 945) is Confirm, which copies both boxes into Options and writes them to
                // config.txt.
                ClickOptions(xGame, 280, 945);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bLeftHanded);
                Assert.Contains("#Colorblind :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
                Assert.Contains("#IsLeftHanded :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
                // Confirm returns to the main menu; the next round waits for that state and a
                // finished fade.
                Assert.True(GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0
                    && GameHarness.Get<GameStateFade>(xGame, "xGamestateFade").iFadeState == 0, 600));

                OpenOptions(xGame);
                // The same box clicked again would turn Colorblind off, but (980, 945) is Cancel,
                // so both Options and config.txt keep 1.
                ClickOptions(xGame, 280, 125);
                ClickOptions(xGame, 1126, 413);
                ClickOptions(xGame, 980, 945);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                Assert.Contains("#Colorblind :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
            }
            // StartAgain reuses the same folder, so the new game reads the config.txt written
            // above.
            using (Game1 xGame = GameHarness.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.True(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                // Options open with the left-handed box ticked, and Confirm keeps it.
                OpenOptions(xGame);
                Assert.True(GameHarness.Get<OptionsMenu>(xGame, "Menu_Options").bLeftHandedMouse);
                ClickOptions(xGame, 280, 945);
                Assert.Contains("#IsLeftHanded :1;", File.ReadAllText(Path.Combine(sData, "config.txt")));
            }
            // A non-numeric width breaks the file. Colorblind is read as 0 although the file says
            // 1, so the whole file is dropped, and the defaults, with the tutorial flag at 0, are
            // written back.
            File.WriteAllText(Path.Combine(sData, "config.txt"), "#Resolution_Width :wide;\n#Colorblind :1;\n");
            using (Game1 xGame = GameHarness.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.False(GameHarness.Get<Options>(xGame, "xOptions").m_bColorblind);
                string sConfig = File.ReadAllText(Path.Combine(sData, "config.txt"));
                Assert.Contains("#Colorblind :0;", sConfig);
                Assert.Contains("#HasRunTutorial :0;", sConfig);
            }
        }

        // A tier granted during play shows its pop-up and is saved to achievements.lol; the next
        // start reads it back.
        [Fact]
        public void AnAchievementGrantedInPlayShowsItsPopUpAndIsSavedAndReadBack()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                GameHarness.CloseIntroCard(xGame);
                Achievements xAchievements = GameHarness.Get<Achievements>(xGame, "xAchievements");
                // 25000 gold and one frame are enough for tier 2 of "For the Hoard", its pop-up
                // counter, and a line in the file made of the tier digit followed by the ID.
                GameHarness.Get<Resources>(xGame, "resources").AddGold(25000);
                xGame.RunOneFrame();
                Assert.Equal(2, xAchievements.dsiAchievementsCollected["For the Hoard"]);
                Assert.Contains(xAchievements.lxWonAchievements, x => x.sID == "For the Hoard");
                Assert.True(xAchievements.iShowAchievementLoop > 0);
                Assert.Contains("2For the Hoard", File.ReadAllLines(Path.Combine(sData, "achievements.lol")));
            }
            using (Game1 xGame = GameHarness.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.Equal(2, GameHarness.Get<Achievements>(xGame, "xAchievements").dsiAchievementsCollected["For the Hoard"]);
            }
        }

        // A broken HurrDurr falls back to BurrFlurr, which the start keeps; the Arcade game's
        // statistics are merged into HurrDurr at its end; with both files broken the defaults
        // are used and written back.
        [Fact]
        public void LifetimeStatisticsFallBackToTheBackupAndAreMergedAtTheEnd()
        {
            // A fresh temporary folder is made by hand so that the statistics files exist before
            // the first start.
            string sData = Path.Combine(Directory.CreateTempSubdirectory("dwarves").FullName, "Dwarfs");
            Directory.CreateDirectory(sData);
            string sMain = Path.Combine(sData, "HurrDurr");
            string sBackup = Path.Combine(sData, "BurrFlurr");
            PointlessData xSaved = new PointlessData();
            xSaved.iSquaresDug = 77;
            xSaved.iWallsBuilt = 5;
            SaveLoad.SavePointlessData(xSaved, sBackup);
            // The main file is unreadable while the backup holds 77 squares dug and 5 walls built.
            File.WriteAllText(sMain, "broken");
            using (Game1 xGame = GameHarness.StartAgain(sData))
            {
                GameHarness.StartArcade(xGame, 1, 1);
                Assert.Equal(77, GameHarness.Get<PointlessData>(xGame, "xPointlessData").iSquaresDug);
                // The start takes the backup's values and leaves the backup file as it was.
                Assert.Equal(77, SaveLoad.LoadPointlessData(sBackup).iSquaresDug);
                GameHarness.CloseIntroCard(xGame);
                GameHarness.OnSquare(xGame, GameHarness.FindEmptyCave(xGame, 60), "Held", Keys.LeftShift);
                GameHarness.RunOutTheTimer(xGame);
                PointlessData xMerged = SaveLoad.LoadPointlessData(sMain);
                // One wall built in play added to the backup's 5 gives 6; squares dug can only
                // grow from 77.
                Assert.Equal(6, xMerged.iWallsBuilt);
                Assert.True(xMerged.iSquaresDug >= 77);
            }
            File.WriteAllText(sMain, "broken");
            File.WriteAllText(sBackup, "broken");
            using (Game1 xGame = GameHarness.StartAgain(sData))
            {
                GameHarness.ReachMainMenu(xGame);
                PointlessData xDefaults = GameHarness.Get<PointlessData>(xGame, "xPointlessData");
                // With both files broken, the defaults have 0 walls and ten entries in each mode
                // list, and the main file is written with them.
                Assert.Equal(0, xDefaults.iWallsBuilt);
                Assert.Equal(10, xDefaults.lxRushModeEntries.Count);
                Assert.Equal(10, SaveLoad.LoadPointlessData(sMain).lxDarkModeEntries.Count);
            }
        }

        // Esc in play opens the pause menu, which stays open.
        private static void OpenPause(Game1 p_xGame)
        {
            // One frame with Esc held opens the menu; after the key is released, 20 more frames
            // check that it stays open, with menu value 1.
            GameHarness.HoldKeys(Keys.Escape);
            p_xGame.RunOneFrame();
            GameHarness.HoldKeys();
            for (int i = 0; i < 20; i++)
            {
                p_xGame.RunOneFrame();
            }
            Assert.Equal(1, GameHarness.Get<int>(p_xGame, "iMainMenu"));
        }

        // The main menu's Options door, stepped until the options screen takes input.
        private static void OpenOptions(Game1 p_xGame)
        {
            // Design maps a point on the main menu's design layout to the screen; the wait ends on
            // the options state (5) with the fade done.
            GameHarness.Click(p_xGame, "Interface_MainMenu", GameHarness.Design(p_xGame, 367, 300));
            Assert.True(GameHarness.StepUntil(p_xGame, () => GameHarness.Get<int>(p_xGame, "iGameState") == 5
                && GameHarness.Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 600));
        }

        // A click at a point of the options panel, given on its 1024-high virtual layout.
        private static void ClickOptions(Game1 p_xGame, float p_fX, float p_fY)
        {
            int iW = GameHarness.Get<int>(p_xGame, "screenWidth");
            int iH = GameHarness.Get<int>(p_xGame, "screenHeight");
            // The panel is drawn at screen height over 1024 and is 1.25 screen heights wide,
            // centred. At 1920x1080 the scaling is 1.0547 and the left edge is 960 - 675 = 285, so
            // (280, 125) lands at about (580.3, 131.8).
            float fScaling = iH / 1024f;
            PlayerInteraction xInput = GameHarness.Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            xInput.m_v2MousePos = new Vector2(iW / 2 - iH * 1.25f / 2f + p_fX * fScaling, p_fY * fScaling);
            // Held and Down are both set for a single call and then cleared, so the next click
            // counts as a new press.
            xInput.m_bLeftMouse = true;
            xInput.m_bLeftMouseDown = true;
            GameHarness.Call(p_xGame, "Interface_Options");
            xInput.m_bLeftMouse = false;
            xInput.m_bLeftMouseDown = false;
        }
    }
}
