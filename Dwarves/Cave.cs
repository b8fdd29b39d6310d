using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public class Cave
    {
        public string m_sName;
        public int m_iType;
        public string m_sOpenSound;

        public Vector2 m_v2Origin;

        /// <summary>
        /// Each of these squares must be removed when the cave is disarmed.
        /// </summary>
        public List<Vector2> m_lDarkSquares = new List<Vector2>(); // the darkness-block positions where you can enter a cave. squears that need to be destroyed when a cave is disarmed
        public List<Vector2> m_lv2PathFinds = new List<Vector2>();

        public Color m_cWarningColor;

    };
}
