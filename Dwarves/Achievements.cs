/*
 * Declares data holders for achievement tracking that have no behaviour of their own. There are
 * two enums that each pin one named value to a fixed integer. The Achievements class holds public
 * fields for collected levels, won entries, milestone flags, a display loop counter and an icon
 * region, and WonAchievement pairs an id string with a level.
 */
#region Using Statements
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Dwarves
{
    // Steam achievement ids: an achievement's position in XML/English/AchievementDefinitions.
    public enum AchievementsList { CAVECRASHER_2000 = 2 }

    public class AchievementDB
    {
        public enum Achievement { AchiSlay = 13 }
    }

    public class Achievements
    {
        public AchievementCollection xAchievementCollection;

        /// <summary>
        /// Calling Add with a key already present throws, so updating a stored level has to go
        /// through the indexer.
        /// </summary>
        public Dictionary<string, int> dsiAchievementsCollected = new Dictionary<string, int>(); // {Fzuash-ID, highest level}

        public List<WonAchievement> lxWonAchievements = new List<WonAchievement>();

        public bool bSquaresDug1, bSquaresDug2, bSquaresDug3;

        public bool bMineralsDug1, bMineralsDug2, bMineralsDug3;

        public int iShowAchievementLoop;

        public Texture2D txAchievementIcon;

        public Rectangle recIconSource;
    }

    public class WonAchievement
    {
        public string sID;
        public int iLevel;

        public WonAchievement(string p_sID, int p_iLevel)
        {

            sID = p_sID;
            iLevel = p_iLevel;
        }
    }
}
