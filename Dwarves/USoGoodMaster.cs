/*
 * Defines achievement identifiers and holds a list of identifiers queued for display, a flash
 * counter, and flags for the dwarf-count and warrior-count milestones.
 */
#region Using Statements
using System.Collections.Generic;
#endregion

namespace Dwarves
{
	public class USoGoodMaster
	{
		// OVERALLCHIEVEMENTZ HERE
		public enum UGood
		{
			/// <summary>
			/// Values are numbered from 0 in declaration order, so inserting a member renumbers
			/// every member after it.
			/// </summary>
			_50Diggers, _100Diggers, _250Diggers, _500Diggers, _1000Diggers,
			_500Squares, _1KSquares, _5KSquares, _10KSquares, _25KSquares, _50KSquares, _100KSquares,
			SealedCave, KilledShaman, KilledSpiderqueen, KilledLich,
			_15Enemies,
			Lvl10Digger, Lvl15Digger, Lvl20Digger, Lvl10Warrior, Lvl15Warrior, Lvl20Warrior,
			_25Minerals, _50Minerals, _100Minerals, _200Minerals,
			CityExpanded, _10Warriors, DiggingAllowance
		};

		public List<UGood> lenUGoodQueue = new List<UGood>();
		public int iCurrentFlashCounter = 0;
		public bool bGotten50Dwarfs = false;
		public bool bGotten100Dwarfs = false;
		public bool bGotten250Dwarfs = false;
		public bool bGotten500Dwarfs = false;
		public bool bGotten1000Dwarfs = false;
		public bool bGotten10Warriors = false;
	}
}
