/*
 * Pairs a position with an enemy type name, and both fields start at their defaults.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class MinionSpawn
    {
        public Vector2 m_v2Position;

        public string m_sEnemyType;
    }
}
