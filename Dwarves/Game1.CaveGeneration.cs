/*
 * Carves caves, rock walls, mineral veins and flooded liquid into the level's tile grids during
 * level generation. GenerateCave stamps a small core at the origin, then two random walkers grow
 * it square by square. LevelGeneration_CaveSense vets each step so a cave keeps off other caves'
 * overlay IDs and off the map border. Afterwards GenerateCave may fence the walkers' ends with
 * LevelGeneration_OutlinePathHead, and it labels the Cave object. Every method reads and writes
 * shared grids (abyGameMap, abyGameMapOverlay and the water, lava and mineral layers), so the
 * order of generation calls changes what later calls see.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Design;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Builds one cave whose budget is p_iSize carved squares; p_sType selects the liquid fill,
        /// treasure placement and label. A type string that matches none of the tests below only
        /// carves squares and leaves the Cave fields at their defaults.
        /// </summary>
        private void GenerateCave(Vector2 p_v2Origin, string p_sType, int p_iSize, int p_iRandomSeed, bool bHidden, bool bGenerateWalls)
        {
            // Budget of squares still to carve. The core blocks subtract their fixed counts even
            // if those squares were already open, so the budget can go negative and the walk is
            // then skipped.
            int iSizeLeft = p_iSize;

            int posX = (int)p_v2Origin.X;
            int posY = (int)p_v2Origin.Y;
            // Both walkers start on the origin, and each round both try one step, so the cave
            // spreads as two separate trails.
            Vector2 v2LeftWalker = p_v2Origin;
            Vector2 v2RightWalker = p_v2Origin;

            int iTreasuresLeft = 0;

            // Seeded, so the walk directions, walker offsets and core treasure counts repeat for
            // the same seed. Treasure amounts in the 2x2 core and along the walk, and the wall
            // rolls, come from the shared randomizer instead and are not fixed by this seed.
            Random rFeature = new Random(p_iRandomSeed);

            ushort bySourceID = 0;
            // Post-increment hands out the counter's current value and then advances it, so each
            // Water or Lava cave stamps its squares with its own source ID; other types keep 0.
            if (p_sType == "Water") { bySourceID = byWaterSources++; }
            else if (p_sType == "Lava") { bySourceID = byLavaSources++; }

            if (p_sType == "Treasure 500g")
            {
                // Next(3)+4 gives 4 to 6 treasure piles; the 1000g branch below uses Next(6)+4,
                // which gives 4 to 9.
                iTreasuresLeft = rFeature.Next(3) + 4;
            }
            else if (p_sType == "Treasure 1000g")
            {
                iTreasuresLeft = rFeature.Next(6) + 4;
            }

            Cave SquareCave = new Cave();
            // IDs start at 1 so that an overlay value of 0 can mean "no cave". Only hidden caves
            // are appended to lCave, so consecutive visible caves reuse the same ID until a hidden
            // one is added.
            int CaveID = lCave.Count + 1;
            SquareCave.m_v2Origin = p_v2Origin;
            // Sizes up to 10 get a single origin square. A small Minions or Goblin cave also falls
            // into the 2x2 branch below, which covers the origin again and subtracts 4 more: size
            // 6 leaves 6-1-4 = 1 square for the walkers.
            if (p_iSize <= 10)
            {
                abyGameMap[posX, posY] = 1;
                iSizeLeft -= 1;
                SquareCave.m_lDarkSquares.Add(new Vector2(posX, posY));

                // Stamping the cave ID lets CaveSense treat these squares as this cave's own
                // rather than as another cave.
                abyGameMapOverlay[posX, posY] = (short)CaveID;
                if (p_sType == "Water")
                {
                    abyGameMapWater[posX, posY] = bySourceID;
                    // Liquid squares end at 2 in abyGameMap, while the liquid layer holds the
                    // source ID.
                    abyGameMap[posX, posY] = 2;
                }
                else if (p_sType == "Lava")
                {
                    abyGameMapLava[posX, posY] = bySourceID;
                    abyGameMap[posX, posY] = 2;
                }
                else if (p_sType == "Treasure 500g")
                {
                    if (iTreasuresLeft > 0)
                    {
                        // Amounts here range from 100 to 149; the 1000g branch gives 150 to 224.
                        AddElement_Treasure(new Vector2(posX, posY), 0, rFeature.Next(50) + 100);
                        iTreasuresLeft--;
                    }
                }
                else if (p_sType == "Treasure 1000g")
                {
                    if (iTreasuresLeft > 0)
                    {
                        AddElement_Treasure(new Vector2(posX, posY), 0, rFeature.Next(75) + 150);
                        iTreasuresLeft--;
                    }
                }
            }
            // Sizes above 20 get a 3x3 block centred on the origin. Sizes 11 to 20, and Minions or
            // Goblin caves of any size up to 20, take the 2x2 branch instead.
            if (p_iSize > 20)
            {
                for (int i = 0; i < 9; i++)
                {
                    // i%3 picks the column and i/3 picks the row, each offset by -1: i=5 gives
                    // (posX+1, posY) and i=6 gives (posX-1, posY+1).
                    abyGameMap[posX - 1 + (i % 3), posY - 1 + (i / 3)] = 1;
                    SquareCave.m_lDarkSquares.Add(new Vector2(posX - 1 + (i % 3), posY - 1 + (i / 3)));
                    abyGameMapOverlay[posX - 1 + (i % 3), posY - 1 + (i / 3)] = (short)CaveID;

                    if (p_sType == "Water")
                    {
                        abyGameMapWater[posX - 1 + (i % 3), posY - 1 + (i / 3)] = bySourceID;
                        abyGameMap[posX - 1 + (i % 3), posY - 1 + (i / 3)] = 2;
                    }
                    else if (p_sType == "Lava")
                    {
                        abyGameMapLava[posX - 1 + (i % 3), posY - 1 + (i / 3)] = bySourceID;
                        abyGameMap[posX - 1 + (i % 3), posY - 1 + (i / 3)] = 2;
                    }
                    else if (p_sType == "Treasure 500g")
                    {
                        if (iTreasuresLeft > 0)
                        {
                            AddElement_Treasure(new Vector2(posX - 1 + (i % 3), posY - 1 + (i / 3)), 0, rFeature.Next(50) + 100);
                            iTreasuresLeft--;
                        }
                    }
                    else if (p_sType == "Treasure 1000g")
                    {
                        if (iTreasuresLeft > 0)
                        {
                            AddElement_Treasure(new Vector2(posX - 1 + (i % 3), posY - 1 + (i / 3)), 0, rFeature.Next(75) + 150);
                            iTreasuresLeft--;
                        }
                    }
                }
                // Each walker is nudged by -1, 0 or +1 on both axes, so the two trails usually
                // start from different squares of the block.
                iSizeLeft -= 9;
                v2LeftWalker.X += rFeature.Next(3) - 1;
                v2RightWalker.X += rFeature.Next(3) - 1;
                v2LeftWalker.Y += rFeature.Next(3) - 1;
                v2RightWalker.Y += rFeature.Next(3) - 1;

            }
            else if (p_iSize > 10 || p_sType == "Minions" || p_sType == "Goblin")
            {
                // The 2x2 block grows right and down from the origin: i=0..3 maps to offsets
                // (0,0), (1,0), (0,1) and (1,1).
                for (int i = 0; i < 4; i++)
                {
                    abyGameMap[posX + (i % 2), posY + (i / 2)] = 1;
                    SquareCave.m_lDarkSquares.Add(new Vector2(posX + (i % 2), posY + (i / 2)));
                    abyGameMapOverlay[posX + (i % 2), posY + (i / 2)] = (short)CaveID;

                    if (p_sType == "Water")
                    {
                        abyGameMapWater[posX + (i % 2), posY + (i / 2)] = bySourceID;
                        abyGameMap[posX + (i % 2), posY + (i / 2)] = 2;
                    }
                    else if (p_sType == "Lava")
                    {
                        abyGameMapLava[posX + (i % 2), posY + (i / 2)] = bySourceID;
                        abyGameMap[posX + (i % 2), posY + (i / 2)] = 2;
                    }
                    else if (p_sType == "Treasure 500g")
                    {
                        if (iTreasuresLeft > 0)
                        {
                            // These amounts come from the shared randomizer rather than rFeature,
                            // using the same ranges as the single-square core.
                            AddElement_Treasure(new Vector2(posX + (i % 2), posY + (i / 2)), 0, randomizer.Next(50) + 100);
                            iTreasuresLeft--;
                        }
                    }
                    else if (p_sType == "Treasure 1000g")
                    {
                        if (iTreasuresLeft > 0)
                        {
                            AddElement_Treasure(new Vector2(posX + (i % 2), posY + (i / 2)), 0, randomizer.Next(75) + 150);
                            iTreasuresLeft--;
                        }
                    }
                }
                iSizeLeft -= 4;
                // Next(2) adds 0 or 1, which keeps each walker inside the 2x2 block.
                v2LeftWalker.X += rFeature.Next(2);
                v2RightWalker.X += rFeature.Next(2);
                v2LeftWalker.Y += rFeature.Next(2);
                v2RightWalker.Y += rFeature.Next(2);

            }
            // iDir is declared outside the loop so that its last value is still available to the
            // wall step after the loop.
            int iDir = 0;
            int iMaxIterations = 0;
            // Each round moves the left walker first, then the right one. The budget only drops
            // when a step lands on a square still at 0, so walking over already carved squares
            // uses up a round but no budget.
            while (iSizeLeft > 0)
            {
                iDir = rFeature.Next(4);
                // Direction codes: 0 moves up (Y-1), 1 right, 2 down, 3 left. A refused step
                // leaves the walker where it is for this round.
                if (LevelGeneration_CaveSense(v2LeftWalker, iDir, (short)CaveID))
                {
                    if (iDir == 0)
                    {
                        v2LeftWalker.Y -= 1;
                    }
                    else if (iDir == 1)
                    {
                        v2LeftWalker.X += 1;
                    }
                    else if (iDir == 2)
                    {
                        v2LeftWalker.Y += 1;
                    }
                    else if (iDir == 3)
                    {
                        v2LeftWalker.X -= 1;
                    }
                    // Only squares at 0 are carved; a walker can enter a square at 1, 2 or 3
                    // without changing it or adding it to the cave.
                    if (abyGameMap[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] == 0)
                    {
                        abyGameMap[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = 1;
                        iSizeLeft -= 1;
                        // Vector2 is a struct, so the list stores the walker's position at this
                        // moment, not a live reference.
                        SquareCave.m_lDarkSquares.Add(v2LeftWalker);

                        abyGameMapOverlay[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = (short)CaveID;
                        if (p_sType == "Water")
                        {
                            abyGameMapWater[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = bySourceID;
                            abyGameMap[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = 2;
                        }
                        else if (p_sType == "Lava")
                        {
                            abyGameMapLava[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = bySourceID;
                            abyGameMap[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = 2;
                        }
                        else if (p_sType == "Treasure 500g")
                        {
                            if (iTreasuresLeft > 0)
                            {
                                // Walk treasures are smaller than core ones: 50 to 99 for 500g
                                // and, in the branch below, 75 to 149 for 1000g.
                                AddElement_Treasure(v2LeftWalker, 0, randomizer.Next(50) + 50);
                                iTreasuresLeft--;
                            }
                        }
                        else if (p_sType == "Treasure 1000g")
                        {
                            if (iTreasuresLeft > 0)
                            {
                                AddElement_Treasure(v2LeftWalker, 0, randomizer.Next(75) + 75);
                                iTreasuresLeft--;
                            }
                        }

                    }
                }

                iDir = rFeature.Next(4);
                // The right walker repeats the same step with its own roll, so one round can carve
                // up to two squares.
                if (LevelGeneration_CaveSense(v2RightWalker, iDir, (short)CaveID))
                {
                    if (iDir == 0)
                    {
                        v2RightWalker.Y -= 1;
                    }
                    else if (iDir == 1)
                    {
                        v2RightWalker.X += 1;
                    }
                    else if (iDir == 2)
                    {
                        v2RightWalker.Y += 1;
                    }
                    else if (iDir == 3)
                    {
                        v2RightWalker.X -= 1;
                    }
                    if (abyGameMap[(int)v2RightWalker.X, (int)v2RightWalker.Y] == 0)
                    {
                        abyGameMap[(int)v2RightWalker.X, (int)v2RightWalker.Y] = 1;
                        iSizeLeft -= 1;
                        SquareCave.m_lDarkSquares.Add(v2RightWalker);

                        abyGameMapOverlay[(int)v2RightWalker.X, (int)v2RightWalker.Y] = (short)CaveID;
                        if (p_sType == "Water")
                        {
                            abyGameMapWater[(int)v2RightWalker.X, (int)v2RightWalker.Y] = bySourceID;
                            abyGameMap[(int)v2RightWalker.X, (int)v2RightWalker.Y] = 2;
                        }
                        else if (p_sType == "Lava")
                        {
                            abyGameMapLava[(int)v2RightWalker.X, (int)v2RightWalker.Y] = bySourceID;
                            abyGameMap[(int)v2RightWalker.X, (int)v2RightWalker.Y] = 2;
                        }
                        else if (p_sType == "Treasure 500g")
                        {
                            if (iTreasuresLeft > 0)
                            {
                                AddElement_Treasure(v2RightWalker, 0, randomizer.Next(50) + 50);
                                iTreasuresLeft--;
                            }
                        }
                        else if (p_sType == "Treasure 1000g")
                        {
                            if (iTreasuresLeft > 0)
                            {
                                AddElement_Treasure(v2RightWalker, 0, randomizer.Next(75) + 75);
                                iTreasuresLeft--;
                            }
                        }
                    }
                }

                // Caps the walk at p_iSize*100 rounds (3000 for size 30), so a walker boxed in by
                // CaveSense or stuck on carved squares ends the cave smaller than requested
                // instead of looping forever.
                iMaxIterations++;
                if (iMaxIterations >= p_iSize * 100)
                {
                    break;
                }
            }
            // Walls are considered only for caves larger than 8 squares and only when the caller
            // asks for them; each walker then gets an independent 50% roll.
            if (p_iSize > 8)
            {

                if (bGenerateWalls)
                {
                    // The walker is pushed one square further along iDir, which holds the last
                    // direction rolled in the loop (the right walker's). If the loop never ran,
                    // iDir is still 0, meaning up. The outline only builds if the square reached
                    // this way is 0 and touches carved space.
                    if (randomizer.Next(2) == 1)
                    {
                        if (iDir == 0)
                        {
                            v2LeftWalker.Y -= 1;
                        }
                        else if (iDir == 1)
                        {
                            v2LeftWalker.X += 1;
                        }
                        else if (iDir == 2)
                        {
                            v2LeftWalker.Y += 1;
                        }
                        else if (iDir == 3)
                        {
                            v2LeftWalker.X -= 1;
                        }
                        // Outline depth is p_iSize/8 plus 0 to 2, so size 40 gives 5 to 7.
                        LevelGeneration_OutlinePathHead(v2LeftWalker, p_iSize / 8 + randomizer.Next(3));
                    }
                    if (randomizer.Next(2) == 1)
                    {
                        if (iDir == 0)
                        {
                            v2RightWalker.Y -= 1;
                        }
                        else if (iDir == 1)
                        {
                            v2RightWalker.X += 1;
                        }
                        else if (iDir == 2)
                        {
                            v2RightWalker.Y += 1;
                        }
                        else if (iDir == 3)
                        {
                            v2RightWalker.X -= 1;
                        }
                        LevelGeneration_OutlinePathHead(v2RightWalker, p_iSize / 8 + randomizer.Next(3));
                    }
                }
            }

            // Sets the label, type code and warning colour. Each listed type string matches only
            // one of these blocks, and Contains lets both treasure sizes share type 3. The codes
            // are -1 Empty, 0 Water, 1 Lava, 2 Goblin, 3 Treasure, 4 Minions, 5 Lich and 6
            // Spiderqueen.
            if (p_sType == "Empty")
            {
                SquareCave.m_sName = "a Cave of Nothing";
                SquareCave.m_iType = -1;
            }
            if (p_sType == "Water")
            {
                SquareCave.m_sName = "a Cave of Water";
                SquareCave.m_iType = 0;
                SquareCave.m_cWarningColor = Color.Red;
            }
            if (p_sType.Contains("Treasure"))
            {
                SquareCave.m_sName = "a Treasure Cave";
                SquareCave.m_sOpenSound = "TreasureTheme";
                SquareCave.m_iType = 3;
                SquareCave.m_cWarningColor = Color.Lime;
            }
            if (p_sType == "Lava")
            {
                SquareCave.m_sName = "a Cave of Lava";
                SquareCave.m_iType = 1;
                SquareCave.m_cWarningColor = Color.Red;
            }
            if (p_sType == "Goblin")
            {
                SquareCave.m_sName = "a Goblin Cave";
                SquareCave.m_iType = 2;
                SquareCave.m_cWarningColor = Color.Red;
            }
            else if (p_sType == "Lich")
            {
                SquareCave.m_sName = "a Lich Cave";
                SquareCave.m_iType = 5;
                SquareCave.m_cWarningColor = Color.Red;
            }
            else if (p_sType == "Spiderqueen")
            {
                SquareCave.m_sName = "a Spider Queen's Hive";
                SquareCave.m_iType = 6;
                SquareCave.m_cWarningColor = Color.Red;
            }
            if (p_sType == "Minions")
            {
                SquareCave.m_sName = "a Minion Cave";
                SquareCave.m_iType = 4;
                SquareCave.m_cWarningColor = Color.Orange;
            }


            // Only hidden caves are kept: the Cave object goes into lCave and the overlay keeps
            // its ID, which later CaveSense and AreaClear calls treat as occupied. Otherwise the
            // squares stay carved in abyGameMap, but the overlay is reset to 0 and the Cave object
            // is dropped.
            if (bHidden)
            {
                lCave.Add(SquareCave);
            }
            else
            {
                for (int i = 0; i < SquareCave.m_lDarkSquares.Count; i++)
                {
                    abyGameMapOverlay[(int)SquareCave.m_lDarkSquares[i].X, (int)SquareCave.m_lDarkSquares[i].Y] = 0;
                }
            }

        }

        /// <summary>
        /// Recursively lays rock (3) around carved space. A square becomes wall only if it is still
        /// 0 and a square in its 3x3 neighbourhood is 1. Each new wall then recurses into all nine
        /// neighbours with one less depth, so walls spread along the cave edge up to sizeleft-1
        /// squares from the start. Squares at 2 do not attract walls, and any non-zero square ends
        /// a branch, which also stops the recursion from revisiting walls it just set.
        /// </summary>
        private void LevelGeneration_OutlinePathHead(Vector2 pos, int sizeleft)
        {
            if (sizeleft <= 0) { return; }
            int posX = (int)pos.X;
            int posY = (int)pos.Y;
            if (abyGameMap[posX, posY] != 0) { return; }
            bool bMakeWall = false;
            for (int i = 0; i < 3; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    // The 3x3 test includes the centre square, which is 0 at this point, so only
                    // neighbours can trigger a wall.
                    if (abyGameMap[posX - 1 + i, posY - 1 + k] == 1)
                    {
                        bMakeWall = true;
                    }
                }
            }
            if (bMakeWall)
            {
                abyGameMap[posX, posY] = 3;
                for (int i = 0; i < 3; i++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        LevelGeneration_OutlinePathHead(new Vector2(posX - 1 + i, posY - 1 + k), sizeleft - 1);
                    }
                }

            }
        }

        /// <summary>
        /// This overload draws the seed from the shared randomizer, so each call produces a
        /// different vein.
        /// </summary>
        private void LevelGeneration_MineralVein(Vector2 pos, int p_iSize, byte value)
        {
            LevelGeneration_MineralVein(pos, p_iSize, value, randomizer.Next());
        }
        /// <summary>
        /// Grows a vein of mineral value with two walkers that move without any cave or overlay
        /// check. Minerals are written only on squares whose abyGameMap value is 0, and p_iSize
        /// counts those writes, including re-writes of squares already holding the mineral. The
        /// starting square is marked if it is 0 but is not counted.
        /// </summary>
        private void LevelGeneration_MineralVein(Vector2 pos, int p_iSize, byte value, int p_iRandomSeed)
        {
            int iSizeLeft = p_iSize;

            int posX = (int)pos.X;
            int posY = (int)pos.Y;
            Vector2 v2LeftWalker = pos;
            Vector2 v2RightWalker = pos;

            Random rFeature = new Random(p_iRandomSeed);


            if (abyGameMap[posX, posY] == 0)
            {
                abyGameMapMinerals[posX, posY] = value;
            }

            int iDir = 0;
            int iMaxIterations = 0;
            while (iSizeLeft > 0)
            {
                iDir = rFeature.Next(4);
                if (iDir == 0)
                {
                    v2LeftWalker.Y -= 1;
                }
                else if (iDir == 1)
                {
                    v2LeftWalker.X += 1;
                }
                else if (iDir == 2)
                {
                    v2LeftWalker.Y += 1;
                }
                else if (iDir == 3)
                {
                    v2LeftWalker.X -= 1;
                }

                // As soon as TordavoMath.IsCloseToBorder reports either walker near the border
                // with margin 5, the whole vein ends, so veins near the edge can be much shorter
                // than p_iSize.
                if (TordavoMath.IsCloseToBorder(v2LeftWalker, playFieldWidth, playFieldHeight, 5))
                {
                    return;
                }
                if (abyGameMap[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] == 0)
                {
                    abyGameMapMinerals[(int)v2LeftWalker.X, (int)v2LeftWalker.Y] = value;
                    iSizeLeft -= 1;
                }

                iDir = rFeature.Next(4);
                if (iDir == 0)
                {
                    v2RightWalker.Y -= 1;
                }
                else if (iDir == 1)
                {
                    v2RightWalker.X += 1;
                }
                else if (iDir == 2)
                {
                    v2RightWalker.Y += 1;
                }
                else if (iDir == 3)
                {
                    v2RightWalker.X -= 1;
                }
                if (TordavoMath.IsCloseToBorder(v2RightWalker, playFieldWidth, playFieldHeight, 5))
                {
                    return;
                }
                if (abyGameMap[(int)v2RightWalker.X, (int)v2RightWalker.Y] == 0)
                {
                    abyGameMapMinerals[(int)v2RightWalker.X, (int)v2RightWalker.Y] = value;
                    iSizeLeft -= 1;
                }
                // Uses the same p_iSize*100 round cap as caves; the cap is needed because steps
                // onto non-zero squares never reduce the budget.
                iMaxIterations++;
                if (iMaxIterations >= p_iSize * 100)
                {
                    return;
                }
            }



        }

        /// <summary>
        /// Returns whether a walker at pos may step in dir by scanning the 3-wide, 2-deep strip
        /// ahead; for dir 1 at (20,30) that is x 21..22, y 29..31. Any overlay value above 0 that
        /// differs from id refuses the step, while squares of the same ID or unclaimed squares are
        /// allowed. A walker within 10 squares of the border in the direction of travel is refused
        /// as well.
        /// </summary>
        private bool LevelGeneration_CaveSense(Vector2 pos, int dir, short id)
        {
            int posX = (int)pos.X;
            int posY = (int)pos.Y;
            if (dir == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int k = 1; k < 3; k++)
                    {
                        if (abyGameMapOverlay[posX - 1 + i, posY - k] > 0 && (abyGameMapOverlay[posX - 1 + i, posY - k] != id)) { return false; }
                        // Border test for moving up; the other directions test against
                        // playFieldWidth-10, playFieldHeight-10 and 10.
                        if (posY <= 10) { return false; }
                    }
                }
            }
            if (dir == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int k = 1; k < 3; k++)
                    {
                        if (abyGameMapOverlay[posX + k, posY - 1 + i] > 0 && (abyGameMapOverlay[posX + k, posY - 1 + i] != id)) { return false; }
                        if (posX >= playFieldWidth - 10) { return false; }
                    }
                }
            }
            if (dir == 2)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int k = 1; k < 3; k++)
                    {
                        if (abyGameMapOverlay[posX - 1 + i, posY + k] > 0 && (abyGameMapOverlay[posX - 1 + i, posY + k] != id)) { return false; }
                        if (posY >= playFieldHeight - 10) { return false; }
                    }
                }
            }
            if (dir == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int k = 1; k < 3; k++)
                    {
                        if (abyGameMapOverlay[posX - k, posY - 1 + i] > 0 && (abyGameMapOverlay[posX - k, posY - 1 + i] != id)) { return false; }
                        if (posX <= 10) { return false; }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when no square in the 9x9 window centred on pos carries a cave ID in the overlay;
        /// pos (50,50) checks x and y from 46 to 54.
        /// </summary>
        private bool LevelGeneration_AreaClear(Vector2 pos)
        {
            for (int i = 0; i < 9; i++)
            {
                for (int k = 0; k < 9; k++)
                {
                    if (abyGameMapOverlay[(int)(pos.X - 4 + i), (int)(pos.Y - 4 + k)] > 0) { return false; }
                }
            }
            return true;
        }

        /// <summary>
        /// Floods the queued water fronts, then the lava fronts. Each front square becomes 2 with
        /// its source ID, and WaterKill and RemoveElement_Arrow run on it. Each of its four
        /// neighbours at 1 either spawns a new front with a direction code (0 up, 1 right, 2 down,
        /// 3 left) and the same source ID, or gets a hole effect if Hole_ExistAt reports a hole.
        /// Spreading ends because processed squares become 2 and only squares at 1 spawn fronts.
        /// </summary>
        private void LavaWaterInit()
        {

            // The outer while repeats the pass until lWaterFront is empty, so fronts that appear
            // during a pass are still processed.
            while (lWaterFront.Count > 0)
            {
                for (int i = 0; i < lWaterFront.Count; i++)
                {
                    int posX, posY;
                    posX = (int)lWaterFront[i].m_v2Position.X;
                    posY = (int)lWaterFront[i].m_v2Position.Y;
                    abyGameMap[posX, posY] = 2;
                    abyGameMapWater[posX, posY] = lWaterFront[i].m_bySourceID;
                    WaterKill(posX, posY);
                    RemoveElement_Arrow(lWaterFront[i].m_v2Position);
                    if (abyGameMap[posX, posY - 1] == 1)
                    {
                        if (!Hole_ExistAt(posX, posY - 1))
                        {
                            AddElement_Water(new Vector2(posX, posY - 1), 0, lWaterFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX, posY - 1), 0, "WaterHole");
                        }
                    }
                    if (abyGameMap[posX, posY + 1] == 1)
                    {
                        if (!Hole_ExistAt(posX, posY + 1))
                        {
                            AddElement_Water(new Vector2(posX, posY + 1), 2, lWaterFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX, posY + 1), 2, "WaterHole");
                        }
                    }
                    if (abyGameMap[posX - 1, posY] == 1)
                    {
                        if (!Hole_ExistAt(posX - 1, posY))
                        {
                            AddElement_Water(new Vector2(posX - 1, posY), 3, lWaterFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX - 1, posY), 3, "WaterHole");
                        }
                    }
                    if (abyGameMap[posX + 1, posY] == 1)
                    {
                        if (!Hole_ExistAt(posX + 1, posY))
                        {
                            AddElement_Water(new Vector2(posX + 1, posY), 1, lWaterFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX + 1, posY), 1, "WaterHole");
                        }
                    }
                    // i is passed and then decremented, so after the entry at index i is removed,
                    // the loop's i++ returns to that index instead of skipping the next entry.
                    RemoveElement_Water(i--);
                }
            }
            // Lava spreads the same way, writing abyGameMapLava and queuing lava fronts or
            // LavaHole effects.
            while (lLavaFront.Count > 0)
            {
                for (int i = 0; i < lLavaFront.Count; i++)
                {
                    int posX, posY;
                    posX = (int)lLavaFront[i].m_v2Position.X;
                    posY = (int)lLavaFront[i].m_v2Position.Y;
                    abyGameMap[posX, posY] = 2;
                    abyGameMapLava[posX, posY] = lLavaFront[i].m_bySourceID;
                    WaterKill(posX, posY);
                    RemoveElement_Arrow(lLavaFront[i].m_v2Position);
                    if (abyGameMap[posX, posY - 1] == 1)
                    {
                        if (!Hole_ExistAt(posX, posY - 1))
                        {
                            AddElement_Lava(new Vector2(posX, posY - 1), 0, lLavaFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX, posY - 1), 0, "LavaHole");
                        }
                    }
                    if (abyGameMap[posX, posY + 1] == 1)
                    {
                        if (!Hole_ExistAt(posX, posY + 1))
                        {
                            AddElement_Lava(new Vector2(posX, posY + 1), 2, lLavaFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX, posY + 1), 2, "LavaHole");
                        }
                    }
                    if (abyGameMap[posX - 1, posY] == 1)
                    {
                        if (!Hole_ExistAt(posX - 1, posY))
                        {
                            AddElement_Lava(new Vector2(posX - 1, posY), 3, lLavaFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX - 1, posY), 3, "LavaHole");
                        }
                    }
                    if (abyGameMap[posX + 1, posY] == 1)
                    {
                        if (!Hole_ExistAt(posX + 1, posY))
                        {
                            AddElement_Lava(new Vector2(posX + 1, posY), 1, lLavaFront[i].m_bySourceID);
                        }
                        else
                        {
                            AddStaticEffect(new Vector2(posX + 1, posY), 1, "LavaHole");
                        }
                    }
                    RemoveElement_Lava(i--);
                }
            }
        }

        /// <summary>
        /// Paints iLength squares from v2Origin, stepping by v2Direction and calling
        /// CheckSurroundings after each write. "Rock" paints 3, "Empty" paints 1 and any other
        /// string paints 2. Direction (1,0) with length 3 from (5,5) paints (5,5), (6,5) and (7,5);
        /// fractional positions are truncated by the int casts.
        /// </summary>
        private void LevelGeneration_DrawStraightLine(Vector2 v2Origin, Vector2 v2Direction, int iLength, string sSquareType = "Empty")
        {
            byte bySquareValue = 1;
            if (sSquareType == "Rock") { bySquareValue = 3; }
            else if (sSquareType == "Empty") { bySquareValue = 1; }
            else { bySquareValue = 2; }
            for (int i = 0; i < iLength; i++)
            {
                abyGameMap[(int)v2Origin.X, (int)v2Origin.Y] = bySquareValue;
                CheckSurroundings((int)v2Origin.X, (int)v2Origin.Y);
                v2Origin +=v2Direction;
            }
        }

        /// <summary>
        /// Fills a disc with vertical strips. iResolution is radius*10 angle steps, and each step
        /// in the first half gives a point at angle a and its mirror at -a, because the second
        /// angle works out to the negative of the first; the column between them is filled. Radius
        /// 3 at (10,10) gives 30 steps and 15 strips; for i=0, a is 6 degrees, giving x =
        /// ceil(12.98) = 13, y1 = ceil(10.31) = 11 and y2 = ceil(9.69) = 10. A radius below 1 gives
        /// 0 steps and paints nothing.
        /// </summary>
        private void LevelGeneration_DrawFilledCircle(Vector2 v2Origin, float fRadius, byte p_byWithWhat)
        {

            int iRadius = (int)fRadius;
            int iResolution = iRadius * 10;
            for (int i = 0; i < iResolution/2; i++)
            {
                float fX1, fY1, fX2, fY2;
                int iGameX1, iGameY1, iGameX2, iGameY2;

                fX1 = (float)Math.Cos((float)i / (float)iResolution * Math.PI * 2 + ((float)Math.PI/(float)iResolution));
                fY1 = (float)Math.Sin((float)i / (float)iResolution * Math.PI * 2 + ((float)Math.PI / (float)iResolution));
                fX2 = (float)Math.Cos((i+1) / -(float)iResolution * Math.PI * 2 + ((float)Math.PI / (float)iResolution));
                fY2 = (float)Math.Sin((i+1) / -(float)iResolution * Math.PI * 2 + ((float)Math.PI / (float)iResolution));

                iGameX1 = (int)Math.Ceiling((double)(v2Origin.X + fX1 * iRadius));
                iGameY1 = (int)Math.Ceiling((double)(v2Origin.Y + fY1 * iRadius));
                iGameX2 = (int)Math.Ceiling((double)(v2Origin.X + fX2 * iRadius));
                iGameY2 = (int)Math.Ceiling((double)(v2Origin.Y + fY2 * iRadius));

                // k stops short of iGameY1, which is set on its own below, so each strip covers
                // iGameY2 through iGameY1 inclusive.
                for (int k = iGameY2; k < iGameY1; k++)
                {
                    abyGameMap[iGameX1, k] = p_byWithWhat;
                }
                abyGameMap[iGameX1, iGameY1] = p_byWithWhat;
                abyGameMap[iGameX2, iGameY2] = p_byWithWhat;
            }
        }

        /// <summary>
        /// Writes byWithWhat straight into abyGameMap without calling CheckSurroundings. Both loops
        /// include Right and Bottom, and XNA's Rectangle.Right is X+Width, so Rectangle(10,10,3,2)
        /// fills x 10..13 and y 10..12, a block of 4 by 3 squares.
        /// </summary>
        private void LevelGeneration_DrawFilledRectangle(Rectangle p_recArea, byte byWithWhat)
        {
            for (int iX = p_recArea.Left; iX <= p_recArea.Right; iX++)
            { 
                for (int iY = p_recArea.Top; iY <= p_recArea.Bottom; iY++)
                { 
                    abyGameMap[iX, iY] = byWithWhat; 
                }
            }
        }
    }
}
