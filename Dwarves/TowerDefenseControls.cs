/*
 * Holds tower-defence state: tower prices, towers, bullets, the dwarf path, spawn signs, and level
 * and wave numbers. It also counts the enemies still to come from unsealed spawn signs.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace Dwarves
{
	/// <summary>
	/// TD mode and all the time-saving hackery that comes with it.
	/// </summary>
	public class TowerDefenseControls
	{
		/// <summary>
		/// Static and writable, so every instance shares these prices and a change affects all of
		/// them.
		/// </summary>
		public static int ciArrowTowerCost = 100;
		public static int ciPhotonTowerCost = 200;
		public static int ciFireTowerCost = 200;
		public static int ciMeleeTowerCost = 200;
		public static int ciLichTowerCost = 250;
		public static int ciSpiderTowerCost = 300;
		public static int ciMissileTowerCost = 400;
		public static int ciLightningTowerCost = 500;
		
		public int iHoverTower = -1;

		public float fHPIncrease = 1f;
		public float fSpeedIncrease = 1f;

		public bool bTowerExplained = false;
		public bool bHighHPWave = false;
		public bool bHighSpeedWave = false;

		public List<TDTower> lxTowers = new List<TDTower>();
		public List<TDTowerBullet> lxBullets = new List<TDTowerBullet>();
		
		public List<Vector2> lv2DwarfPath = new List<Vector2>();

		public List<int> liVisitedArrows = new List<int>();
		public List<SpawnSign> lxSpawnSigns = new List<SpawnSign>();
		
		public int iLevel = 1;
		public int iWave  = 1;
		
		public bool bIsActive = false;
		public bool bSpawning = false;
		
		public bool bHasSpikeTower;
		
		public int iEnemiesLeft;

		public Dwarf xDiggingDwarf;
		/// <summary>
		/// Counts sealed signs anywhere in lxSpawnSigns.
		/// </summary>
		public int DefeatedSpawns()
		{
			int iDefeated = 0;
			for (int i = 0; i < lxSpawnSigns.Count; i++)
			{
				if (lxSpawnSigns[i].bIsSealed)
				{
					iDefeated++;
				}
			}
			return iDefeated;
		}
		
		/// <summary>
		/// Adds iRepeat + 1 for each order. Example: signs with repeats {4} and {0, 2} give 5 + 1 +
		/// 3 = 9. It skips the first DefeatedSpawns() signs by position, so it counts exactly the
		/// unsealed signs only while the sealed ones are the leading entries.
		/// </summary>
		public void CalculateWaveEnemyCount()
		{
			int iEnemyCount = 0;
			for (int i = DefeatedSpawns(); i < lxSpawnSigns.Count; i++)
			{
				for (int j = 0; j < lxSpawnSigns[i].lxOrders.Count; j++)
				{
					iEnemyCount += lxSpawnSigns[i].lxOrders[j].iRepeat + 1;
				}
			}
			iEnemiesLeft = iEnemyCount;
		}
	}
}
