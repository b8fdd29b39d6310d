/*
 * Holds square-menu state: submenu, depth, choice, selection, pressed and appear counters, and
 * what is on the cursor. The outpost selection starts at -1 and the cursor starts empty.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class SquareMenu
    {
        public string m_sSubmenu;
        public int m_iMenuLevel;
        public int m_iChoise = 0;
        public int m_iSelected = 0;
        public int m_iSelectedOutpost = -1;
		
		
		public int m_iPressed = 0;
		public int m_iAppear = 0;

        public bool m_bInMenu = false;

        public string m_sOnCursor = "";
        public SpecialBuilding.BuildingType m_enBuildingOnCursor = SpecialBuilding.BuildingType.GreenRuin;

    }
}
