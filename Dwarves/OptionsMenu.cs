/*
 * Keeps the options screen state as public fields: menu navigation across three levels, scroll bar
 * hover and press flags, the resolution dropdown choice, slider values with their matching
 * mouse-down offsets, and display and accessibility toggles. The class has no logic, so menu code
 * reads and writes each field directly.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion


namespace Dwarves
{
    public class OptionsMenu
    {
        /// <summary>
        /// Field initializers run before this body, so these two assignments act as the defaults
        /// for fields declared without an initializer.
        /// </summary>
        public OptionsMenu()
        {
            m_fSliderTooltip = 0.5f;
            m_fSlideWarningTime = 0.5f;
        }

        public int m_iSource;
        public string m_sSubmenu;

        public int m_iMenuLevel;
        public int m_iSelectedLv1;
        public int m_iChoiseLv1 = 1;
        public int m_iSelectedLv2;
        public int m_iChoiseLv2 = 2;
        public int m_iSelectedLv3;
        public int m_iChoiseLv3 = 4;

        public bool bScrollNonBarHover;
        public bool bScrollBarSelected;
        public bool bScrollBarPressed;
        public bool bScrollUpSelected;
        public bool bScrollUpPressed;
        public bool bScrollDownSelected;
        public bool bScrollDownPressed;
        public bool bLeftHandedMouse; // moves name+hpbar to the other side for the active dwarf

        public int m_iHoverFrames;
        public bool m_bInMenu;
        public bool m_bArrowKeyDown;
        public bool m_bChangedVideo;
        public bool m_bResolutionDropdown;
        public int m_iResolutionSelected;
        public int m_iResolutionChoise;

        public string m_sCurrentResolution; // no default value!
        public int m_iSliderSelected, m_iSliderDown;
        public float m_fSliderTooltip;
        public float m_fSliderTooltipSnapshot;
        public float m_fSliderTooltipMousedownOffset;
        public float m_fSlideWarningTime;
        public float m_fSlideWarningTimeMousedownOffset;
        public float m_fSlideWarningSize;
        public float m_fSlideWarningSizeMousedownOffset;
        /// <summary>
        /// The four volume sliders start at 0.25, 0.50, 0.75 and 1.00; each has a MousedownOffset
        /// partner that starts at 0.
        /// </summary>
        public float m_fSlideMasterVolume = 0.25f;
        public float m_fSlideMasterVolumeMousedownOffset;
        public float m_fSlideMusicVolume = 0.50f;
        public float m_fSlideMusicVolumeMousedownOffset;
        public float m_fSlideEffectsVolume = 0.75f;
        public float m_fSlideEffectsVolumeMousedownOffset;
        public float m_fSlideVoiceVolume = 1.00f;
        public float m_fSlideVoiceVolumeMousedownOffset;
        /// <summary>
        /// Speed boost and its offset have no initializer, so both start at 0f.
        /// </summary>
        public float m_fSlideSpeedBost;
        public float m_fSlideSpeedBostMousedownOffset;

        public float m_fGUIScale = 1f;
        public float m_fDecorations = 0.5f;

        public bool m_bWarningTunesToggle;
        public int m_iWarningSizeHover;
        /// <summary>
        /// These toggles default to false and the ints to 0.
        /// </summary>
        public bool m_bFullscreen;
        public bool m_bColorblind;
        public bool m_bUseCarnivalTiles;
        public bool m_bArrowHelperEnd;
        public bool m_bArrowHelperStart;
        public int m_iTextSelected;
    }
}
