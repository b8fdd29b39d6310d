// Stand-in for the Steam client wrapper and its services: stats, achievements, leaderboards and
// purchases (add-on ownership). The real wrapper talks to a running Steam client, which this
// machine does not have. This stand-in keeps everything locally, in memory, for the session only,
// and sends nothing anywhere: no network, no files, no other process.
//
// Only the members the game calls are here, plus one hook for tests (SteamWrapper.SetLolAppOwned,
// the add-on purchase), which nothing in the game calls.

using System;
using System.Collections.Generic;

namespace SteamWrap
{
    /// <summary>
    /// Start-up, shut-down and per-frame pump of the client, and the add-on purchase check.
    /// </summary>
    public class SteamWrapper
    {
        // InitializeSteam's answer when the client runs (-1: not started through the client,
        // any other value: client down).
        private const int ciInitOk = 0;

        private bool m_bRunning = false;
        private bool m_bLolAppOwned = false;

        public SteamWrapper()
        {
        }

        /// <summary>
        /// 0 when the client runs, -1 when the game was not started through the client, any
        /// other value when the client is down. The stand-in is always up, so it answers 0.
        /// </summary>
        public int InitializeSteam()
        {
            m_bRunning = true;
            return ciInitOk;
        }

        /// <summary>
        /// Marks the client as shut down. Further RunFrame calls do nothing until the next
        /// InitializeSteam.
        /// </summary>
        public void ExitSteam()
        {
            m_bRunning = false;
        }

        /// <summary>
        /// The client's callback pump, called once a frame. The stats and leaderboard stand-ins
        /// finish their own pending work in their per-frame updates (UpdateStatsAchievements,
        /// UpdateLeaderboards), so there is nothing left to dispatch here.
        /// </summary>
        public void RunFrame()
        {
            if (!m_bRunning)
            {
                return;
            }
        }

        /// <summary>
        /// Whether the user owns the add-on. Nothing is bought through the stand-in, so this is
        /// false unless a test has called SetLolAppOwned.
        /// </summary>
        public bool HasLolApp()
        {
            return m_bLolAppOwned;
        }

        /// <summary>
        /// FOR TESTS ONLY: sets the add-on ownership that HasLolApp answers. The game never calls
        /// this.
        /// </summary>
        public void SetLolAppOwned(bool p_bOwned)
        {
            m_bLolAppOwned = p_bOwned;
        }
    }

    /// <summary>
    /// The user's stats and achievements, kept for the session.
    /// </summary>
    public class SteamStats
    {
        private bool m_bStatsLoaded = false;
        // Set by an unlock, cleared by the next store in UpdateStatsAchievements.
        private bool m_bStoreNeeded = false;
        // The stored value of the test stat. Nothing in the session sets it, so it stays 0.
        private int m_iTestStat = 0;
        private HashSet<int> m_hiUnlockedAchievements = new HashSet<int>();

        public SteamStats()
        {
        }

        /// <summary>
        /// Requests the signed-in user's stats. They are the session's own, so they are loaded
        /// at once.
        /// </summary>
        public void InitializeLocalUser()
        {
            m_bStatsLoaded = true;
        }

        /// <summary>
        /// Requests the stats again. The session's values are kept as they are.
        /// </summary>
        public void ReloadStats()
        {
            m_bStatsLoaded = true;
        }

        /// <summary>
        /// Unlocks achievement p_iAchievement. Unlocking one that is already unlocked changes
        /// nothing.
        /// </summary>
        public void UnlockAchievement(int p_iAchievement)
        {
            if (m_hiUnlockedAchievements.Add(p_iAchievement))
            {
                m_bStoreNeeded = true;
            }
        }

        /// <summary>
        /// Stores changed stats and achievements once the stats are loaded. Storing only keeps
        /// them in memory; nothing is sent.
        /// </summary>
        public void UpdateStatsAchievements()
        {
            if (m_bStatsLoaded && m_bStoreNeeded)
            {
                m_bStoreNeeded = false;
            }
        }

        /// <summary>
        /// -1 until the stats have been loaded (InitializeLocalUser or ReloadStats), then the
        /// stored value.
        /// </summary>
        public int GetTestStat()
        {
            if (!m_bStatsLoaded)
            {
                return -1;
            }
            return m_iTestStat;
        }
    }

    /// <summary>
    /// The leaderboards, kept for the session. Each board holds one entry per user, the best
    /// score that user saved, under the signed-in user's name (the machine's user name).
    ///
    /// Boards: 0 to 3 are the arcade difficulties (Easy, Normal, Hard, Hardcore), each with
    /// time types 0 to 3 (5 min or endless, 15, 30, 60 min). 4, 5 and 6 are the special modes
    /// (base defence, rush, dark) and have a single board each, whatever time type is passed.
    ///
    /// A read goes: SwitchLeaderboard (m_iProgress 3, fetching), then the next UpdateLeaderboards
    /// serves the rows (m_iProgress 4, loaded), then BuildCurrentLeaderboardNames and the
    /// Get* readers return them.
    /// </summary>
    public class SteamLeaderboards
    {
        // m_iProgress values, as the Score room reads them.
        private const int ciProgressReady = 2;
        private const int ciProgressFetching = 3;
        private const int ciProgressLoaded = 4;

