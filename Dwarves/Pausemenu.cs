/*
 * Holds pause-menu state as public fields. The menu starts closed, and m_iUSure starts at -1.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace Dwarves
{
    public class PauseMenu
    {
        public string m_sSubmenu;
        public int m_iMenuLevel;

        public int m_iSelected = 0;
        public int m_iChoise = 0;

        public bool m_bInMenu = false;
        public int m_iUSure = -1;


    }
}
