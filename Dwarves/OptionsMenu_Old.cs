/*
 * Holds the state of an options menu with no behaviour of its own: the current submenu and depth,
 * button hover and choice indices, a resolution dropdown, slider and tooltip values, and a
 * fullscreen flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public class OptionsMenu_Old
    {
        //Returns current menu.
        public string m_sSubmenu;
        //Returns current menu level: ie 0 is the outermost menu.
        public int m_iMenuLevel;

        //Returns hover id corresponding to current menu.
        public int m_iSelectedButton = 0;
        public int m_iChoiseButton = 0;

        public bool m_bChangedVideo = false;
        public bool m_bResolutionDropdown = false;
        /// <summary>
        /// Dropdown selection and dropdown choice are kept apart, like the selected and choice pair
        /// used for the buttons above.
        /// </summary>
        public int m_iResolutionSelected = 0;
        public int m_iResolutionChoise = 0;
        public string m_sCurrentResolution;

        public int m_iSliderSelected;
        public int m_iSliderDown;
        public float m_fSliderTooltip = 0.5f;
        public float m_fSliderTooltipSnapshot;
        public float m_fSliderTooltipMousedownOffset = 0f;
        public float m_fSlideWarningTime = 0.5f;
        public float m_fSlideWarningTimeMousedownOffset = 0f;
        public int m_iWarningSizeHover;

        public bool m_bFullscreen = false;

        public int m_iTextSelected;

        public bool m_bInMenu;

    }
}
