/*
 * Runs the per-tick upkeep of the home city and its outposts and draws the tower-defence layer.
 * Both the city and each outpost spawn dwarves on the square one right and two below their
 * position, and pick among the four sides around it. While a purchase queue is pending, that
 * square and its neighbours are blocked in abyGameMapNoEntry; they are cleared once the queue
 * empties. Gold flows through resources: training, beer-bought diggers and bonus payouts all read
 * or change it. Destroying an outpost marks it and its dwarves but leaves it in lOutposts. Queued
 * bonuses pay out one at a time, each followed by a fixed display wait.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO.IsolatedStorage;
using Dwarves;

#endregion

namespace Dwarves
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Returns false and leaves the dwarf untouched when no landing square is found. Otherwise
		/// it puts the dwarf one square right and one above the outpost's position, sets action 3
		/// with zeroed progress, and stores the randomly chosen landing square in
		/// m_v2BufferPosition.
		/// </summary>
		private bool Dwarf_CannonFire(Vector2 v2Pos, int iDwarf, int iOutpost)
		{
			// The cannon searches an iSearchSize x iSearchSize box around v2Pos for a clear landing square with
			// no dwarf on it; harder difficulties widen the box from 8 up to 20.
			Dwarf xDwarf = lDwarf[iDwarf];
			List<Vector2> lLandingSquares = new List<Vector2>();

			int iSearchSize = 8;
			if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal)
				iSearchSize = 12;
			if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Hard)
				iSearchSize = 16;
			if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
				iSearchSize = 20;

			// Offsets run from -iSearchSize/2 to iSearchSize/2 - 1, so the box sits one square off centre. With
			// iSearchSize 8 that is -4..3 on each axis.
			for (int x = 0; x < iSearchSize; x++)
				for (int y = 0; y < iSearchSize; y++)
				{
					// These four checks keep candidates between 2 and playFieldWidth - 2 (or
					// playFieldHeight - 2) inclusive. This stays inside the grid before the square
					// checks read it.
					if ((v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y)).X < 2)
						continue;
					if ((v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y)).Y < 2)
						continue;
					if ((v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y)).X > playFieldWidth - 2)
						continue;
					if ((v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y)).Y > playFieldHeight - 2)
						continue;

					// A square qualifies only if the "DGrip" clear check passes and no dwarf
					// stands on it. Every qualifying square in the box is collected, so the pick
					// below is uniform over them.
					if (SquareCheck_IsClear(v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y), "DGrip") &&
						SquareCheck_NoDwarfOrEnemy(v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y), true, false))
						lLandingSquares.Add(v2Pos + new Vector2(-iSearchSize / 2 + x, -iSearchSize / 2 + y));
				}

			if (lLandingSquares.Count == 0)
				return false;

			int iRand = randomizer.Next(lLandingSquares.Count);
			xDwarf.m_v2Position = lOutposts[iOutpost].m_v2Position + new Vector2(1, -1);
			xDwarf.m_fActionProgress = 0;
			xDwarf.m_iAction = 3;
			xDwarf.m_fMoveProgress = 0;
			xDwarf.m_v2BufferPosition = lLandingSquares[iRand];
			xDwarf.m_iDirectionOCD = 0;
			xDwarf.m_sAnimation = "Idle";
			return true;

		}

		/// <summary>
		/// Ticks the city's counters, spawns a dwarf on the regular or forced schedule, and then
		/// serves the arrival and purchase queues. An arrival in progress (m_iQueueIn &gt; 0) takes
		/// precedence and suspends purchases for this tick.
		/// </summary>
		private void UpdateTown()
		{
			xCity.m_iSpawnCounter--;
			xCity.m_iForceSpawnCountdown--;

			if (xCity.m_bEndlessDeathActive)
				xCity.m_iEndlessDeathCountdown--;

			// A forced spawn fires only while the regular counter has not run out. Each forced
			// spawn costs one m_iForceSpawn and restarts its 300-tick countdown, so m_iForceSpawn
			// = 2 gives two extra dwarves 300 ticks apart. A regular spawn does not touch the
			// forced countdown.
			if (xCity.m_iSpawnCounter <= 0 || (xCity.m_iForceSpawn > 0 && xCity.m_iForceSpawnCountdown <= 0))
			{
				if (xCity.m_iSpawnCounter <= 0)
					xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
				else
				{
					xCity.m_iForceSpawn--;
					xCity.m_iForceSpawnCountdown = 300;
				}

				// Direction codes are 0 up, 1 right, 2 down and 3 left around the spawn square. A
				// side counts as free if no dwarf is there. The downward side must also have no
				// enemy.
				List<int> li4DirSpawnerHelper = new List<int>();

				if (Dwarf_GetIndex(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2 - 1), true) == -1)
					li4DirSpawnerHelper.Add(0);
				if (Dwarf_GetIndex(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2 + 1), true) == -1 && Enemy_GetIndex(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2 + 1), true) == -1)
					li4DirSpawnerHelper.Add(2);
				if (Dwarf_GetIndex(new Vector2(xCity.m_v2Position.X + 1 + 1, xCity.m_v2Position.Y + 2), true) == -1)
					li4DirSpawnerHelper.Add(1);
				if (Dwarf_GetIndex(new Vector2(xCity.m_v2Position.X + 1 - 1, xCity.m_v2Position.Y + 2), true) == -1)
					li4DirSpawnerHelper.Add(3);

				if (li4DirSpawnerHelper.Count > 0)
					AddElement_Dwarf(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2), li4DirSpawnerHelper[randomizer.Next(li4DirSpawnerHelper.Count)]);
				else
				{
					// With all four sides taken, nothing spawns. Every square from -1 to 3 around
					// the city position gets its dwarf's m_iDirectionOCD reset and its arrow
					// removed, and the spawn is retried after 240 ticks.
					int iDwarfIndex;
					for (int x = -1; x < 4; x++)
					{
						for (int y = -1; y < 4; y++)
						{
							iDwarfIndex = Dwarf_GetIndex(xCity.m_v2Position + new Vector2(x, y));
							if (iDwarfIndex > -1)
								lDwarf[iDwarfIndex].m_iDirectionOCD = 0;
							RemoveElement_Arrow(xCity.m_v2Position + new Vector2(x, y));
							xCity.m_iSpawnCounter = 240;
						}
					}
				}
			}
			// Blocks the spawn square and the one below it, then returns before the purchase queue
			// is served.
			if (xCity.m_iQueueIn > 0)
			{
				abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 2] = 1;
				abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 3] = 1;

				return;
			}
			//boarding arrow above
			else if (xCity.m_iBuyQueue > 0)
			{
				abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 2] = 1;
				abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 3] = 1;

				Vector2 v2ExitSquare = Vector2.Zero;
				int iBoardDir = -1;
				//down
				if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 3), true, true))
				{
					v2ExitSquare = new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 3);
					iBoardDir = 2;
				}

				//top
				else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1), true, true))
				{
					v2ExitSquare = new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1);
					iBoardDir = 0;
				}

				//left
				else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 0, xCity.m_v2Position.Y + 2), true, true))
				{
					v2ExitSquare = new Vector2(xCity.m_v2Position.X + 0, xCity.m_v2Position.Y + 2);
					iBoardDir = 3;
				}

				//right
				else if (SquareCheck_NoDwarfOrEnemy(new Vector2(xCity.m_v2Position.X + 2, xCity.m_v2Position.Y + 2), true, true))
				{
					v2ExitSquare = new Vector2(xCity.m_v2Position.X + 2, xCity.m_v2Position.Y + 2);
					iBoardDir = 1;
				}

				// Vector2.Zero serves as the marker for "no exit found". The home base argument -1
				// marks the dwarf as belonging to the city, the same value Outpost_Destroy treats
				// as the city.
				if (v2ExitSquare != Vector2.Zero)
				{
					xCity.m_iBuyQueue--;

					AddElement_Dwarf(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 2), iBoardDir, true, -1);

					// When the last purchase leaves, both blocked squares are opened again.
					if (xCity.m_iBuyQueue == 0)
					{
						abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 2] = 0;
						abyGameMapNoEntry[(int)xCity.m_v2Position.X + 1, (int)xCity.m_v2Position.Y + 3] = 0;
					}
				}
			}
		}

		/// <summary>
		/// For each intact outpost, advances construction, or else runs training, digger spawning
		/// and the purchase queue. It also reports to the sound system the distance from the camera
		/// to the nearest outpost still under construction.
		/// </summary>
		private void UpdateOutposts()
		{
			// The viewport offset is in pixels; dividing by 58 converts it to squares, the same
			// scale Outpost_Destroy multiplies back by. If nothing is being built, 10000 is what
			// reaches the sound system.
			Vector2 v2CamPos = v2ViewPort / 58f;

			float fOutPostHorrorSoundDistance = 10000;
			float fOutPostDist;

			for (int i = 0; i < lOutposts.Count; i++)
			{
				//cool building animation
				if (lOutposts[i].m_bIsDestroyed == false)
				{
					// Progress rises by 2 per update until it reaches 1000, so construction lasts
					// 500 updates. Until then, everything below is skipped, including the digger
					// cooldown.
					if (lOutposts[i].m_fBuildProgress < 1000)
					{
						fOutPostDist = Vector2.Distance(lOutposts[i].m_v2Position, v2CamPos);
						if (fOutPostHorrorSoundDistance > fOutPostDist)
							fOutPostHorrorSoundDistance = fOutPostDist;

						lOutposts[i].m_fBuildProgress += 2;
						continue;
					}


					//training
					if (lOutposts[i].m_bTrainingActive)
					{
						// Training runs only on every 126th frame. Each Warrior based here gains 1
						// experience and costs ciCostTraining, and the loop stops once the
						// remaining gold can't pay another. For example, with gold 25 and cost 10,
						// two warriors train and 20 is charged at once.
						if (resources.GetGold() >= ciCostTraining && iFrameUpdates % 126 == 0)
						{
							int iGoldSpent = 0;
							for (int w = 0; w < lDwarf.Count; w++)
							{
								if (lDwarf[w].m_sClass != "Warrior" || lDwarf[w].m_iHomeBase != i)
									continue;

								Dwarf_GrantExp(w, 1);
								iGoldSpent += ciCostTraining;

								if (resources.GetGold() - iGoldSpent < ciCostTraining)
									break;
							}
							if (iGoldSpent > 0)
							{
								resources.AddGold(-iGoldSpent);

								AddDynamicEffect(lOutposts[i].m_v2Position + new Vector2(1, 0), 0, "SmallRedCoin", iGoldSpent);
							}
						}

					}

					//diggerspawn
					if (lOutposts[i].m_bDiggerSpawn)
					{
						// A beer-bought digger needs enough gold and an expired cooldown. If no
						// side is free, nothing is charged and the cooldown stays at zero, so the
						// spawn is retried on the next update.
						if (resources.GetGold() >= ciCostBeer && lOutposts[i].m_iDiggerCooldown <= 0)
						{
							List<int> li4DirSpawnerHelper = new List<int>();

							if (Dwarf_GetIndex(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 2 - 1), true) == -1)
								li4DirSpawnerHelper.Add(0);
							if (Dwarf_GetIndex(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 2 + 1), true) == -1)
								li4DirSpawnerHelper.Add(2);
							if (Dwarf_GetIndex(new Vector2(lOutposts[i].m_v2Position.X + 1 + 1, lOutposts[i].m_v2Position.Y + 2), true) == -1)
								li4DirSpawnerHelper.Add(1);
							if (Dwarf_GetIndex(new Vector2(lOutposts[i].m_v2Position.X + 1 - 1, lOutposts[i].m_v2Position.Y + 2), true) == -1)
								li4DirSpawnerHelper.Add(3);


							if (li4DirSpawnerHelper.Count > 0)
							{
								AddElement_Dwarf(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 2), li4DirSpawnerHelper[randomizer.Next(li4DirSpawnerHelper.Count)]);
								resources.AddGold(-ciCostBeer);

								AddDynamicEffect(lOutposts[i].m_v2Position + new Vector2(1, 2), 0, "RedCoin", ciCostBeer);

								// The decrement just below runs in the same update, so the
								// cooldown reads 1799 after this tick.
								lOutposts[i].m_iDiggerCooldown = 1800;
							}
						}					
					}
					if (lOutposts[i].m_iDiggerCooldown > 0)
						lOutposts[i].m_iDiggerCooldown--;
					//boarding arrow above
					if (lOutposts[i].m_iBuyQueue > 0)
					{
						abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 2] = 1;
						abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 1] = 1;
						abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X, (int)lOutposts[i].m_v2Position.Y + 2] = 1;
						abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 2, (int)lOutposts[i].m_v2Position.Y + 2] = 1;
						abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 3] = 1;

						Vector2 v2ExitSquare = Vector2.Zero;
						int iBoardDir = -1;
						//down
						if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 3), true, true))
						{
							v2ExitSquare = new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 3);
							iBoardDir = 2;
						}

						//top
						else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 1), true, true))
						{
							v2ExitSquare = new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 1);
							iBoardDir = 0;
						}

						//left
						else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[i].m_v2Position.X + 0, lOutposts[i].m_v2Position.Y + 2), true, true))
						{
							v2ExitSquare = new Vector2(lOutposts[i].m_v2Position.X + 0, lOutposts[i].m_v2Position.Y + 2);
							iBoardDir = 3;
						}

						//right
						else if (SquareCheck_NoDwarfOrEnemy(new Vector2(lOutposts[i].m_v2Position.X + 2, lOutposts[i].m_v2Position.Y + 2), true, true))
						{
							v2ExitSquare = new Vector2(lOutposts[i].m_v2Position.X + 2, lOutposts[i].m_v2Position.Y + 2);
							iBoardDir = 1;
						}

						if (v2ExitSquare != Vector2.Zero)
						{
							lOutposts[i].m_iBuyQueue--;

							// The dwarf is given this outpost's index as its home base.
							AddElement_Dwarf(new Vector2(lOutposts[i].m_v2Position.X + 1, lOutposts[i].m_v2Position.Y + 2), iBoardDir, true, i);

							if (lOutposts[i].m_iBuyQueue == 0)
							{
								abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 2] = 0;
								abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 1] = 0;
								abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X, (int)lOutposts[i].m_v2Position.Y + 2] = 0;
								abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 2, (int)lOutposts[i].m_v2Position.Y + 2] = 0;
								abyGameMapNoEntry[(int)lOutposts[i].m_v2Position.X + 1, (int)lOutposts[i].m_v2Position.Y + 3] = 0;
							}
						}
					}
				}

			}

			// This is written after the loop, so the sound system receives the minimum distance
			// over all outposts.
			xSoundSystem.fTrueBaseBuildDistance = fOutPostHorrorSoundDistance;
		}

		/// <summary>
		/// Marks the outpost destroyed with zero HP, but leaves it in lOutposts, so indices held in
		/// m_iHomeBase and m_iTargetBase still point at it. Only the two squares at +1,+1 and +1,+2
		/// are opened in the no-entry map.
		/// </summary>
		private void Outpost_Destroy(int iOutpost)
		{
			lOutposts[iOutpost].m_iHP = 0;
			lOutposts[iOutpost].m_bIsDestroyed = true;

			abyGameMapNoEntry[(int)lOutposts[iOutpost].m_v2Position.X + 1, (int)lOutposts[iOutpost].m_v2Position.Y + 1] = 0;
			abyGameMapNoEntry[(int)lOutposts[iOutpost].m_v2Position.X + 1, (int)lOutposts[iOutpost].m_v2Position.Y + 2] = 0;

			// Closes the outpost menu only if it is showing this outpost.
			if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "Outpost" && Menu_Square.m_iSelectedOutpost == iOutpost)
				Menu_Square.m_bInMenu = false;

			//dwarfs of this outpost are lost
			for (int i = 0; i < lDwarf.Count; i++)
				if (lDwarf[i].m_iHomeBase == iOutpost)
				{
					// Dwarves based here become lost, are given a very large m_iPacify, and have
					// their target and path cleared.
					lDwarf[i].m_bIsLost = true;
					lDwarf[i].m_iPacify = 1000000;
					lDwarf[i].m_xTargetMinion = null;
					Dwarf_CleanPathfind(i);
				}

			//reset arriving
			for (int i = 0; i < lDwarf.Count; i++)
				if (lDwarf[i].m_iTransfer == 1 && lDwarf[i].m_iTargetBase == iOutpost)
				{
					lDwarf[i].m_iTransfer = 0;

					if (lDwarf[i].m_iHomeBase == -1)
					{
						xCity.m_iQueueOut--;
					}
					else
						lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut--;
				}

			// The effect is placed at the outpost's centre square, converted to pixels at 58 per
			// square plus the standard offset.
			AddParticleEffect((lOutposts[iOutpost].m_v2Position + new Vector2(1, 1)) * 58f + v2StdOffset, "Outpost Destroyed");
		}

		/// <summary>
		/// Returns true inside the city square, which has half-width m_iCityWidth around position +
		/// (1,1). For example, a city at (10,10) with width 3 covers 8 to 14 on both axes. It also
		/// returns true within the 5x5 area from -1 to +3 around any outpost, destroyed or not.
		/// Coordinates are truncated to int before comparing.
		/// </summary>
		private bool City_IsGroundNice(Vector2 p_v2Pos)
		{
			if ((int)p_v2Pos.X >= xCity.m_v2Position.X + 1 - resources.m_iCityWidth && (int)p_v2Pos.X <= xCity.m_v2Position.X + 1 + resources.m_iCityWidth && (int)p_v2Pos.Y >= xCity.m_v2Position.Y + 1 - resources.m_iCityWidth && (int)p_v2Pos.Y <= xCity.m_v2Position.Y + 1 + resources.m_iCityWidth)
				return true;

			for (int i = 0; i < lOutposts.Count; i++)
				if ((int)p_v2Pos.X >= lOutposts[i].m_v2Position.X - 1 && (int)p_v2Pos.X <= lOutposts[i].m_v2Position.X + 3 && (int)p_v2Pos.Y >= lOutposts[i].m_v2Position.Y - 1 && (int)p_v2Pos.Y <= lOutposts[i].m_v2Position.Y + 3)
					return true;

			return false;
		}

		/// <summary>
		/// Adds city experience, then rebuilds the city square from the resulting m_iCityWidth. It
		/// clears decorations on the square's border, grows grass in holes inside it, places new
		/// buildings and scatters grass-dirt patches.
		/// </summary>
		private void City_AddExp()
		{
			resources.AddCityExp();

			Vector2 v2CityMid = xCity.m_v2Position + new Vector2(1, 1);
			// i runs from 0 to 2 * width, covering the top and bottom rows and the left and right
			// columns of the border. With width 3 that is 7 squares per side.
			for (int i = 0; i <= resources.m_iCityWidth * 2; i++)
			{
				Decoration_RemoveGroundDecoration((int)(v2CityMid.X - resources.m_iCityWidth + i), (int)(v2CityMid.Y - resources.m_iCityWidth));
				Decoration_RemoveGroundDecoration((int)(v2CityMid.X - resources.m_iCityWidth + i), (int)(v2CityMid.Y + resources.m_iCityWidth));
				Decoration_RemoveGroundDecoration((int)(v2CityMid.X - resources.m_iCityWidth), (int)(v2CityMid.Y - resources.m_iCityWidth + i));
				Decoration_RemoveGroundDecoration((int)(v2CityMid.X + resources.m_iCityWidth), (int)(v2CityMid.Y - resources.m_iCityWidth + i));
			}


			foreach (var item in lHole)
			{
				if (item.X >= xCity.m_v2Position.X + 1 - resources.m_iCityWidth && item.X <= xCity.m_v2Position.X + 1 + resources.m_iCityWidth && item.Y >= xCity.m_v2Position.Y + 1 - resources.m_iCityWidth && item.Y <= xCity.m_v2Position.Y + 1 + resources.m_iCityWidth)
				{
					AddElement_GrowingGrass(item);
				}
			}

			{
				List<SpecialBuilding.BuildingType> lenNewBuildings = new List<SpecialBuilding.BuildingType>();
				// The buildings depend on width: 3 gives a Well, 4 a flagpost, 5 three fixed
				// buildings, 6 two fixed ones, and any other width below 10 (including below 3)
				// two random types. Width 10 or more gives three random types.
				if (resources.m_iCityWidth == 3)
					lenNewBuildings.Add(SpecialBuilding.BuildingType.Well);
				else if (resources.m_iCityWidth == 4)
					lenNewBuildings.Add(SpecialBuilding.BuildingType.Flagpost3);
				else if (resources.m_iCityWidth == 5)
				{
					lenNewBuildings.Add(SpecialBuilding.BuildingType.Tree1);
					lenNewBuildings.Add(SpecialBuilding.BuildingType.MediumHouse2);
					lenNewBuildings.Add(SpecialBuilding.BuildingType.Outhouse2);
				}
				else if (resources.m_iCityWidth == 6)
				{
					lenNewBuildings.Add(SpecialBuilding.BuildingType.MediumHouse3);
					lenNewBuildings.Add(SpecialBuilding.BuildingType.Flagpost2);
				}
				else if (resources.m_iCityWidth < 10)
				{
					lenNewBuildings.Add(RandomEnum<SpecialBuilding.BuildingType>());
					lenNewBuildings.Add(RandomEnum<SpecialBuilding.BuildingType>());
				}
				else
				{
					lenNewBuildings.Add(RandomEnum<SpecialBuilding.BuildingType>());
					lenNewBuildings.Add(RandomEnum<SpecialBuilding.BuildingType>());
					lenNewBuildings.Add(RandomEnum<SpecialBuilding.BuildingType>());
				}

				// Positions below are limited using this Well's size for every building type.
				BuildingInfo xInfo = SpecialBuilding.GetBuildingInfo(SpecialBuilding.BuildingType.Well); ;

				for (int i = 0; i < lenNewBuildings.Count; i++)
				{
					// Each building gets up to 100 random positions within the city square and is
					// placed at the first one that SpecialBuildings_TryAddBuilding accepts. If
					// none is accepted, the building is dropped.
					for (int z = 0; z < 100; z++)
					{
						SpecialBuilding.BuildingType enBuilding = lenNewBuildings[i];
						Vector2 v2Pos = v2CityMid - new Vector2(resources.m_iCityWidth, resources.m_iCityWidth) + new Vector2(randomizer.Next(resources.m_iCityWidth * 2 - (int)xInfo.v2SizeInSquares.X), randomizer.Next(resources.m_iCityWidth * 2 - (int)xInfo.v2SizeInSquares.Y));

						if (SpecialBuildings_TryAddBuilding(v2Pos, enBuilding))
						{
							SpecialBuilding_PlaceBuilding(v2Pos, enBuilding);

							break;
						}
					}
				}

				//gras
				for (int i = 0; i < 10; i++)
				{
					Vector2 v2Pos = v2CityMid - new Vector2(resources.m_iCityWidth, resources.m_iCityWidth) + new Vector2(randomizer.Next(resources.m_iCityWidth * 2 - (int)xInfo.v2SizeInSquares.X), randomizer.Next(resources.m_iCityWidth * 2 - (int)xInfo.v2SizeInSquares.Y));
					bool checkOk = true;
					for (int i3 = 0; i3 < xSpecialBuildings.lxDirt.Count; i3++)
					{
						if (v2Pos.X >= xSpecialBuildings.lxDirt[i3].v2Pos.X - 1 && v2Pos.X <= xSpecialBuildings.lxDirt[i3].v2Pos.X + 1 && v2Pos.Y >= xSpecialBuildings.lxDirt[i3].v2Pos.Y - 1 && v2Pos.Y <= xSpecialBuildings.lxDirt[i3].v2Pos.Y + 1)
						{
							checkOk = false;
							break;
						}
					}
					if (checkOk)
						xSpecialBuildings.lxDirt.Add(new GrassDirtDecor(v2Pos, randomizer.Next(16)));
				}
			}
		}

		/// <summary>
		/// Draws the towers, their shots and hits in world pixels through the playfield camera. The
		/// sprite batch is restarted and left begun with default settings, as found.
		/// </summary>
		public void TowerDefense_Render()
		{
			spriteBatch.End();
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Render_GetWorldMatrix(Render_GetTrueViewPort()));

			// Range of the tower under the cursor, or of the one in the open tower menu
			int iRangeTower = xTowerDefense.iHoverTower;
			if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "Tower")
				iRangeTower = Menu_Square.m_iSelectedOutpost;
			if (iRangeTower >= 0 && iRangeTower < xTowerDefense.lxTowers.Count)
			{
				TDTower xTower = xTowerDefense.lxTowers[iRangeTower];
				Texture2D txCircle = xTextureHandler.TowerDefense_Circle;
				// The circle's diameter is (range + 0.5) * 2 squares, scaled against the texture
				// width. A range of 3 draws a circle 7 squares across at 30% opacity.
				spriteBatch.Draw(txCircle, xTower.v2Position * ciBlockWidth + v2StdOffset, null, Color.White * 0.3f, 0f, new Vector2(txCircle.Width, txCircle.Height) / 2f,
					(xTower.afRange[xTower.iLevel] + 0.5f) * 2 * ciBlockWidth / txCircle.Width, SpriteEffects.None, 0f);
			}

			// A tower sheet holds one picture per level, 2 squares wide and 3 high, standing on the
			// tower's 2x2 squares
			foreach (TDTower xTower in xTowerDefense.lxTowers)
			{
				Texture2D txTower = TowerDefense_GetTowerTexture(xTower.enType);
				// The sheet is split into five equal columns, so iLevel selects columns 0 to 4.
				// The destination starts one square above the tower so its 3-square height stands
				// on the 2x2 footprint.
				int iLevelWidth = txTower.Width / 5;
				spriteBatch.Draw(txTower, new Rectangle((int)xTower.v2Position.X * ciBlockWidth, ((int)xTower.v2Position.Y - 1) * ciBlockWidth, 2 * ciBlockWidth, 3 * ciBlockWidth),
					new Rectangle(xTower.iLevel * iLevelWidth, 0, iLevelWidth, txTower.Height), Color.White);
			}

			// Hits and flames of the towers (UpdateEffects removes them after AltValA ticks)
			foreach (DynamicEffect xEffect in lDynamicEffects)
			{
				// fTime is the effect's elapsed share of its life, from 0 to 1. Math.Max guards
				// against an AltValA of zero.
				float fTime = MathHelper.Clamp(xEffect.m_fCounter / Math.Max(1, xEffect.m_iAltValA), 0f, 1f);
				Vector2 v2Square = xEffect.m_v2Position * ciBlockWidth;
				if (xEffect.m_sType == "Tower1Hit")
				{
					// Placed at a shot's pixel position divided by 58, so no square offset
					Texture2D txHit = xTextureHandler.TowerDefense_Tower1Hit;
					Render_EffectFrame(txHit, v2Square, txHit.Height, 0, fTime, txHit.Height, Color.White);
				}
				else if (xEffect.m_sType == "Tower6Hit")
				{
					Texture2D txNet = xTextureHandler.TowerDefense_Tower6Net;
					// The net fades from opaque to invisible over the effect's life at half size.
					spriteBatch.Draw(txNet, v2Square, null, Color.White * (1f - fTime), 0f, new Vector2(txNet.Width, txNet.Height) / 2f, 0.5f, SpriteEffects.None, 0f);
				}
				else if (xEffect.m_sType == "TowerSpike")
				{
					Texture2D txSpike = xTextureHandler.TowerDefense_Tower3Spike;
					Render_EffectFrame(txSpike, v2Square + v2StdOffset, txSpike.Height, 0, fTime, ciBlockWidth, Color.White);
				}
				else if (xEffect.m_sType == "FlameRed")
				{
					// The flame leaves the square's centre in its direction, AltValB half squares
					// long; the longest (top level) range burns blue
					Texture2D txFlame = xEffect.m_fAltValB >= 8 ? xTextureHandler.TowerDefense_Tower4BlueFlame : xTextureHandler.TowerDefense_Tower4RedFlame;
					// Frames are square, Height x Height, laid side by side. With 4 frames and
					// fTime 0.6, frame 2 is shown; the Min keeps fTime 1 on the last frame.
					int iFrames = Math.Max(1, txFlame.Width / txFlame.Height);
					int iFrame = Math.Min(iFrames - 1, (int)(fTime * iFrames));
					// The origin is at the bottom centre of the frame, so the flame extends upward
					// at rotation 0. The direction times PiOver2 turns it, and the vertical scale
					// stretches it to AltValB * 29 pixels.
					spriteBatch.Draw(txFlame, v2Square + v2StdOffset, new Rectangle(iFrame * txFlame.Height, 0, txFlame.Height, txFlame.Height), Color.White, xEffect.m_iDirection * MathHelper.PiOver2,
						new Vector2(txFlame.Height / 2f, txFlame.Height), new Vector2(1f, xEffect.m_fAltValB * 29f / txFlame.Height), SpriteEffects.None, 0f);
				}
			}

			// Shots fly in pixels; turned shots point up at rotation 0, the bolt is stretched from
			// the tower to its target
			foreach (TDTowerBullet xBullet in xTowerDefense.lxBullets)
			{
				Texture2D txShot = xTextureHandler.TowerDefense_Tower1Projectile;
				Vector2 v2Scale = Vector2.One;
				if (xBullet.sType == "Arrow")
					txShot = xTextureHandler.TowerDefense_Tower2Projectile;
				else if (xBullet.sType == "Poison")
					txShot = xTextureHandler.TowerDefense_Tower5Poison;
				else if (xBullet.sType == "Missile")
					txShot = xTextureHandler.TowerDefense_Tower7Missile;
				else if (xBullet.sType == "Spider")
				{
					txShot = xTextureHandler.TowerDefense_Tower6Net;
					v2Scale = new Vector2(0.25f);
				}
				if (xBullet.sType == "Bolt")
				{
					Texture2D txBolt = xTextureHandler.TowerDefense_Tower8Bolt;
					// The bolt fades out as iCounter rises toward 30. It is anchored at its bottom
					// centre and uses the scale the bullet computed, while the other shots are
					// centred.
					spriteBatch.Draw(txBolt, xBullet.v2Position, null, Color.White * (1f - xBullet.iCounter / 30f), xBullet.fRenderDirection, new Vector2(txBolt.Width / 2f, txBolt.Height), xBullet.v2RenderScale, SpriteEffects.None, 0f);
				}
				else
				{
					spriteBatch.Draw(txShot, xBullet.v2Position, null, Color.White, xBullet.fRenderDirection, new Vector2(txShot.Width, txShot.Height) / 2f, v2Scale, SpriteEffects.None, 0f);
				}
			}

			spriteBatch.End();
			// This restores the default state the caller expects, as the summary states.
			spriteBatch.Begin();
		}

		/// <summary>
		/// Shows queued bonuses one at a time. When none is showing and no achievement is on
		/// screen, the head's gold and score are paid at once and its counter starts. After the
		/// counter reaches 260 the head is removed, so the next bonus can start one tick later.
		/// </summary>
		private void Update_USoGood()
		{
			if (xUSoGood.iCurrentFlashCounter == 0 && xUSoGood.lenUGoodQueue.Count > 0 && xAchievements.iShowAchievementLoop == 0)
			{
				xUSoGood.iCurrentFlashCounter++;

				resources.AddGold(USoGood_GoldWorth(xUSoGood.lenUGoodQueue[0]));
				resources.AddScore(USoGood_ScoreWorth(xUSoGood.lenUGoodQueue[0]));
			}
			else
				if (xUSoGood.iCurrentFlashCounter > 0)
				{
					xUSoGood.iCurrentFlashCounter++;

					if (xUSoGood.iCurrentFlashCounter >= 260)
					{
						xUSoGood.lenUGoodQueue.RemoveAt(0);
						xUSoGood.iCurrentFlashCounter = 0;
					}
				}
		}

		/// <summary>
		/// Bonuses are ignored in sandbox or tutorial mode. Otherwise they are appended with no
		/// duplicate check, so repeats pay again.
		/// </summary>
		private void USoGood_Add(USoGoodMaster.UGood p_enBonus)
		{
			if (xSandboxControls.bSandboxActive || xTutorial.bIsActive)
				return;
			xUSoGood.lenUGoodQueue.Add(p_enBonus);
		}

		/// <summary>
		/// Score table for bonus payouts. Any value not listed falls through to the return after
		/// the switch.
		/// </summary>
		private int USoGood_ScoreWorth(USoGoodMaster.UGood p_enBonus)
		{
			switch (p_enBonus)
			{
				case USoGoodMaster.UGood._15Enemies:
					return 5000;
				case USoGoodMaster.UGood._500Squares:
					return 2500;
				case USoGoodMaster.UGood._1KSquares:
					return 5000;
				case USoGoodMaster.UGood._5KSquares:
					return 10000;
				case USoGoodMaster.UGood._10KSquares:
					return 20000;
				case USoGoodMaster.UGood._25KSquares:
					return 50000;
				case USoGoodMaster.UGood._50KSquares:
					return 100000;
				case USoGoodMaster.UGood._100KSquares:
					return 250000;
				case USoGoodMaster.UGood._50Diggers:
					return 15000;
				case USoGoodMaster.UGood._100Diggers:
					return 25000;
				case USoGoodMaster.UGood._250Diggers:
					return 50000;
				case USoGoodMaster.UGood._500Diggers:
					return 100000;
				case USoGoodMaster.UGood._1000Diggers:
					return 250000;
				case USoGoodMaster.UGood._25Minerals:
					return 10000;
				case USoGoodMaster.UGood._50Minerals:
					return 25000;
				case USoGoodMaster.UGood._100Minerals:
					return 50000;
				case USoGoodMaster.UGood._200Minerals:
					return 100000;
				case USoGoodMaster.UGood.CityExpanded:
					return 100;
				case USoGoodMaster.UGood.KilledShaman:
					return 15000;
				case USoGoodMaster.UGood.KilledSpiderqueen:
					return 30000;
				case USoGoodMaster.UGood.KilledLich:
					return 60000;
				case USoGoodMaster.UGood.Lvl10Digger:
					return 10000;
				case USoGoodMaster.UGood.Lvl15Digger:
					return 15000;
				case USoGoodMaster.UGood.Lvl20Digger:
					return 35000;
				case USoGoodMaster.UGood.Lvl10Warrior:
					return 20000;
				case USoGoodMaster.UGood.Lvl15Warrior:
					return 25000;
				case USoGoodMaster.UGood.Lvl20Warrior:
					return 50000;
				case USoGoodMaster.UGood.SealedCave:
					return 10000;
				case USoGoodMaster.UGood._10Warriors:
					return 10000;
				case USoGoodMaster.UGood.DiggingAllowance:
					return 10000;
			}
			return 1337;
		}

		/// <summary>
		/// Gold table matching the score table. Unlisted values fall through to the same final
		/// return.
		/// </summary>
		private int USoGood_GoldWorth(USoGoodMaster.UGood p_enBonus)
		{
			switch (p_enBonus)
			{
				case USoGoodMaster.UGood._15Enemies:
					return 150;
				case USoGoodMaster.UGood._500Squares:
					return 200;
				case USoGoodMaster.UGood._1KSquares:
					return 300;
				case USoGoodMaster.UGood._5KSquares:
					return 400;
				case USoGoodMaster.UGood._10KSquares:
					return 500;
				case USoGoodMaster.UGood._25KSquares:
					return 600;
				case USoGoodMaster.UGood._50KSquares:
					return 800;
				case USoGoodMaster.UGood._100KSquares:
					return 1000;
				case USoGoodMaster.UGood._50Diggers:
					return 200;
				case USoGoodMaster.UGood._100Diggers:
					return 400;
				case USoGoodMaster.UGood._250Diggers:
					return 600;
				case USoGoodMaster.UGood._500Diggers:
					return 800;
				case USoGoodMaster.UGood._1000Diggers:
					return 1000;
				case USoGoodMaster.UGood._25Minerals:
					return 100;
				case USoGoodMaster.UGood._50Minerals:
					return 200;
				case USoGoodMaster.UGood._100Minerals:
					return 300;
				case USoGoodMaster.UGood._200Minerals:
					return 500;
				case USoGoodMaster.UGood.CityExpanded:
					return 100;
				case USoGoodMaster.UGood.KilledShaman:
					return 300;
				case USoGoodMaster.UGood.KilledSpiderqueen:
					return 500;
				case USoGoodMaster.UGood.KilledLich:
					return 750;
				case USoGoodMaster.UGood.Lvl10Digger:
					return 500;
				case USoGoodMaster.UGood.Lvl15Digger:
					return 1000;
				case USoGoodMaster.UGood.Lvl20Digger:
					return 1500;
				case USoGoodMaster.UGood.Lvl10Warrior:
					return 250;
				case USoGoodMaster.UGood.Lvl15Warrior:
					return 500;
				case USoGoodMaster.UGood.Lvl20Warrior:
					return 1000;
				case USoGoodMaster.UGood.SealedCave:
					return 150;
				case USoGoodMaster.UGood._10Warriors:
					return 250;
				case USoGoodMaster.UGood.DiggingAllowance:
					return 250;
			}
			return 1337;            
		}

	}
}
