/*
 * Wraps one hole's position, given when it is created.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class Hole
    {
        public Vector2 m_v2Position;

        public Hole(Vector2 p_v2Position)
        {
            m_v2Position = p_v2Position;
        }
    }
}