        // GetInternalProgress values. 2 to 4 as m_iProgress (4: rows loaded); 6 is not used.
        private const int ciInternalPagePastEnd = 5;
        private const int ciInternalBoardEmpty = 7;
        private const int ciInternalNoOwnScore = 8;

        // Search modes, as SwitchLeaderboard receives them (the Score room's sort tab minus 1).
        private const int ciSearchTop = 0;
        private const int ciSearchAroundUser = 1;
        private const int ciSearchFriends = 2;

        // Rows served per request, and how many of them sit above the user around the user.
        private const int ciPageSize = 10;
        private const int ciRowsAboveUser = 4;

        /// <summary>
        /// 2 ready (no request yet), 3 fetching, 4 loaded.
        /// </summary>
        public int m_iProgress = ciProgressReady;

        private int m_iInternalProgress = ciProgressReady;
        private string m_sUserName;
        // Board key to its entries, kept best first.
        private Dictionary<string, List<LeaderboardEntry>> m_dxBoards = new Dictionary<string, List<LeaderboardEntry>>();
        // Counts saves, so that of two equal scores the earlier one ranks higher.
        private int m_iSaveCount = 0;

        // The request waiting for the next UpdateLeaderboards.
        private bool m_bRequestPending = false;
        private string m_sRequestBoard = "";
        private int m_iRequestSearchMode = ciSearchTop;
        private int m_iRequestOffset = 0;

        // The rows of the last served request, their ranks, and the names built from them.
        private List<LeaderboardEntry> m_lxRows = new List<LeaderboardEntry>();
        private List<int> m_liRanks = new List<int>();
        private List<string> m_lsNames = new List<string>();
        private int m_iCurrentEntryCount = 0;

        private class LeaderboardEntry
        {
            public string m_sName;
            public int m_iScore;
            public int m_iSaveNumber;
            // Details saved along with the score; kept, never read back by the game.
            public int m_iTimePlayed;
            public int m_iChecksum;
            public int m_iCityWidth;
        }

        public SteamLeaderboards()
        {
            m_sUserName = Environment.UserName;
            // An empty name would make the Score room request the board again and again.
            if (String.IsNullOrWhiteSpace(m_sUserName))
            {
                m_sUserName = "Player";
            }
        }

        /// <summary>
        /// Board key for a board number and time type. The special boards (4 and up) ignore the
        /// time type: SaveScore always sends 0 for them, while the Score room passes whichever
        /// time tab was last chosen.
        /// </summary>
        private static string BoardKey(int p_iBoard, int p_iTimeType)
        {
            if (p_iBoard >= 4)
            {
                p_iTimeType = 0;
            }
            return p_iBoard + "_" + p_iTimeType;
        }

        /// <summary>
        /// Saves the signed-in user's score on board p_iBoard with time type p_iTimeType. The
        /// board keeps the user's best score: a lower or equal score leaves the entry as it is.
        /// </summary>
        public void SaveScore(int p_iScore, int p_iBoard, int p_iTimeType, int p_iTimePlayed, int p_iChecksum, int p_iCityWidth)
        {
            string sKey = BoardKey(p_iBoard, p_iTimeType);
            List<LeaderboardEntry> lxBoard;
            if (!m_dxBoards.TryGetValue(sKey, out lxBoard))
            {
                lxBoard = new List<LeaderboardEntry>();
                m_dxBoards[sKey] = lxBoard;
            }

            LeaderboardEntry xEntry = lxBoard.Find(x => x.m_sName == m_sUserName);
            if (xEntry == null)
            {
                xEntry = new LeaderboardEntry();
                xEntry.m_sName = m_sUserName;
                lxBoard.Add(xEntry);
            }
            else if (p_iScore <= xEntry.m_iScore)
            {
                return;
            }

            m_iSaveCount++;
            xEntry.m_iScore = p_iScore;
            xEntry.m_iSaveNumber = m_iSaveCount;
            xEntry.m_iTimePlayed = p_iTimePlayed;
            xEntry.m_iChecksum = p_iChecksum;
            xEntry.m_iCityWidth = p_iCityWidth;

            // Highest score first; ties go to the earlier save.
            lxBoard.Sort((a, b) => a.m_iScore != b.m_iScore ? b.m_iScore.CompareTo(a.m_iScore) : a.m_iSaveNumber.CompareTo(b.m_iSaveNumber));
        }

        /// <summary>
        /// Requests the rows of board p_iDifficulty (0 to 6) with time mode p_iTimeMode.
        /// p_iSearchMode 0: top list, p_iOffset is the 1-based rank of the first row.
        /// p_iSearchMode 1: around the user, p_iOffset moves the page from the user's own
        /// position (0 puts the user fifth, when the board allows).
        /// p_iSearchMode 2: friends; the stand-in knows no friends, so only the user's own entry,
        /// and p_iOffset is ignored.
        /// Any other search mode is read as the top list. The rows are served by the next
        /// UpdateLeaderboards.
        /// </summary>
        public void SwitchLeaderboard(int p_iDifficulty, int p_iTimeMode, int p_iSearchMode, int p_iOffset)
        {
            m_sRequestBoard = BoardKey(p_iDifficulty, p_iTimeMode);
            m_iRequestSearchMode = p_iSearchMode;
            m_iRequestOffset = p_iOffset;
            m_bRequestPending = true;

            m_lxRows.Clear();
            m_liRanks.Clear();
            m_lsNames.Clear();
            m_iProgress = ciProgressFetching;
            m_iInternalProgress = ciProgressFetching;
        }

