/*
 * Describes an enemy spawn point: its position, a counter, active and sealed flags, and a list of
 * orders. Each order names an enemy type with a delay, level, repeat count and repeat delay.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace Dwarves
{
	public class SpawnSign
	{
		public class Order
		{
			public int iDelay;
			public string sEnemyType;
			public int iEnemyLevel = 1;
			public int iRepeat;
			public int iRepeatDelay;
			
			/// <summary>
			/// Short form: level stays at its default of 1, with no repeats.
			/// </summary>
			public Order(int p_iDelay, string p_sEnemyType)
			{
				iDelay = p_iDelay;
				sEnemyType = p_sEnemyType;
				iRepeat = 0;
				iRepeatDelay = 0;
			}
			
			/// <summary>
			/// Counted as iRepeat + 1 enemies by TowerDefenseControls.CalculateWaveEnemyCount.
			/// </summary>
			public Order(int p_iDelay, string p_sEnemyType, int p_iEnemyLevel, int p_iRepeat, int p_iRepeatDelay)
			{
				iDelay = p_iDelay;
				sEnemyType = p_sEnemyType;
				iRepeat = p_iRepeat;
				iRepeatDelay = p_iRepeatDelay;
				iEnemyLevel = p_iEnemyLevel;
			}
		}
		
		public Vector2 v2Pos;
		
		public int iCounter;
		
		public bool bIsActive;
		public bool bIsSealed;
		
		public List<Order> lxOrders = new List<Order>();
		
		public SpawnSign(Vector2 p_v2Pos, List<Order> p_lxOrders)
		{
			v2Pos = p_v2Pos;
			// Stores the caller's list itself, replacing the empty list from the field
			// initializer.
			lxOrders = p_lxOrders;
		}
	}
}
