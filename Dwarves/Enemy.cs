using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#if !__MonoCS__
using ProtoBuf;
#endif

namespace Dwarves
{
    public class Enemy
    {
        // m_iAction values: -1 waits, then takes a new directive; 2 digs through a stone wall.
        public enum EActionType { Idle = -1, Dig = 2 }

        public Vector2 m_v2Position;
        public int m_iTDGold = 5; // For placing towers

        public Vector2 m_v2BufferPosition;
        public Vector2 m_v2TowerDefenseOffset;
        public string m_sEnemyType;
        public string m_sEnemyCategory;
        public int m_iLevel;
        public static int m_iBossIDPool = 1;
        public int m_iBossID;
        public static int m_iMinionIDPool = 1;
        public int m_iMinionID;
        public int m_iBossOwner;
        public int m_iMinionsSpawning;
        public int m_iFramesUntilSpawn;

        public Vector2 m_v2SummonTarget;
        public int m_iPoison;
        public int m_iPoisonStrength;
        public int m_iWebbed;
        public float m_fWebStrength;
        public bool m_bCanDig;
        public bool m_bCanStealth;
        public bool m_bPathfindToCity;
        public bool m_bSpiderqueen_NextToBase;
        public bool m_bUnderGround;
        public bool m_bWantOverground;
        public bool m_bSuicideBomb;
        public float m_fStealthSpeed;
        public float m_fStealthReset;
        public float m_fStealthCounter;
        public int m_iDirection;
        public int m_iPreferredDirection;
        public int m_iForbiddenDirection;
        public int[] m_aiTestedDirections = new int[4];
        public int m_iDirectionOCD;
        public float m_fDigSpeed;
        public float m_fActionProgress;
        public float m_fBaseSpeed;
        public float m_fMoveSpeed;
        public float m_fMoveProgress;
        public int m_iMaxHP;
        public int m_iHP;
        public int m_iToHit;
        public int m_iEvasion;
        public int m_iAttack;
        public int m_iSiegeAttack;
        public int m_iExpWorth;
        public int m_iScoreWorth;
        public int m_iBaseAnimationSpeed = 25;
        public int m_iIsHit;

        public int m_iMinionsLeft;

        public List<Vector2> m_v2PathFindTarget = new List<Vector2>();
        public List<int> m_liPath = new List<int>();

        public int m_iAction;
        public int m_iBufferAction;
        public bool b_bInFight = false;
        public float m_fDynamiteCountdown;
        public string m_sAnimation;
        public int m_iPathPriority;

        public int m_iAnimation;

        public int m_iCounter;

        public int m_iBossPhase;

