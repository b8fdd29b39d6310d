/*
 * Builds a fresh level. It resets per-game state and applies the settings for whichever modes are
 * active: tutorial, campaign, time limit, rush, dark, sandbox and tower defense. It then builds
 * per-ring cave presets and difficulty-dependent roll percentages, and carves the map around the
 * city: fog reset, ragged outer walls, a cleared city plot, rings of caves, mineral veins and
 * queued warriors. The steps share state through xDifficulty.xLGSettings, xCity, abyGameMap and
 * randomizer. Their order matters, because later steps read the map size, city position and flags
 * that earlier branches set. The short GenerateCave overload forwards to the full one with a
 * random seed and both flags true.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves {
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game {
        /// <summary>
        /// Runs top to bottom once per level. The mode branches only set flags and sizes; the map
        /// itself is written from the fog reset onward, using the playFieldWidth, playFieldHeight
        /// and xCity.m_v2Position values left by those branches.
        /// </summary>
        private void GenerateLevel() {
            xSoundSystem.StartGame();

            xCurrentGamePointlessData = new PointlessData();

            // Clear generation settings
            xDifficulty.xLGSettings = new LevelGenerationSettings();

            // Created before the mode branches below, because several of them switch bHelpActive
            // off; creating it later would discard those settings.
            xInGameHelp = new InGameHelp();

            xOptions.m_fForcedGameSpeed = 0;

            // Activate arcade mode by default
            bInArcadeMode = true;

            // Store all help controllers that could be active for this level
            if (!xOptions.m_bShowTips) xInGameHelp.bHelpActive = false;

            // Give some funanis
            resources.SetGold(250); // NEW BALANCING

            // Any active tutorial disables random caves, but only Basic_I changes the map size,
            // spawn and cost values.
            if (xTutorial.bIsActive) {
                xDifficulty.xLGSettings.bRandomCaves = false;

                // A 50x50 field gives a dynamic map size of 100 further down (25 is under 300 and
                // the height is under 300, so it becomes 50 * 2).
                if (xTutorial.eTutorialLevel == Tutorial.TutorialLevel.Basic_I) {
                    playFieldHeight = 50;
                    playFieldWidth = 50;


                    // Give us some funanis
                    ciWarriorSpawn = 0; // No warriors from  the beginning
                    // Rush mode, checked later, overwrites this value with 63 if it is also on.
                    ciDwarfSpawnDelay = 2000000000;
                    ciCostGreenArrowStart = 1;
                    ciCostGreenArrow = 1;

                    resources.SetGold(100); // NEW BALANCING
                    iFrameUpdates++;

                    iScrollOffset = 400;	// Scroll down

                    xDifficulty.xLGSettings.bMineralGeneration = false;

                }
            }

            // Turning off random caves and minerals makes the cave ring loop and the mineral vein
            // block below skip entirely for campaign levels. Generate_CampaignLevel runs before
            // the city position check, so any position it sets is kept.
            if (xCampaignControls.bCampaignActive) {
                bInArcadeMode = false;
                xDifficulty.xLGSettings.bRandomCaves = false;
                xDifficulty.xLGSettings.bMineralGeneration = false;
                xInGameHelp.bHelpActive = false;

                Generate_CampaignLevel();
            }


            // Initialize time system
            if ((int)xDifficulty.m_enTime < (int)Difficulty.TimeSetting.Endless) {
                // The four branches differ only in the final factor; m5 gives 63 * 60 * 5 = 18900.
                if (xDifficulty.m_enTime == Difficulty.TimeSetting.m5) xCity.m_iTimeLeft = 63 * 60 * 5;
                else if (xDifficulty.m_enTime == Difficulty.TimeSetting.m15) xCity.m_iTimeLeft = 63 * 60 * 15;
                else if (xDifficulty.m_enTime == Difficulty.TimeSetting.m30) xCity.m_iTimeLeft = 63 * 60 * 30;
                else if (xDifficulty.m_enTime == Difficulty.TimeSetting.m60) xCity.m_iTimeLeft = 63 * 60 * 60;

                // Both values are derived from the starting time. For m5 they are 18900 % 43 = 23
                // and 170100 % 11 = 7. They are assigned only in this timed branch.
                resources.m_iTChecksum1 = xCity.m_iTimeLeft % 43;
                resources.m_iTChecksum2 = (xCity.m_iTimeLeft * 9) % 11;
            }
            else {
                bInArcadeMode = false;
            }

            // Rush mode specific settings
            if (xDifficulty.m_bRushMode) {
                xInGameHelp.bHelpActive = false;

                // This overrides any delay set by the tutorial branch, because it runs afterwards.
                ciDwarfSpawnDelay = 63;
                bInArcadeMode = false;
            }

            // Enable Darkmode settings
            if (xDifficulty.m_bDarkMode) {
                // The bRockOutlining flag is passed as the last argument to GenerateCave in the
                // cave loop, so dark levels get caves without outlining.
                xDifficulty.xLGSettings.bRockOutlining = false;
                xInGameHelp.bHelpActive = false;

                bInArcadeMode = false;
            }

            // Setup sandbox mode
            if (xSandboxControls.bSandboxActive) {
                // Sandbox runs after the tutorial and campaign branches, so its cave and mineral
                // choices replace theirs.
                xDifficulty.xLGSettings.bRandomCaves = xSandboxControls.bGenerateCaves;
                xDifficulty.xLGSettings.bMineralGeneration = xSandboxControls.bGenerateMinerals;
                xInGameHelp.bHelpActive = false;

                bInArcadeMode = false;

                xDifficulty.m_bDwarfRespawn = xSandboxControls.bDiggerRespawn;

                ciWarriorSpawn = 0;

                // A spawn rate of 0 means no diggers: the chained assignment puts 100000000 into
                // both m_iDwarfSpawn and m_iSpawnCounter.
                if (xSandboxControls.iDiggerSpawnRate == 0) // No digger spawn
                    xDifficulty.m_iDwarfSpawn = xCity.m_iSpawnCounter = 100000000;
                else
                    xDifficulty.m_iDwarfSpawn = xSandboxControls.iDiggerSpawnRate;
            }

            // Cave generation presets
            CavePresets x;

            // Each preset applies to one cave ring by list position: this one to ring 0, the
            // innermost, and the ninth to ring 8. The forced list fills the first caves of the
            // ring in order. After that, any rolled type in the forbidden list becomes Empty. Here
            // caves 0 to 2 are Water, Treasure 500g and Empty. The forced Water is still placed
            // even though Water is forbidden, because forced caves skip the forbidden check.
            x = new CavePresets();
            x.lsForcedCaves.Add("Water");
            x.lsForcedCaves.Add("Treasure 500g");
            x.lsForcedCaves.Add("Empty");
            x.lsForbiddenCaves.Add("Water");
            x.lsForbiddenCaves.Add("Lava");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            x.lsForbiddenCaves.Add("Minions");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            // On Hard and above the treasure is not forced, so the forced list shifts and ring 1
            // starts with Minions.
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForcedCaves.Add("Treasure 500g");
            x.lsForcedCaves.Add("Minions");
            x.lsForcedCaves.Add("Empty");
            x.lsForbiddenCaves.Add("Water");
            x.lsForbiddenCaves.Add("Lava");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            x.lsForbiddenCaves.Add("Minions");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForcedCaves.Add("Treasure 500g");
            x.lsForcedCaves.Add("Empty");
            x.lsForcedCaves.Add("Lava");
            // Below Hard, ring 2 forbids Water and Lava for its random caves; on Hard and above
            // both can still appear there.
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Water");
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Lava");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            x.lsForbiddenCaves.Add("Minions");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            x.lsForcedCaves.Add("Minions");
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Water");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            x.lsForbiddenCaves.Add("Minions");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            // Ring 4's first cave is always Boss1, and its later random caves may not be Boss1 or
            // Boss2.
            x = new CavePresets();
            x.lsForcedCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            x.lsForcedCaves.Add("Lava");
            x.lsForbiddenCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Lava");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            x.lsForcedCaves.Add("Treasure 1000g");
            x.lsForbiddenCaves.Add("Boss2");
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Lava");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            x = new CavePresets();
            x.lsForbiddenCaves.Add("Boss2");
            if ((int)xDifficulty.m_enDifficulty < (int)Difficulty.DifficultySetting.Hard) x.lsForbiddenCaves.Add("Water");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            // This is the ninth and last preset. Rings from index 9 outward have no presets and
            // are shaped only by the rolls and the per-ring caps.
            x = new CavePresets();
            x.lsForcedCaves.Add("Boss1");
            x.lsForbiddenCaves.Add("Boss2");
            xDifficulty.xLGSettings.lxCavePresets.Add(x);

            // Add some presets for ingame difficulties

            int iForce = 0;

            if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy)
            // Easy Mode
            {
                // On Easy, ring 0 forces only a 500g treasure first. Ring 1 (already Treasure
                // 500g, Minions, Empty, since Easy is below Hard) gets Water as its fourth forced
                // cave.
                xDifficulty.xLGSettings.lxCavePresets[0].lsForcedCaves.Clear();
                xDifficulty.xLGSettings.lxCavePresets[0].lsForcedCaves.Add("Treasure 500g");
                xDifficulty.xLGSettings.lxCavePresets[1].lsForcedCaves.Add("Water");
                // On Easy, Lava is also forbidden among ring 4's random caves.
                xDifficulty.xLGSettings.lxCavePresets[4].lsForbiddenCaves.Add("Lava");

                xOptions.m_fSpeedUpMultiplier = 3;

                // iForce is added to every mineral vein's size further down: 5 on Easy, 4 on
                // Normal, 2 on Hard and hardcore, and 0 for any other setting.
                iForce = 5;

                // This scales the current maximum and sets both HP and max HP to the result,
                // truncated; a max of 100 becomes 170. Hard and hardcore leave HP unscaled.
                xCity.m_iHP = xCity.m_iMaxHP = (int)(xCity.m_iMaxHP * 1.7f);

                // These thresholds are ring indices. On Easy a Boss1 roll in rings 0 to 21 becomes
                // Goblin, in rings 22 to 27 Spiderqueen, and from ring 28 on Lich.
                xDifficulty.xLGSettings.fSpiderQueenAsBoss2 = 18;
                xDifficulty.xLGSettings.fSpiderQueenAsBoss1 = 22;

                xDifficulty.xLGSettings.fLichAsBoss2 = 26;
                xDifficulty.xLGSettings.fLichAsBoss1 = 28;

                // The cave roll uses these as cumulative ranges out of 100. Easy totals 45
                // (6+16+7+4+2+5+5), so 55 of 100 rolls come out Empty before presets and caps are
                // applied.
                xDifficulty.m_iLavaPerc = 5;
                xDifficulty.m_iWaterPerc = 5;

                xDifficulty.m_iMinionPerc = 6;
                xDifficulty.m_iBoss1Perc = 4;
                xDifficulty.m_iBoss2Perc = 2;
                xDifficulty.m_iTreasurePerc = 16;
                xDifficulty.m_iBigTreasurePerc = 7;

                xDifficulty.m_iMaxBosses = 1;
                xDifficulty.m_iMaxMinions = 7;
            }
            else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal)
            // Normal Mode
            {
                // Normal's percentages total 46, leaving 54 of 100 rolls Empty.
                xOptions.m_fSpeedUpMultiplier = 5;

                iForce = 4;

                xCity.m_iHP = xCity.m_iMaxHP = (int)(xCity.m_iMaxHP * 1.3f);

                xDifficulty.xLGSettings.fSpiderQueenAsBoss2 = 18;
                xDifficulty.xLGSettings.fSpiderQueenAsBoss1 = 23;

                xDifficulty.xLGSettings.fLichAsBoss2 = 27;
                xDifficulty.xLGSettings.fLichAsBoss1 = 31;

                xDifficulty.m_iLavaPerc = 7;
                xDifficulty.m_iWaterPerc = 7;

                xDifficulty.m_iMinionPerc = 8;
                xDifficulty.m_iBoss1Perc = 4;
                xDifficulty.m_iBoss2Perc = 3;
                xDifficulty.m_iTreasurePerc = 12;
                xDifficulty.m_iBigTreasurePerc = 5;

                xDifficulty.m_iMaxBosses = 2;
                xDifficulty.m_iMaxMinions = 13;
            }
            else {
                // Hard totals 43 and hardcore 48. A difficulty value matching none of the four
                // branches keeps the previous percentages and leaves iForce at 0.
                if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Hard) {
                    // Hard Mode
                    xOptions.m_fSpeedUpMultiplier = 7;

                    iForce = 2;

                    xDifficulty.xLGSettings.fSpiderQueenAsBoss2 = 20;
                    xDifficulty.xLGSettings.fSpiderQueenAsBoss1 = 24;

                    xDifficulty.xLGSettings.fLichAsBoss2 = 27;
                    xDifficulty.xLGSettings.fLichAsBoss1 = 40;

                    xDifficulty.m_iLavaPerc = 8;
                    xDifficulty.m_iWaterPerc = 8;

                    xDifficulty.m_iMinionPerc = 10;
                    xDifficulty.m_iBoss1Perc = 5;
                    xDifficulty.m_iBoss2Perc = 4;
                    xDifficulty.m_iTreasurePerc = 6;
                    xDifficulty.m_iBigTreasurePerc = 2;

                    xDifficulty.m_iMaxBosses = 4;
                    xDifficulty.m_iMaxMinions = 17;
                }
                else {
                    if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore) {
                        // Hardcore Mode
                        xOptions.m_fSpeedUpMultiplier = 10;

                        iForce = 2;

                        xDifficulty.xLGSettings.fSpiderQueenAsBoss2 = 19;
                        xDifficulty.xLGSettings.fSpiderQueenAsBoss1 = 26;

                        xDifficulty.xLGSettings.fLichAsBoss2 = 30;
                        xDifficulty.xLGSettings.fLichAsBoss1 = 40;

                        xDifficulty.m_iLavaPerc = 10;
                        xDifficulty.m_iWaterPerc = 10;

                        xDifficulty.m_iMinionPerc = 10;
                        xDifficulty.m_iBoss1Perc = 6;
                        xDifficulty.m_iBoss2Perc = 4;
                        xDifficulty.m_iTreasurePerc = 6;
                        xDifficulty.m_iBigTreasurePerc = 2;

                        xDifficulty.m_iMaxBosses = 8;
                        xDifficulty.m_iMaxMinions = 50;
                    }
                }
            }

            
            // Tower defense generation runs after the presets and percentages are set, but with
            // random caves and minerals off those presets go unused.
            if (iGameState == 6 || xTowerDefense.bIsActive) {
                bInArcadeMode = false;
                xDifficulty.xLGSettings.bRandomCaves = false;
                xDifficulty.xLGSettings.bMineralGeneration = false;
                xInGameHelp.bHelpActive = false;

                TowerDefense_Generation();
            }


            // Example: a height of 400 gives 200, which is under 300 and the height is over 300,
            // so it becomes 290. A height of 700 keeps 350, and a height of 50 gives 100.
            xOptions.m_iDynamicMapSize = playFieldHeight / 2;

            // Enforce minimum map size (Anti crash)
            if (xOptions.m_iDynamicMapSize < 300) {
                if (playFieldHeight < 300)
                    xOptions.m_iDynamicMapSize = playFieldHeight * 2;
                else
                    xOptions.m_iDynamicMapSize = 290;
            }

            // Vector2.Zero serves as the marker for a city that has not been placed yet.
            if (xCity.m_v2Position == Vector2.Zero) // City can be generated by the level generator earlier
            {
                xCity.m_v2Position = new Vector2(playFieldWidth / 2, playFieldHeight / 2); // Set city position at middle of the map
            }

            // Initialize dynamic map section
            lDynamicMaps.Add(new Game1.DynamicMap(xOptions.m_iDynamicMapSize, xOptions.m_iDynamicMapSize,
                xCity.m_v2Position - new Vector2(xOptions.m_iDynamicMapSize / 2, xOptions.m_iDynamicMapSize / 2),
                new Vector2(xOptions.m_iDynamicMapSize / 2 + 1, xOptions.m_iDynamicMapSize / 2 + 2)));

            // The view port is in pixels, not blocks; both axes are scaled by ciBlockWidth, so
            // blocks are treated as square.
            v2ViewPort = new Vector2(xCity.m_v2Position.X * ciBlockWidth, xCity.m_v2Position.Y * ciBlockWidth);

            // For a 400x300 field the shorter axis is 300, so m_iCityMaxWidth below becomes 300 /
            // 11 = 27.
            resources.m_iCityWidth = 2;
            int shorteraxis = playFieldHeight;
            if (playFieldWidth < shorteraxis) shorteraxis = playFieldWidth;

            // Reset fog of war map
            for (int x1 = 0; x1 < playFieldWidth; x1++) {
                for (int y1 = 0; y1 < playFieldHeight; y1++) {
                    // Resets every cell of the field to 1 before any map content is written.
                    abyGameMapFogOfWar[x1, y1] = 1;
                }
            }


            resources.m_iCityMaxWidth = shorteraxis / 11;

            // These bounds match the 5x5 plot cleared below, which runs from X-1 to X+3 and from
            // Y-1 to Y+3.
            resources.m_iMaxEast = (int)xCity.m_v2Position.X + 3;
            resources.m_iMaxSouth = (int)xCity.m_v2Position.Y + 3;
            resources.m_iMaxNorth = (int)xCity.m_v2Position.Y - 1;
            resources.m_iMaxWest = (int)xCity.m_v2Position.X - 1;

            // This is a random walk clamped to 0 to 4. It is shared by both border passes, so the
            // second pass continues from wherever the first one ended.
            int iWorldWidthRand = 0;

            // Create borders
            // Left/right
            for (int x1 = 0; x1 < playFieldWidth; x1++) {
                // For each column x1, this fills a band of 4 to 8 cells with 3 at the y = 0 edge
                // and mirrors it at the opposite y edge. The walk step of ±1 keeps neighbouring
                // columns within one cell of each other.
                if (randomizer.Next(2) == 0)
                    iWorldWidthRand++;
                else
                    iWorldWidthRand--;

                if (iWorldWidthRand > 4) iWorldWidthRand = 4;
                else if (iWorldWidthRand < 0) iWorldWidthRand = 0;

                for (int y1 = 0; y1 < 4 + iWorldWidthRand; y1++) {
                    abyGameMap[x1, y1] = 3;
                    abyGameMap[x1, playFieldHeight - 1 - y1] = 3; // Invert Y
                }
            }

            // Top/bottom
            for (int y1 = 0; y1 < playFieldHeight - 1; y1++) {
                // This is the same walk across rows, filling 4 to 8 cells at both x edges. Row
                // playFieldHeight-1 is not visited here, but the first pass already filled it for
                // every column.
                if (randomizer.Next(2) == 0)
                    iWorldWidthRand++;
                else
                    iWorldWidthRand--;

                // A value of 0 is caught by the < 1 test and stays 0, so the range is still 0 to
                // 4.
                if (iWorldWidthRand > 4) iWorldWidthRand = 4;
                else if (iWorldWidthRand < 1) iWorldWidthRand = 0;

                for (int x1 = 0; x1 < 4 + iWorldWidthRand; x1++) {
                    abyGameMap[x1, y1] = 3;
                    abyGameMap[playFieldWidth - 1 - x1, y1] = 3; // Invert X
                }
            }

            // Clear city grounds
            for (int x1 = 0; x1 < 5; x1++) {
                for (int y1 = 0; y1 < 5; y1++) {
                    // This writes indices from X-1 to X+3, so the city must sit at least 1 cell
                    // from the low edges and 4 from the high edges, or the array access throws.
                    abyGameMap[(int)xCity.m_v2Position.X - 1 + x1, (int)xCity.m_v2Position.Y - 1 + y1] = 1;
                }
            }

            // Generate caves
            int iMainCaveCount = ((playFieldHeight * playFieldWidth) / 1100);
            // iMainCaveCount is the total cave budget, (height * width) / 1100; for 50x50 that is
            // 2. iMainCaveCountTemp is the current ring index.
            int iMainCaveCountTemp = 0;
            int iCaveDistance;
            Vector2 v2Origin = xCity.m_v2Position, v2CaveOffset = Vector2.Zero;

            string sType = "";

            // The ring in progress always runs all of its iCaveAmount iterations, so the budget
            // can go negative and more caves than the budget may be attempted.
            while (iMainCaveCount > 0 && xDifficulty.xLGSettings.bRandomCaves) {
                // The ring radius grows by 9 per ring: 12 for ring 0, 39 for ring 3. The ring has
                // 8 * radius angle steps, 96 for ring 0. With iAdditionalCaves 0 and fCaveAmount
                // 1, ring 0 gets 4 caves and ring 3 gets (int)(4 + 3 / 2.8) = 5; the division is
                // floating point because of 2.8.
                int iRadius = 12 + iMainCaveCountTemp * 9;
                int iAngles = 8 * iRadius;
                int iCaveAmount = (int)((4 + iMainCaveCountTemp / 2.8 +
                    xDifficulty.xLGSettings.iAdditionalCaves) * xDifficulty.xLGSettings.fCaveAmount);

                iCaveDistance = 0;

                // Each ring starts at a random angle step, so the caves of successive rings do not
                // line up.
                int iTempAngle = randomizer.Next(iAngles);
                int iTempCaveAmount = 0;

                // iAngleLeft counts the steps still unused in this ring. Both the spacing between
                // caves and each rejected spot consume it, and once it drops below 9 no further
                // spot is searched in this ring.
                int iAngleLeft = iAngles;

                float fTempDistance = (float)iRadius;

                // These counters are reset for each ring and count rolled bosses, water and lava,
                // before presets or caps change the type.
                int
                    iCaveOriginAdder = 0,
                    iCaveLavaAdder = 0,
                    iCaveWaterAdder = 0;

                for (int i = 0; i < iCaveAmount; i++) {
                    // The roll is checked against cumulative ranges in this order: Minions,
                    // Treasure 500g, Treasure 1000g, Boss1, Boss2, Water, Lava, then Empty. On
                    // Normal, a roll of 25 passes the Minions (<8), Treasure 500g (<20) and
                    // Treasure 1000g (<25) ranges and lands in Boss1 (<29).
                    int temp = randomizer.Next(100);

                    if (temp < xDifficulty.m_iMinionPerc) sType = "Minions";
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc) sType = "Treasure 500g";
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc + xDifficulty.m_iBigTreasurePerc) sType = "Treasure 1000g";
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc +
                        xDifficulty.m_iBigTreasurePerc + xDifficulty.m_iBoss1Perc) {
                        sType = "Boss1";
                        iCaveOriginAdder++;
                    }
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc +
                        xDifficulty.m_iBigTreasurePerc + xDifficulty.m_iBoss1Perc + xDifficulty.m_iBoss2Perc) {
                        sType = "Boss2";
                        iCaveOriginAdder++;
                    }
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc +
                        xDifficulty.m_iBigTreasurePerc + xDifficulty.m_iBoss1Perc + xDifficulty.m_iBoss2Perc +
                        xDifficulty.m_iWaterPerc) {
                        sType = "Water";
                        iCaveWaterAdder++;
                    }
                    else if (temp < xDifficulty.m_iMinionPerc + xDifficulty.m_iTreasurePerc +
                        xDifficulty.m_iBigTreasurePerc + xDifficulty.m_iBoss1Perc + xDifficulty.m_iBoss2Perc +
                        xDifficulty.m_iWaterPerc + xDifficulty.m_iLavaPerc) {
                        sType = "Lava";
                        iCaveLavaAdder++;
                    }
                    else {
                        sType = "Empty";
                    }

                    // The first cave of a ring sits at the start angle. Later ones advance by
                    // Next(left / (3 + n)) + left / (4 + 2n). For ring 0 (96 steps, n = 4), the
                    // second cave advances by 8 to 20 steps. The step is always less than
                    // iAngleLeft, so iAngleLeft never goes negative.
                    if (i > 0)
                        iCaveDistance = randomizer.Next(iAngleLeft / (3 + iCaveAmount)) + iAngleLeft / (4 + iCaveAmount * 2);

                    iAngleLeft -= iCaveDistance;
                    iTempAngle += iCaveDistance;

                    // The wrap applies only above iAngles. An unwrapped angle, including the +9
                    // steps below, still gives a valid point, because sine and cosine are
                    // periodic.
                    if (iTempAngle > iAngles) iTempAngle -= iAngles;

                    // Apply presets of this ring
                    if (xDifficulty.xLGSettings.lxCavePresets.Count > iMainCaveCountTemp) {
                        CavePresets xPreset = xDifficulty.xLGSettings.lxCavePresets[iMainCaveCountTemp];

                        // Presets are looked up by ring index and forced types by the cave's
                        // position in the ring; a forced type skips the forbidden check.
                        if (xPreset.lsForcedCaves.Count > iTempCaveAmount)
                            sType = xPreset.lsForcedCaves[iTempCaveAmount];
                        else {
                            for (int j = 0; j < xPreset.lsForbiddenCaves.Count; j++) {
                                if (sType == xPreset.lsForbiddenCaves[j]) sType = "Empty";
                            }
                        }
                    }

                    // Limit special caves per ring
                    if (iMainCaveCountTemp < 13) {
                        if (sType == "Water" && iCaveWaterAdder > 10) sType = "Treasure 1000g";
                        else if (sType == "Lava" && iCaveLavaAdder > 10) sType = "Treasure 1000g";
                        else if ((sType == "Boss1" || sType == "Boss2") && iCaveOriginAdder > 4) sType = "Treasure 1000g";
                    }
                    else if (iMainCaveCountTemp < 23) {
                        if (sType == "Water" && iCaveWaterAdder > 20) sType = "Treasure 1000g";
                        else if (sType == "Lava" && iCaveLavaAdder > 20) sType = "Treasure 1000g";
                        else if ((sType == "Boss1" || sType == "Boss2") && iCaveOriginAdder > 10) sType = "Treasure 1000g";
                    }
                    else if (iMainCaveCountTemp < 40) {
                        if (sType == "Water" && iCaveWaterAdder > 35) sType = "Treasure 1000g";
                        else if (sType == "Lava" && iCaveLavaAdder > 35) sType = "Treasure 1000g";
                        else if ((sType == "Boss1" || sType == "Boss2") && iCaveOriginAdder > 15) sType = "Treasure 1000g";
                    }

                    // Pick the boss depending on the ring
                    if (sType == "Boss1") {
                        if (iMainCaveCountTemp >= xDifficulty.xLGSettings.fLichAsBoss1) sType = "Lich";
                        else if (iMainCaveCountTemp >= xDifficulty.xLGSettings.fSpiderQueenAsBoss1) sType = "Spiderqueen";
                        else sType = "Goblin";
                    }
                    else if (sType == "Boss2") {
                        if (iMainCaveCountTemp >= xDifficulty.xLGSettings.fLichAsBoss2) sType = "Lich";
                        else if (iMainCaveCountTemp >= xDifficulty.xLGSettings.fSpiderQueenAsBoss2) sType = "Spiderqueen";
                        else sType = "Goblin";
                    }

                    // Find clean spot
                    bool bFoundSpot = false;
                    // This allows at most 19 tries. A point within 10 cells of any edge abandons
                    // the cave. A cell that is not 0 leaves the angle unchanged, so the remaining
                    // tries test the same point. A 0 cell that fails the area check moves the
                    // angle on by 9 steps and spends 9 of the budget.
                    int iTriesLeft = 0;
                    while (++iTriesLeft < 20 && iAngleLeft >= 9) {
                        // This converts the step index to radians. Ring 0, step 24 of 96 gives
                        // pi/2, which yields offset (0, 12) after truncation.
                        float fTempsCos = (float)Math.Cos(MathHelper.TwoPi / iAngles * iTempAngle),	// Pass the angle in radians
                            fTempsSin = (float)Math.Sin(MathHelper.TwoPi / iAngles * iTempAngle);

                        // Offsets are truncated toward zero so the cave centre lands on whole map
                        // cells.
                        v2CaveOffset = new Vector2((int)(fTempsCos * fTempDistance), (int)(fTempsSin * fTempDistance));

                        Vector2 v2NewPosition = v2Origin + v2CaveOffset;

                        if (v2NewPosition.X <= 10 || v2NewPosition.Y <= 10 ||
                            v2NewPosition.X >= playFieldWidth - 10 || v2NewPosition.Y >= playFieldHeight - 10) {
                            break;
                        }

                        if (abyGameMap[(int)v2NewPosition.X, (int)v2NewPosition.Y] == 0) // Area clean?
                        {
                            if (!LevelGeneration_AreaClear(v2Origin + v2CaveOffset)) // Distance check
                            {
                                iAngleLeft -= 9;
                                iTempAngle += 9;
                            }
                            else {
                                bFoundSpot = true;
                                break;
                            }
                        }
                    }

                    // The cave size grows with the ring: ring 0 gives 5 to 14, and ring 2 gives 11
                    // plus 0 to 17. Dark mode's outlining flag is passed through here.
                    if (bFoundSpot)
                        GenerateCave(v2Origin + v2CaveOffset, sType, 5 + iMainCaveCountTemp * 3 + randomizer.Next(10 + iMainCaveCountTemp * 4), randomizer.Next(), true, xDifficulty.xLGSettings.bRockOutlining);

                    // The budget is spent whether or not a spot was found, so failed placements
                    // still end generation sooner.
                    iMainCaveCount--;
                    iTempCaveAmount++;
                }

                iMainCaveCountTemp++;

                continue;
            }

            if (xDifficulty.xLGSettings.bMineralGeneration) {
                // iMineralDistance is both the margin and the jitter range; a width of 400 gives
                // 20. A width under 20 makes it 0, and the size formula below then divides by
                // zero.
                int iMineralDistance = playFieldWidth / 20;

                // This is the grid step between vein origins. It must be positive, or the loop
                // never advances.
                int iMineralIterations = xDifficulty.m_iMineralDistance;

                Vector2 v2MineralOrigin = new Vector2(iMineralDistance, iMineralDistance);

                // Make mineral veins
                while (v2MineralOrigin.Y < playFieldHeight - iMineralDistance) {
                    // Each vein starts at the current grid point plus a random offset of 0 to
                    // iMineralDistance-1 on each axis.
                    Vector2 v2TempOrigin = v2MineralOrigin +
                        new Vector2(randomizer.Next(iMineralDistance),
                      randomizer.Next(iMineralDistance));

                    int vein_distance = (int)Vector2.Distance(v2TempOrigin, xCity.m_v2Position);

                    // Veins grow with difficulty and distance. For a width of 400, a vein 120
                    // cells from the city on Normal gets 3 + 4 + 0..2 + 120 / 60, which is 9 to
                    // 11.
                    int iAdditionalSize = 3 + iForce + randomizer.Next(3) +
                        vein_distance / (iMineralDistance * 3);

                    // The mineral value rises with distance from the city, from 1 near it to the
                    // cap of 4 at 3/8 of the width. At 120 cells on a width of 400, 4 * 0.6 + 1 =
                    // 3.4, which truncates to 3.
                    byte byMineralValue = (byte)((4.0f) * (vein_distance / (playFieldWidth / 2.0f)) + 1);

                    if (byMineralValue > 4) byMineralValue = 4;

                    LevelGeneration_MineralVein(v2TempOrigin, iAdditionalSize, byMineralValue);

                    v2MineralOrigin.X += iMineralIterations;
                    // When the row is done, X returns to the margin and Y advances one step; the
                    // while condition ends the scan near the far edge.
                    if (v2MineralOrigin.X >= playFieldWidth - iMineralDistance) {
                        v2MineralOrigin.X = iMineralDistance;
                        v2MineralOrigin.Y += iMineralIterations;
                    }
                }
            }

            // Generate warriors here
            for (int i = 0; i < ciWarriorSpawn; i++) {
                // Each starting warrior adds to both the buy queue and the warrior count. The
                // Basic_I tutorial and sandbox set ciWarriorSpawn to 0, so they start with none.
                xCity.m_iBuyQueue++;
                xCity.m_iWarriors++;
            }

            // Taken after all cave generation, so it holds whatever byWaterSources contains once
            // generation finishes.
            ciWaterCavesFromStart = byWaterSources;


        }

        /// <summary>
        /// A convenience overload that always uses a fresh random seed and passes true for both
        /// flags, so its caves get outlining even in dark mode.
        /// </summary>
        private void GenerateCave(Vector2 p_v2Origin, string p_sType, int p_iSize) {
            GenerateCave(p_v2Origin, p_sType, p_iSize, randomizer.Next(), true, true);
        }
    }
}
