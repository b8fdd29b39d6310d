/*
 * Decides, once per decision step, what one enemy in lEnemy does next, and applies it by editing
 * that enemy, the dwarves, duels, mines and effects in place. Goblin_ObtainDirective first handles
 * deadly squares (hole, map value 3, lava, water) and mines, then stopped-for-duel cases and
 * attacks on adjacent outposts or the city. It then sets per-type targets and checks a skeleton's
 * suicide trigger. After that it picks a direction from the stored path, city pathing, the
 * preferred direction or random fallbacks, checks what blocks the square ahead, and ends by
 * setting a dig, duel, backstab, idle or walk action. It returns -1 when the enemy was killed here
 * (by KillEnemy or Skeleton_Explode) and 0 otherwise. Enemy_Appear,
 * Enemy_FindAvailableOutpostPosition, Spider_LookForCheatPath and Skeleton_Explode are its
 * helpers, and they share lEnemy, lDwarf, xCity, the map arrays, xTowerDefense and randomizer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SteamWrap;

namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>

	public partial class Game1 : Game
	{
		#region Old Methods

		// Enemy Monster AI
		// Check what directive the monster should follow
		int Goblin_ObtainDirective(int i)
		{
			// x and y end up as the square the enemy will step onto or act on; the direction loop
			// fills them before any break, and they are copied into m_v2BufferPosition after it.
			int x = 0; int y = 0;

			// walking into holes, deep water and lava
			if (Hole_ExistAt(lEnemy[i].m_v2Position) || abyGameMap[(int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y] == 3 ||
				abyGameMapLava[(int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y] > 0 || abyGameMapWater[(int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y] > 0)
			{
				// Achievements only count in arcade mode, and only for Blobs and Goblins; the
				// enemy dies below whatever its type.
				if (bInArcadeMode)
				{
					if(lEnemy[i].m_sEnemyType == "Blob")
					{
						_xSteamStats.UnlockAchievement(14);			// ("hole in one")
						
						Achievement_GrantAchievement("Hole in One", 3);
					}
					else if (lEnemy[i].m_sEnemyType == "Goblin")
					{
						Achievement_GrantAchievement("Hole in One", 2);
					}
				}
				// Returning -1 tells the caller that this enemy was removed by this call, so it
				// must not treat index i as the same enemy afterwards.
				KillEnemy(i);
				return -1;
			}

			// walking on mine
			int iMine = Mine_GetIndex(lEnemy[i].m_v2Position);
			// Mine_GetIndex gives a negative index when no mine lies here; a hit uses up the mine
			// and kills the enemy in the same step.
			if (iMine >= 0)
			{
				RemoveElement_Mine(iMine);
				KillEnemy(i);
				return -1;
			}

			// check for duels
			int iDuel = Duel_GetIndex(lEnemy[i].m_v2Position, "Enemy");
			// While a duel holds this square with the enemy as a side, the enemy does not move or
			// choose a new direction.
			if (iDuel >= 0)
			{
				lEnemy[i].m_iAction = 1337; // doing nothing
				return 0;
			}

			// Check if Skeleton is near the city yet
			if (lEnemy[i].m_sEnemyType == "Skeleton" && !lEnemy[i].m_bSuicideBomb && FindPath_ClosestBaseDistance(lEnemy[i].m_v2Position, false) < 25)
			{
				// The !m_bSuicideBomb check keeps this from running twice, so the speed is tripled
				// only once, for example 1.0 to 3.0, and never to 9.0.
				lEnemy[i].m_bSuicideBomb = true;
				lEnemy[i].m_fMoveSpeed *= 3.0f;
			}

			// if there is an outpost here
			bool bAttackingOutpost = false;
			bool bSpawnSpider = false;
			// Each outpost is treated as a 3x3 block from its position to position+2. With
			// whole-number positions the outer test accepts X and Y from position-3 to position+6.
			// The inner test accepts position-1 to position+3 without the four corner squares,
			// which is the footprint plus the ring of 12 squares that touch one of its sides.
			for (int iOutpost = 0; iOutpost < lOutposts.Count; iOutpost++)
			{
				if (lOutposts[iOutpost].m_bIsDestroyed == false)
				{
					// if inside circle
					if (lOutposts[iOutpost].m_v2Position.X - 4 < lEnemy[i].m_v2Position.X && lOutposts[iOutpost].m_v2Position.X + 7 > lEnemy[i].m_v2Position.X &&
						lOutposts[iOutpost].m_v2Position.Y + 7 > lEnemy[i].m_v2Position.Y && lOutposts[iOutpost].m_v2Position.Y - 4 < lEnemy[i].m_v2Position.Y)
					{
						// if it's inside box
						// first check if we're directly at the base!
						if (lOutposts[iOutpost].m_v2Position.X - 2 < lEnemy[i].m_v2Position.X && lOutposts[iOutpost].m_v2Position.X + 4 > lEnemy[i].m_v2Position.X &&
							lOutposts[iOutpost].m_v2Position.Y + 4 > lEnemy[i].m_v2Position.Y && lOutposts[iOutpost].m_v2Position.Y - 2 < lEnemy[i].m_v2Position.Y &&
							lEnemy[i].m_v2Position != lOutposts[iOutpost].m_v2Position + new Vector2(-1, -1) && lEnemy[i].m_v2Position != lOutposts[iOutpost].m_v2Position + new Vector2(-1, 3) &&
							lEnemy[i].m_v2Position != lOutposts[iOutpost].m_v2Position + new Vector2(3, -1) && lEnemy[i].m_v2Position != lOutposts[iOutpost].m_v2Position + new Vector2(3, 3))
						{
							// The enemy faces the block from the side it stands on. Example:
							// outpost at (10,10), enemy at (13,11): X is not below 10, Y is not
							// below 10, X 13 is above 12, so it faces west (3).
							if (lEnemy[i].m_v2Position.X < lOutposts[iOutpost].m_v2Position.X)
							{
								lEnemy[i].m_iDirection = 1;  // east
							}
							else if (lEnemy[i].m_v2Position.Y < lOutposts[iOutpost].m_v2Position.Y)
							{
								lEnemy[i].m_iDirection = 2;  // south
							}
							else if (lEnemy[i].m_v2Position.X > lOutposts[iOutpost].m_v2Position.X + 2)
							{
								lEnemy[i].m_iDirection = 3;  // west
							}
							else
							{
								lEnemy[i].m_iDirection = 0;  // north
							}

							// iOutpost is added to the base value, so each outpost gets its own
							// action value, separate from the 7331 used for the city.
							lEnemy[i].m_iAction = 7332 + iOutpost;
							lEnemy[i].m_sAnimation = "Fight";
							lEnemy[i].m_fActionProgress = 0.0f;

							return 0;
						}
						else
						{
							// find path to base
							Vector2 v2EnemyTargetPosition = Enemy_FindAvailableOutpostPosition(lOutposts[iOutpost].m_v2Position, lEnemy[i].m_v2Position);
							lEnemy[i].m_liPath.Clear();
							lEnemy[i].m_iPathPriority = 2;
							lEnemy[i].m_liPath = FindPath(lEnemy[i].m_v2Position, v2EnemyTargetPosition, "MinionToBase");
						}
					}
				}
			}
			// if there is the city center nearby
			if (bAttackingOutpost == false)
			{
				// if inside circle
				if (xCity.m_v2Position.X - 4 < lEnemy[i].m_v2Position.X && xCity.m_v2Position.X + 7 > lEnemy[i].m_v2Position.X &&
					xCity.m_v2Position.Y + 7 > lEnemy[i].m_v2Position.Y && xCity.m_v2Position.Y - 4 < lEnemy[i].m_v2Position.Y &&
					FindPath_ClosestBase(lEnemy[i].m_v2Position, false) != 4)
				{
					// if it's inside box
					// first check if we're directly at the base!
					if (xCity.m_v2Position.X - 2 < lEnemy[i].m_v2Position.X && xCity.m_v2Position.X + 4 > lEnemy[i].m_v2Position.X &&
						xCity.m_v2Position.Y + 4 > lEnemy[i].m_v2Position.Y && xCity.m_v2Position.Y - 2 < lEnemy[i].m_v2Position.Y &&
						lEnemy[i].m_v2Position != xCity.m_v2Position + new Vector2(-1, -1) && lEnemy[i].m_v2Position != xCity.m_v2Position + new Vector2(-1, 3) &&
						lEnemy[i].m_v2Position != xCity.m_v2Position + new Vector2(3, -1) && lEnemy[i].m_v2Position != xCity.m_v2Position + new Vector2(3, 3))
					{
						// Uses the same facing rule as the outposts, against the city block. The
						// city is only checked when FindPath_ClosestBase does not return 4 for
						// this square.
						if (lEnemy[i].m_v2Position.X < xCity.m_v2Position.X)
						{
							lEnemy[i].m_iDirection = 1;  // east
						}
						else if (lEnemy[i].m_v2Position.Y < xCity.m_v2Position.Y)
						{
							lEnemy[i].m_iDirection = 2;  // south
						}
						else if (lEnemy[i].m_v2Position.X > xCity.m_v2Position.X + 2)
						{
							lEnemy[i].m_iDirection = 3;  // west
						}
						else
						{
							lEnemy[i].m_iDirection = 0;  // north
						}

						lEnemy[i].m_iAction = 7331;
						lEnemy[i].m_sAnimation = "Fight";
						lEnemy[i].m_fActionProgress = 0.0f;

						return 0;
					}
					// not directly at the base
					// check if the player is in Tower Defense mode, if so then not allowed to path this way
					else if (xTowerDefense.bIsActive == false)
					{
						// find path to base
						Vector2 v2EnemyTargetPosition = Enemy_FindAvailableOutpostPosition(xCity.m_v2Position, lEnemy[i].m_v2Position);
						// With Tower Defense active this branch is skipped, so the enemy keeps
						// whatever path it already had.
						lEnemy[i].m_liPath.Clear();
						lEnemy[i].m_iPathPriority = 2;
						lEnemy[i].m_liPath = FindPath(lEnemy[i].m_v2Position, v2EnemyTargetPosition, "MinionToBase");
					}
				}
				else
				{
					// Secondary search target!
					if (lEnemy[i].m_sEnemyType == "Goblin")
					{
						// The first dwarf inside a square of ciEnemyViewrange tiles each way with
						// a clear line of sight ends the search either way. If no path to it is
						// found, later dwarves are not tried this step.
						for (int q = 0; q < lDwarf.Count; q++)
						{
							Vector2 v2Pos = lDwarf[q].m_v2Position;
							if (v2Pos.X >= lEnemy[i].m_v2Position.X - ciEnemyViewrange && v2Pos.X <= lEnemy[i].m_v2Position.X + ciEnemyViewrange &&
								v2Pos.Y >= lEnemy[i].m_v2Position.Y - ciEnemyViewrange && v2Pos.Y <= lEnemy[i].m_v2Position.Y + ciEnemyViewrange &&
								LineOfSight_UninterruptedLine((int)v2Pos.X, (int)v2Pos.Y, (int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y))
							{
								lEnemy[i].m_liPath = FindPath(lEnemy[i].m_v2Position, lDwarf[q].m_v2Position, lEnemy[i].m_sEnemyType, 40);

								// A first entry of -1 marks a failed search. Clearing the list
								// stops -1 from being taken as a direction when the path is
								// consumed below.
								if (lEnemy[i].m_liPath[0] != -1)
								{
									break;
								}
								else
								{
									lEnemy[i].m_liPath.Clear();
									break;
								}
							}
						}
					}
					else if (lEnemy[i].m_sEnemyType == "Drow")
					{
						// A Drow only hunts once its stealth counter has reached 1000, the same
						// level at which Enemy_Appear shows it again.
						if (lEnemy[i].m_fStealthCounter >= 1000.0f)
						{
							for (int q = 0; q < lDwarf.Count; q++)
							{
								Vector2 v2Pos = lDwarf[q].m_v2Position;
								if (v2Pos.X >= lEnemy[i].m_v2Position.X - ciEnemyViewrange && v2Pos.X <= lEnemy[i].m_v2Position.X + ciEnemyViewrange &&
									v2Pos.Y >= lEnemy[i].m_v2Position.Y - ciEnemyViewrange && v2Pos.Y <= lEnemy[i].m_v2Position.Y + ciEnemyViewrange &&
									LineOfSight_UninterruptedLine((int)v2Pos.X, (int)v2Pos.Y, (int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y))
								{
									lEnemy[i].m_liPath = FindPath(lEnemy[i].m_v2Position, lDwarf[q].m_v2Position, lEnemy[i].m_sEnemyType, 40);

									if (lEnemy[i].m_liPath[0] != -1)
									{
										break;
									}
									else
									{
										lEnemy[i].m_liPath.Clear();
										break;
									}
								}
							}
						}						
					}
					else if (lEnemy[i].m_sEnemyType == "Spider")
					{
						if (xTowerDefense.bIsActive == false)
						{
							// One chance in 30 per decision to try a shortcut. On success
							// Spider_LookForCheatPath has already set the dig action and target,
							// so the rest of the directive is skipped.
							if (randomizer.Next(30) == 0)
							{
								if (Spider_LookForCheatPath(i) == true)
								{
									return 0;
								}
							}							

							if (lEnemy[i].m_bWantOverground == true)
							{
								// A spider waiting to surface does so once it stands on a square
								// whose abyGameMap value is 1.
								if (abyGameMap[(int)lEnemy[i].m_v2Position.X, (int)lEnemy[i].m_v2Position.Y] == 1)
								{
									Enemy_Appear(i);
									lEnemy[i].m_bWantOverground = false;
								}
							}
						}

						if (xTowerDefense.bIsActive == false)
						{
							// One chance in 100 marks a small spider spawn. The spawn itself only
							// happens at the end, and only if this step turns out to be a plain
							// walk.
							if (randomizer.Next(100) == 0)
							{
								bSpawnSpider = true;
							}
						}
					}
				}
			}

			// check if looming on dwarf being near to suicide trigger off
			if (Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(0, -1)) >= 0 || Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(0, -1), true) >= 0)
			{
				// Neighbours are checked north, south, east, then west, with both Dwarf_GetIndex
				// lookups. The first dwarf found sets the preferred direction toward it, held for
				// two countdown steps. Directions are 0 north, 1 east, 2 south, 3 west, and north
				// is decreasing Y.
				lEnemy[i].m_iPreferredDirection = 0;  // north
				lEnemy[i].m_iDirectionOCD = 2;
			}
			else if (Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(0, 1)) >= 0 || Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(0, 1), true) >= 0)
			{
				lEnemy[i].m_iPreferredDirection = 2;  // south
				lEnemy[i].m_iDirectionOCD = 2;
			}
			else if (Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(1, 0)) >= 0 || Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(1, 0), true) >= 0)
			{
				lEnemy[i].m_iPreferredDirection = 1;  // east
				lEnemy[i].m_iDirectionOCD = 2;
			}
			else if (Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(-1, 0)) >= 0 || Dwarf_GetIndex(lEnemy[i].m_v2Position + new Vector2(-1, 0), true) >= 0)
			{
				lEnemy[i].m_iPreferredDirection = 3;  // west
				lEnemy[i].m_iDirectionOCD = 2;
			}

			// Suicide trigger
			if (lEnemy[i].m_bSuicideBomb)
			{
				// A dwarf found by the first lookup sets off the bomb unless it is idle, more than
				// 500 into its move, and not facing opposite to the enemy. Example: enemy heading
				// 1 (east), dwarf heading (1+2)%4 = 3 (west) sets it off. A dwarf found by the
				// second lookup sets it off only if it is idle and at least 200 into its move.
				bool bSuicide = false;
				int iDwarfOnSquare = Dwarf_GetIndex(lEnemy[i].m_v2Position);

				if (iDwarfOnSquare > -1)
				{
					if (lDwarf[iDwarfOnSquare].m_iAction == (int)Dwarf.ESpecificAction.Idle)
					{
						if (lDwarf[iDwarfOnSquare].m_fMoveProgress <= 500.0f || (lDwarf[iDwarfOnSquare].m_iDirection == (lEnemy[i].m_iDirection + 2) % 4))
						{
							bSuicide = true;
						}
					}
					else
					{
						bSuicide = true;
					}
				}

				iDwarfOnSquare = Dwarf_GetIndex(lEnemy[i].m_v2Position, true);

				if (iDwarfOnSquare > -1)
				{
					if (lDwarf[iDwarfOnSquare].m_iAction == (int)Dwarf.ESpecificAction.Idle && lDwarf[iDwarfOnSquare].m_fMoveProgress >= 200.0f)
					{
						bSuicide = true;
					}
				}

				if (bSuicide == true)
				{
					Skeleton_Explode(i);
					return -1;
				}
			}

			#region Random movement looks alright
			// m_iAction is reset to 0 here; the final section uses m_iAction == 0 to mean nothing
			// but walking was chosen. iReverseDirection is the opposite heading, wrapped, so
			// heading 1 gives -1 + 4 = 3.
			string stBlocker = "";
			int iTries = 0;
			int iReverseDirection = lEnemy[i].m_iDirection - 2;
			lEnemy[i].m_fActionProgress = 0;
			lEnemy[i].m_iAction = 0;

			if (iReverseDirection < 0)
				iReverseDirection += 4;

			// iRandomSide, -1 or +1, decides which of the two side directions is tried first in
			// tries 2 and 3.
			int iRandomSide = randomizer.Next(2);
			if (iRandomSide == 0)
				iRandomSide = -1;

			// a green arrow is waiting, bring monster back on track
			int iFoundArrow = -1;
			if (iFoundArrow >= 0)
			{
				if (lArrow[iFoundArrow].m_sColor == "Green")
				{
					lEnemy[i].m_iPreferredDirection = lArrow[iFoundArrow].m_iDirection;
					lEnemy[i].m_iDirectionOCD = 5;
				}
				else if (lArrow[iFoundArrow].m_sColor == "Red")
				{
					lEnemy[i].m_iForbiddenDirection = lArrow[iFoundArrow].m_iDirection;
				}
                lArrow[iFoundArrow].m_fHealth -= 100.0f;
            }
			
			// Pathfind to target direction
			if (lEnemy[i].m_liPath.Count > 0 && lEnemy[i].m_iDirectionOCD <= 1)
			{
				// A path step is only taken when the preferred-direction countdown has nearly run
				// out. Setting it to 2 means the step survives the decrement below and is used at
				// try 0.
				lEnemy[i].m_iDirectionOCD = 2;
				lEnemy[i].m_iPreferredDirection = lEnemy[i].m_liPath[0];
				lEnemy[i].m_liPath.RemoveAt(0);
			}

			// Pathfind after every miner in-range -- destination city
			if (lEnemy[i].m_bPathfindToCity == true && lEnemy[i].m_iDirectionOCD <= 1)
			{
				int iBestDirection = 0;

				// if tag "CanDig" then take the optimal destination (otherwise he'd battle in the plains forever)
				if (lEnemy[i].m_bCanDig == true)
				{
					// Diggers ask FindPath_ClosestBase with its second argument true, others with
					// false. A result of -1 or 4 leaves the preferred direction unchanged.
					iBestDirection = FindPath_ClosestBase(lEnemy[i].m_v2Position, true);
				}
				else
				{
					iBestDirection = FindPath_ClosestBase(lEnemy[i].m_v2Position, false);
				}

				if (iBestDirection > -1 && iBestDirection != 4)
				{
					lEnemy[i].m_iDirectionOCD = 2;
					lEnemy[i].m_iPreferredDirection = iBestDirection;
				}
			}

			// The countdown drops by one each call; at 0 the preferred direction is cleared.
			// Example: set to 2 this call, it becomes 1 and is used at try 0; next call it is at
			// most 1, so a path step may replace it.
			if (lEnemy[i].m_iDirectionOCD > 0)
			{
				lEnemy[i].m_iDirectionOCD--;
			}
			else
			{
				lEnemy[i].m_iPreferredDirection = -1;
			}

			#endregion
			#region Randomly walk into the wrong direction until an available field has been found
			// Runs at most five tries (iTries 0 to 4). A sixth pass makes the enemy idle with a
			// Waiting animation and keeps it on its square.
			while (true)
			{
				stBlocker = "Continue";
				// Monster can't walk into anywhere, at last he may stay idle
				if (iTries > 4)
				{
					lEnemy[i].m_iAction = (int)Enemy.EActionType.Idle;
					if (lEnemy[i].m_sAnimation != "Waiting")
					{
						lEnemy[i].m_sAnimation = "Waiting";
						lEnemy[i].m_iAnimation = 0;
					}
					return 0;
				}

				// Try 0 uses the preferred direction while the countdown is above 0. Otherwise
				// Next(10) > 3 (6 of 10 outcomes) picks a random direction other than the reverse,
				// and the rest keep the current heading.
				if (iTries == 0 && lEnemy[i].m_iDirectionOCD > 0)
				{
					lEnemy[i].m_iDirection = lEnemy[i].m_iPreferredDirection;
				}
				else if (iTries == 0 && randomizer.Next(10) > 3)
				{
					lEnemy[i].m_iDirection = iReverseDirection;

					// guarantee at least to change direction
					while (iReverseDirection == lEnemy[i].m_iDirection)
					{
						lEnemy[i].m_iDirection = randomizer.Next(4);
					}
				}
				// first calculate initial direction out of prios (2 = (3+2)%4, 3 = (3+3)%4, 4 = (3+4)%4)
				else if (iTries > 0)
				{
					// Try order relative to iReverseDirection, the reverse of the current heading: 1 =
					// current heading, 2 and 3 = the two sides in a random order, 4 = turning
					// back. Example: heading 1 (east) gives iReverseDirection 3, so tries run 1, then 2
					// or 0, then the other, then 3.
					int iCalculatedDirection = iTries == 1 ? (iReverseDirection + 2) : (iTries == 2 ? (iReverseDirection + iRandomSide) :
						(iTries == 3 ? (iReverseDirection + -iRandomSide) : (iTries == 4 ? (iReverseDirection) : 0)));

					// guarantee that the number stays allowed
					if (iCalculatedDirection > 3)
					{
						iCalculatedDirection -= 4;
					}
					else if (iCalculatedDirection < 0)
					{
						iCalculatedDirection += 4;
					}

					// afterwards normalize direction (default 0-3 instead of 0-3+-4)
					lEnemy[i].m_iDirection = iCalculatedDirection;
					// Any fallback try discards the stored path, so later steps rely on city
					// pathing or random choice until a new path is set.
					lEnemy[i].m_liPath.Clear();
				}

				// A forbidden heading still uses up a try, so it shortens the fallback sequence.
				if (lEnemy[i].m_iDirection == lEnemy[i].m_iForbiddenDirection)
				{
					iTries++;
					continue;
				}

				x = (int)lEnemy[i].m_v2Position.X;
				y = (int)lEnemy[i].m_v2Position.Y;

				// north
				if (lEnemy[i].m_iDirection == 0)
				{
					y--;
				}
				// east
				else if (lEnemy[i].m_iDirection == 1)
				{
					x++;
				}
				// south
				else if (lEnemy[i].m_iDirection == 2)
				{
					y++;
				}
				// west
				else if (lEnemy[i].m_iDirection == 3)
				{
					x--;
				}

				iTries++; // first adding so that the "continue" wouldn't crash the game!
				// out of playfield
				if (SquareCheck_Allowed(x, y) == 10)
					continue;

				stBlocker = "";
				// CheckPosition gives the first blocker label. The checks after it overwrite it in
				// order, so a later rule wins: for example an underground enemy's "Continue"
				// replaces "Dwarf", and a suicide bomber's "Wall" replaces both.
				stBlocker = CheckPosition(x, y, i, "Goblin"); // enemies dont count, just allowed to walk through each other but not walls

				Vector2 v2Pos = new Vector2(x, y);

				// Dwarf found, start duel!!!
				int iFoundDwarf = Dwarf_GetIndex(v2Pos);
				if (iFoundDwarf > -1)
				{
					stBlocker = "Dwarf";
				}

				// if in TowerDefence mode, then don't look for enemies to avoid them
				if (xTowerDefense.bIsActive == false)
				{
					// Enemy found, accept INSIDEs between each other so that they don't get stuck
					int iFoundEnemy = Enemy_GetIndex(v2Pos);
					if (iFoundEnemy > -1 && lEnemy[iFoundEnemy].m_bUnderGround == false)
					{
						stBlocker = "Goblin";
					}
				}

				iFoundDwarf = Dwarf_GetIndex(v2Pos, true);
				if (iFoundDwarf > -1)
				{
					stBlocker = "Dwarf";
				}

				// if in TowerDefence mode, then don't look for enemies to avoid them
				if (xTowerDefense.bIsActive == false)
				{
					// enemy found
					int iEnemy = Enemy_GetIndex(v2Pos, true);
					// The second enemy lookup skips the enemy itself, and underground enemies
					// never block in either lookup.
					if (iEnemy > -1 && iEnemy != i && lEnemy[iEnemy].m_bUnderGround == false)
					{
						stBlocker = "Goblin";
					}
				}

				// if goblin has caveworm tag then he can only walk on underground parts!
				if (lEnemy[i].m_bUnderGround == true)
				{
					// Underground enemies are limited to squares with no overlay, water or lava on
					// them.
					if (abyGameMapOverlay[x, y] > 0 || abyGameMapWater[x, y] > 0 || abyGameMapLava[x, y] > 0)
					{
						stBlocker = "Continue";
					}
				}
				// Outside Tower Defense a suicide bomber treats every square whose abyGameMap
				// value is not 1 as a wall.
				if (lEnemy[i].m_bSuicideBomb && !xTowerDefense.bIsActive && abyGameMap[x, y] != 1)
				{
					stBlocker = "Wall";
				}
				if (lEnemy[i].m_bUnderGround == false && stBlocker == "Wall")
				{
					continue;
				}

				// A square is accepted unless an enemy type or "Continue" blocks it. A "Stone
				// Wall" is accepted only for diggers or in Tower Defense. Example: a non-digging
				// goblin facing a stone wall outside Tower Defense tries the next direction.
				if (stBlocker != "Goblin" && stBlocker != "Orc" && stBlocker != "Boss" && stBlocker != "Continue" &&
					(lEnemy[i].m_bCanDig == true || (stBlocker != "Stone Wall" || xTowerDefense.bIsActive == true)))
				{
					break;
				}
			}
			#endregion
			#region Monster action depending on following field
			// The buffer position holds the target square; the duel and backstab branches reset it
			// to the current square so the enemy stays where it is.
			lEnemy[i].m_v2BufferPosition = new Vector2(x, y);
			
			// if we found a wall then dig for it!
			if (stBlocker == "Stone Wall")
			{
				lEnemy[i].m_iAction = (int)Enemy.EActionType.Dig;
				if (lEnemy[i].m_sAnimation != "Digging")
				{
					lEnemy[i].m_sAnimation = "Digging";
					lEnemy[i].m_iAnimation = 0;
				}
			}

			// if we found a dwarf on the field we want to walk then start duel
			if (stBlocker == "Dwarf" && lEnemy[i].m_bUnderGround == false && lEnemy[i].m_bSuicideBomb == false)
			{
				// No duel at the target square with the dwarf as a side means a new fight; an
				// existing one there means the enemy backstabs instead.
				if (Duel_GetIndex(lEnemy[i].m_v2BufferPosition, "Dwarf") == -1) // is this enemy attacking the dwarf or backstabbing?
				{
					// if a duel isnt already taking place
					int iDwarf = Dwarf_GetIndex(lEnemy[i].m_v2BufferPosition);

					// occupy target position...fight the dwarf there because he's still idle. riseanddie.
					if (iDwarf == -1)
					{
						// Reached when the first lookup finds no dwarf on the target square. The
						// duel is placed there and the enemy is held with 1337.
						AddElement_Duel(lEnemy[i].m_v2BufferPosition, lEnemy[i].m_v2Position, lEnemy[i].m_sEnemyType, lEnemy[i].m_sEnemyCategory);
						lEnemy[i].m_iAction = 1337;
						lEnemy[i].m_v2BufferPosition = lEnemy[i].m_v2Position;
					}
					// spawn a duel directly at the same position, working like a taxi!
					else if (lDwarf[iDwarf].m_iAction != (int)Dwarf.ESpecificAction.Idle && lDwarf[iDwarf].m_iAction != (int)Dwarf.ESpecificAction.Duel)
					{
						// A dwarf that is busy with anything other than idling or a duel is pulled
						// into the duel. Both sides are frozen with 1337 and keep their current
						// squares.
						AddElement_Duel(lEnemy[i].m_v2BufferPosition, lEnemy[i].m_v2Position, lEnemy[i].m_sEnemyType, lEnemy[i].m_sEnemyCategory);
						lEnemy[i].m_iAction = 1337;
						lDwarf[iDwarf].m_iAction = 1337;

						lDwarf[iDwarf].m_v2BufferPosition = lDwarf[iDwarf].m_v2Position;
						lEnemy[i].m_v2BufferPosition = lEnemy[i].m_v2Position;
					}

					if (lEnemy[i].m_sAnimation != "Fighting")
					{
						lEnemy[i].m_iAnimation = 0;
						lEnemy[i].m_sAnimation = "Fighting";
					}
				}
				else // backstab!!!
				{
					// The backstab returns at once, so m_iForbiddenDirection is not reset on this
					// route.
					AddElement_BackStab(lEnemy[i].m_v2BufferPosition, lEnemy[i].m_v2Position, lEnemy[i].m_sEnemyType, lEnemy[i].m_sEnemyCategory, "Enemy");
					lEnemy[i].m_iAction = 1337;
					lEnemy[i].m_v2BufferPosition = lEnemy[i].m_v2Position;
					
					if (lEnemy[i].m_sAnimation != "Fighting")
					{
						lEnemy[i].m_iAnimation = 0;
						lEnemy[i].m_sAnimation = "Fighting";
					}
					return 0;
				}
			}

			// no wall, no dwarf...just walk freely as you want!
			if (lEnemy[i].m_iAction == 0)
			{
				if (lEnemy[i].m_sAnimation != "Walking")
				{
					lEnemy[i].m_sAnimation = "Walking";
					lEnemy[i].m_iAnimation = 0;
				}

				// The small spider is added at the spawning spider's current square.
				if (bSpawnSpider)
				{
					AddElement_Enemy(lEnemy[i].m_v2Position, 0, "Spawn_SmallSpider", 1, i++);
					if (xTowerDefense.bIsActive == true)
					{
						xTowerDefense.iEnemiesLeft++;
					}
				}
			}
			#endregion
			// Reset forbidden way
			lEnemy[i].m_iForbiddenDirection = -1;

			// Every route that reaches here leaves the enemy alive.
			return 0;
		}

		/// <summary>
		/// Only stealthy or underground enemies are affected. The sound and particles play only if
		/// the counter has reached 1000 or the enemy was underground. In both cases the counter is
		/// set back to m_fStealthReset, even when it was below 1000. The particle position is the
		/// tile position times ciBlockWidth plus v2StdOffset.
		/// </summary>
		void Enemy_Appear(int i)
		{
			if (lEnemy[i].m_bCanStealth == false && lEnemy[i].m_bUnderGround == false)
			{
				return;
			}

			if (lEnemy[i].m_fStealthCounter >= 1000 || lEnemy[i].m_bUnderGround == true)
			{
				lEnemy[i].m_bUnderGround = false;
				SoundSystem_PlaySound(lEnemy[i].m_v2Position, "DrowAppear", SoundSystem.SoundCategory.MidLevelSounds);
				AddParticleEffect(lEnemy[i].m_v2Position * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");
			}
			lEnemy[i].m_fStealthCounter = lEnemy[i].m_fStealthReset;
		}

		/// <summary>
		/// Lists the 12 squares that touch the sides of a 3x3 block starting at
		/// p_v2OutpostPosition, keeping those where Enemy_GetIndex finds no enemy. It returns the
		/// one nearest the enemy. Example: block at (10,10), enemy at (5,11): (9,11) is 16 away and
		/// wins over (9,10) and (9,12) at 17. If every square is taken it returns Vector2.Zero.
		/// </summary>
		Vector2 Enemy_FindAvailableOutpostPosition(Vector2 p_v2OutpostPosition, Vector2 p_v2EnemyPosition)
		{
			List<Vector2> lFreeSquares = new List<Vector2>();
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(-1, 0)) == -1) // left
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(-1, 0));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(-1, 1)) == -1) // left down
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(-1, 1));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(-1, 2)) == -1) // left down down
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(-1, 2));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(0, -1)) == -1) // up
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(0, -1));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(1, -1)) == -1) // up right
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(1, -1));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(2, -1)) == -1) // up right right
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(2, -1));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(3, 0)) == -1) // right
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(3, 0));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(3, 1)) == -1) // right down
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(3, 1));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(3, 2)) == -1) // right down down
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(3, 2));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(0, 3)) == -1) // down
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(0, 3));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(1, 3)) == -1) // down right
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(1, 3));
			}
			if (Enemy_GetIndex(p_v2OutpostPosition + new Vector2(2, 3)) == -1) // down right right
			{
				lFreeSquares.Add(p_v2OutpostPosition + new Vector2(2, 3));
			}

			// return nothing if no coordinates has been found!
			if (lFreeSquares.Count == 0)
			{
				return Vector2.Zero;
			}

			// search the shortest way
			Vector2 v2Result = lFreeSquares[0];
			// Squared distance keeps the same order as real distance without a square root. The
			// strict < keeps the earlier square in list order on a tie.
			float fCurrentDistance = Vector2.DistanceSquared(p_v2EnemyPosition, lFreeSquares[0]);
			for (int i = 1; i < lFreeSquares.Count; i++)
			{
				float fDistance = Vector2.DistanceSquared(p_v2EnemyPosition, lFreeSquares[i]);
				if (fDistance < fCurrentDistance)
				{
					fCurrentDistance = fDistance;
					v2Result = lFreeSquares[i];
				}
			}

			return v2Result;
		}
		
		/// <summary>
		/// Samples 72 points, one every 5 degrees, on a circle of radius 15 around the spider,
		/// rounding each to a tile. It starts at +X and turns toward +Y: i = 18 gives a cos of
		/// about 0 and a sin of 1, so the tile is 15 squares along +Y. The first in-bounds tile
		/// with abyGameMap value 1 that is closer to a base and has no enemy or dwarf on it is
		/// taken. It becomes the dig target with action 4, not the nearest such tile.
		/// </summary>
		bool Spider_LookForCheatPath(int iEnemy)
		{
			int iWatchRadius = 15;
			int iLookPrecisionMax = 72;

			Vector2 v2SpiderPos = lEnemy[iEnemy].m_v2Position;
			Vector2 v2Direction = (xCity.m_v2Position - v2SpiderPos);
			v2Direction.Normalize();

			// The spider's own base distance is worked out once, and every sampled tile is
			// compared with it.
			int iCurrentDistance = FindPath_ClosestBaseDistance(v2SpiderPos, false);

			for (int i = 0; i < iLookPrecisionMax; i++)
			{
				float fX = (float)Math.Cos(i / (float)iLookPrecisionMax * MathHelper.TwoPi);
				float fY = (float)Math.Sin(i / (float)iLookPrecisionMax * MathHelper.TwoPi);

				int x = (int)Math.Round(v2SpiderPos.X + fX * iWatchRadius);
				int y = (int)Math.Round(v2SpiderPos.Y + fY * iWatchRadius);

				// if nearby position has been found, check if it's reachable and distance nearer than current position
				if (x >= 1 && x <= playFieldWidth - 3 && y >= 1 && y <= playFieldHeight - 3 && abyGameMap[x, y] == 1)
				{
					Vector2 v2TestPosition = new Vector2(x, y);
					int iTestDistance = FindPath_ClosestBaseDistance(v2TestPosition, false);

					if (iTestDistance < iCurrentDistance && 
						Enemy_GetIndex(v2TestPosition) == -1 && Enemy_GetIndex(v2TestPosition, true) == -1 &&
						Dwarf_GetIndex(v2TestPosition) == -1 && Dwarf_GetIndex(v2TestPosition, true) == -1)
					{
						// ok, flag it!
						lEnemy[iEnemy].m_v2BufferPosition = v2TestPosition;
						lEnemy[iEnemy].m_iAction = 4;
						lEnemy[iEnemy].m_sAnimation = "Dig";
						lEnemy[iEnemy].m_iAnimation = 0;

						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hits each dwarf found by the first Dwarf_GetIndex lookup on nine squares: the enemy's
		/// own square, and for each direction i the square DirectionToVector2(i) away plus the
		/// square reached by adding DirectionToVector2 of i and of i-1 (3 when i is 0). Each hit
		/// rolls its own damage: 60 * (difficulty * 0.75 + 0.75 + r * 0.05), with r from 0 to 6,
		/// truncated. Example: difficulty value 1 and r = 6 give 60 * 1.8 = 108; difficulty 0 and r
		/// = 0 give 45. A dwarf at 0 HP or below dies, and the enemy is always killed at the end.
		/// </summary>
		void Skeleton_Explode(int iEnemy)
		{
			// play a nice explosion =D
			AddParticleEffect(lEnemy[iEnemy].m_v2Position * ciBlockWidth + v2StdOffset, "Skeleton Explosion");
			SoundSystem_PlaySound(lEnemy[iEnemy].m_v2Position, "DynamiteExplosion", SoundSystem.SoundCategory.GroundLevelSounds);

			int iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position);
			if (iDwarf > -1)
			{
				int iDamageDone = (int)(60.0f * ((int)xDifficulty.m_enDifficulty * 0.75f + 0.75f + randomizer.Next(7) * 0.05f));
				lDwarf[iDwarf].m_iHP -= iDamageDone;
				lDwarf[iDwarf].m_iIsHit = 30;
				AddDynamicEffect(lDwarf[iDwarf].m_v2Position, 0, "DamageNormal", iDamageDone);

				if (lDwarf[iDwarf].m_iHP <= 0)
				{
					AddParticleEffect(lDwarf[iDwarf].m_v2Position * ciBlockWidth + v2StdOffset, "Dwarf Death Explosion", 0.0f, 0.0f, 0.0f);
					KillDwarf(iDwarf, "Fight");
				}
			}
			for (int i = 0; i < 4; i++)
			{
				iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + DirectionToVector2(i));
				if (iDwarf > -1)
				{
					int iDamageDone = (int)(60.0f * ((int)xDifficulty.m_enDifficulty * 0.75f + 0.75f + randomizer.Next(7) * 0.05f));
					lDwarf[iDwarf].m_iHP -= iDamageDone;
					lDwarf[iDwarf].m_iIsHit = 30;
					AddDynamicEffect(lDwarf[iDwarf].m_v2Position, 0, "DamageNormal", iDamageDone);

					if (lDwarf[iDwarf].m_iHP <= 0)
					{
						AddParticleEffect(lDwarf[iDwarf].m_v2Position * ciBlockWidth + v2StdOffset, "Dwarf Death Explosion", 0.0f, 0.0f, 0.0f);
						KillDwarf(iDwarf, "Fight");
					}
				}

				int iDirectionDif = i - 1;
				if (iDirectionDif < 0)
				{
					iDirectionDif = 3;
				}
				iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + DirectionToVector2(i) + DirectionToVector2(iDirectionDif));
				if (iDwarf > -1)
				{
					int iDamageDone = (int)(60.0f * ((int)xDifficulty.m_enDifficulty * 0.75f + 0.75f + randomizer.Next(7) * 0.05f));
					lDwarf[iDwarf].m_iHP -= iDamageDone;
					lDwarf[iDwarf].m_iIsHit = 30;
					AddDynamicEffect(lDwarf[iDwarf].m_v2Position, 0, "DamageNormal", iDamageDone);

					if (lDwarf[iDwarf].m_iHP <= 0)
					{
						AddParticleEffect(lDwarf[iDwarf].m_v2Position * ciBlockWidth + v2StdOffset, "Dwarf Death Explosion", 0.0f, 0.0f, 0.0f);
						KillDwarf(iDwarf, "Fight");
					}
				}
			}

			KillEnemy(iEnemy);
		}
			#endregion
	}
}
