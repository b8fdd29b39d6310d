/*
 * Turns mouse and keyboard input into changes on the options screen. Three tab buttons at the top
 * switch between the graphics, audio and misc pages, and three buttons at the bottom pass a code
 * to MenuInput. The chosen page's sliders, toggles and resolution dropdown write straight into
 * Menu_Options and xOptions. Hit boxes use a virtual layout 1024 units tall and 1280 wide, scaled
 * by screen height and centred horizontally, so each test multiplies a constant by fScaling and
 * adds v2Top. Each slider goes through three steps across calls: hover detection while nothing is
 * dragged, a press that records the held slider in m_iSliderDown and the grab point on its knob,
 * then motion that maps mouse X to a 0..1 value until the left button is released.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
	/*----------------------------------------
		Options Interface
	--
		Handles Options menu input
	----------------------------------------*/
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>Controls the options menu</summary>
		private void			Interface_Options()
		{
			Vector2		v2Top;
			Vector2		v2Mouse;

			// Returns before reading any input while the fade is in state 1, so no click, drag or
			// key press registers during that part of a screen transition.
			if( xGamestateFade.iFadeState == 1 )
				return;

			// Escape, or a right-button press while the resolution dropdown is closed, sends code
			// 12 to MenuInput, the same code the sixth bottom button sends below. With the
			// dropdown open, the right press is left to the graphics page, which only closes the
			// list.
			if(( xPlayerInteraction.m_bEscapeDown )
				||( xPlayerInteraction.m_bRightMouseDown && !Menu_Options.m_bResolutionDropdown ))
				MenuInput( 12 );

			// The scroll bar grab lasts only while the left button is held (m_bLeftMouse, as
			// opposed to the m_bLeftMouseDown flag that drives clicks below).
			if(!xPlayerInteraction.m_bLeftMouse)
				Menu_Options.bScrollBarPressed = false;

			// The scroll up and down flags are cleared at the start of every call, so a value set
			// elsewhere does not carry over into the next call.
			Menu_Options.bScrollUpPressed = false;
			Menu_Options.bScrollDownPressed = false;

			// Layout constants are virtual units on a 1024-tall canvas; fScaling maps them to
			// pixels by screen height alone, and the area is 1.25 times as wide as it is tall. On
			// a 1920x1080 screen fScaling is about 1.0547, the area is 1350 pixels wide and
			// v2Top.X is 960 - 675 = 285, so virtual X 180 lands near pixel 475.
			float fScalingX = 1.25f;
			float fVirtualSize = 1024f;
			float fScalingY = screenHeight;
			float fScaling = fScalingY / fVirtualSize;
			v2Top = new Vector2( (screenWidth/2) - (screenHeight * fScalingX / 2f), 0f );
			v2Mouse = xPlayerInteraction.m_v2MousePos;

			// Top menu
			Menu_Options.m_iSelectedLv1 = 0;			
			// Half the measured size of a sample word gives the half-height of every tab hit box;
			// it is multiplied by fScaling together with the centre line, so it is treated as
			// virtual units.
			Vector2 v2TextAdapter = libFonts.ScoreMenuTopChoise.MeasureString( "Arcade" ) / 2f;
			// Six tab buttons share three 200-unit columns (180-380, 530-730, 880-1080): ids 1 to
			// 3 sit on the line Y 125 near the top and ids 4 to 6 on Y 945 near the bottom. The
			// boxes do not overlap, and m_iSelectedLv1 was reset to 0 just before, so it ends up
			// holding the hovered button, or 0 when none is hovered.
			if(( v2Mouse.X > v2Top.X + (180f * fScaling)) && ( v2Mouse.X < v2Top.X + (380f * fScaling)) && ( v2Mouse.Y > ( 125f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 125f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 1;
			if(( v2Mouse.X > v2Top.X + (530f * fScaling)) && ( v2Mouse.X < v2Top.X + (730f * fScaling)) && ( v2Mouse.Y > ( 125f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 125f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 2;
			if(( v2Mouse.X > v2Top.X + (880f * fScaling)) && ( v2Mouse.X < v2Top.X + (1080f * fScaling)) && ( v2Mouse.Y > ( 125f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 125f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 3;
			if(( v2Mouse.X > v2Top.X + (180f * fScaling)) && ( v2Mouse.X < v2Top.X + (380f * fScaling)) && ( v2Mouse.Y > ( 945f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 945f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 4;
			if(( v2Mouse.X > v2Top.X + (530f * fScaling)) && ( v2Mouse.X < v2Top.X + (730f * fScaling)) && ( v2Mouse.Y > ( 945f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 945f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 5;
			if(( v2Mouse.X > v2Top.X + (880f * fScaling)) && ( v2Mouse.X < v2Top.X + (1080f * fScaling)) && ( v2Mouse.Y > ( 945f - v2TextAdapter.Y) * fScaling) && ( v2Mouse.Y < ( 945f + v2TextAdapter.Y) * fScaling))
				Menu_Options.m_iSelectedLv1 = 6;
				
			// A click on one of the top three only switches the page in m_iChoiseLv1, which the
			// page blocks below read in this same call, so the newly chosen page also sees this
			// click. A bottom button instead passes its id plus 6 to MenuInput: 4, 5 and 6 become
			// 10, 11 and 12.
			if( xPlayerInteraction.m_bLeftMouseDown && Menu_Options.m_iSelectedLv1 > 0 )
			{
				if( Menu_Options.m_iSelectedLv1 > 3 )
					MenuInput( Menu_Options.m_iSelectedLv1 + 6 );
				else
					Menu_Options.m_iChoiseLv1 = Menu_Options.m_iSelectedLv1;
			}

			// Graphics menu
			if( Menu_Options.m_iChoiseLv1 == 1 ) // Graphics
			{								
				// The dropdown header is a 308 by 50 virtual box at (413, 180). When the list is
				// open, one 50-unit row per supported display mode is stacked directly below it,
				// in the order of lxSupportedDisplayModes.
				Vector2 v2ResolutionDropdown = v2Top +( new Vector2( 413f, 180f ) * fScaling );
				float fResolutionDropdownWidth = 308f * fScaling;
				float fResolutionDropdownHeight = 50f * fScaling;
				Menu_Options.m_iSelectedLv2 = 0;

				#region Sliders - Selected
				// Hover highlighting updates only while no slider is dragged, so a dragged knob
				// keeps its highlight even after the pointer leaves its row. Each track box runs
				// from the knob base minus 17 to base plus 255 plus 17 (544 to 833 here), which
				// exactly covers the knob's travel. The knob centre is base + 255 * value, so at
				// value 0.5 the knob spans 671.5 to 705.5. Hovering over a track but off its knob
				// gives 0.
				if( Menu_Options.m_iSliderDown == 0 )
				{
					if(( v2Mouse.X >= v2Top.X + (544f * fScaling)) && ( v2Mouse.X <= v2Top.X + (833f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (377f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (447f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningTime) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningTime) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 1;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (544f * fScaling)) && ( v2Mouse.X <= v2Top.X + (833f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (468f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (538f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningSize) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningSize) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 2;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (436f * fScaling)) && ( v2Mouse.X <= v2Top.X + (725f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (691f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (761f * fScaling)))
					{
						// Rows 3 and 4 use a second column whose base is 453 (track 436 to 725)
						// and read their values from xOptions rather than Menu_Options.
						if(( v2Mouse.X >= v2Top.X + (( 453f + (255f * xOptions.m_fGUIScale) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 453f + (255f *  xOptions.m_fGUIScale) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 3;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (436f * fScaling)) && ( v2Mouse.X <= v2Top.X + (725f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (783f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (853f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 453f + (255f * xOptions.m_fDecorations) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 453f + (255f *  xOptions.m_fDecorations) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 4;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else
						Menu_Options.m_iSliderSelected = 0;
				}
				#endregion
				#region Resolution Explicit Keys
				// The keyboard is polled directly here, not through xPlayerInteraction. Up or Left
				// steps the resolution back and Down or Right steps it forward; Up/Left is tested
				// first, so it wins when both directions are held.
				KeyboardState ksKeys;
				ksKeys = Keyboard.GetState();
				if(( ksKeys.IsKeyDown( Keys.Up ) == true )
					||( ksKeys.IsKeyDown( Keys.Left ) == true ))
				{
					// m_bArrowKeyDown limits this to one step per key press: it is set on the
					// first frame and cleared only in the final else, once no arrow key is held.
					if(!Menu_Options.m_bArrowKeyDown)
					{
						Menu_Options.m_bArrowKeyDown = true;
						Menu_Options.m_iResolutionChoise--;
						// Stepping back from the first mode wraps to the last: with five modes,
						// choice 0 becomes -1 and then 4.
						if( Menu_Options.m_iResolutionChoise < 0 )
							Menu_Options.m_iResolutionChoise = lxSupportedDisplayModes.Count-1;
						int iChoise = Menu_Options.m_iResolutionChoise;
						// Only the preferred back-buffer size and the label string change here;
						// nothing in this method applies the new size to the device.
						graphics.PreferredBackBufferWidth = lxSupportedDisplayModes[iChoise].Width;
						graphics.PreferredBackBufferHeight = lxSupportedDisplayModes[iChoise].Height;
						Menu_Options.m_sCurrentResolution = (lxSupportedDisplayModes[iChoise].Width+ "x" + lxSupportedDisplayModes[iChoise].Height);
					}
				}
				else if(( ksKeys.IsKeyDown( Keys.Down ) == true )
					||( ksKeys.IsKeyDown( Keys.Right ) == true ))
				{
					if(!Menu_Options.m_bArrowKeyDown)
					{
						Menu_Options.m_bArrowKeyDown = true;
						Menu_Options.m_iResolutionChoise++;
						// Stepping forward past the last mode wraps back to index 0.
						if( Menu_Options.m_iResolutionChoise >= lxSupportedDisplayModes.Count )
							Menu_Options.m_iResolutionChoise = 0;
						int iChoise = Menu_Options.m_iResolutionChoise;
						graphics.PreferredBackBufferWidth = lxSupportedDisplayModes[iChoise].Width;
						graphics.PreferredBackBufferHeight = lxSupportedDisplayModes[iChoise].Height;
						Menu_Options.m_sCurrentResolution = (lxSupportedDisplayModes[iChoise].Width+ "x" + lxSupportedDisplayModes[iChoise].Height);
					}
				}
				else
				{
					Menu_Options.m_bArrowKeyDown = false;
				}
				#endregion
				#region Resolution Selected Item
				// While the list is open, the hovered row is stored 1-based in
				// m_iResolutionSelected, with 0 meaning the pointer is outside the list.
				if( Menu_Options.m_bResolutionDropdown )
				{
					if(( Menu_Options.m_bResolutionDropdown == true ) && ( v2Mouse.X >= v2ResolutionDropdown.X ) && ( v2Mouse.X <= v2ResolutionDropdown.X + fResolutionDropdownWidth ) && ( v2Mouse.Y >= v2ResolutionDropdown.Y + fResolutionDropdownHeight ) && ( v2Mouse.Y <= v2ResolutionDropdown.Y + fResolutionDropdownHeight + (fResolutionDropdownHeight * lxSupportedDisplayModes.Count)))
					{						
						// The row index is the distance below the header divided by the row
						// height, truncated. With fScaling 1 and v2Top.Y 0 the list starts at 230,
						// so mouse Y 340 gives 110 / 50 = 2, stored as 3. The clamp handles a
						// pointer resting exactly on the list's bottom edge, which the inclusive
						// test admits and which would otherwise give Count.
						int iScrollArea = (int)((v2Mouse.Y - (v2ResolutionDropdown.Y + fResolutionDropdownHeight)) / fResolutionDropdownHeight);
						if( iScrollArea >= lxSupportedDisplayModes.Count )
							iScrollArea = lxSupportedDisplayModes.Count - 1;
						Menu_Options.m_iResolutionSelected = iScrollArea + 1;
					}
					else
						Menu_Options.m_iResolutionSelected = 0;
				}
				#endregion
				#region Resolution Resolution Pressed
				// Clicks go through one else-if chain, so a single press does at most one thing,
				// and earlier boxes take priority: the header, then the open list, then the
				// sliders, then the toggles.
				if( xPlayerInteraction.m_bLeftMouseDown )
				{					
					// The header's bottom edge is exclusive, so a click on the boundary belongs to
					// the list's first row. A click on the header opens or closes the list.
					if(( v2Mouse.X >= v2ResolutionDropdown.X ) && ( v2Mouse.X <= v2ResolutionDropdown.X + fResolutionDropdownWidth ) && ( v2Mouse.Y >= v2ResolutionDropdown.Y ) && ( v2Mouse.Y < v2ResolutionDropdown.Y + fResolutionDropdownHeight ))
					{	
						if(!Menu_Options.m_bResolutionDropdown)
						{														
							Menu_Options.m_bResolutionDropdown = true;
						}
						else
						{														
							Menu_Options.m_bResolutionDropdown = false;
						}
					}					
					else if(( Menu_Options.m_bResolutionDropdown == true ) && ( v2Mouse.X >= v2ResolutionDropdown.X ) && ( v2Mouse.X <= v2ResolutionDropdown.X + fResolutionDropdownWidth ) && ( v2Mouse.Y >= v2ResolutionDropdown.Y + fResolutionDropdownHeight ) && ( v2Mouse.Y <= v2ResolutionDropdown.Y + fResolutionDropdownHeight + (fResolutionDropdownHeight * lxSupportedDisplayModes.Count)))
					{						
						// A list click finds its row the same way as the hover code, copies that
						// mode's width and height to the preferred back buffer and label, and
						// closes the list.
						int iScrollArea = (int)((v2Mouse.Y - (v2ResolutionDropdown.Y + fResolutionDropdownHeight)) / fResolutionDropdownHeight);
						if( iScrollArea >= lxSupportedDisplayModes.Count )
							iScrollArea = lxSupportedDisplayModes.Count - 1;
						graphics.PreferredBackBufferWidth = lxSupportedDisplayModes[iScrollArea].Width;
						graphics.PreferredBackBufferHeight = lxSupportedDisplayModes[iScrollArea].Height;
						Menu_Options.m_sCurrentResolution = (lxSupportedDisplayModes[iScrollArea].Width+ "x" + lxSupportedDisplayModes[iScrollArea].Height);
						Menu_Options.m_bResolutionDropdown = false;
					}
					else if(( v2Mouse.X >= v2Top.X + (544f * fScaling)) && ( v2Mouse.X <= v2Top.X + (833f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (377f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (447f * fScaling)))
					{
						// A press anywhere on a track starts dragging that slider. If the press
						// lands on the knob, its distance from the knob centre is kept as an
						// offset so the knob does not jump under the pointer. Anywhere else the
						// offset is 0, and the motion step below snaps the knob centre to the
						// mouse. Starting a drag also closes the dropdown.
						Menu_Options.m_iSliderDown = 1;
						if(( v2Mouse.X >= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningTime) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningTime) + 17f) * fScaling) ))
							Menu_Options.m_fSlideWarningTimeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((561f + (  255f * Menu_Options.m_fSlideWarningTime)) * fScaling)));
						else
							Menu_Options.m_fSlideWarningTimeMousedownOffset = 0f;
						Menu_Options.m_bResolutionDropdown = false;
					}
					else if(( v2Mouse.X >= v2Top.X + (544f * fScaling)) && ( v2Mouse.X <= v2Top.X + (833f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (468f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (538f * fScaling)))
					{
						Menu_Options.m_iSliderDown = 2;
						if(( v2Mouse.X >= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningSize) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 561f + (255f * Menu_Options.m_fSlideWarningSize) + 17f) * fScaling) ))
							Menu_Options.m_fSlideWarningSizeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((561f + (  255f * Menu_Options.m_fSlideWarningSize)) * fScaling)));
						else
							Menu_Options.m_fSlideWarningSizeMousedownOffset = 0f;
						Menu_Options.m_bResolutionDropdown = false;
					}
					else if(( v2Mouse.X >= v2Top.X + (436f * fScaling)) && ( v2Mouse.X <= v2Top.X + (725f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (691f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (761f * fScaling)))
					{
						// Sliders 3 and 4 store their grab offset in
						// m_fSlideWarningSizeMousedownOffset, the same field slider 2 uses. Only
						// the slider named in m_iSliderDown reads it, and that slider's own press
						// is what last wrote it.
						Menu_Options.m_iSliderDown = 3;
						if(( v2Mouse.X >= v2Top.X + (( 453f + (255f * xOptions.m_fGUIScale) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 453f + (255f * xOptions.m_fGUIScale) + 17f) * fScaling) ))
							Menu_Options.m_fSlideWarningSizeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((453f + ( 255f * xOptions.m_fGUIScale)) * fScaling)));
						else
							Menu_Options.m_fSlideWarningSizeMousedownOffset = 0f;
						Menu_Options.m_bResolutionDropdown = false;
					}
					else if(( v2Mouse.X >= v2Top.X + (436f * fScaling)) && ( v2Mouse.X <= v2Top.X + (725f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (783f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (853f * fScaling)))
					{
						Menu_Options.m_iSliderDown = 4;
						if(( v2Mouse.X >= v2Top.X + (( 453f + (255f * xOptions.m_fDecorations) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 453f + (255f * xOptions.m_fDecorations) + 17f) * fScaling) ))
							Menu_Options.m_fSlideWarningSizeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((453f + ( 255f * xOptions.m_fDecorations)) * fScaling)));
						else
							Menu_Options.m_fSlideWarningSizeMousedownOffset = 0f;
						Menu_Options.m_bResolutionDropdown = false;
					}
					else if(( v2Mouse.X >= v2Top.X + (390f * fScaling)) && ( v2Mouse.X <= v2Top.X + (452f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (265f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (315f * fScaling)))
					{
						// The fullscreen box at (390, 265), 62 by 50, only flips the flag in
						// Menu_Options. Unlike slider presses, the toggles leave an open dropdown
						// open.
						if(!Menu_Options.m_bFullscreen)
						{
							Menu_Options.m_bFullscreen = true;
						}
						else
						{
							Menu_Options.m_bFullscreen = false;
						}
					}
					else if(( v2Mouse.X >= v2Top.X + (1095f * fScaling)) && ( v2Mouse.X <= v2Top.X + (1157f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (388f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (438f * fScaling)))
					{
						// The colourblind box at (1095, 388), also 62 by 50, flips
						// Menu_Options.m_bColorblind the same way.
						if(!Menu_Options.m_bColorblind)
						{
							Menu_Options.m_bColorblind = true;
						}
						else
						{
							Menu_Options.m_bColorblind = false;
						}
					}
					//alternate carnival tiles
					else if (bHasCarnival 
						&& (v2Mouse.X >= v2Top.X + (1045f * fScaling)) 
						&& (v2Mouse.X <= v2Top.X + (1107f * fScaling)) 
						&& (v2Mouse.Y >= v2Top.Y + (709f * fScaling)) 
						&& (v2Mouse.Y <= v2Top.Y + (759f * fScaling)))
					{
						// The carnival tile box at (1045, 709) takes clicks only when bHasCarnival
						// is set; otherwise a click there falls through the chain and does
						// nothing.
						Menu_Options.m_bUseCarnivalTiles = !Menu_Options.m_bUseCarnivalTiles;
					}
				}
				// A right-button press closes the dropdown. Combined with the check at the top of
				// the method, a right click while the list is open closes only the list and does
				// not reach MenuInput.
				if( xPlayerInteraction.m_bRightMouseDown )
				{ 
					Menu_Options.m_bResolutionDropdown = false;
				}
				#endregion
				#region Sliders - mousedown motion
				// Drag motion runs after the press handling, so the value already follows the
				// mouse in the frame the drag starts. The value is the pointer's distance past the
				// track base, minus the grab offset, divided by the 255-unit travel, then clamped
				// to 0..1. With fScaling 1, v2Top.X 0 and an offset of 5, mouse X 700 gives (700 -
				// 561 - 5) / 255, about 0.525.
				if( Menu_Options.m_iSliderDown == 1 )
				{
					Menu_Options.m_fSlideWarningTime = ( v2Mouse.X - ( v2Top.X + ( 561f * fScaling)) - Menu_Options.m_fSlideWarningTimeMousedownOffset ) / ( 255f * fScaling );
					if( Menu_Options.m_fSlideWarningTime < 0f )
						Menu_Options.m_fSlideWarningTime = 0f;
					else if( Menu_Options.m_fSlideWarningTime > 1f )
						Menu_Options.m_fSlideWarningTime = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 2 )
				{
					Menu_Options.m_fSlideWarningSize = ( v2Mouse.X - ( v2Top.X + ( 561f * fScaling)) - Menu_Options.m_fSlideWarningSizeMousedownOffset ) / ( 255f * fScaling );
					if( Menu_Options.m_fSlideWarningSize < 0f )
						Menu_Options.m_fSlideWarningSize = 0f;
					else if( Menu_Options.m_fSlideWarningSize > 1f )
						Menu_Options.m_fSlideWarningSize = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 3 )
				{
					// GUI scale and decorations map from the second column's base of 453 and write
					// into xOptions, so those settings change live during the drag.
					xOptions.m_fGUIScale = ( v2Mouse.X - ( v2Top.X + ( 453f * fScaling)) - Menu_Options.m_fSlideWarningSizeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fGUIScale < 0f )
						xOptions.m_fGUIScale = 0f;
					else if( xOptions.m_fGUIScale > 1f )
						xOptions.m_fGUIScale = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 4 )
				{
					xOptions.m_fDecorations = ( v2Mouse.X - ( v2Top.X + ( 453f * fScaling)) - Menu_Options.m_fSlideWarningSizeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fDecorations < 0f )
						xOptions.m_fDecorations = 0f;
					else if( xOptions.m_fDecorations > 1f )
						xOptions.m_fDecorations = 1f;
				}
				#endregion




				#region MouseupStop
				// Releasing the left button ends any drag. Hover detection resumes on the next
				// call, because it runs only while m_iSliderDown is 0.
				if( xPlayerInteraction.m_bLeftMouseUp && Menu_Options.m_iSliderDown > 0 )
				{
					Menu_Options.m_iSliderDown = 0;
				}
				#endregion
			}
			// Audio Menu
			if( Menu_Options.m_iChoiseLv1 == 2 ) // Audio
			{
				#region Sliders - selected
				if( Menu_Options.m_iSliderDown == 0 )
				{
					// Audio page: four volume sliders in one column with base 495 and track 478 to
					// 767. Their rows start at Y 175, 261, 347 and 434, are 70 units tall, and all
					// write into xOptions.
					if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (175f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (245f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fMasterVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fMasterVolume) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 1;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (261f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (331f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fMusicVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fMusicVolume) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 2;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (347f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (417f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fFxVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fFxVolume) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 3;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (434f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (504f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fVoiceVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fVoiceVolume) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 4;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else
						Menu_Options.m_iSliderSelected = 0;
				}
				#endregion
				#region Sliders - pressed
				if( xPlayerInteraction.m_bLeftMouseDown )
				{
					if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (175f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (245f * fScaling)))
					{
						// Each volume slider keeps its own grab offset field, unlike the graphics
						// page, where three sliders share one.
						Menu_Options.m_iSliderDown = 1;
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fMasterVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fMasterVolume) + 17f) * fScaling) ))
							Menu_Options.m_fSlideMasterVolumeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((495f + (  255f * xOptions.m_fMasterVolume)) * fScaling)));
						else
							Menu_Options.m_fSlideMasterVolumeMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (261f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (331f * fScaling)))
					{
						Menu_Options.m_iSliderDown = 2;
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fMusicVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fMusicVolume) + 17f) * fScaling) ))
							Menu_Options.m_fSlideMusicVolumeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((495f + (  255f * xOptions.m_fMusicVolume)) * fScaling)));
						else
							Menu_Options.m_fSlideMusicVolumeMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (347f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (417f * fScaling)))
					{
						Menu_Options.m_iSliderDown = 3;
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fFxVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fFxVolume) + 17f) * fScaling) ))
							Menu_Options.m_fSlideEffectsVolumeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((495f + (  255f * xOptions.m_fFxVolume)) * fScaling)));
						else
							Menu_Options.m_fSlideEffectsVolumeMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (434f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (504f * fScaling)))
					{
						Menu_Options.m_iSliderDown = 4;
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * xOptions.m_fVoiceVolume) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * xOptions.m_fVoiceVolume) + 17f) * fScaling) ))
							Menu_Options.m_fSlideVoiceVolumeMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((495f + (  255f * xOptions.m_fVoiceVolume)) * fScaling)));
						else
							Menu_Options.m_fSlideVoiceVolumeMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (545f * fScaling)) && ( v2Mouse.X <= v2Top.X + (610f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (575f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (630f * fScaling)))
					{
						// The warning-tunes box, 65 by 55 at (545, 575), flips
						// xOptions.m_bPlayWarningTunes once per click.
						if(!xOptions.m_bPlayWarningTunes)
						{
							xOptions.m_bPlayWarningTunes = true;
						}
						else
						{
							xOptions.m_bPlayWarningTunes = false;
						}
					}
				}
				#endregion
				#region Sliders - pressed motion
				// This is the same mapping as the graphics sliders, with base 495: with a zero
				// offset, a pointer at or left of the base gives 0, and one at least 255 scaled
				// units to its right gives 1.
				if( Menu_Options.m_iSliderDown == 1 )
				{
					xOptions.m_fMasterVolume = ( v2Mouse.X - ( v2Top.X + ( 495f * fScaling)) - Menu_Options.m_fSlideMasterVolumeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fMasterVolume < 0f )
						xOptions.m_fMasterVolume = 0f;
					else if( xOptions.m_fMasterVolume > 1f )
						xOptions.m_fMasterVolume = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 2 )
				{
					xOptions.m_fMusicVolume = ( v2Mouse.X - ( v2Top.X + ( 495f * fScaling)) - Menu_Options.m_fSlideMusicVolumeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fMusicVolume < 0f )
						xOptions.m_fMusicVolume = 0f;
					else if( xOptions.m_fMusicVolume > 1f )
						xOptions.m_fMusicVolume = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 3 )
				{
					xOptions.m_fFxVolume = ( v2Mouse.X - ( v2Top.X + ( 495f * fScaling)) - Menu_Options.m_fSlideEffectsVolumeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fFxVolume < 0f )
						xOptions.m_fFxVolume = 0f;
					else if( xOptions.m_fFxVolume > 1f )
						xOptions.m_fFxVolume = 1f;
				}
				else if( Menu_Options.m_iSliderDown == 4 )
				{
					xOptions.m_fVoiceVolume = ( v2Mouse.X - ( v2Top.X + ( 495f * fScaling)) - Menu_Options.m_fSlideVoiceVolumeMousedownOffset ) / ( 255f * fScaling );
					if( xOptions.m_fVoiceVolume < 0f )
						xOptions.m_fVoiceVolume = 0f;
					else if( xOptions.m_fVoiceVolume > 1f )
						xOptions.m_fVoiceVolume = 1f;
				}
				#endregion
				#region MouseupStop
				// Release ends the drag as on the graphics page. m_iSliderDown is one field shared
				// by all three pages.
				if( xPlayerInteraction.m_bLeftMouseUp && Menu_Options.m_iSliderDown > 0 )
				{
					Menu_Options.m_iSliderDown = 0;
				}
				#endregion
			}
			if( Menu_Options.m_iChoiseLv1 == 3 ) // Misc
			{
				#region Sliders - selected
				// Misc page hover tests use the 478 to 767 column for both sliders, on rows at Y
				// 175 and 261.
				if( Menu_Options.m_iSliderDown == 0 )
				{
					if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (175f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (245f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * Menu_Options.m_fSliderTooltip) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * Menu_Options.m_fSliderTooltip) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 1;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (261f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (331f * fScaling)))
					{
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * Menu_Options.m_fSlideSpeedBost) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * Menu_Options.m_fSlideSpeedBost) + 17f) * fScaling) ))
							Menu_Options.m_iSliderSelected = 2;
						else
							Menu_Options.m_iSliderSelected = 0;
					}
					else
						Menu_Options.m_iSliderSelected = 0;
				}
				#endregion
				#region Sliders - pressed
				if( xPlayerInteraction.m_bLeftMouseDown )
				{
					if(( v2Mouse.X >= v2Top.X + (478f * fScaling)) && ( v2Mouse.X <= v2Top.X + (767f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (175f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (245f * fScaling)))
					{
						// The tooltip slider's press uses the standard 495-base column on the
						// first row.
						Menu_Options.m_iSliderDown = 1;
						if(( v2Mouse.X >= v2Top.X + (( 495f + (255f * Menu_Options.m_fSliderTooltip) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 495f + (255f * Menu_Options.m_fSliderTooltip) + 17f) * fScaling) ))
							Menu_Options.m_fSliderTooltipMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((495f + (  255f * Menu_Options.m_fSliderTooltip)) * fScaling)));
						else
							Menu_Options.m_fSliderTooltipMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (618f * fScaling)) && ( v2Mouse.X <= v2Top.X + (907f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (675f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (745f * fScaling)))
					{
						// The speed-boost slider is pressed in its own box at (618, 675) with base
						// 635. Starting this drag also copies the current tooltip slider value
						// into m_fSliderTooltipSnapshot.
						Menu_Options.m_iSliderDown = 2;
						Menu_Options.m_fSliderTooltipSnapshot = Menu_Options.m_fSliderTooltip;
						if(( v2Mouse.X >= v2Top.X + (( 635f + (255f * Menu_Options.m_fSlideSpeedBost) - 17f) * fScaling) ) && ( v2Mouse.X <= v2Top.X + (( 635f + (255f * Menu_Options.m_fSlideSpeedBost) + 17f) * fScaling) ))
							Menu_Options.m_fSlideSpeedBostMousedownOffset = ( v2Mouse.X - ( v2Top.X + ((635f + (  255f * Menu_Options.m_fSlideSpeedBost)) * fScaling)));
						else
							Menu_Options.m_fSlideSpeedBostMousedownOffset = 0f;
					}
					else if(( v2Mouse.X >= v2Top.X + (600f * fScaling)) && ( v2Mouse.X <= v2Top.X + (665f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (290f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (345f * fScaling)))
					{
						// Each of the four toggles in this chain flips one flag per click:
						// left-handed mouse in Menu_Options, and the two arrow-drag helpers and
						// tips in xOptions.
						if(!Menu_Options.bLeftHandedMouse)
						{
							Menu_Options.bLeftHandedMouse = true;
						}
						else
						{
							Menu_Options.bLeftHandedMouse = false;
						}
					}
					else if(( v2Mouse.X >= v2Top.X + (470f * fScaling)) && ( v2Mouse.X <= v2Top.X + (535f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (430f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (485f * fScaling)))
					{
						if(!xOptions.m_bArrowDragHelpersOrigin)
						{
							xOptions.m_bArrowDragHelpersOrigin = true;
						}
						else
						{
							xOptions.m_bArrowDragHelpersOrigin = false;
						}
					}
					else if(( v2Mouse.X >= v2Top.X + (680f * fScaling)) && ( v2Mouse.X <= v2Top.X + (745f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (430f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (485f * fScaling)))
					{
						if(!xOptions.m_bArrowDragHelpersEnd)
						{
							xOptions.m_bArrowDragHelpersEnd = true;
						}
						else
						{
							xOptions.m_bArrowDragHelpersEnd = false;
						}
					}
					else if(( v2Mouse.X >= v2Top.X + (750f * fScaling)) && ( v2Mouse.X <= v2Top.X + (815f * fScaling)) && ( v2Mouse.Y >= v2Top.Y + (540f * fScaling)) && ( v2Mouse.Y <= v2Top.Y + (595f * fScaling)))
					{
						if(!xOptions.m_bShowTips)
						{
							xOptions.m_bShowTips = true;
						}
						else
						{
							xOptions.m_bShowTips = false;
						}
					}

				}
				#endregion
				#region Sliders - Pressed motion
				if( Menu_Options.m_iSliderDown == 1 )
				{
					Menu_Options.m_fSliderTooltip = ( v2Mouse.X - ( v2Top.X + ( 495f * fScaling)) - Menu_Options.m_fSliderTooltipMousedownOffset ) / ( 255f * fScaling );
					if( Menu_Options.m_fSliderTooltip < 0f )
						Menu_Options.m_fSliderTooltip = 0f;
					else if( Menu_Options.m_fSliderTooltip > 1f )
						Menu_Options.m_fSliderTooltip = 1f;

					// The tooltip slider also works as an on/off switch. A value above 0.995, in
					// practice dragging to the far right where it clamps to 1, turns tooltips off;
					// anything lower, such as 0.99, turns them on. This is checked only while
					// slider 1 is being dragged.
					if( Menu_Options.m_fSliderTooltip > 0.995 )
					   xOptions.m_bShowTooltips = false;
					else
						xOptions.m_bShowTooltips = true;
				}
				else if( Menu_Options.m_iSliderDown == 2 )
				{
					// Speed boost maps from its own base of 635, the same base its press box uses.
					Menu_Options.m_fSlideSpeedBost = ( v2Mouse.X - ( v2Top.X + ( 635f * fScaling)) - Menu_Options.m_fSlideSpeedBostMousedownOffset ) / ( 255f * fScaling );
					if( Menu_Options.m_fSlideSpeedBost < 0f )
						Menu_Options.m_fSlideSpeedBost = 0f;
					else if( Menu_Options.m_fSlideSpeedBost > 1f )
						Menu_Options.m_fSlideSpeedBost = 1f;
				}
				#endregion
				#region MouseupStop
				// Release ends the drag here too, which also re-enables the tooltip check only on
				// the next drag of slider 1.
				if( xPlayerInteraction.m_bLeftMouseUp && Menu_Options.m_iSliderDown > 0 )
				{
					Menu_Options.m_iSliderDown = 0;
				}
				#endregion
			}
		}
	}
}
