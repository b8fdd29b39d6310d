/*
 * Runs boss abilities on the tile grid: pulling nearby dwarves next to a boss, summoning Shaman
 * minions, carving blast and landing shapes into open floor, and Spiderqueen jumps, webs, swarms
 * and eggs, plus small square-check helpers. Most of these methods read or write the shared map
 * layers (abyGameMap and its minerals, overlay, lava, water, disarmed and no-entry arrays) and the
 * lEnemy and lDwarf lists, and they address units by list index. A boss is treated as a 2×2 block
 * at its position: the eight edge neighbours of that block are its spawn or flee squares, and the
 * carved area is a diamond around it. Spiderqueen_Jump only picks a target and sets the boss's
 * action, animation and buffer position. Spiderqueen_Land carves wherever the boss's m_v2Position
 * is when it is called.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dwarves
{
public partial class Game1 : Microsoft.Xna.Framework.Game
{
    /// <summary>
    /// Pulls up to three dwarves near a boss onto free squares beside it. It collects the clear
    /// edge neighbours of the 2×2 block at v2Pos, scans a 30×30 area for dwarves whose m_iAction is
    /// not 3, then gives each chosen dwarf action 3 and its own random neighbour as buffer
    /// position. Returns true when at least one dwarf was moved.
    /// </summary>
    private bool DeathGrip(Vector2 v2Pos)
    {
        //page FUNC: 382/XNA
        List<Dwarf> lLowLifeDwarf = new List<Dwarf>();
        List<Vector2> lLowLifeDwarfFleePos = new List<Vector2>();
        int iIndex = -1;
        bool bFound = false;

        // The eight candidates are the edge neighbours of a 2×2 block with v2Pos at its top-left:
        // two above, two left, two right and two below; "DGrip" picks the case used by the
        // three-argument SquareCheck_IsClear.
        if (SquareCheck_IsClear(v2Pos + new Vector2(0, -1), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(0, -1));
        if (SquareCheck_IsClear(v2Pos + new Vector2(1, -1), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(1, -1));
        if (SquareCheck_IsClear(v2Pos + new Vector2(-1, 0), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(-1, 0));
        if (SquareCheck_IsClear(v2Pos + new Vector2(-1, 1), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(-1, 1));
        if (SquareCheck_IsClear(v2Pos + new Vector2(2, 0), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(2, 0));
        if (SquareCheck_IsClear(v2Pos + new Vector2(2, 1), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(2, 1));
        if (SquareCheck_IsClear(v2Pos + new Vector2(0, 2), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(0, 2));
        if (SquareCheck_IsClear(v2Pos + new Vector2(1, 2), "DGrip"))
            lLowLifeDwarfFleePos.Add(v2Pos + new Vector2(1, 2));

        // The cap drops to the number of clear squares so every chosen dwarf can get its own
        // square; with no clear square it becomes 0, the scan below stops at its first cell and
        // the method returns false.
        int iMaxDwarf = 3;

        if (lLowLifeDwarfFleePos.Count < iMaxDwarf)
            iMaxDwarf = lLowLifeDwarfFleePos.Count;

        // Offsets run from -15 to +14 on each axis, column by column, so dwarves toward the
        // top-left of the area are taken first, not the nearest ones; bFound ends both loops once
        // the cap is reached.
        for (int x = 0; x < 30 && !bFound; x++)
        {
            for (int y = 0; y < 30 && !bFound; y++)
            {
                iIndex = Dwarf_GetIndex(v2Pos + new Vector2(-15 + x, -15 + y), true);
                // Dwarves already in action 3 are skipped, so a dwarf is not pulled again while an
                // earlier pull is under way.
                if (iIndex > -1 && lDwarf[iIndex].m_iAction != 3 && lLowLifeDwarf.Count < iMaxDwarf)
                {
                    lLowLifeDwarf.Add(lDwarf[iIndex]);
                }
                if (lLowLifeDwarf.Count >= iMaxDwarf)
                    bFound = true;
            }
        }

        for (int x = 0; x < lLowLifeDwarf.Count; x++)
        {
            // Because the cap never exceeds the number of flee squares and each used square is
            // removed below, the list is never empty here and no two dwarves share a square.
            int iRandom = randomizer.Next(lLowLifeDwarfFleePos.Count);

            // Progress, direction and animation are reset so the new action starts from zero
            // toward the buffer position.
            lLowLifeDwarf[x].m_fActionProgress = 0;
            lLowLifeDwarf[x].m_iAction = 3;
            lLowLifeDwarf[x].m_fMoveProgress = 0;
            lLowLifeDwarf[x].m_v2BufferPosition = lLowLifeDwarfFleePos[iRandom];
            lLowLifeDwarf[x].m_iDirectionOCD = 0;
            lLowLifeDwarf[x].m_sAnimation = "Idle";

            lLowLifeDwarfFleePos.RemoveAt(iRandom);
        }

        if (lLowLifeDwarf.Count == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Summons minions for the enemy at index i, only when it is a Shaman; any other type returns
    /// false. It gathers free squares in a box reaching from the shaman toward the city, then
    /// spawns up to p_iAmount goblins when p_iStrength is below 5, or one water elemental
    /// otherwise. Each spawn gets the shaman's m_iBossID in m_iBossOwner and is counted in
    /// m_iMinionsSpawning; Boss_AbortSummon uses that owner tag to find them.
    /// </summary>
    private bool SummonMinion(int i, int p_iStrength, int p_iAmount)
    {
        int iPosible = randomizer.Next(12);
        Vector2 v2Pos = Vector2.Zero;Vector2 v2CheckPos = Vector2.Zero;

        if (lEnemy[i].m_sEnemyType == "Shaman")
        {
            //page SUMMON: 363/363/XNA
            List<Vector2> lMinionSquare = new List<Vector2>();
            // Half the city distance per axis, cast to int before dividing, so it truncates toward
            // zero: a city at (60,40) and a shaman at (40,50) give 10 and -5.
            int iDistFromCityX = (int)(xCity.m_v2Position.X - lEnemy[i].m_v2Position.X) / 2;
            int iDistFromCityY = (int)(xCity.m_v2Position.Y - lEnemy[i].m_v2Position.Y) / 2;
            int iX = (int)lEnemy[i].m_v2Position.X; int iY = (int)lEnemy[i].m_v2Position.Y;
            int iOffsetX = 1; int iOffsetY = 1;

            //Make offset so it spawns in the general direction of the city
            if (iDistFromCityX < 0)
            {
                // A negative distance becomes a sign in the offset and a positive loop bound, so
                // the loops below always count down from the city side; in the example Y gets
                // offset -1 and bound 5.
                iOffsetX = -1;
                iDistFromCityX *= -1;
            }
            if (iDistFromCityY < 0)
            {
                iOffsetY = -1;
                iDistFromCityY *= -1;
            }

            //Find squares for minions
            for (int x = iDistFromCityX + 10; x >= -10 && lMinionSquare.Count < 50; x--)
            {
                // In the example x runs from 20 down to -10 and y from 15 down to -10, so the box
                // reaches 10 tiles past the halfway point toward the city and 10 tiles behind the
                // shaman. The 50-square limit is tested only by the outer loop, so one full column
                // can push the list past 50.
                for (int y = iDistFromCityY + 10; y >= -10; y--)
                {
                    // A candidate must pass the default clear check, carry no disarmed value, and
                    // hold no dwarf or enemy at either its position or a buffer position. This
                    // keeps a minion off a unit and off a unit's pending destination.
                    if (SquareCheck_IsClear(iX + x * iOffsetX, iY + y * iOffsetY) &&
                        abyGameMapDisarmed[iX + x * iOffsetX, iY + y * iOffsetY] == 0)
                    {
                        v2CheckPos = new Vector2(iX + x * iOffsetX, iY + y * iOffsetY);
                        if (Dwarf_GetIndex(v2CheckPos) == -1 && Dwarf_GetIndex(v2CheckPos, true) == -1 &&
                            Enemy_GetIndex(v2CheckPos) == -1 && Enemy_GetIndex(v2CheckPos, true) == -1)
                        {
                            lMinionSquare.Add(v2CheckPos);
                        }
                    }
                }
            }

            //If there is any square for minions
            //Spawns x goblins
            if (lMinionSquare.Count > 0)
            {
                if (p_iStrength < 5)
                {
                    // Stops early when free squares run out, so fewer than p_iAmount goblins may
                    // appear.
                    for (int x = 0; x < p_iAmount && lMinionSquare.Count > 0; x++)
                    {
                        // Strength is a random 0 to 4, plus p_iStrength, plus the difficulty enum
                        // as an int. Below 4 gives tier 1, 4 to 6 gives tier 2, 7 or 8 gives tier
                        // 3, and 9 or more gives tier 4. For p_iStrength 2, a roll of 3 and
                        // difficulty 1 the sum is 6, so tier 2.
                        int iGoblinStrength = randomizer.Next(5) + p_iStrength;
                        iGoblinStrength += (int)xDifficulty.m_enDifficulty;

                        int iGoblinTier = 1;
                        if (iGoblinStrength < 4)
                        {
                            iGoblinTier = 1;
                        }
                        else if (iGoblinStrength < 7)
                        {
                            iGoblinTier = 2;
                        }
                        else if (iGoblinStrength < 9)
                        {
                            iGoblinTier = 3;
                        }
                        else
                        {
                            iGoblinTier = 4;
                        }

                        // The square is removed once used, so no two minions share a square.
                        int iRand = randomizer.Next(lMinionSquare.Count);
                        v2Pos = lMinionSquare[iRand];
                        lMinionSquare.RemoveAt(iRand);

                        AddElement_Enemy(v2Pos, 0, "Spawn_Goblin", iGoblinTier);
                        // The new enemy is found again by its square, which the search left free
                        // of any unit, so its owner can be set.
                        int iMinion = Enemy_GetIndex(v2Pos);
                        lEnemy[iMinion].m_iBossOwner = lEnemy[i].m_iBossID;
                        lEnemy[i].m_iMinionsSpawning++;
                    }
                }

                //Spawns water elemental
                else
                {
                    int iRand = randomizer.Next(lMinionSquare.Count);
                    v2Pos = lMinionSquare[iRand];
                    lMinionSquare.RemoveAt(iRand);

                    AddElement_Enemy(v2Pos, 0, "Spawn_Water", 1);
                    int iMinion = Enemy_GetIndex(v2Pos);
                    lEnemy[iMinion].m_iBossOwner = lEnemy[i].m_iBossID;
                    lEnemy[i].m_iMinionsSpawning++;
                }

                // The shockwave plays at the shaman only when at least one minion was placed.
                AddDynamicEffect(lEnemy[i].m_v2Position, 0, "ShamanShockwave");

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Carves a blast shape around a dying boss into open floor, then spawns two follow-up enemies
    /// for Shaman, Lich or Spiderqueen; any other type gets only the effect. The shape is symmetric
    /// about the 2×2 block at p_v2Position: rows Y and Y+1 span X-2..X+3, rows Y-1 and Y+2 span
    /// X-1..X+2, and rows Y-2 and Y+3 span X..X+1, 24 squares in all.
    /// </summary>
    private void BossExplosion(Vector2 p_v2Position, string p_sBossType)
    {
        Vector2 v2Square = new Vector2();

        for (int x = 0; x < 4; x++)
        {
            v2Square = new Vector2(p_v2Position.X - 1 + x, p_v2Position.Y - 1);

            // A square is opened only when BossExplosion_SquareCheck passes. Opening sets the map
            // value to 1 and clears any mineral.
            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }
        for (int x = 0; x < 4; x++)
        {
            v2Square = new Vector2(p_v2Position.X - 1 + x, p_v2Position.Y + 2);

            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }
        for (int y = 0; y < 6; y++)
        {
            v2Square = new Vector2(p_v2Position.X - 2 + y, p_v2Position.Y);

            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }
        for (int y = 0; y < 6; y++)
        {
            v2Square = new Vector2(p_v2Position.X - 2 + y, p_v2Position.Y + 1);

            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }
        for (int y = 0; y < 2; y++)
        {
            v2Square = new Vector2(p_v2Position.X + y, p_v2Position.Y - 2);

            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }
        for (int y = 0; y < 2; y++)
        {
            v2Square = new Vector2(p_v2Position.X + y, p_v2Position.Y + 3);

            if (BossExplosion_SquareCheck(v2Square))
            {
                abyGameMap[(int)v2Square.X, (int)v2Square.Y] = 1;
                abyGameMapMinerals[(int)v2Square.X, (int)v2Square.Y] = 0;
            }
        }

        AddDynamicEffect(p_v2Position, 0, "Boss Explosion");

        if (p_sBossType == "Shaman")
        {
            // Both spawns sit on edge neighbours of the block, squares inside the shape the loops
            // above opened wherever the neighbour check allowed.
            AddElement_Enemy(p_v2Position + new Vector2(0, -1), 1, "Goblin", 3);
            AddElement_Enemy(p_v2Position + new Vector2(-1, 1), 1, "Goblin", 3);
        }
        else if (p_sBossType == "Lich")
        {
            AddElement_Enemy(p_v2Position + new Vector2(0, -1), 1, "Zombie", 1);	
            AddElement_Enemy(p_v2Position + new Vector2(-1, 1), 1, "Zombie", 1);
        }
        else if (p_sBossType == "Spiderqueen")
        {
            AddElement_Enemy(p_v2Position + new Vector2(0, -1), 1, "Drow", 1);
            AddElement_Enemy(p_v2Position + new Vector2(-1, 1), 1, "Drow", 1);
        }
    }

    /// <summary>
    /// Tests the four orthogonal neighbours of the square, not the square itself, and returns false
    /// if any of them has a positive overlay, lava, water or disarmed value. Neighbour indexes are
    /// used without bounds checks, so the square must lie at least one tile inside the arrays.
    /// </summary>
    private bool BossExplosion_SquareCheck(Vector2 p_v2Position)
    {
        int iX = (int)p_v2Position.X; int iY = (int)p_v2Position.Y;

        if (abyGameMapOverlay[iX - 1, iY] > 0 || abyGameMapLava[iX - 1, iY] > 0 || abyGameMapWater[iX - 1, iY] > 0 || abyGameMapDisarmed[iX - 1, iY] > 0 ||
            abyGameMapOverlay[iX + 1, iY] > 0 || abyGameMapLava[iX + 1, iY] > 0 || abyGameMapWater[iX + 1, iY] > 0 || abyGameMapDisarmed[iX + 1, iY] > 0 ||
            abyGameMapOverlay[iX, iY + 1] > 0 || abyGameMapLava[iX, iY + 1] > 0 || abyGameMapWater[iX, iY + 1] > 0 || abyGameMapDisarmed[iX, iY + 1] > 0 ||
            abyGameMapOverlay[iX, iY - 1] > 0 || abyGameMapLava[iX, iY - 1] > 0 || abyGameMapWater[iX, iY - 1] > 0 || abyGameMapDisarmed[iX, iY - 1] > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cancels a Shaman's summon, doing nothing unless the enemy is a Shaman with m_iAction 1. With
    /// p_bKillSpawns it removes every enemy whose m_iBossOwner equals the shaman's m_iBossID. It
    /// then resets the shaman to action -1, animation frame 0 and Idle.
    /// </summary>
    private void Boss_AbortSummon(int p_index, bool p_bKillSpawns)
    {
        if (lEnemy[p_index].m_sEnemyType == "Shaman" && lEnemy[p_index].m_iAction == 1)
        {
            //page SUMMON: 363/363/XNA

            //Kill minions
            if (p_bKillSpawns)
            {
                // Walking backward keeps each removal from shifting an entry that has not been
                // checked yet.
                for (int x = lEnemy.Count - 1; x >= 0; x--)
                {
                    if (lEnemy[x].m_iBossOwner == lEnemy[p_index].m_iBossID)
                    {
                        RemoveElement_Enemy(x);
                        // Removing an entry before the shaman shifts the shaman down one place, so
                        // p_index follows it: with the shaman at 5, removing a minion at 2 leaves
                        // the shaman at 4.
                        if (x < p_index)
                            p_index--;
                    }
                }
            }

            //Reset shaman
            lEnemy[p_index].m_fActionProgress = 0;
            lEnemy[p_index].m_iAction = -1;
            lEnemy[p_index].m_iAnimation = 0;
            lEnemy[p_index].m_sAnimation = "Idle";
        }
    }

    /// <summary>
    /// m_iWebbed gets the duration times 63, so 2 seconds store 126, and all four move-speed fields
    /// are set to 1.
    /// </summary>
    private void Spider_WebDwarf(int p_iDwarf, int p_iDurationsInSeconds)
    {
        lDwarf[p_iDwarf].m_iWebbed = p_iDurationsInSeconds * 63;
        lDwarf[p_iDwarf].m_fMoveSpeed = 1f;
        lDwarf[p_iDwarf].m_fMoveSpeedTrue = 1f;
        lDwarf[p_iDwarf].m_fMoveSpeedArrow = 1;
        lDwarf[p_iDwarf].m_fMoveSpeedPath = 1;
    }

    /// <summary>
    /// Picks a landing square for a Spiderqueen jump. On success it sets action 1, resets progress,
    /// sets the Jump animation and stores the target in m_v2BufferPosition. Within 35 of the city
    /// it tries four fixed squares beside the city; farther out it searches three areas in turn.
    /// Returns false if no square passes Spiderqueen_CheckArea. sDebug3 records the last stage
    /// reached.
    /// </summary>
    private bool Spiderqueen_Jump(int iBoss)
    {
        if (Vector2.Distance(lEnemy[iBoss].m_v2Position, xCity.m_v2Position) < 35)
        {
            //Spider is close to the city
            sDebug3 = "SpiderQueenJump01";

            int iX, iY;
            // Pass 0 uses the values set at the top of the loop, (+4,0) from the city; passes 1 to
            // 3 try (-3,0), (+1,+4) and (+1,-3), and the first square with no enemy that passes
            // the area check wins.
            for (int x = 0; x < 4; x++)
            {
                iX = (int)xCity.m_v2Position.X + 4;
                iY = (int)xCity.m_v2Position.Y;
                if (x == 1)
                {
                    iX = (int)xCity.m_v2Position.X - 3;
                    iY = (int)xCity.m_v2Position.Y;
                }
                if (x == 2)
                {
                    iX = (int)xCity.m_v2Position.X + 1;
                    iY = (int)xCity.m_v2Position.Y + 4;
                }
                if (x == 3)
                {
                    iX = (int)xCity.m_v2Position.X + 1;
                    iY = (int)xCity.m_v2Position.Y - 3;
                }

                if (Enemy_GetIndex(new Vector2(iX, iY)) == -1 && Spiderqueen_CheckArea(iX, iY))
                {
                    lEnemy[iBoss].m_iAction = 1;
                    lEnemy[iBoss].m_fActionProgress = 0;
                    lEnemy[iBoss].m_sAnimation = "Jump";
                    lEnemy[iBoss].m_iAnimation = 0;
                    lEnemy[iBoss].m_v2BufferPosition = new Vector2(iX, iY);
                    sDebug3 = "SpiderQueenJumpEnd";
                    return true;
                }
            }
        }
        else
        {
            //Spider is far away to the city
            //Find towards direction
            Vector2 v2Dir = xCity.m_v2Position - lEnemy[iBoss].m_v2Position;
            // This branch runs only at distance 35 or more, so the vector is never zero when
            // normalized. Scaling to 20 aims 20 tiles toward the city: a direction of (4,3)
            // becomes (16,12).
            v2Dir.Normalize(); v2Dir *= 20;

            int iX = (int)(v2Dir.X + lEnemy[iBoss].m_v2Position.X);
            int iY = (int)(v2Dir.Y + lEnemy[iBoss].m_v2Position.Y);
            int cX, cY;
            sDebug3 = "SpiderQueenJump02";
            // Scans a 20×20 block around that point, offsets -10 to +9, for open floor with no
            // overlay that passes the area check.
            for (int x = 0; x < 20; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    cX = iX + x - 10; cY = iY + y - 10;
                    // The break leaves only the inner loop, so the rest of that column is skipped
                    // and the next column is still tried.
                    if (TordavoMath.IsCloseToBorder(new Vector2(cX, cY), playFieldWidth, playFieldHeight, 3))
                        break;

                    if (abyGameMap[cX, cY] == 1 && abyGameMapOverlay[cX, cY] == 0 && Spiderqueen_CheckArea(cX, cY))
                    {
                        lEnemy[iBoss].m_iAction = 1;
                        lEnemy[iBoss].m_fActionProgress = 0;
                        lEnemy[iBoss].m_sAnimation = "Jump";
                        lEnemy[iBoss].m_iAnimation = 0;
                        lEnemy[iBoss].m_v2BufferPosition = new Vector2(cX, cY);
                        sDebug3 = "SpiderQueenJumpEnd";
                        return true;
                    }
                }
            }

            //Global direction not small in any axis -> Pick axis as wanted
            float fX = v2Dir.X; float fY = v2Dir.Y;
            if (fX < 0) fX *= -1;
            if (fY < 0) fY *= -1;

            // The smaller component is negated, mirroring the aim across the dominant axis:
            // (16,12) becomes (16,-12). The second search is therefore a sideways alternative that
            // still heads mostly the same way.
            if (fX >= fY)
            {
                v2Dir.Y = v2Dir.Y * -1;
            }
            else
            {
                v2Dir.X = v2Dir.X * -1;
            }

            iX = (int)(v2Dir.X + lEnemy[iBoss].m_v2Position.X);
            iY = (int)(v2Dir.Y + lEnemy[iBoss].m_v2Position.Y);
            sDebug3 = "SpiderQueenJump03";
            for (int x = 0; x < 20; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    cX = iX + x - 10; cY = iY + y - 10;
                    if (TordavoMath.IsCloseToBorder(new Vector2(cX, cY), playFieldWidth, playFieldHeight, 3))
                        break;

                    if (abyGameMap[cX, cY] == 1 && abyGameMapOverlay[cX, cY] == 0 && Spiderqueen_CheckArea(cX, cY))
                    {
                        lEnemy[iBoss].m_iAction = 1;
                        lEnemy[iBoss].m_fActionProgress = 0;
                        lEnemy[iBoss].m_sAnimation = "Jump";
                        lEnemy[iBoss].m_iAnimation = 0;
                        lEnemy[iBoss].m_v2BufferPosition = new Vector2(cX, cY);
                        sDebug3 = "SpiderQueenJumpEnd";
                        return true;
                    }
                }
            }

            //Pick all squares within 25 squares
            iX = (int)lEnemy[iBoss].m_v2Position.X;
            iY = (int)lEnemy[iBoss].m_v2Position.Y;
            sDebug3 = "SpiderQueenJump04";
            // Whenever x or y reaches 20 it jumps to 30, so offsets -5 to +4 are skipped on both
            // axes. Only four 20×20 corner blocks are scanned, covering offsets -25 to -6 and +5
            // to +24 from the boss. Bounds are tested inline here instead of with IsCloseToBorder.
            for (int x = 0; x < 50; x++)
            {
                for (int y = 0; y < 50; y++)
                {
                    if (x == 20)
                    {
                        x = 30;
                    }
                    if (y == 20)
                    {
                        y = 30;
                    }

                    cX = iX + x - 25; cY = iY + y - 25;
                    if (cX >= 2 && cX <= playFieldWidth -2 && cY >= 2 && cY <= playFieldHeight - 2 &&
                        abyGameMap[cX, cY] == 1 && abyGameMapOverlay[cX, cY] == 0 && Spiderqueen_CheckArea(cX, cY))
                    {
                        lEnemy[iBoss].m_iAction = 1;
                        lEnemy[iBoss].m_fActionProgress = 0;
                        lEnemy[iBoss].m_sAnimation = "Jump";
                        lEnemy[iBoss].m_iAnimation = 0;
                        lEnemy[iBoss].m_v2BufferPosition = new Vector2(cX, cY);
                        sDebug3 = "SpiderQueenJumpEnd";
                        return true;
                    }
                }
            }
        }

        //No new position
        sDebug3 = "SpiderQueenEndF";
        return false;
    }

    /// <summary>
    /// Checks that the boss could occupy a landing square. No hole or outpost may lie in the 4×4
    /// block from (iX-1,iY-1) to (iX+2,iY+2). Every square of a diamond one tile wider than the
    /// shape carved on landing must also pass Spiderqueen_CheckSquare: rows iY and iY+1 span
    /// iX-3..iX+4, rows iY-1 and iY+2 span iX-2..iX+3, rows iY-2 and iY+3 span iX-1..iX+2, and rows
    /// iY-3 and iY+4 span iX..iX+1.
    /// </summary>
    private bool Spiderqueen_CheckArea(int iX, int iY)
    {
        //Check Spiderqueen filling
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                if (Hole_ExistAt(iX + x - 1, iY + y - 1))
                    return false;
                if (Outpost_GetIndex(new Vector2(iX + x - 1, iY + y - 1)) > -1)
                    return false;
            }
        }

        for (int x = 0; x < 8; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 3 + x, iY))
                return false;
        }
        for (int x = 0; x < 8; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 3 + x, iY + 1))
                return false;
        }
        for (int x = 0; x < 6; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 2 + x, iY + 2))
                return false;
        }

        for (int x = 0; x < 6; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 2 + x, iY - 1))
                return false;
        }
        for (int x = 0; x < 4; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 1 + x, iY - 2))
                return false;
        }

        for (int x = 0; x < 4; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 1 + x, iY + 3))
                return false;
        }

        for (int x = 0; x < 2; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 0 + x, iY + 4))
                return false;
        }

        for (int x = 0; x < 2; x++)
        {
            if (!Spiderqueen_CheckSquare(iX - 0 + x, iY - 3))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Rejects squares closer than 2 to the low edges or above playFieldWidth - 2 and
    /// playFieldHeight - 2, both inclusive limits, and any square with lava, water, disarmed or
    /// overlay data.
    /// </summary>
    private bool Spiderqueen_CheckSquare(int iX, int iY)
    {
        //No map borders
        if (iX < 2 || iX > playFieldWidth - 2 || iY < 2 || iY > playFieldHeight - 2)
            return false;

        if (abyGameMapLava[iX, iY] > 0 || abyGameMapWater[iX, iY] > 0 || abyGameMapDisarmed[iX, iY] > 0 || abyGameMapOverlay[iX, iY] > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resolves a Spiderqueen landing at its current m_v2Position. It covers the same 24-square
    /// shape as BossExplosion, without the neighbour check. Each square is set to open floor, loses
    /// its mineral and goes through RemoveElement_Wall. Any dwarf found there is killed, and any
    /// other enemy is collected. The collected enemies are killed last, and then a shockwave effect
    /// plays.
    /// </summary>
    private void Spiderqueen_Land(int iBoss)
    {
        Vector2 v2Pos = lEnemy[iBoss].m_v2Position;
        Vector2 v2Buffer;
        List<Enemy> lEn = new List<Enemy>();

        for (int x = 0; x < 4; x++)
        {
            v2Buffer = new Vector2(v2Pos.X - 1 + x, v2Pos.Y - 1);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            // The dwarf lookup uses the overload with true, the one SquareCheck_NoDwarfOrEnemy
            // uses for buffer positions.
            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            // The landing boss is excluded; other enemies are kept as Enemy references, not
            // indices, until the carving is done.
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }
        for (int x = 0; x < 4; x++)
        {
            v2Buffer = new Vector2(v2Pos.X - 1 + x, v2Pos.Y + 2);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }
        for (int x = 0; x < 6; x++)
        {
            v2Buffer = new Vector2(v2Pos.X - 2 + x, v2Pos.Y);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }
        for (int x = 0; x < 6; x++)
        {
            v2Buffer = new Vector2(v2Pos.X - 2 + x, v2Pos.Y + 1);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }
        for (int x = 0; x < 2; x++)
        {
            v2Buffer = new Vector2(v2Pos.X + x, v2Pos.Y - 2);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }
        for (int x = 0; x < 2; x++)
        {
            v2Buffer = new Vector2(v2Pos.X + x, v2Pos.Y + 3);

            abyGameMap[(int)v2Buffer.X, (int)v2Buffer.Y] = 1;
            abyGameMapMinerals[(int)v2Buffer.X, (int)v2Buffer.Y] = 0;

            if (Dwarf_GetIndex(v2Buffer, true) > -1)
                KillDwarf(Dwarf_GetIndex(v2Buffer, true), "Jump");
            if (Enemy_GetIndex(v2Buffer, true) > -1 && Enemy_GetIndex(v2Buffer, true) != iBoss)
                lEn.Add(lEnemy[Enemy_GetIndex(v2Buffer, true)]);

            RemoveElement_Wall(v2Buffer);
        }

        // Each enemy's index is looked up again with IndexOf just before it is killed, so it
        // matches the list as it stands after earlier kills; bosses go through KillBoss and the
        // rest through KillEnemy.
        for (int x = 0; x < lEn.Count; x++)
        {
            if (lEn[x].m_sEnemyCategory == "Boss")
                KillBoss(lEnemy.IndexOf(lEn[x]));
            else
                KillEnemy(lEnemy.IndexOf(lEn[x]), "Jump");
        }
        AddDynamicEffect(v2Pos, 1, "ShamanShockwave");
    }

    /// <summary>
    /// Places a small spider above the boss and a spider at (-1,2). With bFinal set it also places
    /// a spider at (2,1) and a small spider at (-1,-1). Each spawn gets a particle effect at its
    /// tile position scaled by 58 and shifted by v2StdOffset.
    /// </summary>
    private void Spiderqueen_SummonSwarm(int iBoss, bool bFinal)
    {
        //Summons 2 or 4 spiders
        Vector2 v2Pos = lEnemy[iBoss].m_v2Position + new Vector2(0, -1);
        AddElement_Enemy(v2Pos, 0, "SmallSpider", 1);
        AddParticleEffect(v2Pos * 58f + v2StdOffset, "Minion Summon Explosion");

        v2Pos = lEnemy[iBoss].m_v2Position + new Vector2(-1, 2);
        AddElement_Enemy(v2Pos, 0, "Spider", 1);
        AddParticleEffect(v2Pos * 58f + v2StdOffset, "Minion Summon Explosion");

        if (bFinal)
        {
            v2Pos = lEnemy[iBoss].m_v2Position + new Vector2(2, 1);
            AddElement_Enemy(v2Pos, 0, "Spider", 1);
            AddParticleEffect(v2Pos * 58f + v2StdOffset, "Minion Summon Explosion");

            v2Pos = lEnemy[iBoss].m_v2Position + new Vector2(-1, -1);
            AddElement_Enemy(v2Pos, 0, "SmallSpider", 1);
            AddParticleEffect(v2Pos * 58f + v2StdOffset, "Minion Summon Explosion");        
        }

    }

    /// <summary>
    /// Lays one egg on a random edge neighbour of the boss's 2×2 block that has no dwarf or enemy
    /// at either its position or a buffer position. sType "SmallSpider" picks the small spawn and
    /// any other value the large one. When all eight squares are taken, nothing spawns.
    /// </summary>
    private void Spiderqueen_LayEgg(string sType, int i)
    {
        //Lays 1 "egg"
        Vector2 v2Pos = lEnemy[i].m_v2Position;

        List<Vector2> lFreeSquares = new List<Vector2>();

        //Check all border squares
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(-1, 0), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(-1, 0));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(-1, 1), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(-1, 1));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(2, 0), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(2, 0));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(2, 1), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(2, 1));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(0, -1), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(0, -1));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(1, -1), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(1, -1));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(0, 2), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(0, 2));
        if (SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(1, 2), true, true))
            lFreeSquares.Add(v2Pos + new Vector2(1, 2));

        if (lFreeSquares.Count > 0)
        {
            if (sType == "SmallSpider")
                AddElement_Enemy(lFreeSquares[randomizer.Next(lFreeSquares.Count)], 0, "Spawn_SmallSpider", 1);
            else
                AddElement_Enemy(lFreeSquares[randomizer.Next(lFreeSquares.Count)], 0, "Spawn_LargeSpider", 1);
        }
    }

    private int SquareCheck_Allowed(Vector2 p_v2Position)
    {
        //checks type of square, like lava
        //OUTPUT: 0=No, 9 = Normal, 10 = No entry
        //page WALK: 467/467/XNA
        return SquareCheck_Allowed((int)p_v2Position.X, (int)p_v2Position.Y);
    }

    /// <summary>
    /// No-entry is tested first, so a no-entry square returns 10 even when it is open floor; any
    /// map value other than 1 gives 0.
    /// </summary>
    private int SquareCheck_Allowed(int p_iX, int p_iY)
    {
        //checks type of square, like lava
        //OUTPUT: 0=No, 9 = Normal, 10 = No entry
        //page WALK: 467/467/XNA

        if (abyGameMapNoEntry[p_iX, p_iY] == 1)
            return 10;
        else if (abyGameMap[p_iX, p_iY] == 1)
            return 9;
        else
            return 0;
    }

    /// <summary>
    /// Each flag enables one test: p_TruePos requires no dwarf or enemy at the position itself, and
    /// p_bBufferPos requires none through the lookups with true. With both flags false it returns
    /// true without looking.
    /// </summary>
    private bool SquareCheck_NoDwarfOrEnemy(Vector2 p_v2Pos, bool p_TruePos, bool p_bBufferPos)
    {
        if ((!p_TruePos || (Dwarf_GetIndex(p_v2Pos) == -1 && Enemy_GetIndex(p_v2Pos) == -1)) &&
            (!p_bBufferPos || (Dwarf_GetIndex(p_v2Pos, true) == -1 && Enemy_GetIndex(p_v2Pos, true) == -1)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overloads without a case pass "All" to the three-argument check; a Vector2 is truncated to
    /// ints first, so 2.7 becomes 2.
    /// </summary>
    private bool SquareCheck_IsClear(Vector2 p_v2Position)
    {
        //check type of square, like lava
        //page WALK: 467/467/XNA

        return SquareCheck_IsClear((int)p_v2Position.X, (int)p_v2Position.Y, "All");
    }

    private bool SquareCheck_IsClear(Vector2 p_v2Position, string p_sCase)
    {
        //check type of square, like lava
        //page WALK: 467/467/XNA

        return SquareCheck_IsClear((int)p_v2Position.X, (int)p_v2Position.Y, p_sCase);
    }

    /// <summary>
    /// Integer form of the default check, the same as passing "All".
    /// </summary>
    private bool SquareCheck_IsClear(int p_iX, int p_iY)
    {
        //check type of square, like lava
        //page WALK: 467/467/XNA

        return SquareCheck_IsClear(p_iX, p_iY, "All");
    }
}
}
