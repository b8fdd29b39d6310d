/*
 * Static helpers for grid positions and collisions: a border test, truncation to a power of ten, a
 * direction-to-offset conversion and a circle overlap test.
 */
using System;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class TordavoMath
    {
        public static bool IsCloseToBorder(Vector2 v2Pos, int iLevelWidth, int iLevelHeight, int iBuffer)
        {
            // The buffer applies to all four sides. For example, with width 100 and buffer 5, X of
            // 4 or 95 counts as close, and X from 5 to 94 does not.
            if (v2Pos.X < iBuffer || v2Pos.Y < iBuffer || v2Pos.X >= iLevelWidth - iBuffer || v2Pos.Y >= iLevelHeight - iBuffer)
            {
                return true;
            }

            return false;
        }

        public static int TruncateToPowerOfTen(double dValue, int iDigitsToZero)
        {
            int iStep = (int)Math.Pow(10, iDigitsToZero);
            // The int cast truncates toward zero. For example, 12345 with 2 digits uses step 100
            // and gives 123 * 100 = 12300, and -150 gives -100.
            return (int)(dValue / iStep) * iStep;
        }

        public static Vector2 GetMovementOffset(int iDirection, float fMoveProgress, int iBlockWidth)
        {
            Vector2 v2Result = Vector2.Zero;
            // fMoveProgress is read in thousandths of a block, so 500 with width 32 gives 16.
            // Direction 0 gives negative Y, 1 positive X, 2 positive Y and 3 negative X; any other
            // value returns zero.
            int iPosition = (int)(fMoveProgress / 1000 * iBlockWidth);

            if(iDirection == 0)
            {
                v2Result = new Vector2(0, -iPosition);
            }
            else if (iDirection == 1)
            {
                v2Result = new Vector2(iPosition, 0);
            }
            else if (iDirection == 2)
            {
                v2Result = new Vector2(0, iPosition);
            }
            else if (iDirection == 3)
            {
                v2Result = new Vector2(-iPosition, 0);
            }

            return v2Result;
        }

        public static bool Collision_CheckCircular(Vector2 v2Pos1, float fRad1, Vector2 v2Pos2, float fRad2)
        {
            // A bounding-box check rejects distant pairs cheaply. The squared-distance test then
            // avoids a square root, and because the comparison is strict, circles that only touch
            // do not collide.
            if (v2Pos1.Y - fRad1 > v2Pos2.Y + fRad2 || v2Pos2.Y - fRad2 > v2Pos1.Y + fRad1 || v2Pos1.X - fRad1 > v2Pos2.X + fRad2 || v2Pos2.X - fRad2 > v2Pos1.X + fRad1)
                return false;

            float fRadSum = (fRad1 + fRad2) * (fRad1 + fRad2);

            float fXdiff = v2Pos1.X - v2Pos2.X;
            float fYdiff = v2Pos1.Y - v2Pos2.Y;

            return fRadSum > fXdiff * fXdiff + fYdiff * fYdiff;
        }
    }
}