        /// <summary>
        /// Called every frame: serves a pending request.
        /// </summary>
        public void UpdateLeaderboards()
        {
            if (!m_bRequestPending)
            {
                return;
            }
            m_bRequestPending = false;

            List<LeaderboardEntry> lxBoard;
            if (!m_dxBoards.TryGetValue(m_sRequestBoard, out lxBoard))
            {
                lxBoard = new List<LeaderboardEntry>();
            }
            m_iCurrentEntryCount = lxBoard.Count;
            int iOwnRank = lxBoard.FindIndex(x => x.m_sName == m_sUserName) + 1;

            // First and last rank to serve, 1-based and inclusive.
            int iFirst = 1;
            int iLast = 0;

            if (lxBoard.Count == 0)
            {
                m_iInternalProgress = ciInternalBoardEmpty;
            }
            else if (m_iRequestSearchMode == ciSearchAroundUser || m_iRequestSearchMode == ciSearchFriends)
            {
                if (iOwnRank == 0)
                {
                    m_iInternalProgress = ciInternalNoOwnScore;
                }
                else if (m_iRequestSearchMode == ciSearchFriends)
                {
                    iFirst = iOwnRank;
                    iLast = iOwnRank;
                }
                else
                {
                    // The page is shifted back inside the board so that it stays full when the
                    // board holds enough entries.
                    iFirst = iOwnRank - ciRowsAboveUser + m_iRequestOffset;
                    iLast = iFirst + ciPageSize - 1;
                    if (iFirst < 1)
                    {
                        iLast += 1 - iFirst;
                        iFirst = 1;
                    }
                    if (iLast > lxBoard.Count)
                    {
                        iFirst -= iLast - lxBoard.Count;
                        iLast = lxBoard.Count;
                    }
                    iFirst = Math.Max(1, iFirst);
                }
            }
            else
            {
                iFirst = Math.Max(1, m_iRequestOffset);
                iLast = Math.Min(lxBoard.Count, iFirst + ciPageSize - 1);
                if (iFirst > iLast)
                {
                    m_iInternalProgress = ciInternalPagePastEnd;
                }
            }

            for (int iRank = iFirst; iRank <= iLast; iRank++)
            {
                m_lxRows.Add(lxBoard[iRank - 1]);
                m_liRanks.Add(iRank);
            }
            if (m_lxRows.Count > 0)
            {
                m_iInternalProgress = ciProgressLoaded;
            }
            m_iProgress = ciProgressLoaded;
        }

        /// <summary>
        /// 2 ready, 3 fetching, 4 rows loaded, 5 loaded but the page lies past the last entry,
        /// 7 the board is empty, 8 the user has no entry (around the user or friends).
        /// </summary>
        public int GetInternalProgress()
        {
            return m_iInternalProgress;
        }

        /// <summary>
        /// Number of entries on the whole board of the last served request.
        /// </summary>
        public int GetCurrentLBEntryCount()
        {
            return m_iCurrentEntryCount;
        }

        /// <summary>
        /// Builds the names of the served rows, which GetLengthOfArray counts and
        /// GetNameAtPosition reads.
        /// </summary>
        public void BuildCurrentLeaderboardNames()
        {
            m_lsNames.Clear();
            for (int i = 0; i < m_lxRows.Count; i++)
            {
                m_lsNames.Add(m_lxRows[i].m_sName);
            }
        }

        /// <summary>
        /// Number of rows whose names have been built (0 before BuildCurrentLeaderboardNames).
        /// </summary>
        public int GetLengthOfArray()
        {
            return m_lsNames.Count;
        }

        /// <summary>
        /// 1-based rank on the whole board of the row at p_iPosition; 0 outside the rows.
        /// </summary>
        public int GetRankAtPosition(int p_iPosition)
        {
            if (p_iPosition < 0 || p_iPosition >= m_liRanks.Count)
            {
                return 0;
            }
            return m_liRanks[p_iPosition];
        }

        /// <summary>
        /// Name of the row at p_iPosition; "" outside the built names.
        /// </summary>
        public string GetNameAtPosition(int p_iPosition)
        {
            if (p_iPosition < 0 || p_iPosition >= m_lsNames.Count)
            {
                return "";
            }
            return m_lsNames[p_iPosition];
        }

        /// <summary>
        /// Score of the row at p_iPosition; 0 outside the rows.
        /// </summary>
        public int GetScoreAtPosition(int p_iPosition)
        {
            if (p_iPosition < 0 || p_iPosition >= m_lxRows.Count)
            {
                return 0;
            }
            return m_lxRows[p_iPosition].m_iScore;
        }
    }
}
