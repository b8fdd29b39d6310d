/*
 * Models quests as data. A Quest carries its name, bonuses, fade and glimmer counters, completion
 * and failure flags, a list of objectives and an info button. Each QuestObjective has a type plus
 * two open-ended value lists whose meaning depends on that type.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class Quest
    {
        public string sName;
        public bool bCompleted, bFailed;

        public int iCompleteGlimmer;
        public int iScoreBonus;
        public int iGoldBonus;

        public int iFadeIn, iFadeOut;

        public QuestNames enQuestID; // this tells what quest #, the exact string is not important

        public List<QuestObjective> lxObjectives = new List<QuestObjective>();

        public QuestInfoButton xQuestInfoButton = new QuestInfoButton();

        /// <summary>
        /// Sets only the name, bonuses and id; both flags start false and the objective list starts
        /// empty, so objectives must be added afterwards.
        /// </summary>
        public Quest(string p_sName, int p_iScoreBonus, int p_iGoldBonus, QuestNames p_enQuestID)
        {
            sName = p_sName;
            iScoreBonus = p_iScoreBonus;
            iGoldBonus = p_iGoldBonus;
            enQuestID = p_enQuestID;
        }

        public enum QuestNames
        {
            ThePurpose = 0,
            PickAndChoose
        }
    }

    public class QuestInfoButton
    {
        public bool bSelected, bDown;

        public Vector2 v2Position = Vector2.Zero;
    }

    public class QuestObjective
    {
        public bool bCompleted, bFailed;

        public int iCompleteGlimmer;

        public string sObjectiveName, sObjectiveSummary;

        public ObjectiveType enObjectiveType;

        public List<Vector2> lv2AltVals;
        public List<float> lfAltVals;

        /// <summary>
        /// Creates both lists here so a new objective never holds null lists.
        /// </summary>
        public QuestObjective()
        {
            lv2AltVals = new List<Vector2>();
            lfAltVals = new List<float>();
        }

        /// <summary>
        /// Groups start at 10, 20 and 30 and count up implicitly: MineMineralQuality is 12,
        /// DontTrapUnknown is 23, KillAll is 39, and SeeMapLoc is 0.
        /// </summary>
        public enum ObjectiveType
        {
            SeeMapLoc,

            MineMineralSquares = 10,
            MineMineralQuantity,
            MineMineralQuality,

            TrapAny = 20,
            TrapWater,
            TrapLava,
            DontTrapUnknown,

            KillMinions = 30,
            KillGoblins,
            KillSpiders,
            KillDrow,
            KillUndead,
            KillBosses,
            KillShaman,
            KillSpiderQueen,
            KillLich,
            KillAll,

            Special = 1337 // for checking it's status in some special way
        }
    }
}
