/*
 * Keeps high-score tables, one HighScoreLists per difficulty, each with separate local and online
 * lists for four game lengths. CompareScore picks the local list for a difficulty string and time
 * setting and finds where a new score would rank in it. The remaining flags, counters and string
 * are only initialised here.
 */
namespace Dwarves {
	internal class HighScore {
		public HighScoreLists xEasyEntries;
		public HighScoreLists xNormalEntries;
		public HighScoreLists xHardEntries;
		public HighScoreLists xHardcoreEntries;
		public bool bIsSaving;
		public bool bHasLoaded;
		public bool bScoreSaveFailed;
		public bool bScoreLoadFailed;
		public int iOKBoxTimer;
		public int iNewHighscoreGlow;
		public System.Collections.Generic.List<HighScoreEntry> xCurrentList;
		public string sReturn;

		/// <summary>
		/// Creates all four difficulty tables and an empty working list, so a new instance has no
		/// null tables.
		/// </summary>
		public HighScore() {
			this.xEasyEntries = new HighScoreLists();
			this.xNormalEntries = new HighScoreLists();
			this.xHardEntries = new HighScoreLists();
			this.xHardcoreEntries = new HighScoreLists();
			this.xCurrentList = new System.Collections.Generic.List<HighScoreEntry>();
			this.sReturn = "";
		}

		/// <summary>
		/// Returns the 1-based rank the score would take, or 0 if it would not place.
		/// </summary>
		public int CompareScore(string p_sDifficulty, Dwarves.Difficulty.TimeSetting p_enTimeSetting, long p_iScore) {
			HighScoreLists xScoreLists;
			if ( p_sDifficulty == "Easy" ) {
				xScoreLists = this.xEasyEntries;
			} else if ( p_sDifficulty == "Normal" ) {
				xScoreLists = this.xNormalEntries;
			} else if ( p_sDifficulty == "Hard" ) {
				xScoreLists = this.xHardEntries;
			} else {
				xScoreLists = this.xHardcoreEntries;
			}
			System.Collections.Generic.List<HighScoreEntry> lxEntries;
			if ( p_enTimeSetting == Dwarves.Difficulty.TimeSetting.m15 ) {
				lxEntries = xScoreLists.lx15mEntries;
			} else if ( p_enTimeSetting == Dwarves.Difficulty.TimeSetting.m30 ) {
				lxEntries = xScoreLists.lx30mEntries;
			} else if ( p_enTimeSetting == Dwarves.Difficulty.TimeSetting.m60 ) {
				lxEntries = xScoreLists.lx60mEntries;
			} else {
				// Time settings other than m15, m30 and m60 read the 5-minute list. The online
				// lists are not consulted here.
				lxEntries = xScoreLists.lx5mEntries;
			}
			// Assumes the list is sorted highest first: the first entry the score meets or beats
			// is its slot, so a tie ranks ahead of the stored score. With scores 500, 300 and 100,
			// a score of 300 stops at index 1 and returns 2. A score of 50 returns 0, as does any
			// score against an empty list.
			for ( int index = 0; index < lxEntries.Count; ++index ) {
				if ( p_iScore >= lxEntries[index].iScore )
					return index + 1;
			}
			return 0;
		}
	}
	internal class HighScoreLists {
		// ReSharper disable InconsistentNaming
		public System.Collections.Generic.List<HighScoreEntry> lx15mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lx30mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lx60mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lx5mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lxOnline15mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lxOnline30mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lxOnline60mEntries;
		public System.Collections.Generic.List<HighScoreEntry> lxOnline5mEntries;

		public HighScoreLists() {
			this.lx15mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lx30mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lx60mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lx5mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lxOnline15mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lxOnline30mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lxOnline60mEntries = new System.Collections.Generic.List<HighScoreEntry>();
			this.lxOnline5mEntries = new System.Collections.Generic.List<HighScoreEntry>();
		}
		// ReSharper restore InconsistentNaming
	}
}
