/*
 * Stores a grass patch position and a lifetime. The constructor starts m_fLifeTime equal to its
 * maximum, and m_bHoleGrownShut starts false.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class GrowingGrass
    {
        public Vector2 m_v2Position;
        public float m_fLifeTime, m_fLifeTimeMax;

        public GrowingGrass(Vector2 p_v2Position, float p_fLifeTime)
        {
            m_v2Position = p_v2Position;
            m_fLifeTime = m_fLifeTimeMax = p_fLifeTime;
        }
        public Vector2 m_v2CautionOnScreen;
        public bool m_bHoleGrownShut = false;
    }
}
