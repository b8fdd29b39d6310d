/*
 * Places and removes the grid elements kept in the game's lists: arrows, holes, dynamite, mines,
 * duels, backstabs, treasure, warnings, growing grass and effects. It also holds the score-menu
 * calls that drive the Steam leaderboard. Most removals take either a list index or a grid
 * position, and the position overloads search for the first matching entry and pass on its index.
 * Adding, removing and cutting arrows follow one rule: an arrow covers its start cell plus
 * m_iLength cells in its direction (0 toward lower Y, 1 toward higher X, 2 toward higher Y, 3
 * toward lower X), and placing something on that line shortens it. Duels and backstabs are kept in
 * step, so ending a duel can turn a pending backstab into a new duel.
 */
namespace Dwarves
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Adds an arrow at a cell after trimming every arrow on the same row or column that points
		/// into the cell and reaches past it, so no two arrows overlap. Any trimming raises the new
		/// length to at least the renew length from Arrow_CalculateRenewLength, which replaces
		/// whatever p_iRenewLength the caller passed. An arrow already on the cell is removed
		/// through the hard overload, so no length is merged back, and the loop stops there.
		/// </summary>
		private void AddElement_Arrow(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sColor, int p_iLength, string p_sSource, int p_iRenewLength = 0)
		{
			p_iRenewLength = Arrow_CalculateRenewLength(p_v2Position, p_iDirection);
			for (int i = 0; i < lArrow.Count; i++)
			{
				// Holds the old length so the trimmed amount can be worked out after the check
				// below.
				int iCutOffLength = lArrow[i].m_iLength;
				if (lArrow[i].m_v2Position.X == p_v2Position.X)
				{
					if (lArrow[i].m_v2Position.Y < p_v2Position.Y)
					{
						// Only arrows pointing toward higher Y (direction 2) can run down the
						// column into this cell, so all others are skipped. Skipping them cannot
						// bypass the same-cell check at the loop end, because their Y differs.
						if (lArrow[i].m_iDirection != 2)
						{
							continue;
						}
						// Example: an arrow at (4,2) pointing toward higher Y with length 5 covers
						// Y 2 to 7. A new arrow at (4,5) lies inside that span, so the old arrow
						// is cut to 5 - 2 = 3 and now ends at the new cell.
						if (lArrow[i].m_v2Position.Y + (float)lArrow[i].m_iLength > p_v2Position.Y)
						{
							lArrow[i].m_iLength = (int)(p_v2Position.Y - lArrow[i].m_v2Position.Y);
							if (p_iLength < p_iRenewLength)
							{
								p_iLength = p_iRenewLength;
							}
						}
						// iCutOffLength ends as the part of the old arrow that was cut off: 5 - 3 = 2 in the
						// example above. Arrows that were not trimmed give 0.
						iCutOffLength -= lArrow[i].m_iLength;
						// When placing from the menu in the same direction, the new arrow takes
						// over the cut-off part. With a cut of 2 its length becomes at least 2, so
						// the line keeps its full reach.
						if (p_sSource == "Menu" && p_iDirection == lArrow[i].m_iDirection && p_iLength < iCutOffLength)
						{
							p_iLength = iCutOffLength;
						}
					}
					else if (lArrow[i].m_v2Position.Y > p_v2Position.Y)
					{
						// Mirror of the case above: an arrow on a higher Y must point toward lower
						// Y (direction 0) to run into the new cell.
						if (lArrow[i].m_iDirection != 0)
						{
							continue;
						}
						if (lArrow[i].m_v2Position.Y - (float)lArrow[i].m_iLength < p_v2Position.Y)
						{
							lArrow[i].m_iLength = (int)(lArrow[i].m_v2Position.Y - p_v2Position.Y);
							if (p_iLength < p_iRenewLength)
							{
								p_iLength = p_iRenewLength;
							}
						}
						iCutOffLength -= lArrow[i].m_iLength;
						if (p_sSource == "Menu" && p_iDirection == lArrow[i].m_iDirection && p_iLength < iCutOffLength)
						{
							p_iLength = iCutOffLength;
						}
					}
					else if (lArrow[i].m_iDirection == p_iDirection && p_iLength < p_iRenewLength)
					{
						p_iLength = p_iRenewLength;
					}
					sDebug1 = "Arrow: " + lArrow[i].m_v2Position + "New: " + p_v2Position;
				}
				else if (lArrow[i].m_v2Position.Y == p_v2Position.Y)
				{
					// The row cases repeat the column logic on X. Arrows to the left must point
					// toward higher X (direction 1), and arrows to the right toward lower X
					// (direction 3).
					if (lArrow[i].m_v2Position.X < p_v2Position.X)
					{
						if (lArrow[i].m_iDirection != 1)
						{
							continue;
						}
						if (lArrow[i].m_v2Position.X + (float)lArrow[i].m_iLength > p_v2Position.X)
						{
							lArrow[i].m_iLength = (int)(p_v2Position.X - lArrow[i].m_v2Position.X);
							if (p_iLength < p_iRenewLength)
							{
								p_iLength = p_iRenewLength;
							}
						}
						iCutOffLength -= lArrow[i].m_iLength;
						if (p_sSource == "Menu" && p_iDirection == lArrow[i].m_iDirection && p_iLength < iCutOffLength)
						{
							p_iLength = iCutOffLength;
						}
					}
					else if (lArrow[i].m_v2Position.X > p_v2Position.X)
					{
						if (lArrow[i].m_iDirection != 3)
						{
							continue;
						}
						if (lArrow[i].m_v2Position.X - (float)lArrow[i].m_iLength < p_v2Position.X)
						{
							lArrow[i].m_iLength = (int)(lArrow[i].m_v2Position.X - p_v2Position.X);
							if (p_iLength < p_iRenewLength)
							{
								p_iLength = p_iRenewLength;
							}
						}
						iCutOffLength -= lArrow[i].m_iLength;
						if (p_sSource == "Menu" && p_iDirection == lArrow[i].m_iDirection && p_iLength < iCutOffLength)
						{
							p_iLength = iCutOffLength;
						}
					}
					else if (lArrow[i].m_iDirection == p_iDirection && p_iLength < p_iRenewLength)
					{
						p_iLength = p_iRenewLength;
					}
				}
				// Only an arrow on exactly this cell reaches the replacement step.
				if (!(lArrow[i].m_v2Position == p_v2Position))
				{
					continue;
				}
				// Replacing an arrow with one of the same direction never shortens it; a different
				// direction keeps the new length.
				if (lArrow[i].m_iDirection == p_iDirection && p_iLength < lArrow[i].m_iLength)
				{
					p_iLength = lArrow[i].m_iLength;
				}
				// The loop breaks right after RemoveAt, so no index is read from the shifted list.
				RemoveElement_Arrow(i, p_bHardRemove: true);
				break;
			}
			lArrow.Add(new Arrow(p_v2Position, p_iDirection, p_sColor, p_iLength));
			// A dwarf standing on the cell has its engagement broken with "Arrow". In tower
			// defense mode the dwarf path is recalculated after every placement.
			int iDwarfIndex = Dwarf_GetIndex(p_v2Position);
			if (iDwarfIndex > -1)
			{
				Dwarf_BreakEngagement(iDwarfIndex, "Arrow");
			}
			if (xTowerDefense.bIsActive)
			{
				TowerDefense_RecalculateDwarfPath();
			}
		}

		/// <summary>
		/// Removes an arrow without giving its length to neighboring arrows, unlike the
		/// single-argument overload. It shows a "Remove Arrow" particle at the arrow's cell, placed
		/// by scaling the cell by 58 and adding v2StdOffset. Tower defense recalculates the path
		/// only when p_i is listed in liVisitedArrows.
		/// </summary>
		private void RemoveElement_Arrow(int p_i, bool p_bHardRemove)
		{
			AddParticleEffect(lArrow[p_i].m_v2Position * 58f + v2StdOffset, "Remove Arrow");
			lArrow.RemoveAt(p_i);
			if (xTowerDefense.bIsActive && xTowerDefense.liVisitedArrows.Contains(p_i))
			{
				TowerDefense_RecalculateDwarfPath();
			}
		}

		/// <summary>
		/// Removes an arrow and adds its length to every same-direction arrow on its line that sits
		/// behind it and reaches at least its cell, undoing the trim made when it was placed.
		/// Example: a direction 2 arrow at (4,2) with length 3 ends at Y 5. Removing a direction 2
		/// arrow at (4,5) with length 4 makes the first one 3 + 4 = 7 long, reaching Y 9.
		/// </summary>
		private void RemoveElement_Arrow(int p_i)
		{
			for (int i = 0; i < lArrow.Count; i++)
			{
				if (i == p_i)
				{
					continue;
				}
				// p_i stays valid for the whole loop because nothing is removed until after it.
				if (lArrow[p_i].m_iDirection == 0)
				{
					if (lArrow[i].m_iDirection == 0 && lArrow[i].m_v2Position.X == lArrow[p_i].m_v2Position.X && lArrow[i].m_v2Position.Y >= lArrow[p_i].m_v2Position.Y && !(lArrow[i].m_v2Position.Y - (float)lArrow[i].m_iLength > lArrow[p_i].m_v2Position.Y))
					{
						lArrow[i].m_iLength += lArrow[p_i].m_iLength;
					}
				}
				else if (lArrow[p_i].m_iDirection == 2)
				{
					if (lArrow[i].m_iDirection == 2 && lArrow[i].m_v2Position.X == lArrow[p_i].m_v2Position.X && lArrow[i].m_v2Position.Y <= lArrow[p_i].m_v2Position.Y && !(lArrow[i].m_v2Position.Y + (float)lArrow[i].m_iLength < lArrow[p_i].m_v2Position.Y))
					{
						lArrow[i].m_iLength += lArrow[p_i].m_iLength;
					}
				}
				else if (lArrow[p_i].m_iDirection == 1)
				{
					if (lArrow[i].m_iDirection == 1 && lArrow[i].m_v2Position.Y == lArrow[p_i].m_v2Position.Y && lArrow[i].m_v2Position.X <= lArrow[p_i].m_v2Position.X && !(lArrow[i].m_v2Position.X + (float)lArrow[i].m_iLength < lArrow[p_i].m_v2Position.X))
					{
						lArrow[i].m_iLength += lArrow[p_i].m_iLength;
					}
				}
				else if (lArrow[p_i].m_iDirection == 3 && lArrow[i].m_iDirection == 3 && lArrow[i].m_v2Position.Y == lArrow[p_i].m_v2Position.Y && lArrow[i].m_v2Position.X >= lArrow[p_i].m_v2Position.X && !(lArrow[i].m_v2Position.X - (float)lArrow[i].m_iLength > lArrow[p_i].m_v2Position.X))
				{
					lArrow[i].m_iLength += lArrow[p_i].m_iLength;
				}
			}
			// The particle is placed from the arrow's own cell before RemoveAt drops it.
			AddParticleEffect(lArrow[p_i].m_v2Position * 58f + v2StdOffset, "Remove Arrow");
			lArrow.RemoveAt(p_i);
		}

		/// <summary>
		/// Only the first arrow found at the cell is removed, and it goes through the merging
		/// overload, so trimmed neighbors regain their length.
		/// </summary>
		private void RemoveElement_Arrow(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iArrowIndex = -1;
			for (int i = 0; i < lArrow.Count; i++)
			{
				if (lArrow[i].m_v2Position == p_v2Position)
				{
					iArrowIndex = i;
					break;
				}
			}
			if (iArrowIndex >= 0)
			{
				RemoveElement_Arrow(iArrowIndex);
			}
		}

		/// <summary>
		/// Trims every arrow on the cell's row or column that points into the cell and runs past
		/// it, so that each one ends at the cell. Each trim adds a "Cut Arrow" particle. Unlike
		/// AddElement_Arrow it places nothing, and it leaves an arrow on the cell itself untouched,
		/// since neither the lower nor the higher branch matches equal coordinates.
		/// </summary>
		private void CutArrow(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			for (int i = 0; i < lArrow.Count; i++)
			{
				if (lArrow[i].m_v2Position.X == p_v2Position.X)
				{
					if (lArrow[i].m_v2Position.Y < p_v2Position.Y)
					{
						if (lArrow[i].m_iDirection == 2 && lArrow[i].m_v2Position.Y + (float)lArrow[i].m_iLength > p_v2Position.Y)
						{
							lArrow[i].m_iLength = (int)(p_v2Position.Y - lArrow[i].m_v2Position.Y);
							AddParticleEffect(p_v2Position * 58f + v2StdOffset, "Cut Arrow");
						}
					}
					else if (lArrow[i].m_v2Position.Y > p_v2Position.Y && lArrow[i].m_iDirection == 0 && lArrow[i].m_v2Position.Y - (float)lArrow[i].m_iLength < p_v2Position.Y)
					{
						lArrow[i].m_iLength = (int)(lArrow[i].m_v2Position.Y - p_v2Position.Y);
						AddParticleEffect(p_v2Position * 58f + v2StdOffset, "Cut Arrow");
					}
				}
				else
				{
					// An arrow on neither the row nor the column cannot cross the cell.
					if (!(lArrow[i].m_v2Position.Y == p_v2Position.Y))
					{
						continue;
					}
					if (lArrow[i].m_v2Position.X < p_v2Position.X)
					{
						if (lArrow[i].m_iDirection == 1 && lArrow[i].m_v2Position.X + (float)lArrow[i].m_iLength > p_v2Position.X)
						{
							lArrow[i].m_iLength = (int)(p_v2Position.X - lArrow[i].m_v2Position.X);
							AddParticleEffect(p_v2Position * 58f + v2StdOffset, "Cut Arrow");
						}
					}
					else if (lArrow[i].m_v2Position.X > p_v2Position.X && lArrow[i].m_iDirection == 3 && lArrow[i].m_v2Position.X - (float)lArrow[i].m_iLength < p_v2Position.X)
					{
						lArrow[i].m_iLength = (int)(lArrow[i].m_v2Position.X - p_v2Position.X);
						AddParticleEffect(p_v2Position * 58f + v2StdOffset, "Cut Arrow");
					}
				}
			}
		}

		/// <summary>
		/// Turns a cell into a hole. It first clears any arrow, dynamite and decorations there,
		/// then sets the abyGameMap cell to 2 and closes the square in the dynamic maps.
		/// </summary>
		private void AddElement_Hole(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			ClearAll(p_v2Position);
			lHole.Add(p_v2Position);
			abyGameMap[(int)p_v2Position.X, (int)p_v2Position.Y] = 2;
			DynamicMaps_CloseSquare(p_v2Position, true);
			// The base covers xCity's cell and the two cells past it on each axis, a 3 by 3 block,
			// so a hole inside it ends the game.
			if (p_v2Position.X <= xCity.m_v2Position.X + 2f && p_v2Position.X >= xCity.m_v2Position.X && p_v2Position.Y <= xCity.m_v2Position.Y + 2f && p_v2Position.Y >= xCity.m_v2Position.Y)
			{
				EnterEndGame("You blew up your base!", true);
			}
			// Lava or water at the cell falls into the hole: a static effect keeps the front's
			// direction, and then the front is removed.
			int iLavaFrontIndex = LavaFront_GetIndex(p_v2Position);
			if (iLavaFrontIndex > -1)
			{
				AddStaticEffect(p_v2Position, lLavaFront[iLavaFrontIndex].m_iDirection, "LavaHole");
				RemoveElement_Lava(iLavaFrontIndex);
			}
			int iWaterFrontIndex = WaterFront_GetIndex(p_v2Position);
			if (iWaterFrontIndex > -1)
			{
				AddStaticEffect(p_v2Position, lWaterFront[iWaterFrontIndex].m_iDirection, "WaterHole");
				RemoveElement_Water(iWaterFrontIndex);
			}
			int iDwarfIndex = Dwarf_GetIndex(p_v2Position);
			if (iDwarfIndex >= 0)
			{
				KillDwarf(iDwarfIndex);
			}
			// Cells within m_iCityWidth of the base's middle cell (xCity + 1) start growing grass.
			// With width 2 and xCity at (10,10), X and Y from 9 to 13 qualify.
			if (p_v2Position.X >= xCity.m_v2Position.X + 1f - (float)resources.m_iCityWidth && p_v2Position.X <= xCity.m_v2Position.X + 1f + (float)resources.m_iCityWidth && p_v2Position.Y >= xCity.m_v2Position.Y + 1f - (float)resources.m_iCityWidth && p_v2Position.Y <= xCity.m_v2Position.Y + 1f + (float)resources.m_iCityWidth)
			{
				AddElement_GrowingGrass(p_v2Position);
			}
			SquareCheck_TraceForDisarm(p_v2Position);
			if (bInArcadeMode)
			{
				Achievement_GrantAchievement("Hole in One", 1);
			}
		}

		/// <summary>
		/// Removes only the first list entry equal to the position; abyGameMap is not changed here.
		/// </summary>
		private void RemoveElement_Hole(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			lHole.Remove(p_v2Position);
		}

		private void AddElement_Dynamite(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			lDynamite.Add(new Dynamite(p_v2Position));
		}

		private void RemoveElement_Dynamite(int p_i)
		{
			lDynamite.RemoveAt(p_i);
		}

		/// <summary>
		/// Removes just the first dynamite found at the cell; with no match the list is left
		/// unchanged.
		/// </summary>
		private void RemoveElement_Dynamite(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iDynamiteIndex = -1;
			for (int i = 0; i < lDynamite.Count; i++)
			{
				if (lDynamite[i].m_v2Position == p_v2Position)
				{
					iDynamiteIndex = i;
					break;
				}
			}
			if (iDynamiteIndex >= 0)
			{
				lDynamite.RemoveAt(iDynamiteIndex);
			}
		}

		/// <summary>
		/// Only a dwarf on the cell whose m_iAction is 1 is given a new directive; any other dwarf
		/// keeps its current one.
		/// </summary>
		private void AddElement_Mine(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			lMine.Add(new Mine(p_v2Position));
			int iDwarfIndex = Dwarf_GetIndex(p_v2Position);
			if (iDwarfIndex >= 0 && lDwarf[iDwarfIndex].m_iAction == 1)
			{
				Dwarf_ObtainDirective(iDwarfIndex);
			}
		}

		private void RemoveElement_Mine(int p_i)
		{
			lMine.RemoveAt(p_i);
		}

		private void RemoveElement_Mine(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iMineIndex = -1;
			for (int i = 0; i < lMine.Count; i++)
			{
				if (lMine[i].m_v2Position == p_v2Position)
				{
					iMineIndex = i;
					break;
				}
			}
			if (iMineIndex >= 0)
			{
				lMine.RemoveAt(iMineIndex);
			}
		}

		/// <summary>
		/// Before the duel is added, two backstabs are removed: one at the dwarf's cell whose
		/// backstabber is "Dwarf", and one at the enemy's cell with any other backstabber. Neither
		/// side keeps a pending backstab while dueling.
		/// </summary>
		private void AddElement_Duel(Microsoft.Xna.Framework.Vector2 p_v2PositionDwarf, Microsoft.Xna.Framework.Vector2 p_v2PositionEnemy, string p_sEnemyType, string p_sEnemyCategory)
		{
			int iBackStabIndex = BackStab_GetIndex(p_v2PositionDwarf, "Dwarf");
			if (iBackStabIndex >= 0 && lBackStab[iBackStabIndex].m_sBackStabber == "Dwarf")
			{
				RemoveElement_BackStab(iBackStabIndex);
			}
			iBackStabIndex = BackStab_GetIndex(p_v2PositionEnemy, "Enemy");
			if (iBackStabIndex >= 0 && lBackStab[iBackStabIndex].m_sBackStabber != "Dwarf")
			{
				RemoveElement_BackStab(iBackStabIndex);
			}
			lDuel.Add(new Duel(p_v2PositionDwarf, p_v2PositionEnemy, p_sEnemyType, p_sEnemyCategory));
		}

		/// <summary>
		/// Ending a duel can start another. If a backstab at the duel's dwarf cell has a non-dwarf
		/// backstabber, that dwarf is set to action 1337 and a new duel is built from the
		/// backstab's data. The enemy-side check runs only when no backstab was found for the dwarf
		/// cell. The new duel is appended to the end of lDuel, so p_i still points at the ended
		/// duel when RemoveAt runs.
		/// </summary>
		private void RemoveElement_Duel(int p_i)
		{
			int iBackStabIndex = BackStab_GetIndex(lDuel[p_i].m_v2PositionDwarf, "Dwarf");
			if (iBackStabIndex > -1)
			{
				if (lBackStab[iBackStabIndex].m_sBackStabber != "Dwarf")
				{
					int iDwarfIndex = Dwarf_GetIndex(lBackStab[iBackStabIndex].m_v2PositionDwarf);
					if (iDwarfIndex > -1)
					{
						lDwarf[iDwarfIndex].m_iAction = 1337;
						AddElement_Duel(lBackStab[iBackStabIndex].m_v2PositionDwarf, lBackStab[iBackStabIndex].m_v2PositionEnemy, lBackStab[iBackStabIndex].m_sEnemyType, lBackStab[iBackStabIndex].m_sEnemyCategory);
					}
				}
			}
			else
			{
				iBackStabIndex = BackStab_GetIndex(lDuel[p_i].m_v2PositionEnemy, "Enemy");
				if (iBackStabIndex > -1 && lBackStab[iBackStabIndex].m_sBackStabber == "Dwarf")
				{
					int iEnemyIndex = Enemy_GetIndex(lBackStab[iBackStabIndex].m_v2PositionEnemy);
					if (iEnemyIndex > -1)
					{
						lEnemy[iEnemyIndex].m_iAction = 1337;
						AddElement_Duel(lBackStab[iBackStabIndex].m_v2PositionDwarf, lBackStab[iBackStabIndex].m_v2PositionEnemy, lBackStab[iBackStabIndex].m_sEnemyType, lBackStab[iBackStabIndex].m_sEnemyCategory);
					}
				}
			}
			lDuel.RemoveAt(p_i);
		}

		/// <summary>
		/// Turns backstab i into a duel. The side being backstabbed is set to action 1337: the
		/// dwarf when the backstabber is not "Dwarf", otherwise the enemy, and it must still be
		/// found at its cell. AddElement_Duel can remove backstab entries, so indices into
		/// lBackStab may shift once this returns.
		/// </summary>
		private void BackstabIntoDuel(int i)
		{
			if (lBackStab[i].m_sBackStabber != "Dwarf")
			{
				int iDwarfIndex = Dwarf_GetIndex(lBackStab[i].m_v2PositionDwarf);
				if (iDwarfIndex > -1)
				{
					lDwarf[iDwarfIndex].m_iAction = 1337;
					AddElement_Duel(lBackStab[i].m_v2PositionDwarf, lBackStab[i].m_v2PositionEnemy, lBackStab[i].m_sEnemyType, lBackStab[i].m_sEnemyCategory);
				}
			}
			else
			{
				int iEnemyIndex = Enemy_GetIndex(lBackStab[i].m_v2PositionEnemy);
				if (iEnemyIndex > -1)
				{
					lEnemy[iEnemyIndex].m_iAction = 1337;
					AddElement_Duel(lBackStab[i].m_v2PositionDwarf, lBackStab[i].m_v2PositionEnemy, lBackStab[i].m_sEnemyType, lBackStab[i].m_sEnemyCategory);
				}
			}
		}

		/// <summary>
		/// The dwarf side is searched first, so a cell holding one duel's dwarf wins over a cell
		/// holding another duel's enemy.
		/// </summary>
		private void RemoveElement_Duel(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iDuelIndex = -1;
			for (int i = 0; i < lDuel.Count; i++)
			{
				if (lDuel[i].m_v2PositionDwarf == p_v2Position)
				{
					iDuelIndex = i;
					break;
				}
			}
			if (iDuelIndex == -1)
			{
				for (int j = 0; j < lDuel.Count; j++)
				{
					if (lDuel[j].m_v2PositionEnemy == p_v2Position)
					{
						iDuelIndex = j;
						break;
					}
				}
			}
			if (iDuelIndex >= 0)
			{
				RemoveElement_Duel(iDuelIndex);
			}
		}

		private void AddElement_BackStab(Microsoft.Xna.Framework.Vector2 p_v2PositionDwarf, Microsoft.Xna.Framework.Vector2 p_v2PositionEnemy, string p_sEnemyType, string p_sEnemyCategory, string p_sBackStabber)
		{
			lBackStab.Add(new BackStab(p_v2PositionDwarf, p_v2PositionEnemy, p_sEnemyType, p_sEnemyCategory, p_sBackStabber));
		}

		private void RemoveElement_BackStab(int p_i)
		{
			lBackStab.RemoveAt(p_i);
		}

		/// <summary>
		/// Every backstab with this dwarf position is removed, and then every backstab with this
		/// enemy position. Writing i-- keeps the scan from skipping the entry that moves up. iBackStabIndex is
		/// never assigned, so the enemy pass always runs.
		/// </summary>
		private void RemoveElement_BackStab(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iBackStabIndex = -1;
			for (int i = 0; i < lBackStab.Count; i++)
			{
				if (lBackStab[i].m_v2PositionDwarf == p_v2Position)
				{
					lBackStab.RemoveAt(i--);
				}
			}
			if (iBackStabIndex != -1)
			{
				return;
			}
			for (int j = 0; j < lBackStab.Count; j++)
			{
				if (lBackStab[j].m_v2PositionEnemy == p_v2Position)
				{
					lBackStab.RemoveAt(j--);
				}
			}
		}

		private void AddElement_Treasure(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iType, int p_iValue)
		{
			lTreasure.Add(new Treasure(p_v2Position, p_iType, p_iValue));
		}

		private void RemoveElement_Treasure(int p_i)
		{
			lTreasure.RemoveAt(p_i);
		}

		private void RemoveElement_Treasure(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iTreasureIndex = -1;
			for (int i = 0; i < lTreasure.Count; i++)
			{
				if (lTreasure[i].m_v2Position == p_v2Position)
				{
					iTreasureIndex = i;
					break;
				}
			}
			if (iTreasureIndex >= 0)
			{
				lTreasure.RemoveAt(iTreasureIndex);
			}
		}

		/// <summary>
		/// In colorblind mode the new warning's text color is swapped. Type 0 always gets one fixed
		/// color; otherwise red, lime and orange each map to a fixed replacement, and any other
		/// color stays. The checks read the last list entry, which is the one just added.
		/// </summary>
		private void AddElement_Warning(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iType)
		{
			lWarning.Add(new Warning(p_v2Position, p_iType));
			if (!xOptions.m_bColorblind)
			{
				return;
			}
			Microsoft.Xna.Framework.Color cTextColor = lWarning[lWarning.Count - 1].m_cTextColor;
			if (lWarning[lWarning.Count - 1].m_iType == 0)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(17, 78, 250);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Red)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(255, 255, 0);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Lime)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(133, 212, 123);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Orange)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(byte.MaxValue, 133, 11);
			}
		}

		/// <summary>
		/// Applies the same color swap as the overload above, to the caller's message and color, so
		/// the two mappings have to stay alike.
		/// </summary>
		private void AddElement_Warning(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iType, string p_sMessage, Microsoft.Xna.Framework.Color p_cTextColor)
		{
			lWarning.Add(new Warning(p_v2Position, p_iType, p_sMessage, p_cTextColor));
			if (!xOptions.m_bColorblind)
			{
				return;
			}
			Microsoft.Xna.Framework.Color cTextColor = lWarning[lWarning.Count - 1].m_cTextColor;
			if (lWarning[lWarning.Count - 1].m_iType == 0)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(17, 78, 250);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Red)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(255, 255, 0);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Lime)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(133, 212, 123);
			}
			else if (cTextColor == Microsoft.Xna.Framework.Color.Orange)
			{
				lWarning[lWarning.Count - 1].m_cTextColor = new Microsoft.Xna.Framework.Color(255, 133, 11);
			}
		}

		private void RemoveElement_Warning(int p_i)
		{
			lWarning.RemoveAt(p_i);
		}

		/// <summary>
		/// Each cell has at most one growing grass, and a repeat call leaves the existing entry
		/// alone. Its start value is 63 * (4 - difficulty) * 15: difficulty 1 gives 63 * 3 * 15 =
		/// 2835, and each step up in difficulty takes 945 off.
		/// </summary>
		private void AddElement_GrowingGrass(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iGrassIndex = -1;
			for (int i = 0; i < lGrowingGrass.Count; i++)
			{
				if (lGrowingGrass[i].m_v2Position == p_v2Position)
				{
					iGrassIndex = i;
					break;
				}
			}
			if (iGrassIndex < 0)
			{
				lGrowingGrass.Add(new GrowingGrass(p_v2Position, 63 * (4 - (int)xDifficulty.m_enDifficulty) * 15));
			}
		}

		private void RemoveElement_GrowingGrass(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iGrassIndex = -1;
			for (int i = 0; i < lGrowingGrass.Count; i++)
			{
				if (lGrowingGrass[i].m_v2Position == p_v2Position)
				{
					iGrassIndex = i;
					break;
				}
			}
			if (iGrassIndex >= 0)
			{
				RemoveElement_GrowingGrass(iGrassIndex);
			}
		}

		private void RemoveElement_GrowingGrass(int index)
		{
			lGrowingGrass.RemoveAt(index);
		}

		private void AddStaticEffect(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sType)
		{
			lStaticEffects.Add(new StaticEffect(p_v2Position, p_iDirection, p_sType, 0f));
		}

		private void AddStaticEffect(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sType, float p_fAltValA)
		{
			lStaticEffects.Add(new StaticEffect(p_v2Position, p_iDirection, p_sType, p_fAltValA));
		}

		/// <summary>
		/// Removes every static effect at the cell. After removing the first match it calls itself
		/// again, and each call searches from the start, so there is one nested call per match
		/// until none is left.
		/// </summary>
		private void RemoveStaticEffect(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			int iEffectIndex = -1;
			for (int i = 0; i < lStaticEffects.Count; i++)
			{
				if (lStaticEffects[i].m_v2Position == p_v2Position)
				{
					iEffectIndex = i;
					break;
				}
			}
			if (iEffectIndex >= 0)
			{
				RemoveStaticEffect(iEffectIndex);
				RemoveStaticEffect(p_v2Position);
			}
		}

		private void RemoveStaticEffect(int index)
		{
			lStaticEffects.RemoveAt(index);
		}

		/// <summary>
		/// Directions 4 to 7 fold onto 0 to 3 with a single subtraction of 4, so 6 becomes 2.
		/// Values of 8 or more stay above 3.
		/// </summary>
		private void AddDynamicEffect(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sType)
		{
			if (p_iDirection > 3)
			{
				p_iDirection -= 4;
			}
			lDynamicEffects.Add(new DynamicEffect(p_v2Position, p_iDirection, p_sType));
		}

		private void AddDynamicEffect(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sType, int p_iAltVal)
		{
			if (p_iDirection > 3)
			{
				p_iDirection -= 4;
			}
			lDynamicEffects.Add(new DynamicEffect(p_v2Position, p_iDirection, p_sType, p_iAltVal));
		}

		private void AddDynamicEffect(Microsoft.Xna.Framework.Vector2 p_v2Position, int p_iDirection, string p_sType, int p_iAltVal, float p_fAltValB)
		{
			if (p_iDirection > 3)
			{
				p_iDirection -= 4;
			}
			lDynamicEffects.Add(new DynamicEffect(p_v2Position, p_iDirection, p_sType, p_iAltVal, p_fAltValB));
		}

		/// <summary>
		/// Used by AddElement_Hole. It drops at most one arrow and one dynamite straight from their
		/// lists, with no particle and no length handed back to other arrows, and it zeroes both
		/// decoration layers at the cell.
		/// </summary>
		private void ClearAll(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			if (Arrow_GetIndex(p_v2Position) >= 0)
			{
				lArrow.RemoveAt(Arrow_GetIndex(p_v2Position));
			}
			if (Dynamite_GetIndex(p_v2Position) >= 0)
			{
				lDynamite.RemoveAt(Dynamite_GetIndex(p_v2Position));
			}
			xDecorations.abyWallDecorations[(int)p_v2Position.X, (int)p_v2Position.Y] = 0;
			xDecorations.abyGroundDecorations[(int)p_v2Position.X, (int)p_v2Position.Y] = 0;
		}

		/// <summary>
		/// Removes at most one item from the cell, checking arrows before dynamite, and returns
		/// true only when something was removed.
		/// </summary>
		private bool TakeAway(Microsoft.Xna.Framework.Vector2 p_v2Position)
		{
			if (Arrow_GetIndex(p_v2Position) >= 0)
			{
				lArrow.RemoveAt(Arrow_GetIndex(p_v2Position));
				return true;
			}
			if (Dynamite_GetIndex(p_v2Position) >= 0)
			{
				lDynamite.RemoveAt(Dynamite_GetIndex(p_v2Position));
				return true;
			}
			return false;
		}

		private void Score_Startup()
		{
			Menu_Score.m_iSelectedLv1 = 0;
			Menu_Score.m_iSelectedLv2 = 0;
			Menu_Score.m_iSelectedLv3 = 0;
		}

		/// <summary>
		/// Turns the score menu's choices into leaderboard arguments, each being the menu choice
		/// minus 1. When m_iChoiseLv1 is 2, only m_iChoiseLv2 values 2, 4 and 6 request anything,
		/// picking boards 5, 4 and 6; any other value requests nothing.
		/// </summary>
		private void Score_SwitchOnlineScoreboard()
		{
			if (Menu_Score.m_iChoiseLv1 == 1)
			{
				Score_SwitchOnlineScoreboard(Menu_Score.m_iChoiseLv2 - 1, Menu_Score.m_iChoiseLv3 - 1, Menu_Score.m_iChoiseLv5 - 1, Menu_Score.iCurrentOffset);
			}
			else if (Menu_Score.m_iChoiseLv1 == 2)
			{
				if (Menu_Score.m_iChoiseLv2 == 2)
				{
					Score_SwitchOnlineScoreboard(5, Menu_Score.m_iChoiseLv3 - 1, Menu_Score.m_iChoiseLv5 - 1, Menu_Score.iCurrentOffset);
				}
				else if (Menu_Score.m_iChoiseLv2 == 4)
				{
					Score_SwitchOnlineScoreboard(4, Menu_Score.m_iChoiseLv3 - 1, Menu_Score.m_iChoiseLv5 - 1, Menu_Score.iCurrentOffset);
				}
				else if (Menu_Score.m_iChoiseLv2 == 6)
				{
					Score_SwitchOnlineScoreboard(6, Menu_Score.m_iChoiseLv3 - 1, Menu_Score.m_iChoiseLv5 - 1, Menu_Score.iCurrentOffset);
				}
			}
		}

		/// <summary>
		/// Keeps the menu's difficulty and time mode and replaces only the search mode and offset.
		/// </summary>
		private void Score_SwitchOnlineScoreboard(int p_iSearchMode, int p_iOffset)
		{
			Score_SwitchOnlineScoreboard(Menu_Score.m_iChoiseLv2 - 1, Menu_Score.m_iChoiseLv3 - 1, p_iSearchMode, p_iOffset);
		}

		/// <summary>
		/// Clearing bScoreLoaded lets Score_BuildScoreboard rebuild the list once the new board
		/// reaches progress 4.
		/// </summary>
		private void Score_SwitchOnlineScoreboard(int p_iDifficulty, int p_iTimeMode, int p_iSearchMode, int p_iOffset)
		{
			Menu_Score.bScoreLoaded = false;
			_xSteamLeaderboards.SwitchLeaderboard(p_iDifficulty, p_iTimeMode, p_iSearchMode, p_iOffset);
		}

		/// <summary>
		/// Returns at once while the list is loaded. Otherwise it sets a status text at progress 2
		/// and 3, and at progress 4 it refills xHighScore.xCurrentList.
		/// </summary>
		private void Score_BuildScoreboard()
		{
			if (Menu_Score.bScoreLoaded)
			{
				return;
			}
			if (_xSteamLeaderboards.m_iProgress == 2)
			{
				Menu_Score.sScoreStatus = "Scoreboards ready";
				return;
			}
			if (_xSteamLeaderboards.m_iProgress == 3)
			{
				Menu_Score.sScoreStatus = "Fetching scores...";
				return;
			}
			if (_xSteamLeaderboards.m_iProgress == 4)
			{
				Menu_Score.bScoreLoaded = true;
				Menu_Score.iLeadboardEntryCount = _xSteamLeaderboards.GetCurrentLBEntryCount();
				xHighScore.xCurrentList.Clear();
				_xSteamLeaderboards.BuildCurrentLeaderboardNames();
				int iArrayLength = _xSteamLeaderboards.GetLengthOfArray();
				Menu_Score.iScoreLength = iArrayLength;
				// Up to 10 rows are filled, real entries first and then "-Empty-" rows ranked
				// after the last real rank. Seven entries ranked 1 to 7 are followed by ranks 8, 9
				// and 10. When m_iChoiseLv5 is 3, no padding rows are added.
				int iRank = 1;
				for (int i = 0; i < 10; i++)
				{
					if (i < iArrayLength)
					{
						iRank = _xSteamLeaderboards.GetRankAtPosition(i);
						xHighScore.xCurrentList.Add(new HighScoreEntry(_xSteamLeaderboards.GetNameAtPosition(i), (long)_xSteamLeaderboards.GetScoreAtPosition(i), iRank));
						continue;
					}
					if (Menu_Score.m_iChoiseLv5 == 3)
					{
						break;
					}
					xHighScore.xCurrentList.Add(new HighScoreEntry("-Empty-", 0L, ++iRank));
				}
				// A row with an empty name makes the board be requested again, which clears
				// bScoreLoaded so the list is rebuilt on a later call.
				for (int j = 0; j < xHighScore.xCurrentList.Count; j++)
				{
					if (xHighScore.xCurrentList[j].sName == "")
					{
						Score_SwitchOnlineScoreboard();
						break;
					}
				}
			}
		}
	}
}
