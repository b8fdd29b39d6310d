/*
 * Describes a warning at a world position. One constructor takes the text and colour directly; the
 * other picks them from a type code.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class Warning
    {
        public Vector2 m_v2Position;
        public int m_iType;
        /// <summary>
        /// Neither constructor sets m_iCounter, so it starts at 0.
        /// </summary>
        public int m_iCounter;

        public string m_sDescription;
        public Color m_cTextColor;
        public Vector2 m_v2CurrentScreenPos;

        public Warning(Vector2 p_v2Position, int p_iType, string p_sDescription, Color p_cColor)
        {
            m_v2Position = p_v2Position;
            m_iType = p_iType;
            m_sDescription = p_sDescription;
            m_cTextColor = p_cColor;
        }

        /// <summary>
        /// Types 0 to 4 each set a description and a colour: red for 0 to 2, green for 3 and orange
        /// for 4. Any other type leaves m_sDescription null and m_cTextColor at its default,
        /// transparent black.
        /// </summary>
        public Warning(Vector2 p_v2Position, int p_iType)
        {

            m_v2Position = p_v2Position;
            m_iType = p_iType;


            //Dwarf entered water.
            if (p_iType == 0)
            {
                m_sDescription = "A Dwarf Struck Water!";
                m_cTextColor = Color.Red;
            }

            //Lava Released
            if (p_iType == 1)
            {
                m_sDescription = "Lava Has Been Released!";
                m_cTextColor = Color.Red;
            }


            //Dwarf Entered Monster Cave
            if (p_iType == 2)
            {
                m_sDescription = "A Dwarf Has Entered A Hostile Cave!";
                m_cTextColor = Color.Red;
            }

            //Treasure Room Unlocked
            if (p_iType == 3)
            {
                m_sDescription = "A Dwarf Has Discovered A Treasure Room!";
                m_cTextColor = Color.Green;
            }

            //Lava Burns Wall
            if (p_iType == 4)
            {
                m_sDescription = "Lava has burned through a wall!";
                m_cTextColor = Color.Orange;
            }
        }
    }
}
