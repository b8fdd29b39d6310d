/*
 * Holds a projectile's position, direction, target and damage; the constructor sets its speed from
 * a type name.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class TDTowerBullet
    {
        /// <summary>
        /// Only v2RenderScale has an initializer, (1,1); the other vectors start at zero.
        /// </summary>
        public Vector2 v2Position, v2Target, v2Direction, v2RenderScale = new Vector2(1);

        public float fVelocity;
        /// <summary>
        /// Each named type below sets fAcceleration to 0. An unrecognised sType keeps 0.2, with
        /// fVelocity left at 0.
        /// </summary>
        public float fAcceleration = 0.2f;

        public float fRenderDirection;

        public Enemy xEnemyTarget;

        public int iCounter;

        public string sType;

        public int iDamage;

        public Rectangle recSpriteSource;

        public TDTowerBullet(Vector2 p_v2Pos, Vector2 p_v2Direction, int p_iDamage, Enemy p_xEnemyTarget, string p_sType)
        {
            v2Position = p_v2Pos;
            v2Direction = p_v2Direction;
            iDamage = p_iDamage;
            xEnemyTarget = p_xEnemyTarget;
            sType = p_sType;

            // These are separate, case-sensitive string checks. Arrow and Poison both get speed 4,
            // Spider gets 2.5 and Missile gets 8.
            if (sType == "Arrow")
            {
                fVelocity = 4;
                fAcceleration = 0;

            }

            if (sType == "Poison")
            {
                fVelocity = 4;
                fAcceleration = 0;
            }

            if (sType == "Spider")
            {
                fVelocity = 2.5f;
                fAcceleration = 0;
            }

            if (sType == "Missile")
            {
                fVelocity = 8;
                fAcceleration = 0;
            }
        }
    }
}
