using Microsoft.Xna.Framework;

namespace Dwarves
{
    //lets try a new approach
    //max holes per distance going away from city
    public class MaxHoles
    {
        /// <summary>
        /// Index is the ring distance from the city; the size of max distance + 2 leaves room for
        /// rings 0 to 10.
        /// </summary>
        private int[] aiHolesAt;
        private int iMaxHolesPerLevel = 2;
        private int iMaxDistanceToCheck = 10;
        public MaxHoles()
        {
            //we're only interested in holes withing 10 tiles or so (configurable). hole at [0] is dig right next to city (useless hole)
            aiHolesAt = new int[iMaxDistanceToCheck + 2];

        }
        //how many holes can be made at position
        public int TryHole(Vector2 v2Pos, City xCity)
        {
            Vector2 diff = v2Pos - xCity.m_v2Position;

            // Positions outside the square reaching 10 tiles each way from the city are not
            // counted, and -1 is returned.
            if (diff.X < -iMaxDistanceToCheck || diff.X > iMaxDistanceToCheck || diff.Y < -iMaxDistanceToCheck || diff.Y > iMaxDistanceToCheck)
                return -1;

            if (diff.X < 0) diff.X = diff.X * -1;
            if (diff.Y < 0) diff.Y = diff.Y * -1;

            // Distance is the larger absolute offset, so rings are squares around the city; offset
            // (-3, 5) gives distance 5.
            int distance = (int)diff.X;
            if (diff.X < diff.Y)
                distance = (int)diff.Y;

            int existingHoles = 0;
            //get the number of holes before this distance
            for (int i = 0; i < distance; i++)
            {
                existingHoles += aiHolesAt[i];
            }
            // The allowance is two holes per ring crossed: at distance 5, up to 10 holes may lie
            // in rings 0 to 4, so with 7 there the answer is 3. Distance 0 always gives 0.
            if (existingHoles < (iMaxHolesPerLevel * distance))
                return ((iMaxHolesPerLevel * distance) - existingHoles);
            else
                return 0;
            

        }
        public void AddHole(Vector2 v2Pos, City xCity)
        {

            Vector2 diff = v2Pos - xCity.m_v2Position;

            if (diff.X < -iMaxDistanceToCheck || diff.X > iMaxDistanceToCheck || diff.Y < -iMaxDistanceToCheck || diff.Y > iMaxDistanceToCheck)
                return;

            if (diff.X < 0) diff.X = diff.X * -1;
            if (diff.Y < 0) diff.Y = diff.Y * -1;

            float distance = diff.X;
            if (diff.X < diff.Y)
                distance = diff.Y;

        }
    }
}
