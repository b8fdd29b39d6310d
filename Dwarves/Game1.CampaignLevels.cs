/*
 * Builds the starting state of a tutorial drill or campaign mission. It branches first on
 * xCampaignControls.bInTutorial and then on xCampaignControls.iMission. Each branch calls
 * SetDifficulty first, then overwrites single settings on xDifficulty, xCity, the ci* costs and
 * spawn values, resources and fZoom, so every later assignment wins over the preset. Map tiles are
 * painted after ChangePlayfieldSize, either straight into the abyGameMap* arrays or through
 * GenerateCave and the LevelGeneration_* helpers, and units and objects are added last with the
 * AddElement_* calls. Several branches reseed randomizer with 1, so later random draws repeat the
 * same layout on every load.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Reads only bInTutorial and iMission to pick a branch and returns nothing; every effect
        /// is a write to Game1 fields, the map arrays or the element lists. The same iMission value
        /// means different levels depending on the flag: iMission 2 builds the 50x100
        /// water-and-lava drill when bInTutorial is set and the 300x300 lava map when it is not.
        /// </summary>
        private void Generate_CampaignLevel()
        {
            // Tutorial drills use iMission 1 to 7. The else branch holds the regular missions,
            // including the non-sequential numbers 13371, 10000, 1111 and 15.
            if (xCampaignControls.bInTutorial)
            {
                #region Drill 5-2 on 50x50 level
                if (xCampaignControls.iMission == 1)
                {
                    // SetDifficulty comes first in every branch so that the explicit assignments
                    // after it, such as the time setting and spawn values, override the preset
                    // instead of being overwritten by it.
                    SetDifficulty("Normal");
                    // Drills use m15 except drill 5-8, which uses m60. Several later missions use
                    // custom or Endless together with an explicit xCity.m_iTimeLeft.
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    ChangePlayfieldSize(50, 50);
                    ciWarriorSpawn = 0;       // no warriors
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    // Both arrow costs drop to 1 against a starting gold of 100.
                    ciCostGreenArrowStart = 1;
                    ciCostGreenArrow = 1;
                    fZoom = 0.9f;
                    resources.SetGold(100);
                    // Stamps four 4x4 blocks of mineral value 1, one in each corner of the square
                    // from 10 to 40. Each index runs 10..13 or 40 down to 37. With lin = 3 and col
                    // = 3 the four writes hit [13,13], [13,37], [37,13] and [37,37].
                    for (int lin = 0; lin < 4; lin++)
                    {
                        for (int col = 0; col < 4; col++)
                        {
                            abyGameMapMinerals[10 + lin, 10 + col] = (byte)1;
                            abyGameMapMinerals[10 + lin, 40 - col] = (byte)1;
                            abyGameMapMinerals[40 - lin, 10 + col] = (byte)1;
                            abyGameMapMinerals[40 - lin, 40 - col] = (byte)1;
                        }
                    }
                    // Clears single cells so the corner blocks are no longer full squares.
                    // [10,13], [11,13] and [11,12] come from the block at 10..13/10..13. [38,10],
                    // [39,10] and [39,11] come from 37..40/10..13. [40,38..40] and [37,37] come
                    // from 37..40/37..40. [11..13,37] and [12,38] come from 10..13/37..40.
                    abyGameMapMinerals[10, 13] = 0;
                    abyGameMapMinerals[11, 13] = 0;
                    abyGameMapMinerals[11, 12] = 0;
                    abyGameMapMinerals[39, 10] = 0;
                    abyGameMapMinerals[38, 10] = 0;
                    abyGameMapMinerals[39, 10] = 0;
                    abyGameMapMinerals[39, 11] = 0;
                    abyGameMapMinerals[40, 40] = 0;
                    abyGameMapMinerals[40, 39] = 0;
                    abyGameMapMinerals[40, 38] = 0;
                    abyGameMapMinerals[37, 37] = 0;
                    abyGameMapMinerals[11, 37] = 0;
                    abyGameMapMinerals[12, 37] = 0;
                    abyGameMapMinerals[13, 37] = 0;
                    abyGameMapMinerals[12, 38] = 0;
                    iScrollOffset = 400;
                }
                #endregion
                #region Drill 5-3 on 50x100 level
                else if (xCampaignControls.iMission == 2)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = false;
                    // The city is placed before the map is painted because the column at x = 26
                    // and the dwarf's start are both computed from xCity.m_v2Position.X + 1.
                    xCity.m_v2Position = new Vector2(25.0f, 70.0f);
                    ChangePlayfieldSize(50, 100);
                    // Arrow and solidify costs of 10000 are set while gold starts at 0.
                    ciCostGreenArrow = 10000;
                    ciCostGreenArrowStart = 10000;
                    ciCostSolidify = 10000;
                    ciWarriorSpawn = 0;       // no warriors
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    // Copies the delay into the city's counter as well, so the counter's current
                    // value matches the new delay instead of keeping whatever it held.
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    fZoom = 0.9f;
                    resources.SetGold(0);
                    // Lays a pool of value 2 in abyGameMap with matching 1s in abyGameMapWater,
                    // covering x = 12..34 over rows y = 14..16. The next loop adds a narrower row
                    // y = 17 for x = 16..32, so the bottom edge steps in by four cells on the left
                    // and two on the right.
                    for (int x = 0; x < 23; x++)
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            abyGameMap[12 + x, 14 + y] = 2;
                            abyGameMapWater[12 + x, 14 + y] = 1;
                        }
                    }
                    for (int x = 0; x < 17; x++)
                    {
                        abyGameMap[16 + x, 17] = 2;
                        abyGameMapWater[16 + x, 17] = 1;
                    }

                    // Sets value 1 on a vertical run at x = 26 (city X 25 + 1) from y = 21 to y =
                    // 83. It starts four rows under the pool's last row and stops above the lava
                    // rows 86..88.
                    for (int y = 21; y < 84; y++)
                        abyGameMap[(int)xCity.m_v2Position.X + 1, y] = 1;


                    // The lava mirrors the pool upside down: two full rows y = 87..88 for x =
                    // 18..30, then a shorter row y = 86 for x = 23..28 that lies under the column
                    // at x = 26.
                    for (int x = 0; x < 13; x++)
                    {
                        for (int y = 0; y < 2; y++)
                        {
                            abyGameMap[18 + x, 87 + y] = 2;
                            abyGameMapLava[18 + x, 87 + y] = 1;
                        }
                    }
                    for (int x = 0; x < 6; x++)
                    {
                        abyGameMap[23 + x, 86] = 2;
                        abyGameMapLava[23 + x, 86] = 1;
                    }

                    // The dwarf starts at (26, 22), the second cell of the column. lDwarf[0]
                    // refers to this new dwarf only if the list was empty before the call; drill
                    // 5-7 reads lDwarf.Count - 1 instead.
                    AddElement_Dwarf(new Vector2(xCity.m_v2Position.X + 1, 22.0f), 0);
                    lDwarf[0].m_iDirectionOCD = 10;
                    lDwarf[0].m_iPreferredDirection = 0;
                }
                #endregion
                #region Drill 5-4 on 50x50 level
                else if (xCampaignControls.iMission == 3)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = true;
                    // City at (25, 35). The column below uses x = 26 and runs down to y = 35, the
                    // city's own row.
                    xCity.m_v2Position = new Vector2(25.0f, 35.0f);
                    ChangePlayfieldSize(50, 50);
                    ciWarriorSpawn = 0;       // no warriors
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(0);
                    fZoom = 0.6f;
                    // A smaller pool of value 2 with water: x = 22..29 over y = 14..16, plus row y
                    // = 17 for x = 24..28.
                    for (int x = 0; x < 8; x++)
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            abyGameMap[22 + x, 14 + y] = 2;
                            abyGameMapWater[22 + x, 14 + y] = 1;
                        }
                    }
                    for (int x = 0; x < 5; x++)
                    {
                        abyGameMap[24 + x, 17] = 2;
                        abyGameMapWater[24 + x, 17] = 1;
                    }

                    // Column of value 1 at x = 26 from y = 17 to y = 35. Only y = 17..19 also get
                    // water, so the column starts flooded beside the pool and is dry from y = 20
                    // on.
                    for (int y = 17; y < 36; y++)
                    {
                        abyGameMap[(int)xCity.m_v2Position.X + 1, y] = 1;
                        if (y < 20)
                            abyGameMapWater[(int)xCity.m_v2Position.X + 1, y] = 1;

                    }
                    // Seven cells of value 3 form a stepped line from (21,15) to (25,20). It runs
                    // along the pool's left and lower edge and ends beside the column at x = 26.
                    abyGameMap[21, 15] = 3;
                    abyGameMap[21, 16] = 3;
                    abyGameMap[22, 17] = 3;
                    abyGameMap[23, 17] = 3;
                    abyGameMap[24, 18] = 3;
                    abyGameMap[25, 19] = 3;
                    abyGameMap[25, 20] = 3;

                    // The wall sits at (26, 20), the first dry cell of the column, and the hole
                    // directly under it at (26, 21). Both lie between the flooded cells y = 17..19
                    // and the dwarfs added next.
                    AddElement_Wall(new Vector2(xCity.m_v2Position.X + 1, 20.0f));
                    AddElement_Hole(new Vector2(xCity.m_v2Position.X + 1, 21.0f));
                    // Adds four dwarfs at city + (1, 2) = (26, 37). The loop counter 0..3 goes in
                    // the slot where other branches pass a Direction value, so each dwarf gets a
                    // different one.
                    for (int ids = 0; ids < 4; ids++)
                        AddElement_Dwarf(this.xCity.m_v2Position + new Vector2(1f, 2.0f), ids);

                }
                #endregion
                #region Drill 5-5 on 75x75 level
                else if (xCampaignControls.iMission == 4)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = true;
                    xCity.m_v2Position = new Vector2(37.0f, 37.0f);
                    ChangePlayfieldSize(75, 75);
                    ciWarriorSpawn = 0;       // no warriors
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(100);
                    // Zoom in this method ranges from 0.45 here up to 0.9 in drills 5-2 and 5-3.
                    fZoom = 0.45f;

                    // Exactly one cave becomes lava: Next(2) yields 0 or 1, and each outcome
                    // replaces only one of the two treasure defaults. Unlike drills 5-6 to 5-8,
                    // this branch does not reseed randomizer before drawing.
                    string caveTypeLeft = "Treasure 500g";
                    string caveTypeRight = "Treasure 500g";
                    if (this.randomizer.Next(2) == 0)
                        caveTypeLeft = "Lava";
                    else
                        caveTypeRight = "Lava";

                    // caveTypeLeft goes to the cave at (37, 17), 20 rows from the city at (37, 37)
                    // in y. caveTypeRight goes to (37, 56), 19 rows the other way. Both calls pass
                    // true, true as the last flags.
                    GenerateCave(new Vector2(37.0f, 17.0f), caveTypeLeft, 15, 1, true, true);
                    GenerateCave(new Vector2(37.0f, 56.0f), caveTypeRight, 15, 15, true, true);

                    #region vein generation
                    // Two large veins of value 1 (size 75) sit on the city's row at x = 20 and x =
                    // 55. Four small veins of value 2 (size 10) sit at the four combinations of x
                    // 20/55 and y 17/57. The last argument repeats in pairs: 647 for both y = 17
                    // veins and 4737 for both y = 57 veins.
                    LevelGeneration_MineralVein(new Vector2(20f, 37f), 75, (byte)1, 203);
                    LevelGeneration_MineralVein(new Vector2(55f, 37f), 75, (byte)1, 79679);
                    LevelGeneration_MineralVein(new Vector2(20f, 17f), 10, (byte)2, 647);
                    LevelGeneration_MineralVein(new Vector2(20f, 57f), 10, (byte)2, 4737);
                    LevelGeneration_MineralVein(new Vector2(55f, 17f), 10, (byte)2, 647);
                    LevelGeneration_MineralVein(new Vector2(55f, 57f), 10, (byte)2, 4737);
                    #endregion

                    for (int ids = 0; ids < 4; ids++)
                        AddElement_Dwarf(this.xCity.m_v2Position + new Vector2(1f, 2.0f), ids);
                }
                #endregion
                #region Drill 5-6 on 50x75 level
                else if (xCampaignControls.iMission == 5)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(24.0f, 37.0f);
                    ChangePlayfieldSize(50, 75);
                    // Warrior spawn is 2 here, where drills 5-2 to 5-5 use 0.
                    ciWarriorSpawn = 2;
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(100);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = true;
                    // Reseeding with 1 makes every later randomizer draw in this level follow the
                    // same sequence on each load, since System.Random with a fixed seed repeats
                    // its output.
                    this.randomizer = new Random(1);

                    // Sets value 1 on a column at x = 25, one cell right of the city at (24, 37),
                    // from y = 15 to y = 49. Walls then go on nine of its cells, y = 21..29,
                    // between the upper cave at y = 17 and the city.
                    for (int i = 15; i < 50; i++)
                    {
                        abyGameMap[25, i] = 1;
                    }
                    for (int i = 21; i < 30; i++)
                    {
                        AddElement_Wall(new Vector2(25, i));
                    }


                    // Both caves are "Empty" and centred on the column: the upper one at (25, 17)
                    // with size 15, the lower at (25, 56) with size 200. Both pass false, false
                    // where drill 5-5 passes true, true.
                    GenerateCave(new Vector2(25.0f, 17.0f), "Empty", 15, 4, false, false);
                    GenerateCave(new Vector2(25.0f, 56.0f), "Empty", 200, 3, false, false);

                    // Places 14 dwarfs on two parallel diagonals starting at (23, 56) and (25,
                    // 56), each step one cell further in both x and y. At i = 6 the last pair
                    // lands at (29, 62) and (31, 62). All get direction value 3.
                    for (int i = 0; i < 7; i++)
                    {
                        AddElement_Dwarf(new Vector2(23 + i, 56 + i), 3);
                        AddElement_Dwarf(new Vector2(25 + i, 56 + i), 3);
                    }

                    // Two goblins with last argument 2 stand on row 60 at the same x values, 23
                    // and 25, as the diagonals' starting cells.
                    AddElement_Enemy(new Vector2(23, 60), 3, "Goblin", 2);
                    AddElement_Enemy(new Vector2(25, 60), 3, "Goblin", 2);


                }
                #endregion
                #region Drill 5-7 on 100x100 level
                else if (xCampaignControls.iMission == 6)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(50.0f, 50.0f);
                    ChangePlayfieldSize(100, 100);
                    // Training costs nothing here, and gold starts at 20000, the most of any
                    // drill.
                    ciCostTraining = 0;
                    ciWarriorSpawn = 2;
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(20000);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = true;
                    this.randomizer = new Random(1);

                    // Fills an 11x11 block of value 1 from (46,46) to (56,56) inclusive around the
                    // city at (50,50). The three single cells after it, (45,50), (57,48) and
                    // (49,45), each sit one cell outside an edge of the block.
                    for (int x = 46; x <= 56; x++)
                    {
                        for (int y = 46; y <= 56; y++)
                        {
                            abyGameMap[x, y] = 1;
                        }
                    }
                    abyGameMap[45, 50] = 1;
                    abyGameMap[57, 48] = 1;
                    abyGameMap[49, 45] = 1;

                    // Draws a run of 16 cells from the city centre in direction 3 with the "Empty"
                    // option. The other calls to this helper in the method pass only three
                    // arguments.
                    LevelGeneration_DrawStraightLine(this.xCity.m_v2Position, DirectionToVector2(3), 16, "Empty");

                    // Paints a trapezoid of value 3 against the x = 0 edge over rows y = 35..60.
                    // The row width n grows 1..10 for lin 0..9, stays 10 for lin 10..15 and
                    // shrinks as 26 - lin = 10..1 for lin 16..25. For example, lin = 4 gives x
                    // 0..4 on row 39, and lin = 20 gives x 0..5 on row 55. The total is 55 + 60 +
                    // 55 = 170 cells.
                    for (int lin = 0; lin < 26; lin++)
                    {
                        int n;
                        if (lin < 10)
                            n = lin + 1;
                        else if (lin < 16)
                            n = 10;
                        else
                            n = 26 - lin;

                        for (int i = 0; i < n; i++)
                            this.abyGameMap[i, lin + 35] = 3;

                    }

                    // A goblin cave at (68, 53), with one dwarf five cells lower in x at (63, 53).
                    GenerateCave(new Vector2(68f, 53f), "Goblin", 15, 4, true, false);
                    AddElement_Dwarf(new Vector2(63f, 53f), 1);
                    // Takes the last list entry as the dwarf just added, so dwarfs already in the
                    // list do not change which one receives the direction settings.
                    int lastDwarf = lDwarf.Count - 1;
                    lDwarf[lastDwarf].m_iDirectionOCD = 5;
                    lDwarf[lastDwarf].m_iPreferredDirection = 1;

                    // Sets row y = 53 from x = 56, the central block's last column, to x = 64. The
                    // run passes the dwarf at x = 63 and joins the block to the dwarf's cell.
                    for (int i = 56; i <= 64; i++)
                        abyGameMap[i, 53] = 1;

                }
                #endregion
                #region Drill 5-8 on 160x160 level
                else if (xCampaignControls.iMission == 7)
                {
                    // Drill 5-8 uses the Easy preset, the m60 time setting and the largest drill
                    // field, 160x160.
                    SetDifficulty("Easy");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m60;
                    xDifficulty.m_bDwarfRespawn = true;
                    xCity.m_v2Position = new Vector2(80.0f, 80.0f);
                    ChangePlayfieldSize(160, 160);
                    resources.SetGold(1000);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    // Thirteen caves of mixed types around the city at (80, 80) use the
                    // three-argument GenerateCave overload, with sizes from 15 to 78. For example,
                    // a size-21 treasure cave sits ten cells from the city at (90, 80), and a
                    // size-78 goblin cave sits at (112, 128).
                    this.GenerateCave(new Vector2(90.0f, 80.0f), "Treasure 500g", 21);
                    this.GenerateCave(new Vector2(75.0f, 70.0f), "Empty", 16);
                    this.GenerateCave(new Vector2(70.0f, 90.0f), "Minions", 18);
                    this.GenerateCave(new Vector2(57.0f, 73.0f), "Treasure 500g", 25);
                    this.GenerateCave(new Vector2(95.0f, 67.0f), "Water", 15);
                    this.GenerateCave(new Vector2(93.0f, 101.0f), "Empty", 30);
                    this.GenerateCave(new Vector2(33f, 46.0f), "Lava", 37);
                    this.GenerateCave(new Vector2(120.0f, 83.0f), "Empty", 72);
                    this.GenerateCave(new Vector2(73.0f, 50.0f), "Minions", 57);
                    this.GenerateCave(new Vector2(73.0f, 119.0f), "Treasure 1000g", 64);
                    this.GenerateCave(new Vector2(112.0f, 128.0f), "Goblin", 78);
                    this.GenerateCave(new Vector2(108.0f, 33.0f), "Minions", 64);
                    this.GenerateCave(new Vector2(40f, 111.0f), "Water", 59);
                    // Mineral generation is switched on after SetDifficulty, so it holds whatever
                    // the Easy preset sets. No veins are placed by hand in this drill.
                    this.xDifficulty.xLGSettings.bMineralGeneration = true;
                }
                #endregion
            }
            else
            {
                // Both flags are cleared before the mission switch, so every non-tutorial mission
                // starts with them false, even an iMission that matches no branch.
                xCampaignControls.bLostThreeAxe = false;
                xCampaignControls.bLostTwoAxe = false;
                #region Mission 1
                if (xCampaignControls.iMission == 1)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(50.0f, 50.0f);
                    ChangePlayfieldSize(100, 100);
                    // Both arrow costs are 0 and gold starts at 0. Warrior spawn 5 is the highest
                    // value any branch sets.
                    ciCostGreenArrow = 0;
                    ciCostGreenArrowStart = 0;
                    ciWarriorSpawn = 5;
                    ciDwarfSpawnDelay = 2000000000; //no new dwarfs
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(00);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    // Central area
                    for (int x = 46; x <= 56; x++)
                    {
                        for (int y = 46; y <= 56; y++)
                        {
                            abyGameMap[x, y] = 1;
                        }
                    }
                    // Same 11x11 central block and three extra cells as drill 5-7.
                    abyGameMap[45, 50] = 1;
                    abyGameMap[57, 48] = 1;
                    abyGameMap[49, 45] = 1;

                    // Trapezes
                    for (int y = 0; y < 26; y++)
                    {
                        // Same trapezoid of value 3 as drill 5-7: 170 cells on rows y = 35..60 at
                        // the x = 0 edge.
                        int n;
                        if (y < 10)
                            n = y + 1;
                        else if (y < 16)
                            n = 10;
                        else
                            n = 26 - y;

                        for (int i = 0; i < n; i++)
                            this.abyGameMap[i, y + 35] = 3;

                    }

                    // Squares around
                    for (int x = 0; x < 5; x++)
                    {
                        // Eight 5x5 blocks of value 1. Four sit at (35,49), (62,49), (49,37) and
                        // (49,61) around the central block. The other four sit at x = 38 or 60,
                        // with y = 40 or y = ciBlockWidth. Each loop pass writes one cell into
                        // every block; x = 4, y = 4 sets (39,53), (66,53), (53,41), (53,65) and so
                        // on.
                        for (int y = 0; y < 5; y++)
                        {
                            abyGameMap[35 + x, 49 + y] = 1;
                            abyGameMap[62 + x, 49 + y] = 1;
                            abyGameMap[49 + x, 37 + y] = 1;
                            abyGameMap[49 + x, 61 + y] = 1;

                            abyGameMap[38 + x, 40 + y] = 1;
                            abyGameMap[60 + x, 40 + y] = 1;
                            abyGameMap[38 + x, ciBlockWidth + y] = 1;
                            abyGameMap[60 + x, ciBlockWidth + y] = 1;
                        }
                    }
                    // Big minion groups
                    for (int i = 0; i < 6; i++)
                    {
                        // randomizer.Next(5) returns 0..4, so each goblin lands inside the 5x5
                        // block with the same base corner. Draws of 4 and 0 would put the first
                        // goblin at (66, 49). The four blocks get last arguments 1, 2, 2 and 3,
                        // six goblins each, 24 in all. Each call takes its x draw before its y
                        // draw from the fixed-seed sequence, so reordering these calls moves every
                        // later goblin.
                        AddElement_Enemy(new Vector2(62 + randomizer.Next(5), 49 + randomizer.Next(5)), 0, "Goblin", 1);
                        AddElement_Enemy(new Vector2(35 + randomizer.Next(5), 49 + randomizer.Next(5)), 0, "Goblin", 2);
                        AddElement_Enemy(new Vector2(49 + randomizer.Next(5), 61 + randomizer.Next(5)), 0, "Goblin", 2);
                        AddElement_Enemy(new Vector2(49 + randomizer.Next(5), 37 + randomizer.Next(5)), 0, "Goblin", 3);
                    }
                    // Med minion groups
                    for (int i = 0; i < 4; i++)
                    {
                        // Four goblins go to each outer block, 16 in all, with last arguments 1 to
                        // 4. Their positions continue the seeded sequence after the 48 draws used
                        // above.
                        AddElement_Enemy(new Vector2(38 + randomizer.Next(5), 40 + randomizer.Next(5)), 0, "Goblin", 1);
                        AddElement_Enemy(new Vector2(60 + randomizer.Next(5), 40 + randomizer.Next(5)), 0, "Goblin", 2);
                        AddElement_Enemy(new Vector2(38 + randomizer.Next(5), ciBlockWidth + randomizer.Next(5)), 0, "Goblin", 3);
                        AddElement_Enemy(new Vector2(60 + randomizer.Next(5), ciBlockWidth + randomizer.Next(5)), 0, "Goblin", 4);
                    }
                }
                #endregion
                #region Scoring
                else if (xCampaignControls.iMission == 13371)
                {
                    // Custom time with m_iTimeLeft 18900, the same number mission 2 writes as 3 *
                    // 105 * 60.
                    SetDifficulty("Normal");
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(100.0f, 100.0f);
                    ChangePlayfieldSize(200, 200);
                    xDifficulty.m_enTime = Difficulty.TimeSetting.custom;
                    xCity.m_iTimeLeft = 18900;
                    ciWarriorSpawn = 0;       // no warriors
                    // Doubles whatever ciDwarfSpawnDelay holds at this point instead of assigning
                    // a value, so the result depends on the value SetDifficulty or earlier code
                    // left.
                    ciDwarfSpawnDelay *= 2;
                    resources.SetGold(2000);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    // Sixteen veins of size 70 on a 200x200 field centred at (100,100), four for
                    // each byte value 1 to 4. Values 1 and 2 lie within 50 cells of the centre.
                    // Values 3 and 4 sit about 70 away, on the diagonals and on the axes
                    // respectively.
                    LevelGeneration_MineralVein(new Vector2(70f, 90f), 70, (byte)1, 5);
                    LevelGeneration_MineralVein(new Vector2(130f, 90f), 70, (byte)1, 7);
                    LevelGeneration_MineralVein(new Vector2(90f, 115f), 70, (byte)1, 9);
                    LevelGeneration_MineralVein(new Vector2(120f, 120f), 70, (byte)1, 11);

                    LevelGeneration_MineralVein(new Vector2(50f, 100f), 70, (byte)2, 12);
                    LevelGeneration_MineralVein(new Vector2(150f, 100f), 70, (byte)2, 13);
                    LevelGeneration_MineralVein(new Vector2(80f, 60f), 70, (byte)2, 14);
                    LevelGeneration_MineralVein(new Vector2(100f, 140f), 70, (byte)2, 15);

                    LevelGeneration_MineralVein(new Vector2(50f, 50f), 70, (byte)3, 16);
                    LevelGeneration_MineralVein(new Vector2(150f, 150f), 70, (byte)3, 17);
                    LevelGeneration_MineralVein(new Vector2(50f, 150f), 70, (byte)3, 18);
                    LevelGeneration_MineralVein(new Vector2(150f, 50f), 70, (byte)3, 19);

                    LevelGeneration_MineralVein(new Vector2(100f, 30f), 70, (byte)4, 20);
                    LevelGeneration_MineralVein(new Vector2(30f, 100f), 70, (byte)4, 21);
                    LevelGeneration_MineralVein(new Vector2(170f, 100f), 70, (byte)4, 22);
                    LevelGeneration_MineralVein(new Vector2(100f, 170f), 70, (byte)4, 23);
                }
                #endregion

                #region Mission 2
                else if (xCampaignControls.iMission == 2)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(150.0f, 150.0f);
                    ChangePlayfieldSize(300, 300);
                    // m_iTimeLeft gets 3 * 105 * 60 = 18900 while the time setting assigned next
                    // is Endless.
                    xCity.m_iTimeLeft = 3 * 105 * 60;
                    xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
                    ciCostGreenArrow = 1;
                    ciCostGreenArrowStart = 1;
                    ciWarriorSpawn = 0;       // no warriors
                    // Doubles the current delay, as the scoring level does, rather than assigning
                    // it.
                    ciDwarfSpawnDelay *= 2;
                    resources.SetGold(2000);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    //area 1 big lava
                    GenerateCave(new Vector2(110.0f, 110.0f), "Lava", 260, 10, false, false);
                    // Together with the call above, eight lava caves lie 30 to 80 cells from the
                    // city at (150, 150), with sizes from 80 to 400.
                    GenerateCave(new Vector2(180.0f, 140.0f), "Lava", 80, 11, false, false);
                    GenerateCave(new Vector2(170.0f, 180.0f), "Lava", 120, 12, false, false);
                    GenerateCave(new Vector2(150.0f, 200.0f), "Lava", 400, 13, false, false);
                    GenerateCave(new Vector2(120.0f, 160.0f), "Lava", 310, 20, false, false);
                    GenerateCave(new Vector2(120.0f, 150.0f), "Lava", 290, 21, false, false);
                    GenerateCave(new Vector2(150.0f, 110.0f), "Lava", 340, 25, false, false);
                    GenerateCave(new Vector2(150.0f, 70.0f), "Lava", 230, 26, false, false);



                    //area 2 Lava corners
                    GenerateCave(new Vector2(50.0f, 50.0f), "Lava", 3700, 27, false, false);
                    // With the call above, four size-3700 lava caves sit at (50,50), (250,50),
                    // (250,250) and (50,250). Each is 50 cells in from two edges of the 300x300
                    // field and symmetric about the city.
                    GenerateCave(new Vector2(250.0f, 50.0f), "Lava", 3700, 28, false, false);
                    GenerateCave(new Vector2(250.0f, 250.0f), "Lava", 3700, 29, false, false);
                    GenerateCave(new Vector2(50.0f, 250.0f), "Lava", 3700, 30, false, false);

                    // Three water caves of size 200 to 300, each given its own last argument 40,
                    // 41 or 42.
                    GenerateCave(new Vector2(225f, 185f), "Water", 200, 40, false, false);
                    GenerateCave(new Vector2(200f, 100f), "Water", 300, 41, false, false);
                    GenerateCave(new Vector2(100f, 86f), "Water", 300, 42, false, false);



                    //corner middle
                    LevelGeneration_DrawFilledRectangle(new Rectangle(140, 140, 20, 20), 1);

                    // The 20x20 rectangle just drawn covers x and y 140..159 around the city. From
                    // here each run takes a start cell, a direction index 0..3 passed through
                    // DirectionToVector2 and a length. Many runs start where an earlier one's
                    // length would end.
                    LevelGeneration_DrawStraightLine(new Vector2(148f, 150), DirectionToVector2(3), 12);
                    LevelGeneration_DrawStraightLine(new Vector2(137, 150), DirectionToVector2(0), 7);

                    LevelGeneration_DrawStraightLine(new Vector2(137, 144), DirectionToVector2(3), 5);

                    LevelGeneration_DrawStraightLine(new Vector2(133, 144), DirectionToVector2(0), 10);
                    // The run of 10 from (133, 144) is followed by one starting at (133, 134), ten
                    // cells away in y, matching that length.
                    LevelGeneration_DrawStraightLine(new Vector2(133, 134), DirectionToVector2(3), 39);

                    LevelGeneration_DrawStraightLine(new Vector2(107, 134), DirectionToVector2(0), 24);

                    LevelGeneration_DrawStraightLine(new Vector2(94, 134), DirectionToVector2(2), 4);
                    // The run of 4 from (94, 134) is followed by one from (94, 137), and this run
                    // of 32 from x = 94 is followed by one starting at x = 62, again matching the
                    // lengths.
                    LevelGeneration_DrawStraightLine(new Vector2(94, 137), DirectionToVector2(3), 32);

                    LevelGeneration_DrawStraightLine(new Vector2(62, 137), DirectionToVector2(0), 5);

                    LevelGeneration_DrawStraightLine(new Vector2(91, 137), DirectionToVector2(2), 28);

                    LevelGeneration_DrawStraightLine(new Vector2(91, 165), DirectionToVector2(3), 8);
                    LevelGeneration_DrawStraightLine(new Vector2(91, 161), DirectionToVector2(1), 15);
                    LevelGeneration_DrawStraightLine(new Vector2(101, 161), DirectionToVector2(2), 25);

                    LevelGeneration_DrawStraightLine(new Vector2(101, 182), DirectionToVector2(1), 19);
                    LevelGeneration_DrawStraightLine(new Vector2(101, 182), DirectionToVector2(1), 19);
                    LevelGeneration_DrawStraightLine(new Vector2(101, 134), DirectionToVector2(0), 41);
                    LevelGeneration_DrawStraightLine(new Vector2(101, 134), DirectionToVector2(0), 41);

                    LevelGeneration_DrawStraightLine(new Vector2(117, 182), DirectionToVector2(2), 28);

                    LevelGeneration_DrawStraightLine(new Vector2(149, 154), DirectionToVector2(2), 35);
                    LevelGeneration_DrawStraightLine(new Vector2(149, 189), DirectionToVector2(3), 32);

                    LevelGeneration_DrawStraightLine(new Vector2(149, 188), DirectionToVector2(1), 60);
                    LevelGeneration_DrawStraightLine(new Vector2(149, 160), DirectionToVector2(1), 82);

                    LevelGeneration_DrawStraightLine(new Vector2(193, 160), DirectionToVector2(0), 26);
                    LevelGeneration_DrawStraightLine(new Vector2(193, 160), DirectionToVector2(0), 26);
                    LevelGeneration_DrawStraightLine(new Vector2(184, 160), DirectionToVector2(2), 28);
                    LevelGeneration_DrawStraightLine(new Vector2(193, 134), DirectionToVector2(1), 11);
                    LevelGeneration_DrawStraightLine(new Vector2(204, 134), DirectionToVector2(0), 32);
                    LevelGeneration_DrawStraightLine(new Vector2(204, 134), DirectionToVector2(0), 32);

                    LevelGeneration_DrawStraightLine(new Vector2(153, 148), DirectionToVector2(0), 19);

                    LevelGeneration_DrawStraightLine(new Vector2(153, 129), DirectionToVector2(1), 51);

                    LevelGeneration_DrawStraightLine(new Vector2(130, 152), DirectionToVector2(1), 14);

                    LevelGeneration_DrawStraightLine(new Vector2(137, 161), DirectionToVector2(1), 10);

                    LevelGeneration_DrawStraightLine(new Vector2(134, 135), DirectionToVector2(1), 11);

                    LevelGeneration_DrawStraightLine(new Vector2(145, 132), DirectionToVector2(2), 8);
                    LevelGeneration_DrawStraightLine(new Vector2(143, 162), DirectionToVector2(2), 27);
                    LevelGeneration_DrawStraightLine(new Vector2(144, 162), DirectionToVector2(2), 13);
                    LevelGeneration_DrawStraightLine(new Vector2(145, 174), DirectionToVector2(1), 4);
                    LevelGeneration_DrawStraightLine(new Vector2(142, 177), DirectionToVector2(3), 4);

                    LevelGeneration_DrawStraightLine(new Vector2(159, 161), DirectionToVector2(2), 12);
                    LevelGeneration_DrawStraightLine(new Vector2(160, 172), DirectionToVector2(1), 5);

                    LevelGeneration_DrawStraightLine(new Vector2(146, 134), DirectionToVector2(1), 7);

                    LevelGeneration_DrawStraightLine(new Vector2(164, 130), DirectionToVector2(2), 12);
                    LevelGeneration_DrawStraightLine(new Vector2(165, 130), DirectionToVector2(2), 13);
                    LevelGeneration_DrawStraightLine(new Vector2(166, 130), DirectionToVector2(2), 14);

                    LevelGeneration_DrawStraightLine(new Vector2(165, 143), DirectionToVector2(3), 5);
                    LevelGeneration_DrawStraightLine(new Vector2(165, 143), DirectionToVector2(3), 5);
                    LevelGeneration_DrawStraightLine(new Vector2(164, 142), DirectionToVector2(3), 4);
                    LevelGeneration_DrawStraightLine(new Vector2(163, 141), DirectionToVector2(3), 3);

                    LevelGeneration_DrawStraightLine(new Vector2(192, 146), DirectionToVector2(3), 13);
                    LevelGeneration_DrawStraightLine(new Vector2(192, 146), DirectionToVector2(3), 13);

                    LevelGeneration_DrawStraightLine(new Vector2(186, 159), DirectionToVector2(0), 4);
                    LevelGeneration_DrawStraightLine(new Vector2(186, 159), DirectionToVector2(0), 4);

                    LevelGeneration_DrawStraightLine(new Vector2(185, 159), DirectionToVector2(0), 5);
                    LevelGeneration_DrawStraightLine(new Vector2(184, 155), DirectionToVector2(3), 24);
                    LevelGeneration_DrawStraightLine(new Vector2(184, 156), DirectionToVector2(3), 24);

                    LevelGeneration_DrawStraightLine(new Vector2(175, 130), DirectionToVector2(2), 8);

                    //city
                    AddElement_Dwarf(new Vector2(134, 144), (int)Direction.W, 10);

                    //cave 1 
                    AddElement_Dwarf(new Vector2(107, 113), (int)Direction.N, 10);
                    // Dwarfs here use an overload that takes a Direction enum cast to int plus a
                    // third argument. That argument is 10 for every dwarf but the one at (117,
                    // 208), which gets 3.
                    AddElement_Dwarf(new Vector2(101, 95), (int)Direction.N, 10);

                    //cave 2
                    AddElement_Dwarf(new Vector2(62, 134), (int)Direction.N, 10);
                    AddElement_Dwarf(new Vector2(85, 165), (int)Direction.W, 10);

                    //cave 3
                    AddElement_Dwarf(new Vector2(104, 161), (int)Direction.E, 10);
                    AddElement_Dwarf(new Vector2(101, 184), (int)Direction.S, 10);

                    //cave 4
                    AddElement_Dwarf(new Vector2(118, 182), (int)Direction.E, 10);
                    AddElement_Dwarf(new Vector2(117, 208), (int)Direction.S, 3);

                    //cave 6
                    AddElement_Dwarf(new Vector2(207, 188), (int)Direction.E, 10);

                    //cave 7
                    AddElement_Dwarf(new Vector2(104, 161), (int)Direction.E, 10);

                    //cabe 1
                    AddElement_Dwarf(new Vector2(230, 161), (int)Direction.N, 10);

                    //cabe 8
                    AddElement_Dwarf(new Vector2(204, 104), (int)Direction.N, 10);

                    //attack city on the north side
                    AddElement_Dwarf(new Vector2(145, 133), (int)Direction.N, 10);
                    // The dwarfs around the city rectangle sit beside starts of runs drawn above,
                    // for example (131, 152) next to the run from (130, 152) and (138, 161) next
                    // to the one from (137, 161).
                    AddElement_Dwarf(new Vector2(131, 152), (int)Direction.W, 10);
                    AddElement_Dwarf(new Vector2(138, 161), (int)Direction.W, 10);
                    AddElement_Dwarf(new Vector2(140, 177), (int)Direction.W, 10);
                    AddElement_Dwarf(new Vector2(163, 172), (int)Direction.E, 10);
                    AddElement_Dwarf(new Vector2(181, 146), (int)Direction.W, 10);
                    AddElement_Dwarf(new Vector2(175, 136), (int)Direction.S, 10);

                    //minerals
                    LevelGeneration_MineralVein(new Vector2(127, 125), 30, (byte)3, 17);
                    // Five hand-placed veins use values 3 and 4 only, with sizes 25 to 100. The
                    // largest, value 4 at size 100, sits at (131, 37), 113 cells from the city in
                    // y.
                    LevelGeneration_MineralVein(new Vector2(186, 115), 25, (byte)4, 19);
                    LevelGeneration_MineralVein(new Vector2(198, 174), 33, (byte)3, 1);
                    LevelGeneration_MineralVein(new Vector2(149, 91), 50, (byte)3, 3);
                    LevelGeneration_MineralVein(new Vector2(131, 37), 100, (byte)4, 1337);

                }
                #endregion
                #region Mission 3
                else if (xCampaignControls.iMission == 3)
                {
                    // Missions 3, 4 and 5 place no tiles or units here. They only change settings,
                    // including bRandomCaves and bMineralGeneration on xDifficulty.xLGSettings.
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.custom;
                    resources.SetGold(500);
                    ChangePlayfieldSize(500, 500);
                    xCity.m_v2Position = new Vector2(250.0f, 250.0f);
                    xCampaignControls.bRemoveControl = false;
                    xDifficulty.xLGSettings.bRandomCaves = true;
                    xDifficulty.xLGSettings.bMineralGeneration = true;
                    // 11340 is 3 * 63 * 60, in the same form as mission 2's 3 * 105 * 60.
                    xCity.m_iTimeLeft = 11340;
                }
                #endregion
                #region Mission 4
                else if (xCampaignControls.iMission == 4)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.custom;
                    resources.SetGold(1250);
                    ChangePlayfieldSize(500, 500);
                    xCity.m_v2Position = new Vector2(250.0f, 250.0f);
                    xCampaignControls.bRemoveControl = false;
                    // fCaveAmount is 0.5 here and 1 in mission 5; mission 3 leaves it as
                    // SetDifficulty set it.
                    xDifficulty.xLGSettings.fCaveAmount = 0.5f;
                    xDifficulty.xLGSettings.bRandomCaves = true;
                    xDifficulty.xLGSettings.bMineralGeneration = true;
                    // 37800 is 3 * 210 * 60, twice the 18900 used by several other missions.
                    xCity.m_iTimeLeft = 37800;
                }
                #endregion
                #region Mission 5
                else if (xCampaignControls.iMission == 5)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_enTime = Difficulty.TimeSetting.custom;
                    resources.SetGold(500);
                    ChangePlayfieldSize(500, 500);
                    // Only mission 5 assigns xOptions.m_fForcedGameSpeed in this method, setting
                    // it to 5.0.
                    xOptions.m_fForcedGameSpeed = 5.0f;
                    xCity.m_v2Position = new Vector2(250.0f, 250.0f);
                    xCampaignControls.bRemoveControl = false;
                    xDifficulty.xLGSettings.fCaveAmount = 1f;
                    xDifficulty.xLGSettings.bRandomCaves = true;
                    xDifficulty.xLGSettings.bMineralGeneration = true;
                    xCity.m_iTimeLeft = 37800;
                }
                #endregion
                #region Mission 1.1
                else if (xCampaignControls.iMission == 10000)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(34.0f, 80.0f);
                    ChangePlayfieldSize(70, 100);
                    xDifficulty.m_enTime = Difficulty.TimeSetting.custom;
                    xCity.m_iTimeLeft = 18900;
                    // m_iMaxWarriors is 3 while ciWarriorSpawn is 0.
                    xCity.m_iMaxWarriors = 3;
                    ciWarriorSpawn = 0;       // no warriors
                    // Multiplies the current delay by 1000 and copies the product into the city's
                    // counter, so both start from the same scaled value.
                    ciDwarfSpawnDelay *= 1000;
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(1500);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    //layer 1
                    GenerateCave(new Vector2(24f, 70f), "Empty", 34, 111, false, false);
                    // Each cave in this mission follows one pattern: GenerateCave, then goblins
                    // and treasures placed at or one cell from its centre. Treasure values in this
                    // first layer range from 50 to 225.
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(24f, 70f), (int)Direction.N, "Goblin", 1);
                    AddElement_Treasure(new Vector2(24f, 70f), (int)Direction.N, 75);
                    AddElement_Treasure(new Vector2(25f, 70f), (int)Direction.N, 50);

                    GenerateCave(new Vector2(56f, 65f), "Empty", 34, 114, false, false);
                    for (int i = 0; i < 2; i++)
                        AddElement_Enemy(new Vector2(56f, 65f), (int)Direction.N, "Goblin", 2);
                    AddElement_Treasure(new Vector2(56f, 65f), (int)Direction.N, 115);

                    GenerateCave(new Vector2(36f, 60f), "Empty", 34, 112, false, false);
                    for (int i = 0; i < 2; i++)
                        AddElement_Enemy(new Vector2(36f, 60f), (int)Direction.N, "Goblin", 2);
                    AddElement_Treasure(new Vector2(36f, 60f), (int)Direction.N, 80);
                    AddElement_Treasure(new Vector2(36f, 61f), (int)Direction.N, 70);

                    GenerateCave(new Vector2(60f, 50f), "Empty", 34, 1113, false, false);
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(60f, 50f), (int)Direction.N, "Goblin", 3);
                    AddElement_Treasure(new Vector2(60f, 50f), (int)Direction.N, 200);
                    for (int i = 0; i < 2; i++)
                        AddElement_Enemy(new Vector2(60f, 50f), (int)Direction.N, "Goblin", 1);

                    // Loops with a count of 1 run their body once, the same as a single call.
                    GenerateCave(new Vector2(20f, 50f), "Empty", 34, 113, false, false);
                    for (int i = 0; i < 1; i++)
                        AddElement_Enemy(new Vector2(20f, 50f), (int)Direction.N, "Goblin", 2);
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(20f, 50f), (int)Direction.N, "Goblin", 3);
                    for (int i = 0; i < 1; i++)
                        AddElement_Enemy(new Vector2(20f, 50f), (int)Direction.N, "Goblin", 4);
                    AddElement_Treasure(new Vector2(20f, 50f), (int)Direction.N, 225);

                    //layer 2

                    GenerateCave(new Vector2(37f, 44f), "Empty", 70, 213, false, false);
                    // The one size-70 cave in the second layer holds 7 + 5 + 4 + 9 = 25 goblins at
                    // three points: (37,44), (34,47) and (37,36). Each point also gets a treasure,
                    // and treasures in this layer range from 240 to 420.
                    for (int i = 0; i < 7; i++)
                        AddElement_Enemy(new Vector2(37f, 44f), (int)Direction.N, "Goblin", 4);
                    for (int i = 0; i < 5; i++)
                        AddElement_Enemy(new Vector2(34f, 47f), (int)Direction.N, "Goblin", 3);
                    for (int i = 0; i < 4; i++)
                        AddElement_Enemy(new Vector2(37f, 44f), (int)Direction.N, "Goblin", 2);
                    for (int i = 0; i < 9; i++)
                        AddElement_Enemy(new Vector2(37f, 36f), (int)Direction.N, "Goblin", 1);
                    AddElement_Treasure(new Vector2(37f, 36f), (int)Direction.N, 350);
                    AddElement_Treasure(new Vector2(34f, 47f), (int)Direction.N, 375);
                    AddElement_Treasure(new Vector2(37f, 44f), (int)Direction.N, 240);

                    GenerateCave(new Vector2(15f, 40f), "Empty", 34, 1114, false, false);
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(15f, 40f), (int)Direction.N, "Goblin", 3);
                    for (int i = 0; i < 2; i++)
                        AddElement_Enemy(new Vector2(15f, 40f), (int)Direction.N, "Goblin", 4);
                    AddElement_Treasure(new Vector2(15f, 40f), (int)Direction.N, 300);

                    GenerateCave(new Vector2(50f, 33f), "Empty", 34, 116, false, false);
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(50f, 33f), (int)Direction.N, "Goblin", 4);
                    for (int i = 0; i < 1; i++)
                        AddElement_Enemy(new Vector2(50f, 33f), (int)Direction.N, "Goblin", 4);
                    AddElement_Treasure(new Vector2(50f, 33f), (int)Direction.N, 420);

                    // The last cave, size 100 at (35,10), is 70 cells from the city at (34,80) in
                    // y. It holds three goblins and the only Shaman in this method, placed at
                    // (35,13) with Direction.S.
                    GenerateCave(new Vector2(35f, 10f), "Empty", 100, 1140, false, false);
                    for (int i = 0; i < 3; i++)
                        AddElement_Enemy(new Vector2(35f, 10f), (int)Direction.N, "Goblin", 4);
                    AddElement_Enemy(new Vector2(35f, 13f), (int)Direction.S, "Shaman", 1);
                }
                #endregion
                #region Level Sandbox
                else if (xCampaignControls.iMission == 1111)
                {
                    SetDifficulty("Normal");
                    xDifficulty.m_bDwarfRespawn = false;
                    xCity.m_v2Position = new Vector2(34.0f, 80.0f);
                    ChangePlayfieldSize(70, 100);
                    xCity.m_iTimeLeft = 18900;
                    xCity.m_iMaxWarriors = 3;
                    ciWarriorSpawn = 0;       // no warriors
                    ciDwarfSpawnDelay *= 1000;
                    xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
                    resources.SetGold(1500);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                    this.randomizer = new Random(1);

                    // Draws a 14x14 square of value 0, then a 12x12 square of value 1 one cell
                    // inside it (x 69..80, y 56..67), leaving a one-cell ring of 0. The order
                    // matters: drawing the 0 square second would cover the 1s.
                    LevelGeneration_DrawFilledRectangle(new Microsoft.Xna.Framework.Rectangle(68, 55, 14, 14), 0);
                    LevelGeneration_DrawFilledRectangle(new Microsoft.Xna.Framework.Rectangle(69, 56, 12, 12), 1);

                }
                #endregion
                #region Scoring test
                else if (xCampaignControls.iMission == 15)
                {
                    // Sets values and changes the field to 700x700, the largest size in this
                    // method. It places no tiles or units.
                    SetDifficulty("Normal");
                    xDifficulty.m_bDwarfRespawn = true;
                    ChangePlayfieldSize(700, 700);
                    xCity.m_iTimeLeft = 18900;
                    ciWarriorSpawn = 0;       // no warriors
                    resources.SetGold(1500);
                    fZoom = 0.85f;
                    xCampaignControls.bRemoveControl = false;
                }
                #endregion
            }
        }
    }
}
