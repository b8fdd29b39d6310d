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
    #region classes
    public class Outpost
    {
        public Vector2 m_v2Position;
        public int m_fBuildProgress;

        public bool m_bTrainingActive;
        public bool m_bDiggerSpawn;
        public int m_iDiggerCooldown;
        public int m_iLastSpawnDir;
        public int m_iWarriors;
        public int m_iMaxWarriors;
        public int m_iBell;

        public int m_iBuyQueue;
        public int m_iQueueOut;
        public int m_iQueueIn;

        public int m_iHP;
        public int m_iMaxHP;

        public bool m_bIsDestroyed;
        public bool m_bIsDrowned;

        public int m_iHover;
        public Outpost(Vector2 p_v2Position)
        {
            m_v2Position = p_v2Position;
            m_iMaxWarriors = 4;
            m_fBuildProgress = 0;
            m_iMaxHP = m_iHP = 150;
            m_bIsDestroyed = false;
            m_bDiggerSpawn = false;
        }
    }
    #endregion
}
