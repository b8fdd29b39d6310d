/*
 * Advances every enemy by one frame. Each frame covers counters, the tower-defence poison and web
 * timers, handing targets to warriors, ambient sounds, spawn enemies that turn into goblins, water
 * or spiders, and an action state machine for ordinary enemies. That state is an integer action
 * code on each enemy: -2 waits for an order from Goblin_ObtainDirective, -1 is the intro, 0 moves
 * tile by tile, -3 finishes stopping, 2 digs through a wall, 1337 lasts only while a back stab or
 * duel entry sits at the enemy's position, 7331 attacks the city, and 7332 plus an index attacks
 * that outpost. Bosses go to per-type update methods, and the value they return keeps the loop
 * index in step with lEnemy. Enemies, walls and outposts can be removed in the middle of the loop,
 * and the state shared with the rest of the game includes lDwarf targets, abyGameMap, lStoneWall,
 * xCity, lOutposts and xTowerDefense.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#pragma warning disable 0162
#pragma warning disable 0618
#pragma warning disable 0219
#pragma warning disable 0168

namespace Dwarves
{
    public partial class Game1 : Game
    {
        #region AIT

        /// <summary>
        /// Per-frame update of every enemy in lEnemy. Removals happen inside the loop, so every
        /// removal path steps iEnemy back by one (iEnemy-- or iEnemy += helper result) so that the enemy
        /// shifted into the freed slot is still visited this frame.
        /// </summary>
        private void Enemy_Update()
        {
            for (int iEnemy = 0; iEnemy < lEnemy.Count; iEnemy++)
            {
                //COUNTER
                lEnemy[iEnemy].m_iCounter++;

                //STOP ATTACK
                if(lEnemy[iEnemy].m_iAction == 1337
                    && BackStab_GetIndex(lEnemy[iEnemy].m_v2Position, "Enemy") == -1
                    && Duel_GetIndex(lEnemy[iEnemy].m_v2Position, "Enemy") == -1)
                {
                    // An enemy in action 1337 whose back stab and duel entries at its position are
                    // both gone goes back to -2. A non-boss, non-spawn enemy therefore skips the
                    // warrior search this frame and asks Goblin_ObtainDirective for a new order
                    // further down in the same pass.
                    lEnemy[iEnemy].m_iAction = -2;
                }

                //BOSS ONLY
                if (lEnemy[iEnemy].m_sEnemyCategory == "Boss")
                {
                    // Only these four types have a boss handler. A Boss of any other type gets
                    // just the counter increment and the 1337 check above, and none of the
                    // non-boss logic below, because the else branch is skipped for every Boss.
                    if (lEnemy[iEnemy].m_sEnemyType == "Shaman")
                    {
                        // Boss handlers return an index adjustment (for example -1 when they
                        // remove the boss), which is added to iEnemy so the loop stays aligned with
                        // the list. Bosses skip all the regular logic below.
                        iEnemy += Shaman_Update(iEnemy);
                    }

                    else if (lEnemy[iEnemy].m_sEnemyType == "Lich")
                    {
                        iEnemy += Lich_Update(iEnemy);
                    }

                    else if (lEnemy[iEnemy].m_sEnemyType == "Spiderqueen")
                    {
                        iEnemy += Spiderqueen_Update(iEnemy);
                    }

                    else if (lEnemy[iEnemy].m_sEnemyType == "Dragon")
                    {
                        iEnemy += Dragon_Update(iEnemy);
                    }
                }

                //NOT A BOSS
                else
                {
                    //TD ONLY
                    if (xTowerDefense.bIsActive)
                    {
                        //POISON
                        if (lEnemy[iEnemy].m_iPoison > 0)
                        {
                            // The poison timer is decremented before the modulo test, so damage
                            // falls on remaining counts divisible by 60 minus strength, including
                            // the final 0. Example: poison 100 and strength 20 give a divisor of
                            // 40, so HP drops when the timer reaches 80, 40 and 0, three points in
                            // all. Strength 0 gives one point every 60 frames. Poison and web only
                            // run while tower defence is active.
                            lEnemy[iEnemy].m_iPoison--;

                            if (lEnemy[iEnemy].m_iPoison % (60 - lEnemy[iEnemy].m_iPoisonStrength) == 0)
                            {
                                lEnemy[iEnemy].m_iHP--;

                                if (lEnemy[iEnemy].m_iHP <= 0)
                                {
                                    // iEnemy-- is passed before the removal, so KillEnemy receives
                                    // the current index and the loop resumes at the element that
                                    // moved into this slot. continue skips all further use of the
                                    // removed enemy.
                                    KillEnemy(iEnemy--, "Poison");
                                    continue;
                                }
                            }
                        }

                        //WEBBING
                        if (lEnemy[iEnemy].m_iWebbed > 0)
                        {
                            // The web timer counts down by one per frame. Speed is restored from
                            // m_fBaseSpeed and the web strength cleared only on the frame the
                            // timer reaches exactly 0, so m_fMoveSpeed keeps its webbed value
                            // until then.
                            lEnemy[iEnemy].m_iWebbed--;
                            if (lEnemy[iEnemy].m_iWebbed == 0)
                            {
                                lEnemy[iEnemy].m_fMoveSpeed = lEnemy[iEnemy].m_fBaseSpeed;
                                lEnemy[iEnemy].m_fWebStrength = 0;
                            }
                        }
                    }

                    //FIND DWARF TO CHASE
                    int iHowOftenToCheck = (int)(lEnemy.Count * 1.5f);
                    // The search interval grows with the number of enemies: 1.5 frames per enemy,
                    // truncated to an int, with a floor of 20. Example: 10 enemies give 15, which
                    // is raised to 20, and 40 enemies give 60, so with 40 enemies each one
                    // searches on every 60th value of its own counter.
                    if (iHowOftenToCheck < 20)
                    {
                        iHowOftenToCheck = 20;
                    }
                    // The search runs only when the enemy is not waiting for orders, its counter
                    // is a multiple of the interval, its stealth counter is below 1000 and it is
                    // not underground. Each enemy uses its own m_iCounter, so enemies whose
                    // counters differ search on different frames instead of all at once.
                    if (lEnemy[iEnemy].m_iAction != -2 && lEnemy[iEnemy].m_iCounter % iHowOftenToCheck == 0
                        && lEnemy[iEnemy].m_fStealthCounter < 1000 && !lEnemy[iEnemy].m_bUnderGround)
                    {
                        //BACK STABBING CONTINUES
                        bool bCheckAgain = true;
                        // An enemy in 1337 that still has a back stab entry at its position keeps
                        // that fight and skips the search. An enemy in 1337 backed only by a duel
                        // entry still searches.
                        if (lEnemy[iEnemy].m_iAction == 1337)
                        {
                            if (BackStab_GetIndex(lEnemy[iEnemy].m_v2Position, "Enemy") > -1)
                            {
                                bCheckAgain = false;
                            }
                        }

                        if (bCheckAgain)
                        {
                            // At most four warriors are counted per search. A warrior counts if it
                            // is within ciEnemyViewrange tiles on both axes (a square area, not a
                            // circle) and, checked only after that cheaper box test, has an
                            // uninterrupted line of sight to the enemy.
                            int iDwarfsNeededToChase = 4;
                            Vector2 v2DwarfPos;
                            for (int iDwarf = 0; iDwarf < lDwarf.Count; iDwarf++)
                            {
                                v2DwarfPos = lDwarf[iDwarf].m_v2Position;

                                if (lDwarf[iDwarf].m_sClass == "Warrior"
                                    && !(v2DwarfPos.X < lEnemy[iEnemy].m_v2Position.X - ciEnemyViewrange)
                                    && !(v2DwarfPos.X > lEnemy[iEnemy].m_v2Position.X + ciEnemyViewrange)
                                    && !(v2DwarfPos.Y < lEnemy[iEnemy].m_v2Position.Y - ciEnemyViewrange)
                                    && !(v2DwarfPos.Y > lEnemy[iEnemy].m_v2Position.Y + ciEnemyViewrange)
                                    && LineOfSight_UninterruptedLine((int)v2DwarfPos.X,
                                     (int)v2DwarfPos.Y, (int)lEnemy[iEnemy].m_v2Position.X,
                                     (int)lEnemy[iEnemy].m_v2Position.Y))
                                {
                                    // Only a warrior with no current target is given this enemy,
                                    // so a search never replaces a target a warrior already has.
                                    if (lDwarf[iDwarf].m_xTargetMinion == null)
                                    {
                                        lDwarf[iDwarf].m_xTargetMinion = lEnemy[iEnemy];
                                    }
                                    // The count drops even for warriors that already had a target,
                                    // so four visible warriors end the search whether or not any
                                    // of them were assigned.
                                    iDwarfsNeededToChase--;
                                    if (iDwarfsNeededToChase <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //MUSIC SOUND FX
                    if (lEnemy[iEnemy].m_iCounter % 90 == 0 && randomizer.Next(5) == 0)
                    {
                        // On every 90th counter value an enemy has a one-in-five chance, since
                        // Next(5) returns 0 to 4, to play its type's sound at its position. Types
                        // not listed here stay silent.
                        if (lEnemy[iEnemy].m_sEnemyType == "Goblin")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "OrcSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                        else if (lEnemy[iEnemy].m_sEnemyType == "Spider")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "SpiderSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                        else if (lEnemy[iEnemy].m_sEnemyType == "Drow")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "DrowSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                        else if (lEnemy[iEnemy].m_sEnemyType == "Zombie")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "ZombieSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                        else if (lEnemy[iEnemy].m_sEnemyType == "Skeleton")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "SkeletonSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                        else if (lEnemy[iEnemy].m_sEnemyType == "Blob")
                        {
                            SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "BlobSound", SoundSystem.SoundCategory.MidLevelSounds);
                        }
                    }

                    //SPAWN INTO WORLD INSTANCE
                    if (lEnemy[iEnemy].m_sEnemyCategory == "Spawn")
                    {
                        // Spawn enemies run none of the animation, movement or action logic; only
                        // their countdown matters, and it decides when they are replaced. A spawn
                        // whose type contains none of the four patterns below only counts down.
                        lEnemy[iEnemy].m_iFramesUntilSpawn--;

                        //GOBLIN SPAWN
                        if (lEnemy[iEnemy].m_sEnemyType.Contains("Spawn_Goblin"))
                        {
                            // At exactly 80 frames left, the owning boss, found by m_iBossOwner,
                            // is put into action 3 with its Summon animation restarted from 0. The
                            // spawn is set to 100000 HP and 1000 evasion. If the countdown starts
                            // below 80 this step never runs. If no boss is found, the spawn still
                            // turns into a goblin at 0.
                            if (lEnemy[iEnemy].m_iFramesUntilSpawn == 80)
                            {
                                int iIndexBoss = Boss_GetIndexByID(lEnemy[iEnemy].m_iBossOwner);
                                if (iIndexBoss > -1)
                                {
                                    lEnemy[iIndexBoss].m_fActionProgress = 0;
                                    lEnemy[iIndexBoss].m_iAction = 3;
                                    lEnemy[iIndexBoss].m_iAnimation = 0;
                                    lEnemy[iIndexBoss].m_sAnimation = "Summon";
                                }
                                lEnemy[iEnemy].m_iHP = 100000;
                                lEnemy[iEnemy].m_iEvasion = 1000;
                            }

                            else if (lEnemy[iEnemy].m_iFramesUntilSpawn <= 0)
                            {
                                // Back stab and duel entries at the spawn's square are cleared
                                // before the spawn is replaced, so no fight entry is left pointing
                                // at a removed enemy.
                                RemoveElement_BackStab(lEnemy[iEnemy].m_v2Position);
                                RemoveElement_Duel(lEnemy[iEnemy].m_v2Position);
                                // A goblin of the spawn's level is appended for levels 1 to 4. Any
                                // other level adds no goblin, but the spawn is still removed
                                // below.
                                if (lEnemy[iEnemy].m_iLevel == 1)
                                {
                                    AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "Goblin", 1);
                                }
                                else if (lEnemy[iEnemy].m_iLevel == 2)
                                {
                                    AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "Goblin", 2);
                                }
                                else if (lEnemy[iEnemy].m_iLevel == 3)
                                {
                                    AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "Goblin", 3);
                                }
                                else if (lEnemy[iEnemy].m_iLevel == 4)
                                {
                                    AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "Goblin", 4);
                                }

                                // Tile coordinates times ciBlockWidth plus v2StdOffset give the
                                // pixel position for an effect. Every particle effect in this
                                // method uses that conversion.
                                AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");

                                // Removes the egg after its replacement has been appended to the
                                // end of lEnemy. The iEnemy-- keeps the loop aligned, and the new
                                // goblin is updated later in this same frame.
                                KillEnemy(iEnemy--, "Spawn");
                            }
                        }

                        //WATER SPAWN
                        else if (lEnemy[iEnemy].m_sEnemyType.Contains("Spawn_Water"))
                        {
                            // Same timing as the goblin spawn: the boss gets its summon cue at 80
                            // frames left and the replacement happens at 0.
                            if (lEnemy[iEnemy].m_iFramesUntilSpawn == 80)
                            {
                                int iIndexBoss = Boss_GetIndexByID(lEnemy[iEnemy].m_iBossOwner);
                                if (iIndexBoss > -1)
                                {
                                    lEnemy[iIndexBoss].m_fActionProgress = 0;
                                    lEnemy[iIndexBoss].m_iAction = 3;
                                    lEnemy[iIndexBoss].m_iAnimation = 0;
                                    lEnemy[iIndexBoss].m_sAnimation = "Summon";
                                }
                                lEnemy[iEnemy].m_iHP = 100000;
                                lEnemy[iEnemy].m_iEvasion = 1000;
                            }

                            else if (lEnemy[iEnemy].m_iFramesUntilSpawn <= 0)
                            {
                                RemoveElement_BackStab(lEnemy[iEnemy].m_v2Position);
                                RemoveElement_Duel(lEnemy[iEnemy].m_v2Position);

                                // byWaterSources++ passes the current value and then increments
                                // it, so each water source created here gets the next number in
                                // sequence.
                                AddElement_Water(lEnemy[iEnemy].m_v2Position, 0, byWaterSources++);

                                AddDynamicEffect(lEnemy[iEnemy].m_v2Position, 0, "Shockwave");

                                AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Water Summon Explosion");

                                KillEnemy(iEnemy--, "Spawn");
                            }
                        }

                        //SMALL SPIDER SPAWN
                        else if (lEnemy[iEnemy].m_sEnemyType.Contains("Spawn_SmallSpider"))
                        {
                            // Small spider spawns have no 80-frame boss cue. At 0 they place one
                            // level-1 SmallSpider on their own square before trying the
                            // neighbours.
                            if (lEnemy[iEnemy].m_iFramesUntilSpawn <= 0)
                            {
                                RemoveElement_BackStab(lEnemy[iEnemy].m_v2Position);
                                RemoveElement_Duel(lEnemy[iEnemy].m_v2Position);
                                AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "SmallSpider", 1);

                                //ADD ANOTHER FOUR RANDOMLY
                                int iPlacementCounter = 0;
                                // Each of the four directions from DirectionToVector2 is tried
                                // with a 50% chance. A square is used only if it is clear and
                                // holds no dwarf or enemy, so between 0 and 4 extra spiders
                                // appear.
                                for (int iD = 0; iD < 4; iD++)
                                {
                                    if (randomizer.Next(2) == 0)
                                    {
                                        Vector2 v2Square = (lEnemy[iEnemy].m_v2Position + DirectionToVector2(iD));
                                        if (SquareCheck_IsClear(v2Square) && SquareCheck_NoDwarfOrEnemy(v2Square, true, true))
                                        {
                                            AddElement_Enemy(v2Square, 0, "SmallSpider", 1);
                                            AddParticleEffect(v2Square * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");
                                            iPlacementCounter++;
                                        }
                                    }
                                }

                                //TD DIFFICULTY
                                if (xTowerDefense.bIsActive)
                                {
                                    // In tower defence the remaining-enemy count grows by the
                                    // extra spiders plus the one on the spawn's own square.
                                    // Example: two successful extra placements add 3.
                                    xTowerDefense.iEnemiesLeft += iPlacementCounter + 1;
                                }

                                AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");

                                KillEnemy(iEnemy--, "Spawn");
                            }
                        }

                        //LARGE SPIDER SPAWN
                        else if (lEnemy[iEnemy].m_sEnemyType.Contains("Spawn_LargeSpider"))
                        {
                            // Large spider spawns turn into a single level-1 Spider, with no extra
                            // placements and no tower-defence count change.
                            if (lEnemy[iEnemy].m_iFramesUntilSpawn <= 0)
                            {
                                RemoveElement_BackStab(lEnemy[iEnemy].m_v2Position);
                                RemoveElement_Duel(lEnemy[iEnemy].m_v2Position);
                                AddElement_Enemy(lEnemy[iEnemy].m_v2Position, 0, "Spider", 1);
                                AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");

                                KillEnemy(iEnemy--, "Spawn");
                            }
                        }
                    }

                    //DO STUFF
                    else
                    {
                        // Animation runs on a 0 to 999 scale. Each frame adds
                        // m_iBaseAnimationSpeed, suicide bombers subtract 3 and Dig subtracts 8,
                        // so those play slower, and reaching 1000 ends a cycle. Example: base
                        // speed 20 while digging advances 12 per frame and finishes after 84
                        // frames.
                        lEnemy[iEnemy].m_iAnimation += lEnemy[iEnemy].m_iBaseAnimationSpeed;

                        //COLOR EFFECT WHEN HIT
                        if (lEnemy[iEnemy].m_iIsHit > 0)
                        {
                            // The hit colour timer counts down one per frame and stops at 0.
                            lEnemy[iEnemy].m_iIsHit--;
                        }

                        //KAMIKAZE
                        if (lEnemy[iEnemy].m_bSuicideBomb)
                        {
                            lEnemy[iEnemy].m_iAnimation -= 3;
                        }

                        if (lEnemy[iEnemy].m_sAnimation == "Dig")
                        {
                            lEnemy[iEnemy].m_iAnimation -= 8;
                        }

                        //END ANIMATION, then MOVE ON
                        if (lEnemy[iEnemy].m_iAnimation >= 1000)
                        {
                            // When a cycle ends, Attack falls back to Fighting, Dig completes its
                            // move, and any other animation simply loops. The counter resets to 0
                            // in every case.
                            if (lEnemy[iEnemy].m_sAnimation == "Attack")
                            {
                                lEnemy[iEnemy].m_sAnimation = "Fighting";
                            }
                            else if (lEnemy[iEnemy].m_sAnimation == "Dig")
                            {
                                // Finishing Dig puts the enemy into the waiting state and sets its
                                // position straight to m_v2BufferPosition, with a summon effect at
                                // the new square.
                                lEnemy[iEnemy].m_iAction = -2;
                                lEnemy[iEnemy].m_v2Position = lEnemy[iEnemy].m_v2BufferPosition;
                                AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");

                                //END CHASE
                                for (int iDwarf = 0; iDwarf < lDwarf.Count; iDwarf++)
                                {
                                    // Every dwarf whose target is this enemy is cleared. Warriors
                                    // only take it on again through a later search or through the
                                    // city-attack assignment.
                                    if (lDwarf[iDwarf].m_xTargetMinion == lEnemy[iEnemy])
                                    {
                                        lDwarf[iDwarf].m_xTargetMinion = null;
                                    }
                                }
                            }
                            lEnemy[iEnemy].m_iAnimation = 0;
                        }

                        // When a waiting enemy gets -1 from Goblin_ObtainDirective, the enemy was
                        // removed (for example, it reached an exit). iEnemy-- compensates for that,
                        // and the rest of this enemy's update is skipped.
                        if (lEnemy[iEnemy].m_iAction == -2 && Goblin_ObtainDirective(iEnemy) == -1)
                        {
                            iEnemy--;
                        }

                        else
                        {
                            // A suicide bomber always shows the Dynamite animation, whatever its
                            // action, and gives off a spark every second counter value.
                            if (lEnemy[iEnemy].m_bSuicideBomb)
                            {
                                lEnemy[iEnemy].m_sAnimation = "Dynamite";
                                if (lEnemy[iEnemy].m_iCounter % 2 == 0)
                                {
                                    // The spark offset (11, -19) is used as is for direction 0. It
                                    // is turned once per direction step by mapping (x, y) to (-y,
                                    // x). Example: direction 1 gives (19, 11), direction 2 gives
                                    // (-11, 19) and direction 3 gives (-19, -11).
                                    // GetMovementOffset adds the partial step, so the spark
                                    // follows the enemy between tiles.
                                    Vector2 v2Offset = new Vector2(11f, -19f);
                                    for (int iE = 0; iE < lEnemy[iEnemy].m_iDirection; iE++)
                                    {
                                        float fX = v2Offset.X;
                                        v2Offset.X = v2Offset.Y * -1;
                                        v2Offset.Y = fX;
                                    }
                                    AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset + v2Offset
                                        + TordavoMath.GetMovementOffset(lEnemy[iEnemy].m_iDirection, lEnemy[iEnemy].m_fMoveProgress, ciBlockWidth), "SkeletonSpark");
                                }
                            }

                            //MOVE
                            if (lEnemy[iEnemy].m_iAction == 0) //MOVING
                            {
                                // Movement adds m_fMoveSpeed per frame toward 1000. Enemies that
                                // can stealth build their stealth counter only here and in the
                                // intro, and once it reaches 1000 the warrior search above skips
                                // them.
                                lEnemy[iEnemy].m_fMoveProgress += lEnemy[iEnemy].m_fMoveSpeed;
                                if (lEnemy[iEnemy].m_bCanStealth)
                                {
                                    lEnemy[iEnemy].m_fStealthCounter += lEnemy[iEnemy].m_fStealthSpeed;
                                }

                                if (lEnemy[iEnemy].m_fMoveProgress >= 1000) //ARRIVNG AT NEW SQUARE
                                {
                                    // Progress restarts at exactly 0, so any overshoot past 1000
                                    // is dropped. Example: speed 300 reaches 1200 on the fourth
                                    // frame, so every tile takes four frames and the extra 200 is
                                    // lost.
                                    lEnemy[iEnemy].m_fMoveProgress = 0;

                                    //UP
                                    if (lEnemy[iEnemy].m_iDirection == 0)
                                    {
                                        // Directions are 0 up, 1 right, 2 down and 3 left, with up
                                        // meaning a lower Y. The digging code below uses the same
                                        // mapping to find the square in front.
                                        lEnemy[iEnemy].m_v2Position.Y--;
                                    }

                                    //RIGHT
                                    else if (lEnemy[iEnemy].m_iDirection == 1)
                                    {
                                        lEnemy[iEnemy].m_v2Position.X++;
                                    }

                                    //DOWN
                                    else if (lEnemy[iEnemy].m_iDirection == 2)
                                    {
                                        lEnemy[iEnemy].m_v2Position.Y++;
                                    }

                                    //LEFT
                                    else if (lEnemy[iEnemy].m_iDirection == 3)
                                    {
                                        lEnemy[iEnemy].m_v2Position.X--;
                                    }

                                    // After each step the new square is passed to CheckPosition
                                    // with the "Orc" tag. Unless the result is "Hole", the enemy
                                    // asks for its next directive in the same frame it arrives.
                                    string sHole = CheckPosition((int)lEnemy[iEnemy].m_v2Position.X,
                                                  (int)lEnemy[iEnemy].m_v2Position.Y, iEnemy, "Orc");
                                    if (sHole != "Hole")
                                    {
                                        Goblin_ObtainDirective(iEnemy);
                                    }
                                }
                            }

                            //DONE STOPPING
                            else if (lEnemy[iEnemy].m_iAction == -3)
                            {
                                // Stopping waits until the animation counter is below 100, which
                                // happens at once if it is already that low, or just after the
                                // next wrap at 1000. The enemy then goes back to waiting with the
                                // Walking animation.
                                if (lEnemy[iEnemy].m_iAnimation < 100)
                                {
                                    lEnemy[iEnemy].m_iAction = -2;
                                    lEnemy[iEnemy].m_sAnimation = "Walking";
                                }
                            }

                            //DIGGING THROUGH WALL
                            else if (lEnemy[iEnemy].m_iAction == 2)
                            {
                                //COLLAPSE WHEN DONE
                                int iElement = StoneWall_GetIndex(lEnemy[iEnemy].m_v2BufferPosition);
                                // The wall is looked up at m_v2BufferPosition on every digging
                                // frame. When no wall is found there, digging ends and the enemy
                                // returns to action 0.
                                Enemy_Appear(iEnemy);
                                if (iElement == -1)
                                {
                                    lEnemy[iEnemy].m_iAction = 0;
                                }
                                else if (lEnemy[iEnemy].m_sEnemyType == "Blob")
                                {
                                    // Blobs do no per-frame wall damage. Once the animation passes
                                    // 700, the wall is removed outright, 1 is written into the map
                                    // cell in front, action progress is reset and the blob goes to
                                    // -3 to finish stopping.
                                    if (lEnemy[iEnemy].m_iAnimation > 700)
                                    {
                                        lEnemy[iEnemy].m_iAction = -3;

                                        //GET COORDS
                                        int iX = (int)lEnemy[iEnemy].m_v2Position.X;
                                        int iY = (int)lEnemy[iEnemy].m_v2Position.Y;

                                        // The cell in front comes from the current position and
                                        // m_iDirection. Example: a blob at (5, 8) facing 1 clears
                                        // (6, 8), and CheckSurroundings is then run on that cell.
                                        if (lEnemy[iEnemy].m_iDirection == 0)
                                        {
                                            iY--;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 1)
                                        {
                                            iX++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 2)
                                        {
                                            iY++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 3)
                                        {
                                            iX--;
                                        }

                                        lEnemy[iEnemy].m_fActionProgress = 0;
                                        abyGameMap[iX, iY] = 1;

                                        CheckSurroundings(iX, iY);

                                        SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "WallDestroyed", SoundSystem.SoundCategory.MidLevelSounds);
                                        RemoveElement_Wall(iElement);
                                    }
                                }
                                else if (lEnemy[iEnemy].m_sEnemyType == "Skeleton" && lEnemy[iEnemy].m_bSuicideBomb)
                                {
                                    // A suicide skeleton takes 10000 health off the wall in one
                                    // frame. It explodes in that same frame whether or not the
                                    // wall reached 0, and the decrement on iEnemy keeps the loop
                                    // aligned after it is removed.
                                    lStoneWall[iElement].m_fHealth -= 10000;
                                    if (lStoneWall[iElement].m_fHealth <= 0)
                                    {
                                        int iX = (int)lEnemy[iEnemy].m_v2Position.X;
                                        int iY = (int)lEnemy[iEnemy].m_v2Position.Y;

                                        if (lEnemy[iEnemy].m_iDirection == 0)
                                        {
                                            iY--;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 1)
                                        {
                                            iX++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 2)
                                        {
                                            iY++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 3)
                                        {
                                            iX--;
                                        }

                                        abyGameMap[iX, iY] = 1;

                                        CheckSurroundings(iX, iY);
                                        SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "WallDestroyed", SoundSystem.SoundCategory.MidLevelSounds);
                                        RemoveElement_Wall(iElement);
                                    }
                                    Skeleton_Explode(iEnemy--); //KILLS SKELETON + COLLAPSES
                                }
                                else
                                {
                                    // Other diggers take m_fDigSpeed off the wall each frame.
                                    // Example: a wall with 500 health and dig speed 4 falls on the
                                    // 125th frame. The cell in front is then opened, and the enemy
                                    // goes back to moving with a fresh Walking animation.
                                    lStoneWall[iElement].m_fHealth -= lEnemy[iEnemy].m_fDigSpeed;
                                    if (lStoneWall[iElement].m_fHealth <= 0)
                                    {
                                        int iX = (int)lEnemy[iEnemy].m_v2Position.X;
                                        int iY = (int)lEnemy[iEnemy].m_v2Position.Y;

                                        if (lEnemy[iEnemy].m_iDirection == 0)
                                        {
                                            iY--;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 1)
                                        {
                                            iX++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 2)
                                        {
                                            iY++;
                                        }
                                        else if (lEnemy[iEnemy].m_iDirection == 3)
                                        {
                                            iX--;
                                        }

                                        lEnemy[iEnemy].m_fActionProgress = 0;
                                        abyGameMap[iX, iY] = 1;

                                        CheckSurroundings(iX, iY);

                                        //FINISHED
                                        lEnemy[iEnemy].m_iAction = 0;
                                        lEnemy[iEnemy].m_sAnimation = "Walking";
                                        lEnemy[iEnemy].m_iAnimation = 0;
                                        SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "WallDestroyed", SoundSystem.SoundCategory.MidLevelSounds);
                                        RemoveElement_Wall(iElement);
                                    }

                                    // Dust appears only on frames where the animation counter is
                                    // exactly 0 or 500, so the result depends on the per-frame
                                    // step. A step of 20 hits both values, while a step of 30
                                    // skips 500 and gets only the 0 after each wrap.
                                    if (lEnemy[iEnemy].m_iAnimation % 500 == 0)
                                    {
                                        AddDynamicEffect(lEnemy[iEnemy].m_v2Position, lEnemy[iEnemy].m_iDirection, "DiggingDust");
                                    }
                                }
                            }

                            //MELEE ENEMY INTRO, IE. TELEPORT ETC
                            else if (lEnemy[iEnemy].m_iAction == -1)
                            {
                                // Stealth also builds during the intro, on the same terms as while
                                // moving.
                                if (lEnemy[iEnemy].m_bCanStealth)
                                {
                                    lEnemy[iEnemy].m_fStealthCounter += lEnemy[iEnemy].m_fStealthSpeed;
                                }
                                lEnemy[iEnemy].m_fActionProgress++;
                                // The intro holds the enemy for 60 frames before its first order.
                                // The directive result is added to iEnemy to cover the case where the
                                // enemy is removed.
                                if (lEnemy[iEnemy].m_fActionProgress >= 60)
                                {
                                    lEnemy[iEnemy].m_fActionProgress = 0;
                                    iEnemy += Goblin_ObtainDirective(iEnemy);
                                }
                            }

                            //DESTROY CASTLE
                            else if (lEnemy[iEnemy].m_iAction == 7331)
                            {
                                Enemy_Appear(iEnemy);

                                // A suicide bomber at the city deals its whole siege attack at
                                // once, sets the hover timer to 120 and is removed through
                                // Skeleton_Explode. The end-game test runs after that removal and
                                // uses only xCity.
                                if (lEnemy[iEnemy].m_bSuicideBomb)
                                {
                                    xCity.m_iHP -= lEnemy[iEnemy].m_iSiegeAttack;
                                    xCity.m_iHover = 120;
                                    Skeleton_Explode(iEnemy--);
                                    if (xCity.m_iHP <= 0)
                                    {
                                        EnterEndGame("An enemy destroyed the base!", true);
                                    }
                                }
                                else
                                {
                                    // Progress counts up to 60 and resets to 0, so this test at 1
                                    // runs once per attack cycle. If no warrior targets this enemy
                                    // yet, the first warrior with no target near the city is
                                    // assigned to it.
                                    if (lEnemy[iEnemy].m_fActionProgress == 1)
                                    {
                                        bool bChaseNow = false;
                                        for (int iD = 0; iD < lDwarf.Count; iD++)
                                        {
                                            if (lDwarf[iD].m_sClass == "Warrior" && lDwarf[iD].m_xTargetMinion == lEnemy[iEnemy])
                                            {
                                                bChaseNow = true;
                                                break;
                                            }
                                        }

                                        //START CHASE
                                        if (!bChaseNow)
                                        {
                                            for (int iD = 0; iD < lDwarf.Count; iD++)
                                            {
                                                // The accepted area is lopsided: from m_iCityWidth +
                                                // 2 tiles below the city position to m_iCityWidth +
                                                // 4 tiles above it, on each axis. Example: a city at
                                                // X 50 with width 3 accepts warriors with X from 45
                                                // to 57.
                                                if (lDwarf[iD].m_sClass == "Warrior" && lDwarf[iD].m_xTargetMinion == null
                                                    && !(lDwarf[iD].m_v2Position.X < xCity.m_v2Position.X - resources.m_iCityWidth - 2)
                                                    && !(lDwarf[iD].m_v2Position.X > xCity.m_v2Position.X + resources.m_iCityWidth + 4)
                                                    && !(lDwarf[iD].m_v2Position.Y < xCity.m_v2Position.Y - resources.m_iCityWidth - 2)
                                                    && !(lDwarf[iD].m_v2Position.Y > xCity.m_v2Position.Y + resources.m_iCityWidth + 4)
                                                    )
                                                {
                                                    lDwarf[iD].m_xTargetMinion = lEnemy[iEnemy];
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Each siege cycle lasts 60 frames. The Attack animation
                                    // starts at 45, damage lands at 60, and then progress returns
                                    // to 0. Progress grows by exactly 1 per frame, so the equality
                                    // tests are met.
                                    lEnemy[iEnemy].m_fActionProgress++;
                                    if (lEnemy[iEnemy].m_fActionProgress == 45)
                                    {
                                        lEnemy[iEnemy].m_iAnimation = 0;
                                        lEnemy[iEnemy].m_sAnimation = "Attack";
                                    }

                                    if (lEnemy[iEnemy].m_fActionProgress == 60)
                                    {
                                        lEnemy[iEnemy].m_fActionProgress = 0;
                                        xCity.m_iHP -= lEnemy[iEnemy].m_iSiegeAttack;
                                        // The warning is added only while m_iHover is below 60.
                                        // Each hit sets it back to 120, so hits that come while it
                                        // is still at or above 60 add no new warning.
                                        if (xCity.m_iHover < 60)
                                        {
                                            AddElement_Warning(lEnemy[iEnemy].m_v2Position, -1,
                                                "Your base is under attack!", Color.Red);
                                        }
                                        xCity.m_iHover = 120;

                                        // The Hurt Stars effect is placed on the tile in front of
                                        // the enemy, in its facing direction.
                                        AddParticleEffect((lEnemy[iEnemy].m_v2Position + DirectionToVector2(lEnemy[iEnemy].m_iDirection)) * ciBlockWidth
                                            + v2StdOffset, "Hurt Stars", lEnemy[iEnemy].m_iDirection, 0, 0);
                                        // The game ends once the city's HP reaches 0 or below
                                        // after a hit.
                                        if (xCity.m_iHP <= 0)
                                        {
                                            EnterEndGame("An enemy destroyed the base!", true);
                                        }
                                    }
                                }
                            }

                            //DESTROY OUTPOST
                            else if (lEnemy[iEnemy].m_iAction >= 7332)
                            {
                                Enemy_Appear(iEnemy);

                                // The outpost index is the action code minus 7332. Example: action
                                // 7334 targets lOutposts[2].
                                int iIndex = lEnemy[iEnemy].m_iAction - 7332;
                                if (lEnemy[iEnemy].m_bSuicideBomb)
                                {
                                    lOutposts[iIndex].m_iHP -= lEnemy[iEnemy].m_iSiegeAttack;
                                    lOutposts[iIndex].m_iHover = 120;
                                    // The index is read before the bomber is removed, so the HP
                                    // test that follows still refers to the same outpost.
                                    Skeleton_Explode(iEnemy--);
                                    if (lOutposts[iIndex].m_iHP <= 0)
                                    {
                                        // When the outpost falls, every enemy still holding its
                                        // action code is sent back to waiting before
                                        // Outpost_Destroy runs, so none of them keeps that
                                        // outpost's code.
                                        for (int iA = 0; iA < lEnemy.Count; iA++)
                                        {
                                            if (lEnemy[iA].m_iAction == 7332 + iIndex)
                                            {
                                                lEnemy[iA].m_iAction = -2;
                                            }
                                        }
                                        Outpost_Destroy(iIndex);
                                    }
                                }
                                else
                                {
                                    // Non-bomber outpost attacks use the same 45/60-frame cycle as
                                    // the city, but they do not assign warriors to the attacker.
                                    lEnemy[iEnemy].m_fActionProgress++;
                                    if (lEnemy[iEnemy].m_fActionProgress == 45)
                                    {
                                        lEnemy[iEnemy].m_iAnimation = 0;
                                        lEnemy[iEnemy].m_sAnimation = "Attack";
                                    }

                                    if (lEnemy[iEnemy].m_fActionProgress == 60)
                                    {
                                        lEnemy[iEnemy].m_fActionProgress = 0;
                                        lOutposts[iIndex].m_iHP -= lEnemy[iEnemy].m_iSiegeAttack;
                                        // As with the city, a warning is added only while the
                                        // outpost's hover timer is below 60, and every hit resets
                                        // it to 120.
                                        if (lOutposts[iIndex].m_iHover < 60)
                                        {
                                            AddElement_Warning(lEnemy[iEnemy].m_v2Position, -1,
                                                "An outpost is under attack!", Color.Red);
                                        }
                                        lOutposts[iIndex].m_iHover = 120;

                                        AddParticleEffect((lEnemy[iEnemy].m_v2Position + DirectionToVector2(lEnemy[iEnemy].m_iDirection)) * ciBlockWidth
                                            + v2StdOffset, "Hurt Stars", lEnemy[iEnemy].m_iDirection, 0, 0);
                                        // An outpost at 0 HP or below sends all its attackers back
                                        // to waiting and is destroyed in the same frame as the
                                        // killing hit.
                                        if (lOutposts[iIndex].m_iHP <= 0)
                                        {
                                            for (int iA = 0; iA < lEnemy.Count; iA++)
                                            {
                                                if (lEnemy[iA].m_iAction == 7332 + iIndex)
                                                {
                                                    lEnemy[iA].m_iAction = -2;
                                                }
                                            }
                                            Outpost_Destroy(iIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
