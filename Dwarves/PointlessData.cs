/*
 * Player statistics and high-score tables that SaveLoad writes to disk with BinaryFormatter, which
 * needs the Serializable attributes. PointlessData holds running counters, three high-score lists,
 * completed challenge numbers and two name pools. Merge folds another instance into this one: most
 * counters are summed and the two maxima keep the larger value. HighScoreEntry pairs a name with a
 * long score and a position.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Dwarves
{
    [Serializable]
    public class HighScoreEntry
    {
        public string sName;
        public long iScore;
        /// <summary>
        /// Neither constructor sets the date fields, so sDate stays null and xDate stays
        /// DateTime.MinValue until they are assigned.
        /// </summary>
        public string sDate;
        public DateTime xDate;
        public int iPosition;

        public HighScoreEntry(string p_sName, long p_iScore)
        {
            sName = p_sName;
            iScore = p_iScore;
            // The position defaults to -1 when the caller passes none.
            iPosition = -1;
        }
        public HighScoreEntry(string p_sName, long p_iScore, int p_iPosition)
        {
            sName = p_sName;
            iScore = p_iScore;
            iPosition = p_iPosition;
        }
    }

    

    [Serializable]
    public class PointlessData
    {
        public int iSquaresDug;
        public int iWallsBuilt;
        public int iWallsDestroyedByDwarfs;
        public int iMinionKills;
        public int iBossKills;
        public int iWarriorDeaths;
        public int iDiggerDeaths;
        public int iArrowLengths;
        public int iSquaresSolidified;
        public int iGoldMined;
        public int iTreasureFound;
        public int iGoldSpent;
        public int iMaxDiggers;
        public int iMaxWarriors;
        public int iMineralSquaresDug;
        public int iCavesDiscovered;
        public int iCavesDisarmed;
        public int iDiggersTrained;
        public int iWarriorsTrained;

        public int iInstantSeal;

        public int iGoblinsExisting;
        public int iShamansExisting;

        public List<HighScoreEntry> lxTowerDefenseEntries = new List<HighScoreEntry>();
        public List<HighScoreEntry> lxRushModeEntries = new List<HighScoreEntry>();
        public List<HighScoreEntry> lxDarkModeEntries = new List<HighScoreEntry>();

        public List<int> liChallengesCompleted = new List<int>();

        public List<string> lsRandomFirstNames = new List<string>();
        public List<string> lsRandomLastNames = new List<string>();

        /// <summary>
        /// Seeds seven first names and seven last names. BinaryFormatter does not run this
        /// constructor when it deserializes, so a loaded instance keeps whatever lists were saved.
        /// </summary>
        public PointlessData()
        {
            lsRandomFirstNames.Add("Kharm");
            lsRandomFirstNames.Add("Ghamli");
            lsRandomFirstNames.Add("Kergor");
            lsRandomFirstNames.Add("Logan");
            lsRandomFirstNames.Add("Worf");
            lsRandomFirstNames.Add("Morkan");
            lsRandomFirstNames.Add("Jordi");

            lsRandomLastNames.Add("Stonecracker");
            lsRandomLastNames.Add("Axemacker");
            lsRandomLastNames.Add("Goldlover");
            lsRandomLastNames.Add("Silverspooner");
            lsRandomLastNames.Add("Cavetracker");
            lsRandomLastNames.Add("Goblinsmacker");
            lsRandomLastNames.Add("Nethacker");
        }

        /// <summary>
        /// Adds each counter of p_xOther into this instance. iGoblinsExisting, iShamansExisting,
        /// the high-score lists, the challenges and the name lists are left unchanged. A null
        /// p_xOther throws, and the int sums wrap on overflow in an unchecked build.
        /// </summary>
        public void Merge(PointlessData p_xOther)
        {
            iSquaresDug += p_xOther.iSquaresDug;
            iWallsBuilt += p_xOther.iWallsBuilt;
            iWallsDestroyedByDwarfs += p_xOther.iWallsDestroyedByDwarfs;
            iMinionKills += p_xOther.iMinionKills;
            iBossKills += p_xOther.iBossKills;
            iWarriorDeaths += p_xOther.iWarriorDeaths;
            iDiggerDeaths += p_xOther.iDiggerDeaths;
            iArrowLengths += p_xOther.iArrowLengths;
            iSquaresSolidified += p_xOther.iSquaresSolidified;
            iGoldMined += p_xOther.iGoldMined;
            iTreasureFound += p_xOther.iTreasureFound;
            iGoldSpent += p_xOther.iGoldSpent;
            iMineralSquaresDug += p_xOther.iMineralSquaresDug;
            iCavesDiscovered += p_xOther.iCavesDiscovered;
            iCavesDisarmed += p_xOther.iCavesDisarmed;
            iDiggersTrained += p_xOther.iDiggersTrained;
            iWarriorsTrained += p_xOther.iWarriorsTrained;
            iInstantSeal += p_xOther.iInstantSeal;

            // The maxima keep the larger value instead of a sum. For example, 3 and 5 warriors
            // merge to 5, not 8.
            if (p_xOther.iMaxWarriors > iMaxWarriors) iMaxWarriors = p_xOther.iMaxWarriors;
            if(p_xOther.iMaxDiggers > iMaxDiggers) iMaxDiggers = p_xOther.iMaxDiggers;
            
        }

    }
}
