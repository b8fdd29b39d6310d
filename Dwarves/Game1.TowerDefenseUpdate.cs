/*
 * Runs one frame of tower defense mode: towers update first, then either the digging dwarf's trip
 * back to the city or the countdown of enemy spawn orders, and last the wave progression check.
 * While a digging dwarf exists, its path is recalculated, it is sped up once FindPath_Return gives
 * a usable result, it leaves dust behind it, and it is removed from lDwarf when it stands on
 * ground City_IsGroundNice accepts. Otherwise each SpawnSign counts down its first order, spawns
 * enemies from it, and seals itself once its orders are gone and lEnemy is empty. The wave chain
 * compares DefeatedSpawns() with the number of signs; a matching block appends new signs, sets
 * iWave and the wave flags, posts warnings, calls CalculateWaveEnemyCount and returns. In this
 * method signs are only appended, so later waves reuse the positions of the first four entries,
 * and past wave 50 one open-ended block keeps adding four-sign waves with growing HP and speed
 * increases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
    /// <summary>
    /// Constains all the functions the game executes every frame.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Contains all the elemental updates for tower defense mode.
        /// </summary>
        public void TowerDefense_MainUpdate()
        {
            // Towers are updated before anything else, on every frame, whether the digging dwarf
            // is out or enemies are spawning. They also update on frames when a wave block below
            // fires and returns early, because this call comes before every return in the method.
            TowerDefense_UpdateTowers();

            // Ai for the digging dwarf that pops  out during digging mode.
            if (xTowerDefense.xDiggingDwarf != null)
            {
                // Cleared on every frame that the dwarf exists and set again in the else branch.
                // So bSpawning always matches whether the spawn countdown ran on this frame. No
                // spawn sign counts down while the dwarf is out, so the orders of a freshly added
                // sign wait until the dwarf is gone.
                xTowerDefense.bSpawning = false;
                // This recalculates the path the dwarf takes in the tower defense mode.
                    int iPriorityInt = 0;
                    // The outer if has already ruled out null, so this check always passes here.
                    // iPriorityInt ends up equal to the dwarf's m_iPathPriority; its starting
                    // value of 0 only matters if that check fails.
                    if (xTowerDefense.xDiggingDwarf != null)
                        iPriorityInt = xTowerDefense.xDiggingDwarf.m_iPathPriority;

                // A new path is computed only when the dwarf has no path priority (0) and
                // m_iDirectionOCD is 0, 1 or negative. Any other priority or a larger
                // m_iDirectionOCD keeps the current path for this frame, and both values are
                // checked again on the next frame.
                if (iPriorityInt == 0 && xTowerDefense.xDiggingDwarf.m_iDirectionOCD <= 1)
                {
                    // This runs before FindPath_Return below, so the return-path query on this
                    // frame sees any position or direction state the recalculation leaves behind.
                    TowerDefense_RecalculateDwarfPath();
                }
                // Calculate what path the dwarf should take back into the city.
                int _iPath = FindPath_Return(xTowerDefense.xDiggingDwarf.m_v2Position, -1);


                // Only results from 0 upward, other than 4, switch the dwarf to returning. A
                // result of -1 or 4 leaves its objective and speeds untouched, so a dwarf already
                // marked "Return Home" keeps that objective even on frames where the query fails.
                if (_iPath > -1 && _iPath != 4)
                {
                    xTowerDefense.xDiggingDwarf.m_sObjective = "Return Home";
                    // The same product is written to all three speed fields on each frame the
                    // condition holds, so changes made to them elsewhere are overwritten here.
                    // Example: with m_fMoveSpeedBase 0.02 each field becomes 0.02 * 53.7 = 1.074.
                    // Because the value comes from the base and not from the current speed,
                    // repeated frames do not compound.
                    xTowerDefense.xDiggingDwarf.m_fMoveSpeed = xTowerDefense.xDiggingDwarf.m_fMoveSpeedBase * 53.7f;
                    xTowerDefense.xDiggingDwarf.m_fMoveSpeedPath = xTowerDefense.xDiggingDwarf.m_fMoveSpeedBase * 53.7f;
                    xTowerDefense.xDiggingDwarf.m_fMoveSpeedArrow = xTowerDefense.xDiggingDwarf.m_fMoveSpeedBase * 53.7f;

                }

                // Dust is emitted only while the dwarf is returning home and its m_iAction is 0.
                // Since the objective stays "Return Home" once set, this effect repeats on every
                // such frame until the dwarf is removed.
                if (xTowerDefense.xDiggingDwarf.m_sObjective == "Return Home" && xTowerDefense.xDiggingDwarf.m_iAction == 0)
                {
                    // The dwarf's position is pushed along its direction vector by a fraction of
                    // the step it has covered, and then the whole sum is scaled by 58. Example:
                    // position (12, 30), direction vector (0, 1) and m_fMoveProgress 500 give (12,
                    // 30 + 1/1000 * 500) = (12, 30.5), which times 58 is (696, 1769). Division
                    // comes before the multiply by progress, so the progress is divided by 1000.
                    Vector2 _v2Effect = 58.0f * (xTowerDefense.xDiggingDwarf.m_v2Position + DirectionToVector2(xTowerDefense.xDiggingDwarf.m_iDirection) / 1000.0f * xTowerDefense.xDiggingDwarf.m_fMoveProgress);
                    // v2StdOffset is added after the 58 scaling, so it is a fixed shift in the
                    // scaled coordinates and is not multiplied itself.
                    AddParticleEffect(_v2Effect + v2StdOffset, "Dust");
                }
                
                // If the diggging dwarf is near the city
                if (City_IsGroundNice(xTowerDefense.xDiggingDwarf.m_v2Position))
                {
                    // The dwarf is removed from lDwarf before the field is cleared, because the
                    // field is the only reference this method holds to it. If the two lines were
                    // swapped, Remove would receive null and the dwarf would stay in lDwarf. With
                    // the field now null, the next frame takes the spawning branch.
                    lDwarf.Remove(xTowerDefense.xDiggingDwarf);
                    xTowerDefense.xDiggingDwarf = null;
                }
            }
            else
            {
                // Spawns enemies
                
                xTowerDefense.bSpawning = true;

                // Every sign ever added is visited on each frame, including old signs whose orders
                // are spent and that are already sealed. Those signs fail both tests below and
                // cost only the checks. At most one enemy is spawned per sign per frame, because
                // only the first order of a sign is examined.
                for (int iSp = 0; iSp < xTowerDefense.lxSpawnSigns.Count; iSp++)
                {
                    // The sign is read once per iteration, and the spawn call below reads
                    // lxSpawnSigns[iSp] again. Both refer to the same sign because nothing in this
                    // loop adds to or removes from lxSpawnSigns.
                    SpawnSign _xSign = xTowerDefense.lxSpawnSigns[iSp];
                    // Checks if the current spawn sign has elements left to spawn.
                    if (_xSign.lxOrders.Count > 0)
                    {

                        // Only the head order counts down; the orders behind it do not move until
                        // it is removed. The delays in a list are therefore gaps after the
                        // previous order ends, not times measured from the start of the wave.
                        _xSign.lxOrders[0].iDelay--;

                        // The decrement comes before the test, so an order that reaches this point
                        // with iDelay 1 spawns on that same frame, and a delay of 0 or less spawns
                        // at once. Example trace with iDelay 2, iRepeat 1, iRepeatDelay 3: frame 1
                        // gives delay 1; frame 2 gives 0, spawns, and sets delay 3 and repeat 0;
                        // frames 3–5 count 2, 1, 0 and spawn again; repeat is 0, so the order is
                        // removed. That is two enemies in total.
                        if (_xSign.lxOrders[0].iDelay <= 0)
                        {
                            // Each spawn uses the sign's position together with the head order's
                            // enemy type and level. The second argument is always 0 in this
                            // method.
                            AddElement_Enemy(xTowerDefense.lxSpawnSigns[iSp].v2Pos, 0, _xSign.lxOrders[0].sEnemyType, _xSign.lxOrders[0].iEnemyLevel);

                            // The enemy just created is taken to be the last entry of lEnemy, so
                            // this step relies on AddElement_Enemy appending its new enemy to the
                            // end of lEnemy. Blobs are skipped and keep whatever
                            // m_v2TowerDefenseOffset they already had.
                            if (lEnemy[lEnemy.Count - 1].m_sEnemyType != "Blob")
                            {
                                // randomizer.Next(30) returns 0 to 29, so each axis gets an offset
                                // from -15 to 14, with the two axes drawn separately. Example:
                                // draws of 7 and 22 give (-8, 7). Enemies that spawn at the same
                                // sign therefore do not sit exactly on top of each other.
                                lEnemy[lEnemy.Count - 1].m_v2TowerDefenseOffset = new Vector2(-15 + randomizer.Next(30), -15 + randomizer.Next(30));
                            }
                            // iRepeat counts the extra enemies after the first, so an order spawns
                            // iRepeat + 1 enemies. After the first spawn, each further spawn waits
                            // iRepeatDelay frames instead of the original iDelay.
                            if (_xSign.lxOrders[0].iRepeat > 0)
                            {
                                _xSign.lxOrders[0].iDelay = _xSign.lxOrders[0].iRepeatDelay;
                                _xSign.lxOrders[0].iRepeat--;
                            }
                            else
                            {
                                // Removing the head order lets the next order start counting down
                                // on the next frame. The next order is not processed in this
                                // frame, because the loop moves on to the next sign.
                                _xSign.lxOrders.RemoveAt(0);
                            }
                        }
                    }
                    // Seals the gates
                    else if (_xSign.bIsSealed != true && lEnemy.Count == 0)
                    {
                        // A sign seals only when it has no orders left and lEnemy is completely
                        // empty, counting enemies from every sign. A sign that finishes early
                        // therefore stays unsealed until the whole field is clear. It can still
                        // seal while another sign has orders waiting, if no enemy happens to be
                        // alive on that frame. Once sealed, it is never unsealed in this method.
                        _xSign.bIsSealed = true;
                    }
                }
            }

            /* 
             * Wave progression: once every gate of the current wave has been
             * defeated, the next wave opens its gates. The first waves also
             * grant a digging allowance.
             */

            if (xTowerDefense.DefeatedSpawns() == 1 && xTowerDefense.lxSpawnSigns.Count == 1)
            {

                // Clears away any warnings.
                lWarning.Clear();

                // Waves 2–4 each try one fixed starting point first. Only if FindPath from that
                // point to the city returns -1 as its first element does the loop below fall back
                // to random points.
                Vector2 _v2Pos = new Vector2(40, 70);
                bool bPathFound = false;

                // Cycles through coordinates until it finds one from which can be found a path to the City. 
                while (!bPathFound)
                {
                    // The loop ends only through this break, because bPathFound is never set. The
                    // first try uses the fixed point; every retry uses a random one.
                    if (FindPath(_v2Pos, xCity.m_v2Position, "TD_DIGGER")[0] != -1)
                        break;

                    // Retry points for the wave-2 gate: Next(30) + 10 gives x from 10 to 39, and
                    // 90 - Next(30) gives y from 61 to 90. The fixed first try at x = 40 lies just
                    // outside this x range, so the random retries never land on it again.
                    _v2Pos = new Vector2(randomizer.Next(30) + 10, -randomizer.Next(30) + 90);
                }

                // Spawns the digging dwarf.
                TowerDefense_SpawnDiggerDwarf(_v2Pos);

                // These orders become the new gate's queue; the list is read from front to back by
                // the spawn loop, one order at a time. Only Goblin, SmallSpider and Spider orders
                // appear in this wave.
                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 1, 30));
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 2, 30));
                _lxMove.Add(new SpawnSign.Order(600, "Goblin", 1, 3, 40));
                _lxMove.Add(new SpawnSign.Order(500, "Goblin", 1, 4, 40));
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 2, 2, 40));
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 3, 3, 40));
                _lxMove.Add(new SpawnSign.Order(600, "Goblin", 2, 4, 40));
                _lxMove.Add(new SpawnSign.Order(600, "SmallSpider", 1, 3, 20));
                _lxMove.Add(new SpawnSign.Order(600, "SmallSpider", 1, 6, 20));
                _lxMove.Add(new SpawnSign.Order(600, "Spider", 1, 3, 40));

                // Warnings.
                AddElement_Warning(_v2Pos, 2, "250G Tunnel Allowance! We're so nice!", Color.Red);
                // Both warnings are placed at the new gate's position. lWarning was cleared at the
                // top of this block, so these are the only warnings right after this wave starts.
                AddElement_Warning(_v2Pos, 2, "Wave Two! A new Gate has opened! Make use of your existing towers!", Color.Red);

                // iWave is set directly to the wave number rather than incremented, so each block
                // fixes the value no matter what it held before. Only the open-ended Armageddon
                // block at the end increments it.
                xTowerDefense.iWave = 2;

                // New Order
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(_v2Pos, _lxMove));

                // Recalculator - Number of orders per spawn in total.
                xTowerDefense.CalculateWaveEnemyCount();

                // Post Wave Reward
                USoGood_Add(USoGoodMaster.UGood.DiggingAllowance);
                // Returning here means at most one wave block can fire per frame. The new sign is
                // first processed by the spawn loop on the next frame, and at that point the
                // block's own condition no longer holds because lxSpawnSigns has grown.
                return;
            }
            // Each block checks for exactly the sign count that the previous block left behind:
            // wave 2 raised the count from 1 to 2. That chain is why no block fires twice. If a
            // block is changed to add a different number of signs, every later block's number has
            // to move by the same amount.
            if (xTowerDefense.DefeatedSpawns() == 2 && xTowerDefense.lxSpawnSigns.Count == 2)
            {

                lWarning.Clear();

                // Fixed first try for the wave-3 gate; it lies inside the random retry range
                // below.
                Vector2 _v2Pos = new Vector2(70, 65);
                bool bPathFound = false;

                while (!bPathFound)
                {
                    if (FindPath(_v2Pos, xCity.m_v2Position, "TD_DIGGER")[0] != -1)
                        break;

                    // Retry points for this gate: 90 - Next(30) gives x and y both from 61 to 90.
                    _v2Pos = new Vector2(-randomizer.Next(30) + 90, -randomizer.Next(30) + 90);
                }

                // The digger starts at the point that passed the path check. If it sets
                // xTowerDefense.xDiggingDwarf, the following frames take the digger branch at the
                // top of the method until the dwarf reaches the city.
                TowerDefense_SpawnDiggerDwarf(_v2Pos);

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                _lxMove.Add(new SpawnSign.Order(1, "Goblin", 2, 2, 30));
                 // The first order of this list has a delay of 1, so it spawns on the first frame
                 // this sign is counted down.
                 _lxMove.Add(new SpawnSign.Order(300, "SmallSpider", 1, 3, 10));
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 2, 30));
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 3, 2, 40));
                _lxMove.Add(new SpawnSign.Order(500, "Goblin", 4, 1, 40));
                _lxMove.Add(new SpawnSign.Order(600, "Goblin", 2, 2, 40));

                _lxMove.Add(new SpawnSign.Order(300, "SmallSpider", 1, 3, 10));
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 2, 30));
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 3, 2, 40));
                _lxMove.Add(new SpawnSign.Order(500, "Goblin", 4, 1, 40));
                _lxMove.Add(new SpawnSign.Order(600, "Goblin", 2, 2, 40));

                AddElement_Warning(_v2Pos, 2, "250G more in tunnel allowance!", Color.Red);
                AddElement_Warning(_v2Pos, 2, "Wave Three! Yet another one! Don't falter!", Color.Red);

                // Wave 3 is the second wave that opens a new gate position; after it, lxSpawnSigns
                // holds three entries.
                xTowerDefense.iWave = 3;

                // Appended as index 2. Later waves reach this gate's position through
                // lxSpawnSigns[2].v2Pos.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(_v2Pos, _lxMove));

                // Called after the new sign is in lxSpawnSigns. Moving this call above the Add
                // would run it before the sign exists in the list.
                xTowerDefense.CalculateWaveEnemyCount();
                // Each of waves 2, 3 and 4 grants one DiggingAllowance, so three in total. No
                // later block in this method adds one.
                USoGood_Add(USoGoodMaster.UGood.DiggingAllowance);
                return;
            }
            // This is the last block that creates a new gate position. The list goes from 4 to 5
            // entries here, so indices 0 to 3 are the only positions that later waves reuse.
            if (xTowerDefense.DefeatedSpawns() == 3 && xTowerDefense.lxSpawnSigns.Count == 3)
            {

                lWarning.Clear();

                // Fixed first try for the fourth gate, inside the random range below.
                Vector2 _v2Pos = new Vector2(70, 35);
                bool bPathFound = false;

                while (!bPathFound)
                {
                    if (FindPath(_v2Pos, xCity.m_v2Position, "TD_DIGGER")[0] != -1)
                        break;

                    // Retry range: x from 61 to 90 and y from 10 to 39.
                    _v2Pos = new Vector2(-randomizer.Next(30) + 90, randomizer.Next(30) + 10);
                }

                // This is the last digger this method spawns. From wave 5 on, no block calls
                // TowerDefense_SpawnDiggerDwarf, so the spawn branch runs on every frame.
                TowerDefense_SpawnDiggerDwarf(_v2Pos);

                // This wave brings Skeleton and Zombie orders into the mix for the first time,
                // which matches the warning text below.
                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 2, 2, 30));
                _lxMove.Add(new SpawnSign.Order(300, "SmallSpider", 1, 2, 10));
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 4, 30));
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 3, 1, 40));
                _lxMove.Add(new SpawnSign.Order(300, "Skeleton", 1, 0, 25));
                _lxMove.Add(new SpawnSign.Order(300, "Goblin", 1, 4, 10));
                _lxMove.Add(new SpawnSign.Order(100, "SmallSpider", 1, 2, 5));
                _lxMove.Add(new SpawnSign.Order(600, "Zombie", 1, 1, 10));

                // Unlike waves 2 and 3, iWave is set before the sign is added and the warnings are
                // posted. Nothing between these lines reads iWave, so the order makes no
                // difference.
                xTowerDefense.iWave = 4;

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(_v2Pos, _lxMove));

                AddElement_Warning(_v2Pos, 2, "The last free 250G you'll ever see!", Color.Red);
                AddElement_Warning(_v2Pos, 2, "Wave Four! Watch out for the undead from the fourth gate!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                USoGood_Add(USoGoodMaster.UGood.DiggingAllowance);
                return;
            }
            // From here on, new signs copy the position of one of the first four entries instead
            // of using a new digger point. No path search runs for these reused positions.
            if (xTowerDefense.DefeatedSpawns() == 4 && xTowerDefense.lxSpawnSigns.Count == 4)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                _lxMove.Add(new SpawnSign.Order(400, "Goblin", 3, 2, 40));
                _lxMove.Add(new SpawnSign.Order(200, "Skeleton", 1, 1, 25));
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 3, 3, 10));
                _lxMove.Add(new SpawnSign.Order(200, "Zombie", 1, 1, 10));
                _lxMove.Add(new SpawnSign.Order(300, "SmallSpider", 1, 3, 5));
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 3, 2, 10));

                // This sign opens at the position of entry 0, the gate that existed before any
                // digger. The indices 0–3 never shift, because Add only appends.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove));

                // The warning goes to the same reused position as the sign, and no digger or
                // allowance is involved in this wave.
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave Five! Recycling the gates!", Color.Red);

                xTowerDefense.iWave = 5;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }

            // Wave 6 starts when five signs exist and all five count as defeated.
            if (xTowerDefense.DefeatedSpawns() == 5 && xTowerDefense.lxSpawnSigns.Count == 5)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                // bHighHPWave is written here, but the spawn code in this method does not read it;
                // it stays false until wave 8 sets it.
                xTowerDefense.bHighHPWave = false;
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 1, 1, 20));
                _lxMove.Add(new SpawnSign.Order(400, "Zombie", 1, 1, 20));
                _lxMove.Add(new SpawnSign.Order(350, "SmallSpider", 1, 3, 10));
                _lxMove.Add(new SpawnSign.Order(350, "Skeleton", 1, 1, 25));
                _lxMove.Add(new SpawnSign.Order(350, "Spider", 1, 3, 30));

                // This sign reuses the position of the wave-3 gate, entry 2.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave Six! Herpdiderpdiderpdiderp!", Color.Red);

                xTowerDefense.iWave = 6;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This is the first block that appends two signs, so the count goes from 6 to 8 and
            // the next block waits for 8.
            if (xTowerDefense.DefeatedSpawns() == 6 && xTowerDefense.lxSpawnSigns.Count == 6)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 2, 20));
                _lxMove.Add(new SpawnSign.Order(300, "Spider", 1, 1, 20));
                _lxMove.Add(new SpawnSign.Order(250, "SmallSpider", 1, 4, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Spider", 1, 2, 25));

                // This sign reuses the wave-2 gate at entry 1.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove));


                // Assigning a new list to the local variable does not touch the list already
                // passed to the first SpawnSign. The second sign gets its own list and its own
                // Order objects, so the two queues count down separately.
                _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(200, "Spider", 1, 2, 20));
                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 3, 20));
                _lxMove.Add(new SpawnSign.Order(350, "Spider", 1, 3, 10));
                _lxMove.Add(new SpawnSign.Order(250, "SmallSpider", 1, 2, 25));

                // This sign reuses the wave-4 gate at entry 3; the two gates in this wave count
                // down in parallel in the spawn loop.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Two gates? That's cheating!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave Seven!", Color.Red);

                xTowerDefense.iWave = 7;


                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // No block checks for 7; the count jumps from 6 to 8 because the previous block added
            // two signs.
            if (xTowerDefense.DefeatedSpawns() == 8 && xTowerDefense.lxSpawnSigns.Count == 8)
            {

                lWarning.Clear();

                // This stays true only for wave 8; the next block sets it back to false.
                xTowerDefense.bHighHPWave = true;
                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 1, 1, 20));
                _lxMove.Add(new SpawnSign.Order(200, "Zombie", 1, 1, 20));
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 3, 1, 20));
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 4, 1, 20));

                // This wave's single sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove));

                xTowerDefense.iWave = 8;
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave Eight! HIGH HP WAVE! Blast them with all you've got!", Color.Red);


                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 9 needs nine signs, all defeated: the eight from before plus the one added by
            // wave 8.
            if (xTowerDefense.DefeatedSpawns() == 9 && xTowerDefense.lxSpawnSigns.Count == 9)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                // This clears the high-HP setting that wave 8 turned on.
                xTowerDefense.bHighHPWave = false;
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 1, 4, 20));
                _lxMove.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 20));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 6, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));

                xTowerDefense.iWave = 9;

                // This sign reuses the position of entry 2.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave Nine! Back to normal!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 10 to 12.
            if (xTowerDefense.DefeatedSpawns() == 10 && xTowerDefense.lxSpawnSigns.Count == 10)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 4, 20));
                _lxMove.Add(new SpawnSign.Order(300, "Spider", 1, 3, 20));
                _lxMove.Add(new SpawnSign.Order(250, "SmallSpider", 1, 4, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Spider", 1, 2, 25));

                // This sign reuses entry 1's position and gets its own list.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove));


                _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(100, "Spider", 1, 2, 20));
                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 4, 20));
                _lxMove.Add(new SpawnSign.Order(350, "Spider", 1, 3, 10));
                _lxMove.Add(new SpawnSign.Order(350, "SmallSpider", 1, 4, 25));

                // This sign reuses entry 3's position. As in wave 7, the gates at entries 1 and 3
                // open together.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove));
                xTowerDefense.iWave = 10;

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Two gates again!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave Ten!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 12 because the previous block added two signs.
            if (xTowerDefense.DefeatedSpawns() == 12 && xTowerDefense.lxSpawnSigns.Count == 12)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();


                // Drow orders first appear in this wave; the warning below refers to stealthed
                // enemies.
                _lxMove.Add(new SpawnSign.Order(200, "Drow", 1, 2, 20));
                _lxMove.Add(new SpawnSign.Order(200, "Zombie", 1, 0, 20));
                _lxMove.Add(new SpawnSign.Order(50, "Goblin", 1, 2, 10));
                _lxMove.Add(new SpawnSign.Order(200, "Drow", 1, 2, 20));
                _lxMove.Add(new SpawnSign.Order(200, "Drow", 1, 2, 20));

                xTowerDefense.iWave = 11;

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Spike towers can hit and detect stealthed enemies!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave Eleven!", Color.Red);


                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 13 to 15.
            if (xTowerDefense.DefeatedSpawns() == 13 && xTowerDefense.lxSpawnSigns.Count == 13)
            {

                lWarning.Clear();

                // bHighSpeedWave is only written in this method, and it is set to false here.
                xTowerDefense.bHighSpeedWave = false;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(1, "Zombie", 1, 1, 30));
                _lxMove1.Add(new SpawnSign.Order(300, "Skeleton", 1, 2, 10));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 2, 30));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 2, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove1.Add(new SpawnSign.Order(600, "Zombie", 1, 1, 40));

                _lxMove2.Add(new SpawnSign.Order(1, "Skeleton", 1, 0, 30));
                _lxMove2.Add(new SpawnSign.Order(300, "Zombie", 1, 2, 10));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 1, 30));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 0, 40));
                _lxMove2.Add(new SpawnSign.Order(600, "Zombie", 1, 2, 40));

                xTowerDefense.iWave = 12;

                // This sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));
                // This sign reuses entry 2's position; entries 0 and 2 open together, and both
                // lists start with an order whose delay is 1.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Where are the plants when you need them?", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave Twelve!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 15 because the previous block added two signs.
            if (xTowerDefense.DefeatedSpawns() == 15 && xTowerDefense.lxSpawnSigns.Count == 15)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                // This writes false again; bHighHPWave is already false at this point, since wave
                // 9 last set it.
                xTowerDefense.bHighHPWave = false;
                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));

                xTowerDefense.iWave = 13;

                // This sign reuses entry 1's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave 13! Brushing yer teeth is important!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 14 has one sign, so the count goes from 16 to 17.
            if (xTowerDefense.DefeatedSpawns() == 16 && xTowerDefense.lxSpawnSigns.Count == 16)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                xTowerDefense.bHighHPWave = false;
                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "SmallSpider", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 6, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));

                xTowerDefense.iWave = 14;

                // This sign reuses entry 3's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 14! Green goblins and spiderspiders!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 15 is the single-order wave.
            if (xTowerDefense.DefeatedSpawns() == 17 && xTowerDefense.lxSpawnSigns.Count == 17)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();
                xTowerDefense.iWave = 15;

                // The only order in this wave is one Blob. Since the spawn loop skips the random
                // offset for Blobs, this enemy appears exactly at the sign's position.
                _lxMove.Add(new SpawnSign.Order(200, "Blob", 1, 0, 200));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 15! Bring down the titan!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 18 to 20.
            if (xTowerDefense.DefeatedSpawns() == 18 && xTowerDefense.lxSpawnSigns.Count == 18)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 6, 20));
                _lxMove.Add(new SpawnSign.Order(300, "Spider", 1, 4, 20));
                _lxMove.Add(new SpawnSign.Order(250, "SmallSpider", 1, 6, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Spider", 1, 3, 25));

                // This sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove));


                _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(100, "Spider", 1, 3, 20));
                _lxMove.Add(new SpawnSign.Order(200, "SmallSpider", 1, 6, 20));
                _lxMove.Add(new SpawnSign.Order(350, "Spider", 1, 4, 10));
                _lxMove.Add(new SpawnSign.Order(350, "SmallSpider", 1, 6, 25));

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));
                xTowerDefense.iWave = 16;

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Eight-legged terrors!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 16!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 20 because the previous block added two signs.
            if (xTowerDefense.DefeatedSpawns() == 20 && xTowerDefense.lxSpawnSigns.Count == 20)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                xTowerDefense.bHighHPWave = false;
                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "SmallSpider", 1, 6, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove1.Add(new SpawnSign.Order(400, "SmallSpider", 1, 6, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));

                xTowerDefense.iWave = 17;

                // This sign reuses entry 1's position, with a nine-order list of Goblins,
                // SmallSpiders and Spiders.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave 17! Gob gob gob!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 18 has one sign, so the count goes from 21 to 22.
            if (xTowerDefense.DefeatedSpawns() == 21 && xTowerDefense.lxSpawnSigns.Count == 21)
            {

                lWarning.Clear();


                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                xTowerDefense.bHighHPWave = false;

                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));

                xTowerDefense.iWave = 18;
                // This sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 18! Yer doing good!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 22 to 24.
            if (xTowerDefense.DefeatedSpawns() == 22 && xTowerDefense.lxSpawnSigns.Count == 22)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                // Both of this wave's lists hold only Drow orders.
                _lxMove1.Add(new SpawnSign.Order(200, "Drow", 1, 1, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Drow", 1, 2, 30));
                _lxMove1.Add(new SpawnSign.Order(200, "Drow", 1, 1, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Drow", 1, 2, 30));
                _lxMove1.Add(new SpawnSign.Order(200, "Drow", 1, 1, 20));

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(200, "Drow", 1, 1, 30));
                _lxMove2.Add(new SpawnSign.Order(200, "Drow", 1, 2, 40));
                _lxMove2.Add(new SpawnSign.Order(200, "Drow", 1, 3, 30));
                _lxMove2.Add(new SpawnSign.Order(200, "Drow", 1, 2, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Drow", 1, 1, 20));

                xTowerDefense.iWave = 19;

                // This sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Where are they?!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 19!", Color.Red);
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 24 because the previous block added two signs.
            if (xTowerDefense.DefeatedSpawns() == 24 && xTowerDefense.lxSpawnSigns.Count == 24)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                // bHighSpeedWave is turned on for wave 20, and the next block turns it off again.
                xTowerDefense.bHighSpeedWave = true;
                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));

                xTowerDefense.iWave = 20;
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave 20! High Speed Wave!!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 21 appends two signs, so the count goes from 25 to 27.
            if (xTowerDefense.DefeatedSpawns() == 25 && xTowerDefense.lxSpawnSigns.Count == 25)
            {

                lWarning.Clear();

                // This resets the speed flag that wave 20 set.
                xTowerDefense.bHighSpeedWave = false;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(1, "Zombie", 1, 2, 30));
                _lxMove1.Add(new SpawnSign.Order(300, "Skeleton", 1, 3, 10));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 3, 30));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove1.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove1.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                _lxMove2.Add(new SpawnSign.Order(1, "Skeleton", 1, 2, 30));
                _lxMove2.Add(new SpawnSign.Order(300, "Zombie", 1, 4, 10));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 3, 30));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove2.Add(new SpawnSign.Order(600, "Zombie", 1, 4, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove2.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));

                xTowerDefense.iWave = 21;

                // This sign reuses entry 3's position; the first sign of this wave uses entry 0.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "The dead have risen!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 21!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 22 has one sign, so the count goes from 27 to 28.
            if (xTowerDefense.DefeatedSpawns() == 27 && xTowerDefense.lxSpawnSigns.Count == 27)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                // High HP is on for wave 22 only; wave 23 switches it off.
                xTowerDefense.bHighHPWave = true;

                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));

                xTowerDefense.iWave = 22;
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 22! High HP Wave!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 28 to 30.
            if (xTowerDefense.DefeatedSpawns() == 28 && xTowerDefense.lxSpawnSigns.Count == 28)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                xTowerDefense.bHighHPWave = false;

                _lxMove1.Add(new SpawnSign.Order(200, "SmallSpider", 1, 16, 20));
                _lxMove1.Add(new SpawnSign.Order(300, "Spider", 1, 6, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 16, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Spider", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 6, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Spider", 1, 3, 25));

                // This sign reuses entry 1's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Spider", 1, 3, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "SmallSpider", 1, 6, 20));
                _lxMove2.Add(new SpawnSign.Order(350, "Spider", 1, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(350, "SmallSpider", 1, 16, 25));
                _lxMove2.Add(new SpawnSign.Order(350, "Spider", 1, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(350, "SmallSpider", 1, 16, 25));

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove2));

                xTowerDefense.iWave = 23;

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Another Spider Wave?!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave 23!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This is the first block that appends three signs, so the count goes from 30 to 33.
            if (xTowerDefense.DefeatedSpawns() == 30 && xTowerDefense.lxSpawnSigns.Count == 30)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();


                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));
                _lxMove.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));

                // Three identical Goblin-only lists are built for this wave, each with new Order
                // objects so that no Order is shared between signs.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));

                // This sign reuses entry 3's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();


                _lxMove3.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));

                // This sign reuses entry 2's position, so entries 0, 3 and 2 open together.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove3));

                xTowerDefense.iWave = 24;

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Three gates?!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "WHAT?!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 24!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Four signs are added here, one at each of the first four positions, so the count
            // goes from 33 to 37.
            if (xTowerDefense.DefeatedSpawns() == 33 && xTowerDefense.lxSpawnSigns.Count == 33)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "Zombie", 1, 3, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove1.Add(new SpawnSign.Order(350, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                // Each of the four lists in this wave ends with a Blob order, so every gate's last
                // enemy spawns with no random offset.
                _lxMove1.Add(new SpawnSign.Order(450, "Blob", 1, 0, 30));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 2, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove2.Add(new SpawnSign.Order(450, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 3, 30));
                _lxMove2.Add(new SpawnSign.Order(450, "Blob", 1, 0, 30));

                // This sign reuses entry 3's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();


                _lxMove3.Add(new SpawnSign.Order(200, "Drow", 1, 3, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 2, 7, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove3.Add(new SpawnSign.Order(350, "Goblin", 2, 7, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "SmallSpider", 1, 14, 30));
                _lxMove3.Add(new SpawnSign.Order(450, "Blob", 1, 0, 30));

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();


                _lxMove4.Add(new SpawnSign.Order(200, "Skeleton", 1, 2, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Goblin", 2, 7, 10));
                _lxMove4.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 5, 30));
                _lxMove4.Add(new SpawnSign.Order(450, "Goblin", 2, 7, 10));
                _lxMove4.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 3, 30));
                _lxMove4.Add(new SpawnSign.Order(450, "Blob", 1, 0, 30));

                // This sign reuses entry 1's position; together with entries 0, 3 and 2 above, all
                // four positions are in use.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove4));

                // One warning is placed at each of the four gate positions; the one at entry 1 has
                // no text.
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "IT'S A FOUR GATE BUILD!!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Insanity!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 25!", Color.Red);

                xTowerDefense.iWave = 25;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 37 because the previous block added four signs.
            if (xTowerDefense.DefeatedSpawns() == 37 && xTowerDefense.lxSpawnSigns.Count == 37)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                // These are the first permanent increases in this method. They are added on top of
                // whatever fHPIncrease and fSpeedIncrease already hold and are never taken back,
                // so every later wave inherits them.
                xTowerDefense.fHPIncrease += 1;
                xTowerDefense.fSpeedIncrease += 0.25f;

                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 5, 20));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));


                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 26! The Enemies Have Gotten Stronger!!", Color.Red);

                xTowerDefense.iWave = 26;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two identical Goblin lists go to entries 1 and 2, so the count goes from 38 to 40.
            if (xTowerDefense.DefeatedSpawns() == 38 && xTowerDefense.lxSpawnSigns.Count == 38)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));

                // This sign reuses entry 1's position; the second list, built below, goes to entry
                // 2.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 5, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 2, 7, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 1, 5, 30));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "'Vegetables' is 'Green Stuff' in Swedish!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 27!", Color.Red);

                xTowerDefense.iWave = 27;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 40 because the previous block added two signs.
            if (xTowerDefense.DefeatedSpawns() == 40 && xTowerDefense.lxSpawnSigns.Count == 40)
            {

                lWarning.Clear();

                // Speed is on, while high HP keeps the value of false set by wave 23.
                xTowerDefense.bHighSpeedWave = true;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                // These two lists repeat wave 21's lists entry for entry; only the flag above
                // differs.
                _lxMove1.Add(new SpawnSign.Order(1, "Zombie", 1, 2, 30));
                _lxMove1.Add(new SpawnSign.Order(300, "Skeleton", 1, 3, 10));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 3, 30));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove1.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove1.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove1.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                _lxMove2.Add(new SpawnSign.Order(1, "Skeleton", 1, 2, 30));
                _lxMove2.Add(new SpawnSign.Order(300, "Zombie", 1, 4, 10));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 3, 30));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 1, 40));
                _lxMove2.Add(new SpawnSign.Order(600, "Zombie", 1, 4, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Zombie", 1, 4, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 2, 40));
                _lxMove2.Add(new SpawnSign.Order(600, "Zombie", 1, 3, 40));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Yer in Grave Danger! Haha!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 28!", Color.Red);

                xTowerDefense.iWave = 28;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 29 has one sign, so the count goes from 42 to 43.
            if (xTowerDefense.DefeatedSpawns() == 42 && xTowerDefense.lxSpawnSigns.Count == 42)
            {

                lWarning.Clear();

                // Both flags are set in this block: speed goes off and HP goes on.
                xTowerDefense.bHighSpeedWave = false;
                xTowerDefense.bHighHPWave = true;
                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                // This fifteen-order list mixes every enemy type except Blob.
                _lxMove.Add(new SpawnSign.Order(200, "Goblin", 1, 5, 20));
                _lxMove.Add(new SpawnSign.Order(300, "Zombie", 1, 5, 20));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove.Add(new SpawnSign.Order(250, "Skeleton", 1, 0, 25));
                _lxMove.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove.Add(new SpawnSign.Order(300, "Zombie", 1, 5, 20));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.iWave = 29;
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove));
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 29! These fellows have been eating their spinach!!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 43 to 45.
            if (xTowerDefense.DefeatedSpawns() == 43 && xTowerDefense.lxSpawnSigns.Count == 43)
            {
                lWarning.Clear();

                // Speed is turned on again, and bHighHPWave remains true from wave 29, so both
                // flags are on for wave 30.
                xTowerDefense.bHighSpeedWave = true;

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();
                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(300, "Skeleton", 1, 3, 10));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 15, 40));
                _lxMove2.Add(new SpawnSign.Order(400, "Skeleton", 1, 14, 40));

                // This sign holds only Skeletons and reuses entry 1's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                _lxMove3.Add(new SpawnSign.Order(1, "Skeleton", 1, 2, 30));
                _lxMove3.Add(new SpawnSign.Order(400, "Skeleton", 1, 11, 40));
                _lxMove3.Add(new SpawnSign.Order(400, "Skeleton", 1, 12, 40));
                _lxMove3.Add(new SpawnSign.Order(400, "Skeleton", 1, 6, 40));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove3));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "The Wave of the Running Dead!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 30!", Color.Red);

                xTowerDefense.iWave = 30;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 31 has one sign, so the count goes from 45 to 46.
            if (xTowerDefense.DefeatedSpawns() == 45 && xTowerDefense.lxSpawnSigns.Count == 45)
            {
                lWarning.Clear();

                // Both flags are cleared, undoing waves 29 and 30.
                xTowerDefense.bHighSpeedWave = false;
                xTowerDefense.bHighHPWave = false;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.iWave = 31;
                // This sign reuses entry 0's position. Its fifteen-order list is reused, with the
                // same values, by waves 32, 33, 36, 37, 41, 42, 44, 46 and 47.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "ONE GATE!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 31!", Color.Red);

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 46 to 48.
            if (xTowerDefense.DefeatedSpawns() == 46 && xTowerDefense.lxSpawnSigns.Count == 46)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                // This list has the same values as wave 31's list, built again as new objects.
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 3's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "TWO GATES!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 32!", Color.Red);

                xTowerDefense.iWave = 32;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Three signs are added here, so the count goes from 48 to 51.
            if (xTowerDefense.DefeatedSpawns() == 48 && xTowerDefense.lxSpawnSigns.Count == 48)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove4));

                List<SpawnSign.Order> _lxMove5 = new List<SpawnSign.Order>();

                _lxMove5.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove5.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove5.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove5.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove5.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove5.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove5.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove5.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove5.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove5.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove5.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove5.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove5.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove5.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove5.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove5));


                List<SpawnSign.Order> _lxMove6 = new List<SpawnSign.Order>();

                _lxMove6.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove6.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove6.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove6.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove6.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove6.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove6.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove6.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove6.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove6.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove6.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove6.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove6.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove6.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove6.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 3's position, so entries 0, 1 and 3 open together.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove6));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "THREE GATES!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 33!", Color.Red);

                xTowerDefense.iWave = 33;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 34 has one sign, so the count goes from 51 to 52.
            if (xTowerDefense.DefeatedSpawns() == 51 && xTowerDefense.lxSpawnSigns.Count == 51)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove = new List<SpawnSign.Order>();

                _lxMove.Add(new SpawnSign.Order(100, "Spider", 1, 3, 20));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 26, 20));
                _lxMove.Add(new SpawnSign.Order(250, "Spider", 1, 7, 10));
                _lxMove.Add(new SpawnSign.Order(50, "SmallSpider", 1, 36, 35));
                _lxMove.Add(new SpawnSign.Order(250, "Spider", 1, 7, 10));
                _lxMove.Add(new SpawnSign.Order(150, "SmallSpider", 1, 46, 45));

                // This all-spider sign reuses entry 2's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "C-C-COMBO BREAKER!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 34!", Color.Red);

                xTowerDefense.iWave = 34;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 35 appends four signs, so the count goes from 52 to 56.
            if (xTowerDefense.DefeatedSpawns() == 52 && xTowerDefense.lxSpawnSigns.Count == 52)
            {

                lWarning.Clear();

                xTowerDefense.bHighHPWave = false;
                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                // Each of the four signs gets its own list holding a single Blob order.
                _lxMove2.Add(new SpawnSign.Order(200, "Blob", 1, 2, 3000));
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(200, "Blob", 1, 2, 3000));
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(200, "Blob", 1, 2, 3000));
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));

                List<SpawnSign.Order> _lxMove5 = new List<SpawnSign.Order>();

                _lxMove5.Add(new SpawnSign.Order(200, "Blob", 1, 2, 3000));
                // With this Add, all four gate positions each have one sign of this wave.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove5));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "The Blobs are hungry and aren't picky around these parts!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Hide yer sweetheart, hide yer lads and lasses!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Wave 35!", Color.Red);

                xTowerDefense.iWave = 35;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This block checks for 56 because the previous block added four signs.
            if (xTowerDefense.DefeatedSpawns() == 56 && xTowerDefense.lxSpawnSigns.Count == 56)
            {
                lWarning.Clear();

                // This is the second permanent step, with smaller amounts than the one at wave 26.
                // It stacks on top of that earlier step.
                xTowerDefense.fHPIncrease += 0.5f;
                xTowerDefense.fSpeedIncrease += 0.2f;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Bigger, faster, stronger!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 36!", Color.Red);

                xTowerDefense.iWave = 36;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 57 to 59.
            if (xTowerDefense.DefeatedSpawns() == 57 && xTowerDefense.lxSpawnSigns.Count == 57)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                // This list has the same values as wave 31's list.
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));

                // The same text is added three times at one position; lWarning was cleared at the
                // top of this block, so these three plus the wave label are the only warnings
                // right after this wave starts.
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "PUDDIPUDDIPUDDIPUDDIPUDDIPUDDIPUDDI", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "PUDDIPUDDIPUDDIPUDDIPUDDIPUDDIPUDDI", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "PUDDIPUDDIPUDDIPUDDIPUDDIPUDDIPUDDI", Color.Red);



                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 37!", Color.Red);

                xTowerDefense.iWave = 37;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 59 to 61.
            if (xTowerDefense.DefeatedSpawns() == 59 && xTowerDefense.lxSpawnSigns.Count == 59)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 10, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 15, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));

                // This Goblin sign reuses entry 1's position; its list is used again in wave 48.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(200, "Goblin", 3, 9, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 4, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 9, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 4, 9, 30));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "The Goblins are always greener on the other side!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 38!", Color.Red);

                xTowerDefense.iWave = 38;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Four signs are added here, so the count goes from 61 to 65.
            if (xTowerDefense.DefeatedSpawns() == 61 && xTowerDefense.lxSpawnSigns.Count == 61)
            {

                lWarning.Clear();

                // Speed is turned on; high HP keeps the value of false set by wave 35.
                xTowerDefense.bHighSpeedWave = true;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                // Four identical Drow-only lists are built, one per gate position, each with its
                // own Order objects.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Anyone got a Sweep?", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Darn stealth!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 39!", Color.Red);

                xTowerDefense.iWave = 39;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Wave 40 has one sign, so the count goes from 65 to 66.
            if (xTowerDefense.DefeatedSpawns() == 65 && xTowerDefense.lxSpawnSigns.Count == 65)
            {

                lWarning.Clear();

                // Both flags are turned on for this single wave.
                xTowerDefense.bHighSpeedWave = true;

                xTowerDefense.bHighHPWave = true;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 13, 30));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 13, 30));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 15, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 12, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 13, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 12, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 3, 12, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 13, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 15, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 14, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 14, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Spider", 1, 10, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 12, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 12, 40));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 17, 30));
                _lxMove1.Add(new SpawnSign.Order(100, "Spider", 1, 12, 50));

                // This long sign, with seventeen orders, reuses entry 0's position.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "The first wave back to haunt you!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 40!", Color.Red);

                xTowerDefense.iWave = 40;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 66 to 68.
            if (xTowerDefense.DefeatedSpawns() == 66 && xTowerDefense.lxSpawnSigns.Count == 66)
            {
                lWarning.Clear();

                // Both flags are turned off, undoing wave 40.
                xTowerDefense.bHighHPWave = false;

                xTowerDefense.bHighSpeedWave = false;

                // This is the third permanent step, with the same amounts as wave 36.
                xTowerDefense.fHPIncrease += 0.5f;
                xTowerDefense.fSpeedIncrease += 0.2f;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "(Insert random hurrdurr and exclamation marks)", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Wave 41!", Color.Red);

                xTowerDefense.iWave = 41;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 68 to 70.
            if (xTowerDefense.DefeatedSpawns() == 68 && xTowerDefense.lxSpawnSigns.Count == 68)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 0's position, and the second list goes to entry 3.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove3));



                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove4));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Do you feel lucky, punk?", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 42!", Color.Red);

                xTowerDefense.iWave = 42;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Four signs are added here, so the count goes from 70 to 74.
            if (xTowerDefense.DefeatedSpawns() == 70 && xTowerDefense.lxSpawnSigns.Count == 70)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));

                // Entries 0 and 1 receive Skeleton-only lists, and entries 3 and 2 receive
                // Drow-only lists.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Shadows and skeletons!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 43!", Color.Red);

                xTowerDefense.iWave = 43;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Three signs are added here, so the count goes from 74 to 77.
            if (xTowerDefense.DefeatedSpawns() == 74 && xTowerDefense.lxSpawnSigns.Count == 74)
            {
                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                // This sign reuses entry 0's position; the other two signs of this wave go to
                // entries 1 and 3.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Rawr!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 44!", Color.Red);

                xTowerDefense.iWave = 44;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Four signs are added here, so the count goes from 77 to 81.
            if (xTowerDefense.DefeatedSpawns() == 77 && xTowerDefense.lxSpawnSigns.Count == 77)
            {
                lWarning.Clear();

                xTowerDefense.bHighSpeedWave = false;
                // High HP is on for wave 45 only; wave 46 switches it off again.
                xTowerDefense.bHighHPWave = true;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                // These lists follow the wave-31 sequence of enemy types, but with longer delays
                // on the SmallSpider and Drow orders.
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));


                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Honda Wins! Perfect!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 45!", Color.Red);

                xTowerDefense.iWave = 45;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }

            // Two signs are added here, so the count goes from 81 to 83.
            if (xTowerDefense.DefeatedSpawns() == 81 && xTowerDefense.lxSpawnSigns.Count == 81)
            {
                lWarning.Clear();

                // This is the fourth and largest fixed step. Adding up the fixed steps at waves
                // 26, 36, 41 and 46 raises HP by 2.75 and speed by 0.95 over their starting
                // values.
                xTowerDefense.fHPIncrease += 0.75f;
                xTowerDefense.fSpeedIncrease += 0.3f;

                xTowerDefense.bHighSpeedWave = false;
                xTowerDefense.bHighHPWave = false;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Last March Towards Armageddon!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Wave 46!", Color.Red);

                xTowerDefense.iWave = 46;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 83 to 85.
            if (xTowerDefense.DefeatedSpawns() == 83 && xTowerDefense.lxSpawnSigns.Count == 83)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();

                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();

                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove4));

                // Both halves of the joke are placed at entry 0's position, and the wave label
                // goes at entry 3.
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "broke up because the noun was too possessive.", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "A noun and a verb were dating, but they", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 47!", Color.Red);

                xTowerDefense.iWave = 47;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Four signs are added here, so the count goes from 85 to 89.
            if (xTowerDefense.DefeatedSpawns() == 85 && xTowerDefense.lxSpawnSigns.Count == 85)
            {

                lWarning.Clear();

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                // These lists repeat wave 38's two lists, with two copies of each.
                _lxMove1.Add(new SpawnSign.Order(200, "Goblin", 1, 10, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 15, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove1.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(200, "Goblin", 3, 9, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 4, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 9, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 4, 9, 30));
                _lxMove2.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove2.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));


                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();


                _lxMove3.Add(new SpawnSign.Order(200, "Goblin", 1, 10, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 2, 15, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove3.Add(new SpawnSign.Order(150, "Goblin", 1, 15, 30));
                _lxMove3.Add(new SpawnSign.Order(50, "Goblin", 2, 17, 10));
                _lxMove3.Add(new SpawnSign.Order(250, "Goblin", 2, 14, 25));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();


                _lxMove4.Add(new SpawnSign.Order(200, "Goblin", 3, 9, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "Goblin", 4, 4, 10));
                _lxMove4.Add(new SpawnSign.Order(250, "Goblin", 3, 9, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove4.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Goblin", 4, 9, 30));
                _lxMove4.Add(new SpawnSign.Order(150, "Goblin", 3, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(50, "Goblin", 4, 9, 10));
                _lxMove4.Add(new SpawnSign.Order(250, "Goblin", 3, 4, 25));

                // This Add completes the set of four; entries 1, 3, 2 and 0 each received one of
                // the alternating lists.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove4));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "but was rejected because he was too green", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "A goblin was applying for a senior position", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 48!", Color.Red);

                xTowerDefense.iWave = 48;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // Two signs are added here, so the count goes from 89 to 91.
            if (xTowerDefense.DefeatedSpawns() == 89 && xTowerDefense.lxSpawnSigns.Count == 89)
            {

                lWarning.Clear();

                // Speed is turned on; high HP keeps the value of false set by wave 46.
                xTowerDefense.bHighSpeedWave = true;

                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();


                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();

                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(50, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove2));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "Arachny!", Color.Red);

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "What happened when the Spider Queen died?", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 49!", Color.Red);

                xTowerDefense.iWave = 49;

                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }
            // This is the last fixed wave. Four signs are added here, so the count goes from 91 to
            // 95, which is where the open-ended block takes over.
            if (xTowerDefense.DefeatedSpawns() == 91 && xTowerDefense.lxSpawnSigns.Count == 91)
            {
                lWarning.Clear();

                // Both flags end up false here. The Armageddon block never sets them, so they stay
                // false for every later wave.
                xTowerDefense.bHighSpeedWave = false;

                xTowerDefense.bHighHPWave = false;


                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();

                // Four identical lists of twenty-nine orders are built here, one for each gate
                // position.
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                // Each list ends with a single Blob order, which spawns without a random offset.
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 20));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Blob", 1, 0, 20));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();


                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Blob", 1, 0, 20));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));


                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();


                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 2, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 3, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 4, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "SmallSpider", 1, 24, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(100, "Spider", 1, 4, 20));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(50, "Drow", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 4, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Blob", 1, 0, 20));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));

                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "Are you prepared?!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "Prelude to Armageddon!!!", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Wave 50!", Color.Red);

                xTowerDefense.iWave = 50;
                xTowerDefense.CalculateWaveEnemyCount();
                return;
            }

            // End of wave definitions

            // Armageddon tower defense mode

            if (xTowerDefense.DefeatedSpawns() == xTowerDefense.lxSpawnSigns.Count)
            {
                // This block fires only when none of the fixed counts above matched, which from
                // the shown chain first happens at 95 signs. iWave is incremented before use, so
                // after wave 50 the first pass gives iWave 51 and _iDiff 1, and each later pass
                // raises both by one.
                int _iDiff = ++xTowerDefense.iWave - 50;

                // The increases grow linearly with _iDiff. Example: _iDiff 1 adds 0.04 to speed
                // and 0.15 to HP; _iDiff 60 adds 0.63 and 3.10.
                xTowerDefense.fSpeedIncrease += 0.03f + 0.01f * _iDiff;
                xTowerDefense.fHPIncrease += 0.10f + 0.05f * _iDiff;

                // Tests are ordered from largest to smallest, so only one multiplier applies per
                // wave: over 100 takes ×10, 76–100 takes ×1.75, and 51–75 takes ×1.2. Up to 50, no
                // multiplier applies.
                if (_iDiff > 100)
                {
                    // The multiplier applies to the whole accumulated value, not just this wave's
                    // increase, so from _iDiff 101 on each wave multiplies the total by ten again.
                    // Example: a total of 5 becomes (5 + 0.03 + 1.01) × 10 = 60.4.
                    xTowerDefense.fSpeedIncrease *= 10;
                    xTowerDefense.fHPIncrease *= 10;
                }
                else if (_iDiff > 75)
                {
                    // This step compounds as well: a speed total S becomes (S + 0.03 + 0.01 ×
                    // _iDiff) × 1.75 on every wave in this band.
                    xTowerDefense.fSpeedIncrease *= 1.75f;
                    xTowerDefense.fHPIncrease *= 1.75f;
                }
                else if (_iDiff > 50)
                {
                    // This is the mildest band. For example, at _iDiff 51 a speed total S becomes
                    // (S + 0.54) × 1.2.
                    xTowerDefense.fSpeedIncrease *= 1.2f;
                    xTowerDefense.fHPIncrease *= 1.2f;
                }

                // Old warnings are cleared only after the scaling above; nothing in between reads
                // lWarning.
                lWarning.Clear();

                // Every Armageddon wave rebuilds the same four lists: thirty-one orders for entry
                // 0 and thirty each for the other three. Only the accumulated increases change
                // from wave to wave.
                List<SpawnSign.Order> _lxMove1 = new List<SpawnSign.Order>();
                _lxMove1.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove1.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove1.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove1.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove1.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));


                // Each pass appends four more signs. The count goes 95 → 99 → 103 and so on, and
                // DefeatedSpawns() has to catch up to the new count before the next pass fires.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[0].v2Pos, _lxMove1));

                List<SpawnSign.Order> _lxMove2 = new List<SpawnSign.Order>();


                _lxMove2.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove2.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove2.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove2.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove2.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[1].v2Pos, _lxMove2));

                List<SpawnSign.Order> _lxMove3 = new List<SpawnSign.Order>();


                _lxMove3.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove3.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove3.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove3.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove3.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[3].v2Pos, _lxMove3));

                List<SpawnSign.Order> _lxMove4 = new List<SpawnSign.Order>();


                _lxMove4.Add(new SpawnSign.Order(100, "Goblin", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(150, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(100, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(200, "Zombie", 1, 5, 20));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(150, "Skeleton", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Blob", 1, 0, 25));
                _lxMove4.Add(new SpawnSign.Order(250, "Drow", 1, 3, 25));
                _lxMove4.Add(new SpawnSign.Order(150, "Spider", 1, 4, 30));
                _lxMove4.Add(new SpawnSign.Order(250, "SmallSpider", 1, 8, 10));

                // This is the last Add, at entry 2's position; after it, all four positions each
                // have a new sign.
                xTowerDefense.lxSpawnSigns.Add(new SpawnSign(xTowerDefense.lxSpawnSigns[2].v2Pos, _lxMove4));



                AddElement_Warning(xTowerDefense.lxSpawnSigns[0].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[2].v2Pos, 2, "", Color.Red);
                AddElement_Warning(xTowerDefense.lxSpawnSigns[1].v2Pos, 2, "", Color.Red);


                // The number shown is iWave - 50, which equals _iDiff. The first Armageddon wave
                // reads "Armageddon Wave 1".
                AddElement_Warning(xTowerDefense.lxSpawnSigns[3].v2Pos, 2, "Armageddon Wave " + (xTowerDefense.iWave - 50), Color.Red);
                // As in the fixed blocks, this call comes after all four Adds.
                xTowerDefense.CalculateWaveEnemyCount();
                // Returning ends the frame's wave handling. The next Armageddon wave can only
                // start once DefeatedSpawns() reaches the larger count.
                return;
            }
        }
    }
}
