/*
 * Stores an effect's position, direction, type name and one float value, each copied straight from
 * the constructor's arguments with no handling per type.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class StaticEffect
    {
        public Vector2 m_v2Position;
        public int m_iDirection;
        public string m_sType;
        public float m_fAltValA;

        public StaticEffect(Vector2 p_v2Position, int p_iDirection, string p_sType, float p_fAltValA)
        {
            m_v2Position = p_v2Position;
            m_iDirection = p_iDirection;
            m_sType = p_sType;
            m_fAltValA = p_fAltValA;
        }
    }
}
