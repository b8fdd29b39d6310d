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
    public class Resources
    {

        private int m_iGold; // bulk value
        public int m_iCityExp;
        public int m_iCityWidth;
        public int m_iCityMaxWidth = 30;

        public int m_iDwarvesSpawned;
        public int m_iDwarvesKilled;

        public float m_fDeathPenaltySoother;
        public float m_fDeathPenalty;

        // =====================================score=================================================
        public int m_iScoreFloating; // floating value
        private int m_iScoreActual;
        #region new accounting system
        public int m_iGoldAdd;
        public bool m_bAccounter = false;
        public int m_iScoreAdd;
        public bool m_bScoreAccount = false;
        #endregion

        public int m_iScoreTotal;
        public int m_iScoreSquares;
        public int m_iScoreLiveDwarves;
        public int m_iScoreDeadDwarves;
        public int m_iScoreMinionKills;
        public int m_iScoreBossKills;
        public int m_iScoreMaxDwarves;
        public int m_iScoreCaveBonus;
        public int m_iScoreCavesDisarmed;

        public uint m_uiTimePlayed;		// reads how many frames

        public int m_iMaxWest;
        public int m_iMaxNorth;
        public int m_iMaxEast;
        public int m_iMaxSouth;

        // Checksums real
        public int m_iGChecksum1;
        public int m_iGChecksum2;
        public int m_iSChecksum1;
        public int m_iSChecksum2;
        public int m_iTChecksum1;
        public int m_iTChecksum2;

        public bool m_bGoldChecksumsBroken;
        public bool m_bScoreChecksumsBroken;
        //this is only for notifying the player that the checksums were broken when reading gamefiles

        public bool m_bOver10KG;
        public bool m_bOver25KG;
        public bool m_bOver50KG;

        public void SetScore(int p_iScore)
        {
            m_iScoreActual = p_iScore;
            m_iScoreAdd = 0;
            m_iSChecksum1 = m_iScoreActual % 9;
            m_iSChecksum2 = m_iScoreActual % 19;
        }

        public void AddCityExp()
        {
            //no need to be exact when city is already at max size
            if (m_iCityWidth >= m_iCityMaxWidth)
                return;

            m_iCityExp++;
            if (m_iCityExp >= 1)
            {
                m_iCityWidth++;
                m_iCityExp = 0;
            }
        }
        public int GetGold()
        {
            return m_iGold + m_iGoldAdd;
        }
        public void AddScore(int p_lScore)
        {
            m_iScoreAdd += p_lScore;
            m_bScoreAccount = true;
        }
        public int GetScore()
        {
            return (m_iScoreAdd + m_iScoreActual);
        }

        public void AddGold(int p_iGoldToAdd)
        {
            m_iGoldAdd += p_iGoldToAdd;
            m_bAccounter = true;
        }
        //accounter never gets activated again in file or after tutorial-game
        //because the entire bookkeeping system is based on the assumption that the account is always balanced
        public void CheckTheAccount()
        {
            if (!m_bAccounter && m_iGoldAdd != 0)
                m_bGoldChecksumsBroken = true;
            if (m_iGold % 27 != m_iGChecksum1 || m_iGold % 5 != m_iGChecksum2)
                m_bGoldChecksumsBroken = true;

            if (!m_bScoreAccount && m_iScoreAdd != 0)
                m_bScoreChecksumsBroken = true;
            if (m_iScoreActual % 9 != m_iSChecksum1 || m_iScoreActual % 19 != m_iSChecksum2)
                m_bScoreChecksumsBroken = true;
        }

        public void SetGold(int p_iGold)
        {
            m_iGold = p_iGold;
            m_iGChecksum1 = m_iGold % 27;
            m_iGChecksum2 = m_iGold % 5;
        }
            
        public bool BalanceTheAccount()
        {
            if (!m_bAccounter && m_iGoldAdd != 0)
            {
                m_bGoldChecksumsBroken = true; // add to the account only through accountingstyle
                return false; // disable player-saving method
            }
            if (!m_bScoreAccount && m_iScoreAdd != 0)
            {
                m_bScoreChecksumsBroken = true; // add to the account only through accountingstyle
                return false; // disable player-saving method
            }
            if (m_iGold % 27 != m_iGChecksum1 || m_iGold % 5 != m_iGChecksum2)
            {
                m_bGoldChecksumsBroken = true;
            }
            if (m_iScoreActual % 9 != m_iSChecksum1 || m_iScoreActual % 19 != m_iSChecksum2)
            {
                m_bScoreChecksumsBroken = true;
            }


        m_iGold += m_iGoldAdd;
            m_iGChecksum1 = m_iGold % 27;
            m_iGChecksum2 = m_iGold % 5;

            m_iScoreActual += m_iScoreAdd;
            m_iSChecksum1 = m_iScoreActual % 9;
            m_iSChecksum2 = m_iScoreActual % 19;

            m_iGoldAdd = 0;
            m_iScoreAdd = 0;
            m_bAccounter = false;
            m_bScoreAccount = false;
            #region accounting system v2          
            if (m_bScoreChecksumsBroken || m_bGoldChecksumsBroken)
                return false;
            else
                return true;
            #endregion
        }
    }
}
