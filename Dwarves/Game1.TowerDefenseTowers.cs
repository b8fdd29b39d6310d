#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Dwarves
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
        /////////////////////////////////////////////////////////////////////////////////
        ///   TowerDefense_UpdateTowers
        /////////////////////////////////////////////////////////////////////////////////
        ///   Update treir movement and actions and bullets
        /////////////////////////////////////////////////////////////////////////////////
        ///   No parameters
        /////////////////////////////////////////////////////////////////////////////////
        public void TowerDefense_UpdateTowers()
        {
            
            // Loop through all towers
            foreach (TDTower xTower in xTowerDefense.lxTowers)
            {
                // Each tower type runs its own branch once per frame; iCounter is advanced for
                // every tower after the branch, so fire timing depends on that shared increment.
                if (xTower.enType == TDTower.TowerType.Melee)
                {
					//Determine if the attack animation actually performed a swing, or if it was just performed elsewhere
					int iFromFrame = (int)(((float)((iFrameUpdates + 0) % xTower.aiFireDelay[xTower.iLevel]) / (float)xTower.aiFireDelay[xTower.iLevel]) * 6.0f);
                    // Strikes only on the frame where the phase first reaches 1, so each cycle
                    // deals damage once. The previous frame's phase must still be below 1,
                    // otherwise frames 10 and 11 of a 60-frame cycle would both hit.
                    if (iFromFrame == 1 && (((float)((iFrameUpdates - 1) % xTower.aiFireDelay[xTower.iLevel]) / (float)xTower.aiFireDelay[xTower.iLevel]) * 6.0f) < 1 )
					{
                        // Four diagonal arms, with iDir indexing both the start offset below and
                        // DirectionToVector2. The offsets assume the tower covers a 2x2 block of
                        // tiles.
                        for (int iDir = 0; iDir < 4; iDir++)
                        {
                            Vector2 v2Origin = xTower.v2Position;

                            //TopLeft
                            if( iDir == 0 )
                            { v2Origin += new Vector2(-1, 2); }
                            //TopRight
                            else if( iDir == 1 )
                            { v2Origin += new Vector2(-1, -1); }
                            //BottomRight
                            else if( iDir == 2 )
                            { v2Origin += new Vector2(2, -1); }
                            //BottomLeft
                            else
                            { v2Origin += new Vector2(2, 2); }

                            //Loop through all attack area positions
                            for (int iAttackPos = 0; iAttackPos < 3; iAttackPos++)
                            {
                                // Each arm covers three tiles, at 0, 1 and 2 steps from its
                                // origin.
                                Vector2 v2AttackPos = v2Origin + DirectionToVector2(iDir) * (iAttackPos);

                                //Make sure we are on a space where the marble can appear
                                if (abyGameMap[(int)v2AttackPos.X, (int)v2AttackPos.Y] == (byte)1)
                                {
									// The spike effect plays on every walkable tile, whether or
									// not an enemy stands there.
									AddDynamicEffect(v2AttackPos, 0, "TowerSpike");

                                    // Check enemies if they are there
                                    int iIndex;
                                    for (iIndex = 0; iIndex < lEnemy.Count; iIndex++)
                                    {
                                        // Matches by exact tile position, so an enemy partway
                                        // between tiles is hit only while its stored m_v2Position
                                        // equals this tile.
                                        if (lEnemy[iIndex].m_v2Position == v2Origin + (DirectionToVector2(iDir) * (iAttackPos)))
                                        {
                                            // Damage can kill and remove the enemy inside this
                                            // loop. The following enemy then shifts into iIndex
                                            // and is not checked on this tile this swing.
                                            Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
                                        }
                                    }
                                }
                            }
                        }

						//Play sound effect
						if (xTower.iLevel < 2)
						{ SoundSystem_PlaySound(xTower.v2Position, "TowerSpikeWeak", SoundSystem.SoundCategory.MidLevelSounds); }
						else if (xTower.iLevel < 4)
						{ SoundSystem_PlaySound(xTower.v2Position, "TowerSpikeMedium", SoundSystem.SoundCategory.MidLevelSounds); }
						else
						{ SoundSystem_PlaySound(xTower.v2Position, "TowerSpikeStrong", SoundSystem.SoundCategory.MidLevelSounds); }
                    }
                }
                else if (xTower.enType == TDTower.TowerType.Fire)
                {
                    // Fire fires only when the counter lands on a multiple of the delay. The retry
                    // below pulls the counter back so the next frame hits this test again.
                    if (xTower.iCounter % xTower.aiFireDelay[xTower.iLevel] == 0)
                    {
                        int iIndex = -1;
						// bEffectHit records a hit on any of the eight rays and decides whether
						// the tower retries or plays sound. bEnemyFound is reset for each ray.
						bool bEffectHit = false;
						bool bEnemyFound = false;
						// k runs from 0 to the integer part of the range, inclusive. A range of
						// 2.5 scans three tiles.
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							// Each ray starts just outside the 2x2 footprint, and every ray below
							// repeats this same check with a different offset.
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(0, -k - 1));
							if (iIndex >= 0)
							{
								// A stealthed enemy (counter at 1000 or more) can be hit only
								// after another enemy on the same ray has already been hit.
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											// At the far tile of a range with a fraction under
											// 0.4, an enemy is skipped when its movement progress
											// shows it leaving the range. Below 500 progress it is
											// skipped if it moves towards the tower, and at 500 or
											// more if it moves away, because the progress value
											// describes which neighbouring tile it is really
											// closer to.
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										// Every qualifying enemy along the ray is damaged, so the
										// flame pierces.
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        {
                            // The effect index and length are taken from the range. A range of 2.5
                            // gives a length of 5.
                            AddDynamicEffect(xTower.v2Position + new Vector2(0, 00), 0, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check the enemies N E S W directions
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(1, -k - 1));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(1, 00), 0, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in SW direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(1, k + 2));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}
                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(2, 2), 2, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in south direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(0, k + 2));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        { 
                            AddDynamicEffect(xTower.v2Position + new Vector2(1, 2), 2, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in SE direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(2 + k, 0));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(2, 0), 1, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in SE direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(2 + k, 1));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}
                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(2, 1), 1, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in NW direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(-1 - k, 1));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(0, 2), 3, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						//Check enemies in W direction
						bEnemyFound = false;
						for (int k = 0; k <= xTower.afRange[xTower.iLevel]; k++)
						{
							iIndex = Enemy_GetIndex(xTower.v2Position + new Vector2(-1 - k, 0));
							if (iIndex >= 0)
							{
								bool bCheckStrength = true;
								//if enemy has stealth, and no other enemies are hit so far, then apply stealth detection to see if enemy can be hit
								if (lEnemy[iIndex].m_fStealthCounter < 1000 || bEnemyFound)
								{
									//if the enemy is close to border of fire range, then check if the enemy will be in range when it gets there, if not, don't try to hit it now
									if (xTower.afRange[xTower.iLevel] - k < 0.4f)
									{
										//We only want to hit monsters that are inside the fire range when they arrive
										//Check if monster is moving towards our current position
										if ((lEnemy[iIndex].m_fMoveProgress < 500 && TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position)) ||
											(lEnemy[iIndex].m_fMoveProgress >= 500 && (!TowerDefense_IsMovingTowards(lEnemy[iIndex].m_v2Position, lEnemy[iIndex].m_iDirection, xTower.v2Position))))
										{
											bCheckStrength = false; //Do not attack enemy
										}
									}
									if (bCheckStrength)
									{
										bEnemyFound = true; bEffectHit = true;
										Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel], iIndex, "Tower");
									}
								}
							}
						}

                        if (bEnemyFound)
                        {
                            AddDynamicEffect(xTower.v2Position + new Vector2(0, 1), 3, "FlameRed", (int)(xTower.afRange[xTower.iLevel] * 2.0f));
                        }

						// Subtracting 10 sets the counter to a value that is off the modulo
						// boundary unless the delay divides 9. This shifts when the next attempt
						// happens rather than forcing a retry on the very next frame for every
						// delay.
						if (!bEffectHit)
						{
							//If the flame did not hit, then make it try again next frame {hopefully there will be an enemy to hit then}
							xTower.iCounter -= 10;
						}
						else
						{
							//Play sound effect for tower
							if (xTower.iLevel < 2)
							{ SoundSystem_PlaySound(xTower.v2Position, "TowerFlameWeak", SoundSystem.SoundCategory.MidLevelSounds); }
							else if (xTower.iLevel < 4)
							{ SoundSystem_PlaySound(xTower.v2Position, "TowerFlameMedium", SoundSystem.SoundCategory.MidLevelSounds); }
							else
							{ SoundSystem_PlaySound(xTower.v2Position, "TowerFlameStrong", SoundSystem.SoundCategory.MidLevelSounds); }
						}
                    }
                }
                else if (xTower.enType == TDTower.TowerType.Spider)
                {
					//Spider does not launch bullets, it just slows enemies in range


					if (xTower.iCounter % 10 == 0)
					{
						//Reverse loop, so lowest index enemies get affected first, so that when the first arrive we see the projectile on the tower directed towards the target as they arrive
						for( int i = lEnemy.Count - 1; i >= 0; i-- )
						{
							// Stealthed enemies are never webbed by this tower.
							if (lEnemy[i].m_fStealthCounter < 1000)
							{
								// This is the enemy's interpolated tile position. m_fMoveProgress
								// runs over 0–1000 toward the next tile, so 500 is half a tile
								// along m_iDirection.
								Vector2 v2PositionTarget = lEnemy[i].m_v2Position + DirectionToVector2(lEnemy[i].m_iDirection) / 1000.0f * lEnemy[i].m_fMoveProgress;

								//Check if enemy is in range
								if (TowerDefense_CheckVSBoundingCircle(v2PositionTarget, 0.5f, xTower.v2Position, xTower.afRange[xTower.iLevel]))
								{
									// Web strength only rises, never falls here, so the strongest
									// web keeps applying. At level 0 the strength is 0.24, and at
									// level 4 it is 0.40.
									if (lEnemy[i].m_fWebStrength < ((xTower.iLevel + 1) * 0.04f + 0.20f))
									{
										// The speed is rebuilt from m_fBaseSpeed each time, so
										// repeated webbing does not compound.
										lEnemy[i].m_fWebStrength = (xTower.iLevel + 1) * 0.04f + 0.20f;
									}
									//Update speed based on web strength
									lEnemy[i].m_fMoveSpeed = lEnemy[i].m_fBaseSpeed * (1.0f - lEnemy[i].m_fWebStrength);
									// The value 10 matches the 10-frame pulse, so the slow stays
									// as long as the enemy remains in range.
									lEnemy[i].m_iWebbed = 10;
								}
							}
						}
					}
                }
                else
                {
                    // This branch covers every projectile tower: Arrow, Orb, Lich, Missile and El.
                    if (xTower.iCounter % xTower.aiFireDelay[xTower.iLevel] == 0)
                    {
                        // xCurrentTarget is cleared just below, so the fallback after the loop can
                        // never run from here.
                        int iEnemy = -1;
						Vector2 v2PositionTarget = Vector2.Zero;


						//Default target
						xTower.xCurrentTarget = null;

						//Reverse loop, so lowest index enemies get attacked first
                        //Check if we have an enemy inside range
                        for (int i = lEnemy.Count - 1; i >= 0; i--)
                        {
							// The loop finds the in-range, non-stealthed enemy with the shortest
							// path distance to a base. Ties go to the one with more move progress.
							if (lEnemy[i].m_fStealthCounter < 1000)
							{
								//Check which enemy is closest to the crystal, we will attack him first
								int iDistanceCurrent = 0;
								int iDistanceNew = -1;
								if( iEnemy > -1 )
								{
									// iDistanceCurrent belongs to candidate i, and iDistanceNew to
									// the best enemy found so far. Both stay at 0 and -1 until a
									// first candidate is recorded.
									iDistanceCurrent = FindPath_ClosestBaseDistance(lEnemy[i].m_v2Position, true);
									iDistanceNew = FindPath_ClosestBaseDistance(lEnemy[iEnemy].m_v2Position, true);
									if (iDistanceCurrent > iDistanceNew)
									{
										// An enemy farther from the base than the current best is
										// skipped before the range test.
										continue;
									}

								}

								v2PositionTarget = lEnemy[i].m_v2Position + DirectionToVector2(lEnemy[i].m_iDirection) / 1000.0f * lEnemy[i].m_fMoveProgress;

								//Check if enemy is in range
								if (TowerDefense_CheckVSBoundingCircle(v2PositionTarget, 0.5f, xTower.v2Position, xTower.afRange[xTower.iLevel]))
								{
									//If this enemy is closer to the base than the previous one
									if (iEnemy == -1 || iDistanceCurrent <= iDistanceNew)
									{
										//If he is at the same distance, pick the one with most progress
										if (iDistanceCurrent == iDistanceNew)
										{
											if (lEnemy[i].m_fMoveProgress > lEnemy[iEnemy].m_fMoveProgress)
											{
												//record position
												iEnemy = i;
											}
										}
										else
										{
											//record position
											iEnemy = i;
										}
									}
								}
							}
                        }

                        //Check if we should keep targetting mostly hit monster
                        if (iEnemy == -1 && xTower.xCurrentTarget != null)
                        {
                            // Lets a tower keep firing at an enemy it already hit that is no
                            // longer picked by the scan, if that enemy still exists.
                            iEnemy = Enemy_GetIndex(xTower.xCurrentTarget);
                        }

                        if (iEnemy >= 0)
                        {
                            //Build offset vector to add random variation to the tower fire
                            Vector2 v2Offset = new Vector2(-5 + randomizer.Next(10), -5 + randomizer.Next(10));

                            //Launch a new bullet, which will determine it's own path to the target
                            string strBulletType = "Arrow";
                            if (xTower.enType == TDTower.TowerType.Photon)
                            {
                                strBulletType = "Orb";
								if (xTower.iLevel < 2)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerPhotonWeak", SoundSystem.SoundCategory.MidLevelSounds); }
								else if (xTower.iLevel < 4)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerPhotonMedium", SoundSystem.SoundCategory.MidLevelSounds); }
								else
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerPhotonStrong", SoundSystem.SoundCategory.MidLevelSounds); }
							}
                            else if (xTower.enType == TDTower.TowerType.Lich)
                            {
                                strBulletType = "Poison";
								if (xTower.iLevel < 2)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLichWeak", SoundSystem.SoundCategory.MidLevelSounds); }
								else if (xTower.iLevel < 4)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLichMedium", SoundSystem.SoundCategory.MidLevelSounds); }
								else
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLichStrong", SoundSystem.SoundCategory.MidLevelSounds); }
							}
                            else if (xTower.enType == TDTower.TowerType.Missile)
                            {
                                strBulletType = "Missile";
                                // Missiles launch with a fixed initial direction, with no spread.
                                v2Offset = new Vector2(1, 0);
                            }
                            else if (xTower.enType == TDTower.TowerType.El)
                            {
								if (xTower.iLevel < 2)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLightningWeak", SoundSystem.SoundCategory.MidLevelSounds); }
								else if (xTower.iLevel < 4)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLightningMedium", SoundSystem.SoundCategory.MidLevelSounds); }
								else
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerLightningStrong", SoundSystem.SoundCategory.MidLevelSounds); }
								strBulletType = "Bolt";
							}
                            else if (xTower.enType == TDTower.TowerType.Arrow)
							{
								if (xTower.iLevel < 2)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerArrowWeak", SoundSystem.SoundCategory.MidLevelSounds); }
								else if (xTower.iLevel < 4)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerArrowMedium", SoundSystem.SoundCategory.MidLevelSounds); }
								else
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerArrowStrong", SoundSystem.SoundCategory.MidLevelSounds); }
							}

                            //Create bullet
                            xTowerDefense.lxBullets.Add(new TDTowerBullet(xTower.v2Position * (58.0f) + new Vector2(ciBlockWidth, 0), v2Offset, xTower.aiDamage[xTower.iLevel], lEnemy[iEnemy], strBulletType));
                            //Record current target
                            xTower.xCurrentTarget = lEnemy[iEnemy];

                            //Lastly, check the current target
                            if (xTower.enType == TDTower.TowerType.El)
                            {
                                //Lightning bolt about the size of a tile
                                Vector2 v2Source = xTower.v2Position * (58.0f) + new Vector2(ciBlockWidth, 0);
                                // The target pixel is the interpolated enemy tile times 58 plus
                                // the standard draw offset, matching how bullets track their
                                // targets.
                                Vector2 v2Target = xTower.xCurrentTarget.m_v2Position + DirectionToVector2(xTower.xCurrentTarget.m_iDirection) / 1000.0f * xTower.xCurrentTarget.m_fMoveProgress; v2Target *= (58.0f); v2Target += v2StdOffset;
                                TDTowerBullet xLightningBolt = xTowerDefense.lxBullets[xTowerDefense.lxBullets.Count - 1];
                                float fDistance = Vector2.Distance(v2Source, v2Target);
                                // Stretches the bolt sprite vertically so its length reaches the
                                // target. This assumes the sprite is 207 pixels tall.
                                float fFactor = fDistance / 207.0f;
                                Vector2 v2Direction = v2Target - v2Source;
                                v2Direction.Normalize();
                                xLightningBolt.v2RenderScale = new Vector2(1.0f, fFactor);
                                // Atan2(X, -Y) measures the angle from straight up (0, -1), which
                                // matches the rotation used for missiles.
                                xLightningBolt.fRenderDirection = (float)Math.Atan2(v2Direction.X, -v2Direction.Y);
                                xLightningBolt.v2Target = v2Target;
                                
                                //Compute bonus damage based on level and current hp of target
                                int iDamage = 0;
                                if (lEnemy[Enemy_GetIndex(xTower.xCurrentTarget)].m_sEnemyType == "Blob")
                                {
                                    // Blobs take 0.8% of current HP per level plus 60 per level
                                    // plus 100. At level 0 with 1000 HP that is 8 + 60 + 100 =
                                    // 168.
                                    iDamage = (int)(lEnemy[Enemy_GetIndex(xTower.xCurrentTarget)].m_iHP * 0.008f * (xTower.iLevel + 1)) + (((xTower.iLevel + 1) * 60)/*Normal Damage*/) + 100;
                                }
                                else
                                {
                                    // Others take 0.1% of current HP per level. This truncates to
                                    // 0 for low HP.
                                    iDamage = (int)(lEnemy[Enemy_GetIndex(xTower.xCurrentTarget)].m_iHP * 0.001f * (xTower.iLevel + 1));
                                }

                                //Apply damage directly, the lightning bolt will simply be a visual beutification of this process
                                Enemy_GiveDamage(xTower.aiDamage[xTower.iLevel] + iDamage, Enemy_GetIndex(xTower.xCurrentTarget), "Tower");
                            }

                            //If this is a missile
                            if (xTower.enType == TDTower.TowerType.Missile)
                            {
                                //Reset tower
                                xTower.iCounter = 0;
                                // The missile tower restarts its counter, so the next shot waits a
                                // full delay after each launch.
                                AddParticleEffect(xTower.v2Position * (58.0f) + new Vector2(60, 0), "Remove Wall");

								if (xTower.iLevel < 2)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerMissileWeak", SoundSystem.SoundCategory.MidLevelSounds); }
								else if (xTower.iLevel < 4)
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerMissileMedium", SoundSystem.SoundCategory.MidLevelSounds); }
								else
								{ SoundSystem_PlaySound(xTower.v2Position, "TowerMissileStrong", SoundSystem.SoundCategory.MidLevelSounds); }
							}
                        }
                        else
                        {
                            // With no target, a missile tower is set one frame short of firing, so
                            // it retries on every following frame.
                            if (xTower.enType == TDTower.TowerType.Missile)
                            {
                                //No target found, so be ready to fire again on the next frame
                                xTower.iCounter = xTower.aiFireDelay[xTower.iLevel] - 1;
                            }
                        }
                    }
                }
                //Update counter
                xTower.iCounter++;

            }

            // The index is stepped back after each RemoveAt, so the element that shifts into slot
            // i is not skipped.
            for (int i = 0; i < xTowerDefense.lxBullets.Count; i++)
            {
                TDTowerBullet xBullet = xTowerDefense.lxBullets[i];
                //Update target position if it moved
                if (xBullet.xEnemyTarget != null)
                {
                    // Follows a live target every frame in pixel space.
                    xBullet.v2Target = xBullet.xEnemyTarget.m_v2Position * (58.0f) + v2StdOffset + DirectionToVector2(xBullet.xEnemyTarget.m_iDirection) / 1000.0f * xBullet.xEnemyTarget.m_fMoveProgress * (58.0f);
                }
                else if (xBullet.iCounter % 5 == 0)
                {
                    //Stale position, try to find enemy
                    int iTargetTileX = (int)(xBullet.v2Target.X / 58.0f);
                    int iTargetTileY = (int)(xBullet.v2Target.Y / 58.0f);
                    // Without a target, the tile under the stale target point is polled every 5
                    // frames so the bullet can latch onto a new enemy there.
                    int iEnemyIndex = Enemy_GetIndex(iTargetTileX, iTargetTileY);
                    if (iEnemyIndex > -1)
                    {
                        xBullet.xEnemyTarget = lEnemy[iEnemyIndex];
                        xBullet.v2Target = xBullet.xEnemyTarget.m_v2Position * (58.0f) + v2StdOffset + DirectionToVector2(xBullet.xEnemyTarget.m_iDirection) / 1000.0f * xBullet.xEnemyTarget.m_fMoveProgress * (58.0f);
                    }
                }

                // A zero target means no destination was ever set, and the bullet is dropped.
                if (xBullet.v2Target == Vector2.Zero)
                {
                    xBullet = null;
                    xTowerDefense.lxBullets.RemoveAt(i--);
                }
                else if (TowerDefense_CheckVSBoundingCircle(xBullet.v2Position, 10, xBullet.v2Target, 10))
                {
                    if (xBullet.xEnemyTarget != null)
                    {
                        // The target may already have died. Enemy_GetIndex is then relied on to
                        // return an index that Enemy_GiveDamage can take.
                        Enemy_GiveDamage(xBullet.iDamage, Enemy_GetIndex(xBullet.xEnemyTarget), "Tower");
                    }

                    //First all regular effects on the main target
                    if (xBullet.sType == "Orb")
                    {
                        AddDynamicEffect(xBullet.v2Position / 58.0f, 0, "Tower1Hit");
                    }
                    else if (xBullet.sType == "Poison")
                    {
                        AddDynamicEffect(xBullet.v2Position / 58.0f, 0, "Tower1Hit");

                        for (int j = lEnemy.Count - 1; j >= 0; j--)
                        {
                            //Check if enemy is in radius to be affected
                            Vector2 v2Enemy = (lEnemy[j].m_v2Position + DirectionToVector2(lEnemy[j].m_iDirection) / 1000.0f * lEnemy[j].m_fMoveProgress) * (58.0f);
                            // The poison splash radius is damage × 3 pixels. It overwrites any
                            // existing poison, with a duration of 1200 and strength equal to the
                            // bullet damage.
                            if (TowerDefense_CheckVSBoundingCircle(v2Enemy, 20, xBullet.v2Position, xBullet.iDamage * 3))
                            {
                                lEnemy[j].m_iPoison = 1200;
                                lEnemy[j].m_iPoisonStrength = xBullet.iDamage;
                            }
                        }
                    }
                    else if (xBullet.sType == "Spider")
                    {
                        AddDynamicEffect(xBullet.v2Position / 58.0f, 0, "Tower6Hit");

                        for (int j = lEnemy.Count - 1; j >= 0; j--)
                        {
                            //Check if enemy is in radius to be affected
                            Vector2 v2Enemy = (lEnemy[j].m_v2Position + DirectionToVector2(lEnemy[j].m_iDirection) / 1000.0f * lEnemy[j].m_fMoveProgress) * (58.0f);
                            if (TowerDefense_CheckVSBoundingCircle(v2Enemy, 30, xBullet.v2Position, xBullet.iDamage * 3))
                            {
                                // Bullet damage doubles as web strength, at 0.04 per point, and
                                // the existing strength is kept when it is stronger.
                                if ( lEnemy[j].m_fWebStrength < xBullet.iDamage * 0.04f)
                                {
                                    lEnemy[j].m_fWebStrength = xBullet.iDamage * 0.04f;

                                }
                                //Update speed based on web strength
                                lEnemy[j].m_fMoveSpeed = lEnemy[j].m_fBaseSpeed * (1.0f - lEnemy[j].m_fWebStrength);
                                lEnemy[j].m_iWebbed = 500;
                            }
                        }
                    }
                    else if (xBullet.sType == "Missile")
                    {
                        AddParticleEffect(xBullet.v2Position, "Dynamite Explosion");
                        for (int j = lEnemy.Count - 1; j >= 0; j--)
                        {
                            //Check if enemy is in radius to be affected
                            Vector2 v2Enemy = (lEnemy[j].m_v2Position + DirectionToVector2(lEnemy[j].m_iDirection) / 1000.0f * lEnemy[j].m_fMoveProgress) * (58.0f);
                            // Missile splash hits everything within 40 pixels. Iterating in
                            // reverse means removing a killed enemy doesn't shift the indexes
                            // still to visit.
                            if (TowerDefense_CheckVSBoundingCircle(v2Enemy, 10, xBullet.v2Position, 30))
                            {
                                Enemy_GiveDamage(xBullet.iDamage, j, "Tower");
                            }
                        }
						SoundSystem_PlaySound(xBullet.v2Position / 58.0f, "rocket_tower_hit_strong", SoundSystem.SoundCategory.MidLevelSounds);
                    }


                    xBullet = null;
                    xTowerDefense.lxBullets.RemoveAt(i--);
                }
                else
                {
                    //Update position of bullet
                    //First calculate which way is better to get to accell towards it
                    if (xBullet.sType == "Orb")
                    {
                        Vector2 v2DirectionToTarget = xBullet.v2Target - xBullet.v2Position;
                        v2DirectionToTarget.Normalize();

                        //New code which adds momentum
                        int iFramesToBeASpeed = 30;
                        // The orb builds speed for 30 frames, then snaps to the full speed of
                        // acceleration × 30 aimed straight at the target.
                        if (xBullet.iCounter < iFramesToBeASpeed)
                        { xBullet.v2Direction += v2DirectionToTarget * xBullet.fAcceleration; }
                        else
                        { xBullet.v2Direction = v2DirectionToTarget * xBullet.fAcceleration * iFramesToBeASpeed; }

                        xBullet.v2Position += xBullet.v2Direction;
                    }
					else if (xBullet.sType == "Arrow" || xBullet.sType == "Poison" ||
						xBullet.sType == "Spider")
					{
						Vector2 v2DirectionToTarget = xBullet.v2Target - xBullet.v2Position;
						v2DirectionToTarget.Normalize();
						xBullet.v2Direction = v2DirectionToTarget;
						// Straight homing at a constant fVelocity, re-aimed every frame.
						xBullet.v2Position += xBullet.v2Direction * xBullet.fVelocity;
						xBullet.fRenderDirection = (float)Math.Atan2(xBullet.v2Direction.X, -xBullet.v2Direction.Y);
					}
                    else if (xBullet.sType == "Missile")
                    {
                        Vector2 v2DirectionToTarget = xBullet.v2Target - xBullet.v2Position;
                        v2DirectionToTarget.Normalize();

                        float fCurrentAngle = (float)Math.Atan2(xBullet.v2Direction.X, -xBullet.v2Direction.Y);
                        float fTargetAngle = (float)Math.Atan2(v2DirectionToTarget.X, -v2DirectionToTarget.Y);

                        // The result is 1 to turn counter-clockwise (increasing angle) and -1 to
                        // turn clockwise.
                        int iShortestDirection = (int)ShortestDirection(fCurrentAngle, fTargetAngle);

                        //Find the difference of target in radians from current angle
                        float fDifference = DifferenceBetweenAngles(fCurrentAngle, fTargetAngle);
                        float fCurrentTurnSpeed = 0.0f;

                        //Missile Seek:
                        //Slow down for the first frames, then speed up and begin rotating
                        if (xBullet.iCounter < 30)
                        {
                            // The missile decelerates by 2% per frame for 30 frames, then
                            // accelerates by 3% per frame. Over 100 frames this grows without
                            // bound.
                            xBullet.fVelocity *= 0.98f;
                        }
                        else
                        {
                            xBullet.fVelocity *= 1.03f;
                        }
                        if (xBullet.iCounter > 30 - 5)
                        {
                            //Compute turn rate, increasing over time, and fit outwards for a longer turn radius
                            fCurrentTurnSpeed = (xBullet.iCounter - 25) * 0.005f;
                        }

                        //Only update angle if we are not yet facing the final direction
                        if (iShortestDirection == 1)
                        {
                            //Check if turn rate too high
                            if (fCurrentTurnSpeed > fDifference)
                            {
                                // Snaps onto the heading when the remaining gap is smaller than
                                // one step, and gives a further 2% speed boost once aligned.
                                fCurrentAngle = fTargetAngle;
                                xBullet.fVelocity *= 1.02f;
                            }
                            else
                            {
                                fCurrentAngle += fCurrentTurnSpeed;
                            }
                        }
                        else if (iShortestDirection == -1)
                        {
                            //Check if turn rate too high
                            if (fCurrentTurnSpeed > fDifference)
                            {
                                fCurrentAngle = fTargetAngle;
                                xBullet.fVelocity *= 1.02f;
                            }
                            else
                            {
                                fCurrentAngle -= fCurrentTurnSpeed;
                            }
                        }

						//After a while, head straight for the target (if enemy was so fast it slipped through without hitting the initial target)
                        if (xBullet.iCounter > 100)
                        {
                            fCurrentAngle = fTargetAngle;
                        }

						//Determine when to destroy missle
						if (xBullet.iCounter > 100 + 30)
						{
							xBullet = null;
							xTowerDefense.lxBullets.RemoveAt(i--);
							continue;
						}

						//Update actual direction and position
                        xBullet.fRenderDirection = fCurrentAngle;
                        Matrix mRotate = Matrix.CreateRotationZ(fCurrentAngle);
                        // Rotates the "up" vector (0, -1) by the angle, which is the inverse of
                        // the Atan2(X, -Y) convention above.
                        xBullet.v2Direction = Vector2.Transform(new Vector2(0, -1), mRotate);
                        xBullet.v2Position += xBullet.v2Direction * xBullet.fVelocity;
                    }

                    // A bolt never moves. It only lives for 30 frames as a visual.
                    if (xBullet.sType == "Bolt" && xBullet.iCounter >= 30)
                    {
                        xBullet = null;
                        xTowerDefense.lxBullets.RemoveAt(i--);
                    }
                    else
                    {
                        xBullet.iCounter++;
                    }
                }
            }
        }

        //Check collision of two bounding spheres on top of eachother
        private bool TowerDefense_CheckVSBoundingCircle(Vector2 v2Pos1, float fRad1, Vector2 v2Pos2, float fRad2)
        {
            //1. Check if the two are even close enough
            if (v2Pos1.Y - fRad1 > v2Pos2.Y + fRad2 || v2Pos2.Y - fRad2 > v2Pos1.Y + fRad1 ||
                v2Pos1.X - fRad1 > v2Pos2.X + fRad2 || v2Pos2.X - fRad2 > v2Pos1.X + fRad1)
            {
                // An axis-aligned rejection test that avoids the multiply for distant pairs.
                return false;
            }

            //2. Know actually check if the circles overlap
            float fRadDistSquared = (fRad1 + fRad2) * (fRad1 + fRad2);


            float dX = v2Pos1.X - v2Pos2.X;
            float dY = v2Pos1.Y - v2Pos2.Y;
            // Strictly less than, so circles that only touch do not count as overlapping.
            return (fRadDistSquared > (dX * dX + dY * dY));
        }

        //Check if enemy is moving towards a specific position or not
        private bool TowerDefense_IsMovingTowards(Vector2 v2PosOrigin, int iDir, Vector2 v2PosTarget)
        {
            // True when one step in iDir does not increase the distance, so sideways moves at
            // equal distance also count as "towards".
            return Vector2.DistanceSquared(v2PosOrigin, v2PosTarget) >= Vector2.DistanceSquared(v2PosOrigin + DirectionToVector2(iDir), v2PosTarget);
        }


        /////////////////////////////////////////////////////////////////////////////////
        ///   Enemy_GiveDamage
        /////////////////////////////////////////////////////////////////////////////////
        ///   Game object is beeing damaged, process it accordingly
        /////////////////////////////////////////////////////////////////////////////////
        ///   PARAMETERS
        ///    int iDamage: amount of damage dealt
        ///    int iEnemy: which enemy we deal damage to
        ///    String sCause: info on what deals the damage
        /////////////////////////////////////////////////////////////////////////////////
        private int Enemy_GiveDamage(int iDamage, int iEnemy, String sCause)
        {
            // Damage is applied before the death check. An HP of exactly 0 leaves the enemy alive.
            lEnemy[iEnemy].m_iHP -= iDamage;

            // Any damage calls Enemy_Appear, which is also how a stealthed enemy hit by the
            // flame's piercing rule gets handled.
            Enemy_Appear(iEnemy);

            //Check if the enemy has died!
            if (lEnemy[iEnemy].m_iHP < 0)
            {
                KillEnemy(iEnemy, sCause);
                // Returns 1 when the enemy was killed and 0 otherwise. Callers here ignore this.
                return 1;
            }
            return 0;
        }

        //Find which way we should turn {1 = counter clockwise, -1 = clockwise}
        private float ShortestDirection(double p_fCurrentAngle, double p_fTargetAngle)
        {
            double fCw = p_fCurrentAngle - p_fTargetAngle;
            while (fCw > Math.PI)
                fCw -= Math.PI * 2.0f;
            while (fCw < -Math.PI)
                fCw += Math.PI * 2.0f;

            // The second value is the offset with an extra π, wrapped to [-π, π]. Comparing the
            // two chooses the turn sign.
            double fOffsetPlusPi = p_fCurrentAngle + Math.PI - p_fTargetAngle;
            while (fOffsetPlusPi > Math.PI)
                fOffsetPlusPi -= Math.PI * 2.0f;
            while (fOffsetPlusPi < -Math.PI)
                fOffsetPlusPi += Math.PI * 2.0f;

            if (fCw < fOffsetPlusPi)
            {
                return 1.0f;
            }
            return -1.0f;
        }
        //Return the difference between the two angles in radians
        private float DifferenceBetweenAngles(float fAngle1, float fAngle2)
        {
            float fDifference = fAngle2 - fAngle1;

            while (fDifference < -Math.PI)
                fDifference += MathHelper.TwoPi;
            while (fDifference > Math.PI)
                fDifference -= MathHelper.TwoPi;

            // The result is the absolute wrapped gap, in the range [0, π].
            if (fDifference < 0) { fDifference *= -1; }
            return fDifference;
        }
	}
}
