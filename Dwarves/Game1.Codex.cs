#region -- Using --
//--------------------------// Using"normal" programming stuff //--------------------------//
using System.Collections.Generic;
using Microsoft.Win32;
//--------------------------// Using the XNA Framework //--------------------------//
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion


namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
#region -- Game1 --
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region -- Codex --

		/// <summary>
		/// Handles one frame of codex input. Hover states are found by testing the mouse against
		/// boxes in a virtual space 1024 units high, multiplied by fScale. After that the scroll
		/// position is updated and clamped, and finally a click is acted on. It reads
		/// fScrollHeight, which RenderCodex writes, so the clamping and dragging use the range from
		/// the last draw.
		/// </summary>
		private void Interface_Codex()
		{
			// While the fade state is 2, no input is read at all, not even Escape.
			if(this.xGamestateFade.iFadeState == 2)
			{
				return;
			}
            // When iMainMenu is 11, the campaign text takes the input and the codex list is not
            // updated that frame.
            if (this.iMainMenu == 11)
			{
                this.Interface_CampaignText();
				return;
			}
			// Escape or the right mouse button closes the codex. A playing video is stopped and
			// the preview goes back to the still image, then a fade to iOrigin begins. There is no
			// return here, so the rest of the frame still runs.
			if(this.xPlayerInteraction.m_bEscapeDown || this.xPlayerInteraction.m_bRightMouse)
			{
				if(this.bCanPlayVideo && this.xVideoPlayer.State == MediaState.Playing)
				{
					this.xVideoPlayer.Stop();
					this.xCodexControls.xVideoImage = this.xCodexControls.xImage;
				}
				this.xSoundSystem.PlayInterfaceSound("CodexClose");
				this.xGamestateFade.iFadeState = 1;
				this.xGamestateFade.iTargetGameState = this.xCodexControls.iOrigin;
			}
			// A scroll bar drag lasts across frames until the left button is released.
			if(!this.xPlayerInteraction.m_bLeftMouse)
			{
				this.xCodexControls.bScrollBarPressed = false;
			}
			// The arrow pressed flags are cleared every frame and set again below only while the
			// button is held over an arrow, so RenderCodex shows a pressed arrow only on those
			// frames.
			this.xCodexControls.bScrollUpPressed = false;
			this.xCodexControls.bScrollDownPressed = false;
			// These layout values must match RenderCodex, because hit boxes are drawn boxes in the
			// same virtual space. For example, a screen height of 768 gives fScale = 0.75.
			float fWidthRatio = 1.25f;
			float fBaseHeight = 1024f;
			float fScreenHeight = (float)this.screenHeight;
			float fScale = fScreenHeight / fBaseHeight;
			float fCategoryHeight = this.fontCodexCategory.MeasureString("N").Y;
			float fEntryHeight = this.fontCodexEntry.MeasureString("N").Y;
			float fEntrySpacing = 5f;
			float fListWidth = 550f;
			// The panel is 1.25 screen heights wide and centred. At 1366x768, 683 - 480 gives a
			// left edge of 203. screenWidth / 2 uses integer division.
			Vector2 v2PanelOrigin = new Vector2((float)(this.screenWidth / 2) - (float)this.screenHeight * fWidthRatio / 2f, 0f);
			Vector2 v2HoverSelect = new Vector2(-1f, -1f);
			Vector2 v2MousePos = this.xPlayerInteraction.m_v2MousePos;
			// The preview box covers virtual x 625 to 1245 and y 30 to 390, starting where
			// RenderCodex draws xImage.
			if(v2MousePos.X > v2PanelOrigin.X + 625f * fScale && v2MousePos.X < v2PanelOrigin.X + 1245f * fScale && v2MousePos.Y > 30f * fScale && v2MousePos.Y < 390f * fScale)
			{
				this.xCodexControls.bVideoHover = true;
			}
			else
			{
				this.xCodexControls.bVideoHover = false;
			}
			// The back button is the 110 by 110 square that RenderCodex draws at virtual (1175,
			// 920).
			if(v2MousePos.X > v2PanelOrigin.X + 1175f * fScale && v2MousePos.X < v2PanelOrigin.X + 1285f * fScale && v2MousePos.Y > 920f * fScale && v2MousePos.Y < 1030f * fScale)
			{
				this.xCodexControls.bBackHover = true;
			}
			else
			{
				this.xCodexControls.bBackHover = false;
			}
			// The list is walked in the same order as RenderCodex, with the same total height per
			// row. fScroll is zero or negative, so rows move up as the list scrolls.
			float fRowY = 30f + this.xCodexControls.fScroll;
			for(int i = 0; i < this.xCodexControls.CodexCollection.lxCodexCategories.Count; i++)
			{
				CodexCategory codexCategory = this.xCodexControls.CodexCollection.lxCodexCategories[i];
				// A header hit gives (i, 0) and an entry hit gives (i, j + 1), so Y 0 means a
				// header and Y 1 or more means entry Y - 1. If nothing is hit, (-1, -1) is kept.
				if(v2MousePos.X > v2PanelOrigin.X && v2MousePos.X < v2PanelOrigin.X + fListWidth * fScale && v2MousePos.Y > fRowY * fScale && v2MousePos.Y < (fRowY + fCategoryHeight) * fScale)
				{
					v2HoverSelect = new Vector2((float)i, 0f);
				}
				fRowY += fCategoryHeight;
				// Entries of a collapsed category take no rows, so only expanded categories are
				// searched.
				if(this.xCodexControls.lbCategoryExpanded[i])
				{
					for(int j = 0; j < codexCategory.lxCodexEntries.Count; j++)
					{
						if(v2MousePos.X > v2PanelOrigin.X && v2MousePos.X < v2PanelOrigin.X + fListWidth * fScale && v2MousePos.Y > fRowY * fScale && v2MousePos.Y < (fRowY + fEntryHeight) * fScale)
						{
							v2HoverSelect = new Vector2((float)i, (float)(j + 1));
						}
						// Each entry row adds the spacing plus the font height.
						fRowY += fEntrySpacing + fEntryHeight;
					}
				}
			}
			// MenuSelect is only the row under the mouse this frame. MenuChoise, the shown entry,
			// changes only on a click.
			this.xCodexControls.MenuSelect = v2HoverSelect;
			// The up arrow is 38 units wide, just right of the list at x 560, from y 15 to 75. The
			// down arrow box below spans y 949 to 1009.
			if(v2MousePos.X > v2PanelOrigin.X + (fListWidth + 10f) * fScale && v2MousePos.X < v2PanelOrigin.X + (fListWidth + 10f + 38f) * fScale && v2MousePos.Y > 15f * fScale && v2MousePos.Y < 75f * fScale)
			{
				this.xCodexControls.bScrollUpSelected = true;
			}
			else
			{
				this.xCodexControls.bScrollUpSelected = false;
			}
			if(v2MousePos.X > v2PanelOrigin.X + (fListWidth + 10f) * fScale && v2MousePos.X < v2PanelOrigin.X + (fListWidth + 10f + 38f) * fScale && v2MousePos.Y > (fBaseHeight - 75f) * fScale && v2MousePos.Y < (fBaseHeight - 75f + 60f) * fScale)
			{
				this.xCodexControls.bScrollDownSelected = true;
			}
			else
			{
				this.xCodexControls.bScrollDownSelected = false;
			}
			// The thumb track starts at virtual y 65 and is 735 units long. The thumb is 157 units
			// tall.
			Vector2 v2ThumbPos = new Vector2(fListWidth + 10f, 65f);
			// Scroll sources are checked in priority order and only one applies per frame: drag,
			// then a track click from the last frame, then held arrows, then the wheel.
			if(this.xCodexControls.bScrollBarPressed)
			{
				// Mouse travel is turned into virtual units by dividing by fScale, then scaled
				// from the 735 track to the scroll range. Example: with fScrollHeight 1470,
				// dragging 100 virtual units down changes fScroll by -200.
				this.xCodexControls.fScroll = this.xCodexControls.fScrollSnapshot + (this.xCodexControls.v2MouseSnapshot.Y - v2MousePos.Y) * (this.xCodexControls.fScrollHeight / 735f) / fScale;
			}
			else if(this.xCodexControls.bScrollNonBarHover)
			{
				// This handles a track click flagged on the previous frame. The thumb top jumps to
				// 70 units above the mouse and a drag starts from there. Example: mouse at virtual
				// y 502.5 with fScrollHeight 1000 gives (502.5 - 135) / 735 = 0.5, so fScroll =
				// -500.
				this.xCodexControls.bScrollBarPressed = true;
				this.xCodexControls.bScrollNonBarHover = false;
				this.xCodexControls.fScroll = -((v2MousePos.Y / fScale - v2ThumbPos.Y - 70f) / 735f * this.xCodexControls.fScrollHeight);
				this.xCodexControls.fScrollSnapshot = this.xCodexControls.fScroll;
				this.xCodexControls.v2MouseSnapshot = v2MousePos;
			}
			else if(this.xPlayerInteraction.m_bLeftMouse)
			{
				// A held arrow scrolls 2 virtual units per frame. A positive change moves the view
				// toward the top of the list.
				if(this.xCodexControls.bScrollUpSelected)
				{
					this.xCodexControls.bScrollUpPressed = true;
					this.xCodexControls.fScroll += 2f;
				}
				else if(this.xCodexControls.bScrollDownSelected)
				{
					this.xCodexControls.bScrollDownPressed = true;
					this.xCodexControls.fScroll -= 2f;
				}
			}
			else if(this.xPlayerInteraction.m_iDeltaScroll != 0)
			{
				// The wheel delta is divided by 5, so a delta of 120 moves the list 24 units.
				this.xCodexControls.fScroll += this.xPlayerInteraction.m_iDeltaScroll / 5f;
			}
			// fScroll is clamped to the range -fScrollHeight to 0. When the list fits and
			// fScrollHeight is 0, this forces fScroll to 0.
			if(this.xCodexControls.fScroll > 0f)
			{
				this.xCodexControls.fScroll = 0f;
			}
			if(this.xCodexControls.fScroll < -this.xCodexControls.fScrollHeight)
			{
				this.xCodexControls.fScroll = -this.xCodexControls.fScrollHeight;
			}
			if(-this.xCodexControls.fScroll > this.xCodexControls.fScrollHeight)
			{
				v2ThumbPos.Y = v2ThumbPos.Y + 735f;
			}
			else if(this.xCodexControls.fScrollHeight > 0f)
			{
				// The thumb moves in proportion to the scroll. At fScroll = -fScrollHeight / 2 it
				// sits at 65 + 367.5. When the range is 0 the thumb stays at the top and no
				// division happens.
				v2ThumbPos.Y = v2ThumbPos.Y + -this.xCodexControls.fScroll / this.xCodexControls.fScrollHeight * 735f;
			}
			if(v2MousePos.X > v2PanelOrigin.X + v2ThumbPos.X * fScale && v2MousePos.X < v2PanelOrigin.X + (v2ThumbPos.X + 38f) * fScale && v2MousePos.Y > v2ThumbPos.Y * fScale && v2MousePos.Y < (v2ThumbPos.Y + 157f) * fScale)
			{
				this.xCodexControls.bScrollBarSelected = true;
			}
			else
			{
				this.xCodexControls.bScrollBarSelected = false;
			}
			// The entry being shown is read before any click is handled. MenuChoise.Y starts at 1
			// in Codex_Reset and is only set from entry rows, so the - 1 index stays in range.
			CodexEntry codexEntry = this.xCodexControls.CodexCollection.lxCodexCategories[(int)this.xCodexControls.MenuChoise.X].lxCodexEntries[(int)this.xCodexControls.MenuChoise.Y - 1];
			// Everything below this line runs only when m_bLeftMouseDown is set.
			if(!this.xPlayerInteraction.m_bLeftMouseDown)
			{
				return;
			}
			// A header click toggles that category and plays the matching sound. The list height
			// changes, and RenderCodex recomputes fScrollHeight on its next draw.
			if(this.xCodexControls.MenuSelect.Y == 0f)
			{
				if(this.xCodexControls.lbCategoryExpanded[(int)this.xCodexControls.MenuSelect.X])
				{
					this.xCodexControls.lbCategoryExpanded[(int)this.xCodexControls.MenuSelect.X] = false;
					this.xSoundSystem.PlayInterfaceSound("CodexContract");
				}
				else
				{
					this.xCodexControls.lbCategoryExpanded[(int)this.xCodexControls.MenuSelect.X] = true;
					this.xSoundSystem.PlayInterfaceSound("CodexExpand");
				}
			}
			else if(this.xCodexControls.MenuSelect.Y > 0f)
			{
				// Clicking the entry already shown does nothing. A new choice stops any video and
				// loads the entry's image through the codex's own ContentManager. An asset type of
				// "None" shows the logo glow instead and leaves xVideoImage as it was.
				if(this.xCodexControls.MenuChoise != this.xCodexControls.MenuSelect)
				{
					this.xCodexControls.MenuChoise = this.xCodexControls.MenuSelect;
					if(this.bCanPlayVideo)
					{
						this.xVideoPlayer.Stop();
					}
					codexEntry = this.xCodexControls.CodexCollection.lxCodexCategories[(int)this.xCodexControls.MenuChoise.X].lxCodexEntries[(int)this.xCodexControls.MenuChoise.Y - 1];
					if(codexEntry.sAssetType != "None")
					{
						this.xCodexControls.xImage = this.xCodexControls.CodexContentManager.Load<Texture2D>("Codex/Images/" + codexEntry.sAssetName);
						this.xCodexControls.xVideoImage = this.xCodexControls.xImage;
					}
					else
					{
						this.xCodexControls.xImage = this.xTextureHandler.GUI_MainMenu_LogoGlow;
					}
					// A video entry also loads a Video under the same asset name from Codex/Video,
					// so both files must exist under that name. Playback only starts on a later
					// click on the preview.
					if(codexEntry.sAssetType == "Video" && this.bCanPlayVideo)
					{
						this.xCodexControls.xVideo = this.xCodexControls.CodexContentManager.Load<Video>("Codex/Video/" + codexEntry.sAssetName);
						return;
					}
				}
			}
			else if(this.xCodexControls.bVideoHover && codexEntry.sAssetType == "Video" && this.bCanPlayVideo)
			{
				// Clicking the preview of a video entry starts or stops playback. Both branches
				// reset xVideoImage to the still image.
				if(this.xVideoPlayer.State == MediaState.Stopped)
				{
					this.xVideoPlayer.Play(this.xCodexControls.xVideo);
					this.xCodexControls.xVideoImage = this.xCodexControls.xImage;
					return;
				}
				this.xVideoPlayer.Stop();
				this.xCodexControls.xVideoImage = this.xCodexControls.xImage;
				return;
			}
			else
			{
				// This branch runs only when the click hit no list row. The back button closes the
				// codex the same way Escape does.
				if(this.xCodexControls.bBackHover)
				{
					if(this.bCanPlayVideo && this.xVideoPlayer.State == MediaState.Playing)
					{
						this.xVideoPlayer.Stop();
						this.xCodexControls.xVideoImage = this.xCodexControls.xImage;
					}
					this.xSoundSystem.PlayInterfaceSound("CodexClose");
					this.xGamestateFade.iFadeState = 1;
					this.xGamestateFade.iTargetGameState = this.xCodexControls.iOrigin;
					return;
				}
				// Pressing the thumb starts a drag. The mouse position and scroll are saved so
				// that the drag branch measures from this point.
				if(this.xCodexControls.bScrollBarSelected)
				{
					this.xCodexControls.bScrollBarPressed = true;
					this.xCodexControls.v2MouseSnapshot = v2MousePos;
					this.xCodexControls.fScrollSnapshot = this.xCodexControls.fScroll;
					return;
				}
				// A click in the track outside the thumb, between the arrows (y 75 to 949), sets a
				// flag. On the next frame the flag makes the thumb jump to the mouse and starts a
				// drag.
				if (v2MousePos.X > v2PanelOrigin.X + v2ThumbPos.X * fScale && v2MousePos.X < v2PanelOrigin.X + (v2ThumbPos.X + 38f) * fScale && (!(v2MousePos.Y > v2ThumbPos.Y * fScale) || !(v2MousePos.Y < (v2ThumbPos.Y + 157f) * fScale)) && v2MousePos.Y > 75f * fScale && v2MousePos.Y < (fBaseHeight - 75f) * fScale)
				{
					this.xCodexControls.bScrollNonBarHover = true;
				}
			}
		}
        #endregion
        #region -- Codex-Initialize --

		/// <summary>
		/// Builds CodexControls with its own ContentManager, which shares the services and root of
		/// the given manager, so codex images and videos load apart from base.Content. The entry
		/// collection itself is loaded through base.Content, and only for "English". This must run
		/// before Codex_Reset, which reads category 0, entry 0.
		/// </summary>
		private void Initialize_Codex(string sLanguage, ContentManager content)
		{
			this.xCodexControls = new CodexControls();
			this.xCodexControls.CodexContentManager = new ContentManager(content.ServiceProvider, content.RootDirectory);
			if(sLanguage == "English")
			{
				this.xCodexControls.CodexCollection = base.Content.Load<CodexCollection>("XML/English/CodexEntries");
			}
			// There is one expanded flag per category, in the same order as lxCodexCategories.
			// Both Interface_Codex and RenderCodex index it by category.
			this.xCodexControls.lbCategoryExpanded = new List<bool>();
			for(int i = 0; i < this.xCodexControls.CodexCollection.lxCodexCategories.Count; i++)
			{
				this.xCodexControls.lbCategoryExpanded.Add(false);
				for(int j = 0; j < this.xCodexControls.CodexCollection.lxCodexCategories[i].lxCodexEntries.Count; j++)
				{
					// AddLineBreaks is called once per entry at load, not on every draw.
					this.xCodexControls.CodexCollection.lxCodexCategories[i].lxCodexEntries[j].AddLineBreaks();
				}
			}
			this.Codex_Reset();
		}
        #endregion
        #region -- Codex --

		/// <summary>
		/// Shows the first entry of the first category, expands only that category and loads its
		/// image. The collection must have at least one category with one entry. fScroll and
		/// xVideoImage are left unchanged.
		/// </summary>
		private void Codex_Reset()
		{
			this.xCodexControls.MenuSelect = new Vector2(0f, 1f);
			this.xCodexControls.MenuChoise = new Vector2(0f, 1f);
			for(int i = 0; i < this.xCodexControls.lbCategoryExpanded.Count; i++)
			{
				this.xCodexControls.lbCategoryExpanded[i] = false;
			}
			this.xCodexControls.lbCategoryExpanded[0] = true;
			this.xCodexControls.xImage = this.xCodexControls.CodexContentManager.Load<Texture2D>("Codex/Images/" + this.xCodexControls.CodexCollection.lxCodexCategories[0].lxCodexEntries[0].sAssetName);
		}
		/// <summary>
		/// Draws the codex panel, list, scroll bar, preview, description and decoration, and must
		/// run inside a SpriteBatch Begin/End pair. It also computes fScrollHeight from the list
		/// height; Interface_Codex relies on that value for clamping and dragging.
		/// </summary>
		private void RenderCodex()
		{
			Rectangle rCollapsedIconSource = new Rectangle(23, 216, 60, 57);
			Rectangle rExpandedIconSource = new Rectangle(23, 40, 60, 57);
			Color cTextColor = new Color(247, 166, 25);

			float fBaseHeight = 1024f;
			float fScreenHeight = (float)this.screenHeight;
			float fScale = fScreenHeight / fBaseHeight;
			float fAspectRatio = (float)this.screenWidth / (float)this.screenHeight;
			float fCategoryHeight = this.fontCodexCategory.MeasureString("N").Y;
			float fEntryHeight = this.fontCodexEntry.MeasureString("N").Y;
			float fTextLeft = 70f;
			float fIconLeft = 5f;
			float fEntrySpacing = 5f;
			float fEntryLeft = 105f;
			float fListWidth = 550f;
			float fWidthRatio = 1.25f;
			Vector2 v2PanelOrigin = new Vector2((float)(this.screenWidth / 2) - (float)this.screenHeight * fWidthRatio / 2f, 0f);
			// The background is scaled by screen height over 1080, not by fScale, and its origin
			// is shifted 285 units left of the panel edge.
			float fBackgroundScale = 1f;
			fBackgroundScale = fScreenHeight / 1080;
			this.spriteBatch.Draw(this.xTextureHandler.GUI_Codex_Background, v2PanelOrigin, null, Color.White, 0f, new Vector2(285f, 0f), fBackgroundScale, SpriteEffects.None, 1f);
			this.spriteBatch.Draw(this.xTextureHandler.GUI_Background_Stripe, v2PanelOrigin, null, Color.White, 0f, new Vector2(285f, 0f), new Vector2(1f, 1500f) * fBackgroundScale, SpriteEffects.None, 0f);
			if(!this.xCodexControls.bBackHover)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(1175f, 920f) * fScale, new Rectangle?(new Rectangle(657, 15, 110, 110)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 0f);
			}
			else
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(1175f, 920f) * fScale, new Rectangle?(new Rectangle(777, 15, 110, 110)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 0f);
			}
			// The rows are walked the same way as in Interface_Codex. A collapsed category draws
			// its header and advances by the header height only.
			float fRowY = 30f + this.xCodexControls.fScroll;
			for(int i = 0; i < this.xCodexControls.CodexCollection.lxCodexCategories.Count; i++)
			{
				CodexCategory codexCategory = this.xCodexControls.CodexCollection.lxCodexCategories[i];
				Color cCategoryColor = cTextColor;
				// The hover highlight for a header is drawn before its text.
				if(this.xCodexControls.MenuSelect == new Vector2((float)i, 0f))
				{
					this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fTextLeft - 10f, fRowY - 5f) * fScale, new Rectangle?(new Rectangle(162, 84, 480, 80)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
				}
				if(this.xCodexControls.lbCategoryExpanded[i])
				{
					this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fIconLeft, fRowY) * fScale, new Rectangle?(rExpandedIconSource), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
				}
				else
				{
					this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fIconLeft, fRowY) * fScale, new Rectangle?(rCollapsedIconSource), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
					this.spriteBatch.DrawString(this.fontCodexCategory, codexCategory.sCategoryName, v2PanelOrigin + new Vector2(fTextLeft, fRowY) * fScale, cCategoryColor, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
					fRowY += fCategoryHeight;
					continue;
				}
				this.spriteBatch.DrawString(this.fontCodexCategory, codexCategory.sCategoryName, v2PanelOrigin + new Vector2(fTextLeft, fRowY) * fScale, cCategoryColor, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
				fRowY += fCategoryHeight;
				for(int j = 0; j < codexCategory.lxCodexEntries.Count; j++)
				{
					Color cEntryColor = cTextColor;
					// The spacing is added before the entry is drawn, so each entry sits 5 units
					// below the row above it.
					fRowY += fEntrySpacing;
					// The shown entry gets its own highlight and black text. A hovered entry gets
					// a different highlight only if it is not the shown one.
					if(this.xCodexControls.MenuChoise == new Vector2((float)i, (float)(j + 1)))
					{
						this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fTextLeft - 10f, fRowY - 5f) * fScale, new Rectangle?(new Rectangle(162, 164, 480, 65)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
						cEntryColor = Color.Black;
					}
					else
					{
						if(this.xCodexControls.MenuSelect == new Vector2((float)i, (float)(j + 1)))
						{
							this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fTextLeft - 10f, fRowY - 5f) * fScale, new Rectangle?(new Rectangle(162, 236, 480, 65)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
						}
					}
					this.spriteBatch.DrawString(this.fontCodexEntry, codexCategory.lxCodexEntries[j].sEntryName, v2PanelOrigin + new Vector2(fEntryLeft, fRowY) * fScale, cEntryColor, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
					fRowY += fEntryHeight;
				}
				this.sDebug1 += "\n\n";
			}
			this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(-23f, 20f) * fScale, new Rectangle?(new Rectangle(0, 8, 23, 989)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(1280f, 20f) * fScale, new Rectangle?(new Rectangle(0, 8, 23, 989)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth, 10f) * fScale, new Rectangle?(new Rectangle(83, 13, 61, 1000)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			if(this.xCodexControls.bScrollUpPressed)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, 15f) * fScale, new Rectangle?(new Rectangle(222, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			else if(this.xCodexControls.bScrollUpSelected)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, 15f) * fScale, new Rectangle?(new Rectangle(186, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			else
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, 15f) * fScale, new Rectangle?(new Rectangle(150, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			if(this.xCodexControls.bScrollDownPressed)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, fBaseHeight - 75f) * fScale, new Rectangle?(new Rectangle(222, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.FlipVertically, 1f);
			}
			else if(this.xCodexControls.bScrollDownSelected)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, fBaseHeight - 75f) * fScale, new Rectangle?(new Rectangle(186, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.FlipVertically, 1f);
			}
			else
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(fListWidth + 10f, fBaseHeight - 75f) * fScale, new Rectangle?(new Rectangle(150, 337, 38, 57)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.FlipVertically, 1f);
			}
			Vector2 v2ThumbPos = new Vector2(fListWidth + 10f, 65f);
			// Taking away fScroll gives the full list height, whatever the current scroll. The
			// range is that height minus the 1024 screen plus a 50 margin. Example: a list ending
			// at 1500 gives 526; a list that fits gives 0.
			float fListHeight = fRowY - this.xCodexControls.fScroll;
			float fScrollRange = fListHeight - fBaseHeight + 50f;
			if(fScrollRange < 0f)
			{
				fScrollRange = 0f;
			}
			if(-this.xCodexControls.fScroll > fScrollRange)
			{
				v2ThumbPos.Y = v2ThumbPos.Y + 735f;
			}
			else if(fScrollRange > 0f)
			{
				v2ThumbPos.Y = v2ThumbPos.Y + -this.xCodexControls.fScroll / fScrollRange * 735f;
			}
			// This value is stored for Interface_Codex to use next frame, so after a category is
			// expanded the scroll limit lags by one frame.
			this.xCodexControls.fScrollHeight = fScrollRange;
			if(this.xCodexControls.bScrollBarPressed)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + v2ThumbPos * fScale, new Rectangle?(new Rectangle(225, 393, 38, 157)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			else if(this.xCodexControls.bScrollBarSelected)
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + v2ThumbPos * fScale, new Rectangle?(new Rectangle(186, 393, 38, 157)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			else
			{
				this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + v2ThumbPos * fScale, new Rectangle?(new Rectangle(150, 393, 38, 157)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			}
			// This is the same entry lookup as in Interface_Codex and relies on the same rule that
			// MenuChoise.Y is at least 1.
			CodexEntry codexEntry = this.xCodexControls.CodexCollection.lxCodexCategories[(int)this.xCodexControls.MenuChoise.X].lxCodexEntries[(int)this.xCodexControls.MenuChoise.Y - 1];
			Color cImageTint = Color.White;
			// A video entry's still image is dimmed unless the mouse is over it and video can
			// play.
			if(codexEntry.sAssetType == "Video" && (!this.xCodexControls.bVideoHover || !this.bCanPlayVideo))
			{
				cImageTint = Color.LightGray;
			}
			this.spriteBatch.Draw(this.xCodexControls.xImage, v2PanelOrigin + new Vector2(625f, 30f) * fScale, null, cImageTint, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			if(codexEntry.sAssetType == "Video" && this.bCanPlayVideo)
			{
				// With the window active, the play icon (or its hover version) is drawn while the
				// player is stopped or under 50 ms in. Otherwise the current video texture is
				// drawn and kept in xVideoImage.
				if(!this.xPlayerInteraction.m_bInactive && base.IsActive)
				{
					if(this.xVideoPlayer.State == MediaState.Stopped || this.xVideoPlayer.PlayPosition.TotalMilliseconds < 50.0)
					{
						if(this.xCodexControls.bVideoHover)
						{
							this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(830f, 135f) * fScale, new Rectangle?(new Rectangle(291, 546, 191, 184)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
						}
						else
						{
							this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(830f, 135f) * fScale, new Rectangle?(new Rectangle(291, 357, 191, 184)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
						}
					}
					else
					{
						this.xCodexControls.xVideoImage = this.xVideoPlayer.GetTexture();
						this.spriteBatch.Draw(this.xCodexControls.xVideoImage, v2PanelOrigin + new Vector2(625f, 30f) * fScale, null, Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
					}
				}
				else if(this.xCodexControls.xVideoImage == this.xCodexControls.xImage || this.xCodexControls.xVideoImage == null)
				{
					// While inactive, the last kept video frame is drawn. If xVideoImage is still
					// the still image or null, the play icon is shown instead.
					this.spriteBatch.Draw(this.txGUICodexMenu, v2PanelOrigin + new Vector2(830f, 135f) * fScale, new Rectangle?(new Rectangle(291, 357, 191, 184)), Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
				}
				else
				{
					this.spriteBatch.Draw(this.xCodexControls.xVideoImage, v2PanelOrigin + new Vector2(625f, 30f) * fScale, null, Color.White, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
				}
			}
			string sDescription = codexEntry.sEntryDescription;
			// Before drawing at (625, 400), the description goes through String_CutToSize with a
			// width of 640 and the description font.
			sDescription = this.String_CutToSize(sDescription, 640, this.fontCodexDescription);
			this.spriteBatch.DrawString(this.fontCodexDescription, sDescription, v2PanelOrigin + new Vector2(625f, 400f) * fScale, cTextColor, 0f, Vector2.Zero, fScale, SpriteEffects.None, 1f);
			// The dancing dwarfs are drawn at x 1300, right of the 1.25-ratio panel, so they
			// appear only on screens 1.6 or wider. Each of the 40 frames lasts 5 updates on a 10
			// by 4 sheet of 128 by 256 cells. Example: 237 updates gives frame 7, which is column
			// 7, row 0.
			if(fAspectRatio >= 1.6f)
			{
				int iFrame = this.iTrueFrameUpdates / 5 % 40;
				int iColumn = iFrame % 10;
				int iRow = iFrame / 10;
				this.spriteBatch.Draw(this.xTextureHandler.GUI_CodexDancingDwarfs, v2PanelOrigin + new Vector2(1300f, 685f) * fScale, new Rectangle?(new Rectangle(iColumn * 128, iRow * 256, 128, 256)), Color.White, 0f, Vector2.Zero, fScale * 1.3f, SpriteEffects.FlipHorizontally, 1f);
			}
			// When iMainMenu is 11, the campaign text is drawn over the codex, just as
			// Interface_Codex sends input to it.
			if(this.iMainMenu == 11)
			{
                this.Render_CampaignText();
			}
		}
        #endregion
        #region -- AddParticleEffect --

		/// <summary>
		/// Passes 0 for each of the three float arguments of the longer overload.
		/// </summary>
		private void AddParticleEffect(Vector2 p_v2Position, string p_sType)
		{
            this.AddParticleEffect(p_v2Position, p_sType, 0f, 0f, 0f);
		}
        #endregion
    }
    #endregion
}
