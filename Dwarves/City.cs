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
    public class City
    {
        public Vector2 m_v2Position = Vector2.Zero;
        public int m_iSpawnCounter;
        public int m_iLastSpawnDir;
        public int m_iWarriors;
        public int m_iMaxWarriors;
        public int m_iBell;

        //Endless-games
        public int m_iForceSpawn;
        public int m_iForceSpawnCountdown;
        public bool m_bEndlessDeathActive;
        public int m_iEndlessDeathCountdown = 3600;
        public int m_iOutpostOffset = 5; // tile - range an outpost can be built. size 3x3
        public string m_sCauseOfDeath;

        public bool m_bUseExplosion;
        
        public int m_iHP;
        public int m_iMaxHP;

        //population counters:
        public int m_iBuyQueue;
        public int m_iQueueOut;
        public int m_iQueueIn;

        public int m_iSpawnLocation;

        public string m_sAuthU = "";
        public int m_iApproxScore = -12;
        public string m_sSubmitU = "";

        public int m_iTimeLeft; // Time varible to keep track off how long each wave has been in effect

        public int m_iHover;

        public City()
        {
            m_iMaxWarriors = 8;
            m_iSpawnLocation = -1;
            m_iHP = 300;
            m_iMaxHP = 300;
        }
    }
}
