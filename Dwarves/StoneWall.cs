/*
 * Holds a stone wall's position and health, and every new wall starts at its full health of 5000.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class StoneWall
    {
        public Vector2 m_v2Position;
        public float m_fHealth;
        public float m_fMaxHealth;

        public StoneWall(Vector2 p_v2Position)
        {
            m_v2Position = p_v2Position;
            m_fHealth = 5000f;
            m_fMaxHealth = 5000f;
        }
    }
}
