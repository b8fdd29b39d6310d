/*
 * Defines a tower's stats for each level. The constructor picks tables by tower type and starts
 * every tower at level 0 with 10 health. Damage, range, fire delay and sell value each have five
 * entries, and upgrade cost has four, one per step between five levels. Each type sets all five
 * tables and a display name in its own branch, and a final branch covers any value outside the
 * declared types.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public class TDTower
    {
        public Vector2 v2Position;
        public float fHealth, fMaxHealth;
        public string sNiceName;

        public int iCounter;

        /// <summary>
        /// Spider is the one type given a fire delay of 0 at every level.
        /// </summary>
        public int[] aiFireDelay;

        public Enemy xCurrentTarget;

        public int iLevel, iHover = 0;
        public int[] aiDamage, aiUpgradeCost, aiSellValue;
        public float[] afRange;

        public bool bUpgradeSelect = false;

        public bool bUpgradePressed = false;

        /// <summary>
        /// Each of these eight members has its own branch in the constructor.
        /// </summary>
        public enum TowerType { Photon, Fire, Spider, Arrow, Melee, Lich, El, Missile };
        public TowerType enType;

        public TDTower(Vector2 p_v2Pos, TowerType p_enType)
        {
            v2Position = p_v2Pos;
            enType = p_enType;

            iLevel = 0;

            // Health is 10 for every type; only the tables chosen below differ.
            fHealth = 10;
            fMaxHealth = 10;

            // Photon has the shortest fire delays of the named types, 12 down to 7, and the lowest
            // damage, 3 to 7.
            if (p_enType == TowerType.Photon)
            {
                aiDamage = new int[5] { 3, 4, 5, 6, 7 };
                afRange = new float[5] { 5, 5, 6, 6, 7 };
                aiFireDelay = new int[5] { 12, 11, 10, 9, 7 };
                // Photon's four upgrade costs add up to 125+150+175+200 = 650, while its last sell
                // value is 425.
                aiUpgradeCost = new int[4] { 125, 150, 175, 200 };
                aiSellValue = new int[5] { 100, 160, 240, 320, 425 };
                sNiceName = "Photon Cannon";
            }
            else if (p_enType == TowerType.Arrow)
            {
                aiDamage = new int[5] { 9, 11, 13, 15, 17 };
                afRange = new float[5] { 4, 5, 5, 6, 6 };
                aiFireDelay = new int[5] { 56, 53, 50, 47, 43 };
                aiUpgradeCost = new int[4] { 20, 40, 60, 80 };
                aiSellValue = new int[5] { 50, 60, 80, 110, 150 };
                sNiceName = "Stone Tower";

            }
            else if (p_enType == TowerType.Melee)
            {
                aiDamage = new int[5] { 5, 7, 9, 12, 15 };
                // The Spike Tower's range stays at 1 for every level.
                afRange = new float[5] { 1, 1, 1, 1, 1 };
                aiFireDelay = new int[5] { 160, 150, 140, 130, 120 };
                aiUpgradeCost = new int[4] { 75, 100, 125, 150 };
                aiSellValue = new int[5] { 100, 135, 185, 250, 325 };
                sNiceName = "Spike Tower";

            }
            else if (p_enType == TowerType.Fire)
            {
                aiDamage = new int[5] { 13, 15, 17, 19, 22 };
                afRange = new float[5] { 2, 2, 3, 3, 4 };
                aiFireDelay = new int[5] { 100, 95, 90, 85, 80 };
                aiUpgradeCost = new int[4] { 100, 150, 200, 250 };
                aiSellValue = new int[5] { 100, 150, 225, 325, 450 };
                sNiceName = "Fire Tower";

            }

            else if (p_enType == TowerType.Lich)
            {
                aiDamage = new int[5] { 24, 28, 32, 36, 40 };
                afRange = new float[5] { 5, 5, 6, 6, 7 };
                aiFireDelay = new int[5] { 200, 195, 190, 185, 180 };
                aiUpgradeCost = new int[4] { 150, 200, 250, 300 };
                aiSellValue = new int[5] { 125, 200, 300, 425, 575 };
                sNiceName = "Lich Tower";

            }
            else if (p_enType == TowerType.Spider)
            {
                // Spider deals no damage at any level; of its stats, only range and the money
                // tables grow, range going from 4 to 6.
                aiDamage = new int[5] { 0, 0, 0, 0, 0 };
                afRange = new float[5] { 4, 4, 5, 5, 6 };
                aiFireDelay = new int[5] { 0, 0, 0, 0, 0 };
                aiUpgradeCost = new int[4] { 100, 125, 150, 175 };
                aiSellValue = new int[5] { 150, 200, 260, 335, 410 };
                sNiceName = "Spider Tower";
            }
            else if (p_enType == TowerType.Missile)
            {
                aiDamage = new int[5] { 30, 34, 38, 42, 45 };
                afRange = new float[5] { 6, 7, 8, 9, 10 };
                aiFireDelay = new int[5] { 100, 95, 90, 85, 80 };
                aiUpgradeCost = new int[4] { 150, 200, 250, 300 };
                aiSellValue = new int[5] { 200, 275, 375, 500, 650 };
                sNiceName = "Missile Tower";
            }
            else if (p_enType == TowerType.El)
            {
                aiDamage = new int[5] { 100, 140, 180, 220, 260 };
                afRange = new float[5] { 6, 7, 8, 9, 10 };
                aiFireDelay = new int[5] { 300, 290, 280, 270, 260 };
                aiUpgradeCost = new int[4] { 200, 250, 300, 350 };
                aiSellValue = new int[5] { 250, 350, 475, 625, 800 };
                sNiceName = "Lightning Tower";
            }
            else //Rand0m tower.
            {
                aiDamage = new int[5] { 15, 17, 20, 25, 30 };
                afRange = new float[5] { 5, 5, 6, 6, 7 };
                aiFireDelay = new int[5] { 10, 9, 8, 7, 5 };
                aiUpgradeCost = new int[4] { 50, 100, 150, 200 };
                aiSellValue = new int[5] { 50, 125, 150, 175, 200 };
                sNiceName = "Rand0m Tower LOL";

            }
        }
    }
}