        public Enemy(Vector2 p_v2Position, int p_iDirection, string p_sEnemyType, int p_iLevel)
        {
            m_sEnemyType = p_sEnemyType;
            m_v2Position = p_v2Position;
            m_v2BufferPosition = p_v2Position;
            m_iDirection = p_iDirection;
            m_iPreferredDirection = -1;
            m_iForbiddenDirection = -1;
            m_iAction = -2;
            m_iBossID = -1;
            m_bPathfindToCity = false;
            if (m_sEnemyType == "Spawn_Goblin")
            {
                m_iMaxHP = 15;
                m_iHP = 15;
                m_iToHit = 0;
                m_iEvasion = -35;
                m_iAttack = 0;
                m_sEnemyCategory = "Spawn";
                m_sAnimation = "Appear";
                m_iAction = -3;
                m_iExpWorth = 0;
                m_iFramesUntilSpawn = 600;
                m_iLevel = p_iLevel;
                m_iScoreWorth = 10;
            }
            else if (m_sEnemyType == "Spawn_Water")
            {
                m_iMaxHP = 15;
                m_iHP = 15;
                m_iToHit = 0;
                m_iEvasion = -35;
                m_iAttack = 0;
                m_sEnemyCategory = "Spawn";
                m_sAnimation = "Appear";
                m_iAction = -3;
                m_iExpWorth = 0;
                m_iFramesUntilSpawn = 900;
                m_iLevel = p_iLevel;
                m_iScoreWorth = 10;
            }
            else if (m_sEnemyType == "Spawn_SmallSpider")
            {
                m_iMaxHP = 30;
                m_iHP = 30;
                m_iToHit = 0;
                m_iEvasion = -35;
                m_iAttack = 0;
                m_sEnemyCategory = "Spawn";
                m_sAnimation = "Appear";
                m_iAction = -3;
                m_iExpWorth = 0;
                m_iFramesUntilSpawn = 800;
                m_iLevel = p_iLevel;
                m_iScoreWorth = 10;
            }
            else if (m_sEnemyType == "Spawn_LargeSpider")
            {
                m_iMaxHP = 50;
                m_iHP = 50;
                m_iToHit = 0;
                m_iEvasion = -35;
                m_iAttack = 0;
                m_sEnemyCategory = "Spawn";
                m_sAnimation = "Appear";
                m_iAction = -3;
                m_iExpWorth = 0;
                m_iFramesUntilSpawn = 800;
                m_iLevel = p_iLevel;
                m_iScoreWorth = 10;
            }
            else if (m_sEnemyType == "Goblin")
            {
                m_bCanDig = true;
                m_bCanStealth = false;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 40;
                    m_iHP = 40;
                    m_iToHit = 80;
                    m_iEvasion = 0;
                    m_iAttack = 8;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 4;
                    m_fMoveSpeed = 15f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Goblin";
                    m_iLevel = 1;
                    m_iScoreWorth = 100;
                    m_iSiegeAttack = 4;
                    m_iTDGold = 3;
                }
                else if (p_iLevel == 2)
                {
                    m_iMaxHP = 55;
                    m_iHP = 55;
                    m_iToHit = 90;
                    m_iEvasion = 3;
                    m_iAttack = 11;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 6;
                    m_fMoveSpeed = 17f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Goblin";
                    m_iLevel = 2;
                    m_iScoreWorth = 200;
                    m_iSiegeAttack = 5;
                    m_iTDGold = 4;
                }
                else if (p_iLevel == 3)
                {
                    m_iMaxHP = 70;
                    m_iHP = 70;
                    m_iToHit = 100;
                    m_iEvasion = 7;
                    m_iAttack = 14;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 10;
                    m_fMoveSpeed = 19f;
                    m_fDigSpeed = 25f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Goblin";
                    m_iLevel = 3;
                    m_iScoreWorth = 300;
                    m_iSiegeAttack = 7;
                    m_iTDGold = 6;
                }
                else if (p_iLevel == 4)
                {
                    m_iMaxHP = 95;
                    m_iHP = 95;
                    m_iToHit = 110;
                    m_iEvasion = 12;
                    m_iAttack = 20;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 20;
                    m_fMoveSpeed = 22f;
                    m_fDigSpeed = 30f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Goblin";
                    m_iLevel = 4;
                    m_iScoreWorth = 500;
                    m_iSiegeAttack = 8;
                    m_iTDGold = 7;
                }
            }
            else if (m_sEnemyType == "Drow")
            {
                m_bCanDig = true;
                m_bCanStealth = true;
                m_iBaseAnimationSpeed = 20;

                if (p_iLevel == 1)
                {
                    m_iMaxHP = 75;
                    m_iHP = 75;
                    m_iToHit = 95;
                    m_iEvasion = 25;
                    m_iAttack = 18;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 15;
                    m_fMoveSpeed = 15f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Drow";
                    m_iLevel = 1;
                    m_fStealthSpeed = 10f;
                    m_fStealthReset = -1000f;
                    m_iScoreWorth = 500;
                    m_iSiegeAttack = 6;
                    m_iTDGold = 5;
                }
            }

