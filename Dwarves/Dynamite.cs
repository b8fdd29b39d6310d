/*
 * Holds only a dynamite's position, which the constructor sets.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class Dynamite
    {
        public Vector2 m_v2Position;

        public Dynamite(Vector2 p_v2Position)
        {
            m_v2Position = p_v2Position;
        }
    }
}
