/*
 * Pairs a position with a direction, both taken from the constructor.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class WallMerge
    {
        public Vector2 m_v2Position;
        public int m_iDirection;

        public WallMerge(Vector2 p_v2Position, int p_iDirection)
        {
            m_v2Position = p_v2Position;
            m_iDirection = p_iDirection;
        }
    }
}