            else if (m_sEnemyType == "SmallSpider")
            {
                m_bCanDig = false;
                m_bCanStealth = false;
                m_iBaseAnimationSpeed = 22;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 15;
                    m_iHP = 15;
                    m_iToHit = 110;
                    m_iEvasion = 55;
                    m_iAttack = 4;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 2;
                    m_fMoveSpeed = 25f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = false;
                    m_sEnemyType = "SmallSpider";
                    m_iLevel = 1;
                    m_iScoreWorth = 50;
                    m_iSiegeAttack = 2;
                    m_iTDGold = 1;
                }
            }
            else if (m_sEnemyType == "Spider")
            {
                m_bCanDig = false;
                m_bCanStealth = false;
                m_iBaseAnimationSpeed = 22;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 45;
                    m_iHP = 45;
                    m_iToHit = 110;
                    m_iEvasion = 30;
                    m_iAttack = 8;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 11;
                    m_fMoveSpeed = 18f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Spider";
                    m_iLevel = 1;
                    m_iScoreWorth = 100;
                    m_iSiegeAttack = 5;
                    m_iTDGold = 4;
                }
            }

            else if (m_sEnemyType == "Skeleton")
            {
                m_bCanDig = false;
                m_bCanStealth = false;
                m_iBaseAnimationSpeed = 22;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 50;
                    m_iHP = 50;
                    m_iToHit = 110;
                    m_iEvasion = 30;
                    m_iAttack = 8;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 40;
                    m_fMoveSpeed = 18f;
                    m_fDigSpeed = 20f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Skeleton";
                    m_iLevel = 1;
                    m_iScoreWorth = 100;
                    m_iSiegeAttack = 15;
                    m_iTDGold = 7;
                }
            }

            else if (m_sEnemyType == "Blob")
            {
                m_bCanDig = true;
                m_bCanStealth = false;
                m_iBaseAnimationSpeed = 18;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 500;
                    m_iHP = 500;
                    m_iToHit = 120;
                    m_iEvasion = 0;
                    m_iAttack = 30;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 85;
                    m_fMoveSpeed = 8f;
                    m_fDigSpeed = 0f;
                    m_bPathfindToCity = true;
                    m_sEnemyType = "Blob";
                    m_iLevel = 1;
                    m_iScoreWorth = 1000;
                    m_iSiegeAttack = 20;
                    m_iTDGold = 30;
                }
            }

            else if (m_sEnemyType == "Zombie")
            {
                m_bCanDig = true;
                m_bCanStealth = false;
                m_iBaseAnimationSpeed = 18;
                if (p_iLevel == 1)
                {
                    m_iMaxHP = 150;
                    m_iHP = 150;
                    m_iToHit = 90;
                    m_iEvasion = 0;
                    m_iAttack = 35;
                    m_sEnemyCategory = "Minion";
                    m_iExpWorth = 60;
                    m_fMoveSpeed = 12f;
                    m_fDigSpeed = 15f;
                    m_bPathfindToCity = false;
                    m_sEnemyType = "Zombie";
                    m_iLevel = 1;
                    m_iScoreWorth = 1000;
                    m_iSiegeAttack = 10;
                    m_iTDGold = 8;
                }
            }

            else if (m_sEnemyType == "Shaman")
            {
                m_iMaxHP = 300;
                m_iHP = 300;
                m_iToHit = 80;
                m_iEvasion = 10;
                m_iAttack = 15;
                m_iMinionsLeft = 5;
                m_sEnemyCategory = "Boss";
                m_sAnimation = "Appear";
                m_iAction = -2;
                m_iExpWorth = 120;
                m_iBossID = m_iBossIDPool++;
                m_iScoreWorth = 15000;
            }
            else if (m_sEnemyType == "Lich")
            {
                m_iMaxHP = 2000;
                m_iHP = 2000;
                m_iToHit = 150;
                m_iEvasion = 40;
                m_iAttack = 30;
                m_iMinionsLeft = 5;
                m_sEnemyCategory = "Boss";
                m_sAnimation = "Blast";
                m_iAnimation = 500;
                m_iAction = -2;
                m_iExpWorth = 600;
                m_iBossID = m_iBossIDPool++;
                m_iScoreWorth = 50000;
            }
            else if (m_sEnemyType == "Spiderqueen")
            {
                m_iMaxHP = 700;
                m_iHP = 700;
                m_iToHit = 120;
                m_iEvasion = 40;
                m_iAttack = 17;
                m_iMinionsLeft = 5;
                m_sEnemyCategory = "Boss";
                m_sAnimation = "Attack";
                m_iAnimation = 500;
                m_iAction = -2;
                m_iExpWorth = 275;
                m_iBossID = m_iBossIDPool++;
                m_iScoreWorth = 30000;
            }
            else if (m_sEnemyType == "Dragon")
            {
                m_iMaxHP = 10000;
                m_iHP = 10000;
                m_iToHit = 160;
                m_iEvasion = 50;
                m_iAttack = 40;
                m_iMinionsLeft = 5;
                m_sEnemyCategory = "Boss";
                m_sAnimation = "Attack";
                m_iAnimation = 500;
                m_iAction = -2;
                m_iExpWorth = 2000;
                m_iBossID = m_iBossIDPool++;
                m_iScoreWorth = 250000;
            }
            m_fBaseSpeed = m_fMoveSpeed;
        }
    }
}
