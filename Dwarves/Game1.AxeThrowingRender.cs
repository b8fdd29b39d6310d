/*
 * Draws one frame of the axe-throwing minigame from the state held in xAxeThrow: the background,
 * three lanes of targets with their poles, the foreground, the remaining-axe icons, the player,
 * the crowd, flying axes, the score and floating text effects. Scene positions are kept in base
 * units and mapped to the screen by a height-based scale plus a horizontal offset that centres a
 * 5:4 play area. After the scene, iMainMenu chooses which overlay is drawn: pause menu, scoreboard
 * or help. The three overlay methods share the iMenuFade and iMenuFadeOut fields, which drive
 * their pop-in and fade-out animation.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Axe Throwing Game - Rendering

		/// <summary>
		/// Only issues SpriteBatch draw calls, so it expects a batch that is already begun. It
		/// changes game state in just two ways: it sets a default character texture, and the
		/// overlay it calls may close the menu.
		/// </summary>
		public void Render_AxeThrowing()
		{

			#region placeholders

			// Gives the player a texture before any animation has been assigned, so the character
			// Draw call further down always has one.
			if (xAxeThrow.xChar.txAnimation == null)
			{
				xAxeThrow.xChar.txAnimation = xTextureHandler.AxeThrow_Char_IdleUp;
			}

			#endregion

			float fWidthBase = 1024;

			float fScreenHeight = screenHeight;
			// Scene coordinates are in a space 1024 units high. At a screen height of 768 this is
			// 0.75, so a target at (400, 300) lands at (300, 225) before the offset is added.
			float fResolutionScale = fScreenHeight / fWidthBase;
			float fWindowRatio = (float)screenWidth / (float)screenHeight;

			float fWindowBoundRatio = 5f / 4f;

			// Centres a 5:4 area that is as tall as the screen. At 1920x1080 the play area is 1350
			// wide, so the offset is 960 - 675 = 285.
			Vector2 v2Offset = new Vector2((screenWidth / 2) - ((screenHeight * fWindowBoundRatio) / 2f), 0);
		
            #region Background

			float scaleThis = 1;

			// The background art is scaled against a height of 1080, not 1024, so a
			// 1080-pixel-high screen draws it at scale 1.
			scaleThis = fScreenHeight / 1080f;

			// The origin (285, 65) in texture pixels is pinned to v2Offset, which shifts the image
			// up and left of the play area's corner.
			spriteBatch.Draw(xTextureHandler.AxeThrow_BgrBottom, v2Offset, null, Color.White, 0, new Vector2(285, 65), scaleThis, SpriteEffects.None, 1);


			#endregion

			#region game scene

			#region assigning things

            // Assigned in here to make sure them textures dont shift their spot

			List<AxeThrowingGame.Axe> lxNewAxeListForSpriteArray = new List<AxeThrowingGame.Axe>();
			// This assigns the same list object as xAxeThrow.lxAxes, so the axe loop further down
			// draws whatever lxAxes holds at that point.
			lxNewAxeListForSpriteArray = xAxeThrow.lxAxes;

			#endregion

            #region Hit Marks

            // Lanes are drawn in the order 4, 2, 0. Each lane is followed by its poles, except
            // lane 0, which has none drawn. Each target is placed by its own v2Pos with origin
            // (67, 120).
            List<AxeThrowingGame.Target> lxForSpriteArray_4 = xAxeThrow.lxLaneOfTargets[4];
            for (int i = 0; i < lxForSpriteArray_4.Count; i++)
            {
                Texture2D txTarget = xTextureHandler.AxeThrow_Target_Goblin;

                // Only type "Goblin" is switched per lane: lane 4 shows the zombie art, lane 2 the
                // elf and lane 0 the goblin, with a hit variant once bHit is set. Any other type
                // keeps the plain goblin texture in every lane.
                if (lxForSpriteArray_4[i].sTargetType == "Goblin")
                {
                    if (lxForSpriteArray_4[i].bHit == false)
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_Zombie;
                    }
                    else
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_ZombieHit;
                    }
                }


                spriteBatch.Draw(txTarget, v2Offset + lxForSpriteArray_4[i].v2Pos * fResolutionScale, null, Color.White, 0, new Vector2(67, 120), fResolutionScale, SpriteEffects.None, 1);

                // Each float in lfHitAxes is a horizontal offset from the target position in base
                // units. The stuck axe is drawn 54 units above the target point.
                for (int j = 0; j < lxForSpriteArray_4[i].lfHitAxes.Count; j++)
                {
                    float OffsetX = lxForSpriteArray_4[i].lfHitAxes[j];

                    spriteBatch.Draw(xTextureHandler.AxeThrow_Axe_Stuck, v2Offset + (lxForSpriteArray_4[i].v2Pos + new Vector2(OffsetX, -54)) * fResolutionScale, null, Color.White, 0, new Vector2(19, 28), fResolutionScale, SpriteEffects.None, 1);
                }
            }

            for(int i = 0; i < xAxeThrow.lxPoles.Count; i++)
            {
                if(xAxeThrow.lxPoles[i].iLane == 4)
                {
                    // Pole frames sit side by side in one row, 100x150 each. iFrame 3 selects the
                    // source rectangle starting at x = 300.
                    spriteBatch.Draw(xTextureHandler.AxeThrow_Target_Block, v2Offset + xAxeThrow.lxPoles[i].v2Pos * fResolutionScale, new Rectangle(100 * xAxeThrow.lxPoles[i].iFrame, 0, 100, 150), Color.White, 0, new Vector2(50, 110), fResolutionScale, SpriteEffects.None, 1);
                }
            }


            // Same drawing as lane 4, but the "Goblin" type uses the elf textures.
            List<AxeThrowingGame.Target> lxForSpriteArray_2 = xAxeThrow.lxLaneOfTargets[2];
            for (int i = 0; i < lxForSpriteArray_2.Count; i++)
            {
                Texture2D txTarget = xTextureHandler.AxeThrow_Target_Goblin;

                if (lxForSpriteArray_2[i].sTargetType == "Goblin")
                {
                    if (lxForSpriteArray_2[i].bHit == false)
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_Elf;
                    }
                    else
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_ElfHit;
                    }
                }

                
                spriteBatch.Draw(txTarget, v2Offset + lxForSpriteArray_2[i].v2Pos * fResolutionScale, null, Color.White, 0, new Vector2(67, 120), fResolutionScale, SpriteEffects.None, 1);

                for (int j = 0; j < lxForSpriteArray_2[i].lfHitAxes.Count; j++)
                {
                    float OffsetX = lxForSpriteArray_2[i].lfHitAxes[j];

                    spriteBatch.Draw(xTextureHandler.AxeThrow_Axe_Stuck, v2Offset + (lxForSpriteArray_2[i].v2Pos + new Vector2(OffsetX, -54)) * fResolutionScale, null, Color.White, 0, new Vector2(19, 28), fResolutionScale, SpriteEffects.None, 1);
                }
            }
            for (int i = 0; i < xAxeThrow.lxPoles.Count; i++)
            {
                if (xAxeThrow.lxPoles[i].iLane == 2)
                {
                    spriteBatch.Draw(xTextureHandler.AxeThrow_Target_Block, v2Offset + xAxeThrow.lxPoles[i].v2Pos * fResolutionScale, new Rectangle(100 * xAxeThrow.lxPoles[i].iFrame, 0, 100, 150), Color.White, 0, new Vector2(50, 110), fResolutionScale, SpriteEffects.None, 1);
                }
            }



            // Same drawing as lane 4, but the "Goblin" type keeps the goblin textures, so only the
            // hit flag changes the image here.
            List<AxeThrowingGame.Target> lxForSpriteArray_0 = xAxeThrow.lxLaneOfTargets[0];
            for (int i = 0; i < lxForSpriteArray_0.Count; i++)
            {
                Texture2D txTarget = xTextureHandler.AxeThrow_Target_Goblin;

                if (lxForSpriteArray_0[i].sTargetType == "Goblin")
                {
                    if (lxForSpriteArray_0[i].bHit == false)
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_Goblin;
                    }
                    else
                    {
                        txTarget = xTextureHandler.AxeThrow_Target_GoblinHit;
                    }
                }


                spriteBatch.Draw(txTarget, v2Offset + lxForSpriteArray_0[i].v2Pos * fResolutionScale, null, Color.White, 0, new Vector2(67, 120), fResolutionScale, SpriteEffects.None, 1);

                for (int j = 0; j < lxForSpriteArray_0[i].lfHitAxes.Count; j++)
                {
                    float OffsetX = lxForSpriteArray_0[i].lfHitAxes[j];

                    spriteBatch.Draw(xTextureHandler.AxeThrow_Axe_Stuck, v2Offset + (lxForSpriteArray_0[i].v2Pos + new Vector2(OffsetX, -54)) * fResolutionScale, null, Color.White, 0, new Vector2(19, 28), fResolutionScale, SpriteEffects.None, 1);
                }
            }

            #endregion

            #endregion

            #region foreground

            float scaleThis2 = 1;

            scaleThis2 = fScreenHeight / 1080f;

            // Uses the same scale and origin as the background, so the two layers stay aligned.
            // This one is passed layer depth 0, while the background uses 1.
            spriteBatch.Draw(xTextureHandler.AxeThrow_BgrTop, v2Offset, null, Color.White, 0, new Vector2(285, 65), scaleThis2, SpriteEffects.None, 0);
			
				#endregion

			#region Interface

			// Draws one icon per remaining axe, 60 units apart, starting at x = 341. With three
			// axes left they sit at 341, 401 and 461, all at y = 618.
			for (int i = 0; i < xAxeThrow.iRemainingAxes; i++)
			{
				spriteBatch.Draw(xTextureHandler.AxeThrow_Axe_Ammo, v2Offset + new Vector2(341 + i * 60, 618) * fResolutionScale, null, Color.White, 0, new Vector2(38, 46), fResolutionScale, SpriteEffects.None, 1);
				
			}

			#endregion
		
			



			#region Character + Crowd
			
			// Player Character

			spriteBatch.Draw(xAxeThrow.xChar.txAnimation, v2Offset + (xAxeThrow.xChar.v2Pos) * fResolutionScale, new Rectangle((xAxeThrow.xChar.iFrame % 4) * 300, (xAxeThrow.xChar.iFrame/4) * 300, 300, 300), Color.White, 0, new Vector2(153, 177), fResolutionScale, SpriteEffects.None, 1);

			// Crowd NPCs

			for (int i = 0; i < xAxeThrow.lxCrowd.Count; i++)
			{
				// Crowd and player sheets use 300x300 cells, four per row. iFrame 5 gives column 5
				// % 4 = 1 and row 5 / 4 = 1, so the source rectangle is (300, 300).
				spriteBatch.Draw(xAxeThrow.lxCrowd[i].txTexture, v2Offset + (xAxeThrow.lxCrowd[i].v2Pos) * fResolutionScale, new Rectangle((xAxeThrow.lxCrowd[i].iFrame % 4) * 300, (xAxeThrow.lxCrowd[i].iFrame/4) * 300, 300, 300), Color.White, 0, new Vector2(153, 177), fResolutionScale, SpriteEffects.None, 1);

			}

			#endregion

			#region Axes

			for (int i = 0; i < lxNewAxeListForSpriteArray.Count; i++)
			{
				// Axe sheets use 150x150 cells, four per row, so iFrame 6 reads the cell at (300,
				// 150).
				spriteBatch.Draw(lxNewAxeListForSpriteArray[i].txTexture, v2Offset + (lxNewAxeListForSpriteArray[i].v2Pos) * fResolutionScale, new Rectangle((lxNewAxeListForSpriteArray[i].iFrame % 4) * 150, (lxNewAxeListForSpriteArray[i].iFrame/4) * 150, 150, 150), Color.White, 0, new Vector2(77, 66), fResolutionScale, SpriteEffects.None, 1);
			}

			#endregion

			#region Numbers and Texts for in-game

			SpriteFont xSpriteFont = libFonts.ScoreMenuSecondTitle;

			// The speech bubble and the gold icon frame the running score. The gold icon uses a
			// top-left origin, unlike the centred sprites.
			spriteBatch.Draw(xTextureHandler.AxeThrow_Interface_Bubble, v2Offset + new Vector2(995, 677) * fResolutionScale, null, Color.White, 0, new Vector2(99, 272), fResolutionScale, SpriteEffects.None, 1);
			spriteBatch.Draw(xTextureHandler.AxeThrow_Interface_Gold, v2Offset + new Vector2(937, 506) * fResolutionScale, null, Color.White, 0, new Vector2(0, 0), fResolutionScale, SpriteEffects.None, 1);

			// The score is drawn left-aligned at 1.1 times the scene scale, just to the right of
			// the gold icon.
			RenderStyledNumber(xAxeThrow.iScore, Color.White, v2Offset + new Vector2(1040, 526) * fResolutionScale, "Left", false, fResolutionScale*1.1f, 1, 0, "GUI");

		

			for (int i = 0; i < xAxeThrow.lxTextEffects.Count; i++)
			{
				float fAlpha = 1;
				// An effect is opaque until iExistTime drops below 40. From there alpha is
				// iExistTime / 40, so 20 gives 0.5 and 0 gives fully transparent.
				if (xAxeThrow.lxTextEffects[i].iExistTime < 40)
				{
					fAlpha = xAxeThrow.lxTextEffects[i].iExistTime/40f;
				}

				// Plain text is light blue and centred on its position, using half its measured
				// size as the origin.
				if (xAxeThrow.lxTextEffects[i].enType == AxeThrowingGame.TextEffect.Type.Text)
				{

					spriteBatch.DrawString(xSpriteFont, xAxeThrow.lxTextEffects[i].sText, v2Offset + xAxeThrow.lxTextEffects[i].v2Pos * fResolutionScale, new Color(Color.LightBlue, fAlpha), 0, xSpriteFont.MeasureString(xAxeThrow.lxTextEffects[i].sText) / 2, fResolutionScale, SpriteEffects.None, 0);
				}
				else if (xAxeThrow.lxTextEffects[i].enType == AxeThrowingGame.TextEffect.Type.Score)
				{
					// Score popups use RenderStyledNumber centred at normal scale, with the same
					// alpha.
					RenderStyledNumber(xAxeThrow.lxTextEffects[i].iNumber, Color.White, v2Offset + xAxeThrow.lxTextEffects[i].v2Pos * fResolutionScale, "Center", false, fResolutionScale, fAlpha, 0, "GUI");
				}
				else if (xAxeThrow.lxTextEffects[i].enType == AxeThrowingGame.TextEffect.Type.Combo)
				{
					// A combo draws its badge at the effect position and the combo count offset by
					// (145, 22) base units to its right.
					spriteBatch.Draw(xTextureHandler.AxeThrow_Interface_Combo, v2Offset + (xAxeThrow.lxTextEffects[i].v2Pos) * fResolutionScale, null, new Color(Color.White, fAlpha), 0, new Vector2(0, 0), fResolutionScale, SpriteEffects.None, 1);
					RenderStyledNumber(xAxeThrow.lxTextEffects[i].iNumber, Color.White, v2Offset + (xAxeThrow.lxTextEffects[i].v2Pos + new Vector2(145, 22)) * fResolutionScale, "Left", false, fResolutionScale*1.1f, fAlpha, 0, "Score");
				}
			}


			#endregion

			#region Menu

			// The overlay is drawn last, so it appears after the whole scene. Any value other than
			// 1, 2 or 3 draws no overlay.
			if (iMainMenu == 1)
			{
				AxeThrow_RenderPauseMenu();
			}
			else if (iMainMenu == 2)
			{
				AxeThrow_RenderScoreBoard();
			}
			else if (iMainMenu == 3)
			{
				AxeThrow_RenderHelp();
			}
		
			#endregion
		}
		
		
		/// <summary>
		/// Draws the end-of-round board with the score, the high score and three buttons. It shares
		/// the pop-in and fade-out logic and the Menu_Pause selection state with the pause menu.
		/// </summary>
		private void AxeThrow_RenderScoreBoard()
		{
            Color cColor = Color.White;

            float fScalePop = 1;
            float fAlpha = 1;
            Color cFade = Color.White;

            // iMenuFade advances on every call. Scale climbs from 0.95 toward about 1.015 over the
            // first 12 calls, then eases to 1 at call 17. For example, iMenuFade 6 gives 0.95 +
            // 0.07 * 6 / 13 ≈ 0.982. The animation only replays if iMenuFade is set back below 17.
            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScalePop = 0.95f + 0.07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScalePop = 1.02f - 0.02f * (iMenuFade / (float)17);
            }

            if (iMenuFade < 17)
            {
                // Alpha rises from 0.4 to 1 across the first 17 calls. At iMenuFade 1 it is about
                // 0.435.
                fAlpha = 0.4f + 0.6f * (iMenuFade / (float)17);
                cFade = new Color(Color.White,fAlpha);
            }

            // A non-negative iMenuFadeOut starts a closing animation that overrides the pop-in
            // values above. It drops by 100 per call, so starting from 1000 it passes 900 (scale
            // 0.97, alpha 0.905) and reaches 0 after ten calls.
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScalePop = 0.7f + 0.3f * (iMenuFadeOut / (float)1000);
                fAlpha = 0.05f + 0.95f * (iMenuFadeOut / (float)1000);
                cFade = new Color(Color.White, fAlpha);

                // Once the countdown runs out, the overlay is closed by setting iMainMenu to 0,
                // and the countdown is parked at -1 so this branch stops running.
                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }

            }

			// Menus are drawn at a fixed pixel scale and centred on the screen, not placed through
			// the scene offset and scale.
			float fResolutionScale = 1;
			Vector2 v2Squeeze = new Vector2(0.55f, 1);
			// The panel is the 480x640 top-left region of txPauseMenu, drawn with its centre on
			// the screen centre.
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cFade, 0, new Vector2(240, 320), fScalePop * fResolutionScale, SpriteEffects.None, 1);

			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 270 * fResolutionScale), new Rectangle(517, 390, 258, 116), cFade, 0, new Vector2(129, 58), fScalePop * fResolutionScale, SpriteEffects.None, 1);

			spriteBatch.DrawString(fontCodexEntry, "Score", new Vector2(screenWidth / 2, screenHeight / 2 - 190) - (fontCodexEntry.MeasureString("Score") / 2), cFade);
	        spriteBatch.DrawString(fontLarge, "" + xAxeThrow.iScore, new Vector2(screenWidth / 2, screenHeight / 2 - 140) - (fontLarge.MeasureString("" + xAxeThrow.iScore) / 2), cFade);          
	        spriteBatch.DrawString(fontCodexEntry, "High Score", new Vector2(screenWidth / 2, screenHeight / 2 - 80) - (fontCodexEntry.MeasureString("High Score") / 2), cFade);
			// The value is offset by half the measured size of the string "5000", so its position
			// does not depend on how many digits the high score has.
			spriteBatch.DrawString(fontLarge, "" + xAxeThrow.iHighScore, new Vector2(screenWidth / 2, screenHeight / 2 - 30) - (fontLarge.MeasureString("5000") / 2), cFade);

			#region Buttons

			Vector2 v2SourceOffset = new Vector2(158, 42);

            int iColorOption = 0;
            // Each button picks one of three stacked 84-pixel-high states in txPauseMenu. A
            // matching m_iChoise gives state 2 and wins over a matching m_iSelected, which gives
            // state 1; otherwise state 0. So the source y is 120, 204 or 288.
            if (Menu_Pause.m_iChoise == 1)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 1)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            // Buttons use cFade for their fade but not fScalePop, so they fade without the panel's
            // pop.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 80 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 2)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 2)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 150 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 3)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 3)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 220 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);

			#endregion
			
			#region PauseMenu Text

			Vector2 v2tOffset = new Vector2(crPauseMenuOption[0].Width / 2, crPauseMenuOption[0].Height / 2);
			
			// Each label is centred on its button's y, minus half its measured height, plus 2
			// pixels. The button order here, RESTART, MAIN MENU and EXIT GAME, matches Menu_Pause
			// indices 1 to 3.
			spriteBatch.DrawString(fontMenu, "RESTART", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESTART").X / 2, screenHeight / 2 + 80 * fResolutionScale - fontMenu.MeasureString("RESTART").Y / 2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "MAIN MENU", new Vector2(screenWidth / 2 - fontMenu.MeasureString("MAIN MENU").X / 2, screenHeight / 2 + 150 * fResolutionScale - fontMenu.MeasureString("MAIN MENU").Y/2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "EXIT GAME", new Vector2(screenWidth / 2 - fontMenu.MeasureString("EXIT GAME").X / 2, screenHeight / 2 + 220 * fResolutionScale - fontMenu.MeasureString("EXIT GAME").Y/2 + 2), new Color(cColor, fAlpha));

			#endregion

		}

		
		/// <summary>
		/// Draws the in-game pause overlay with five buttons. It uses the same fade fields and
		/// Menu_Pause indices as the scoreboard, with its buttons spaced 90 pixels apart from -160
		/// to +200.
		/// </summary>
		private void AxeThrow_RenderPauseMenu()
		{

            Color cColor = Color.White;

            float fScalePop = 1;
            float fAlpha = 1;
            Color cFade = Color.White;

            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScalePop = 0.95f + 0.07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScalePop = 1.02f - 0.02f * (iMenuFade / (float)17);
            }

            if (iMenuFade < 17)
            {
                fAlpha = 0.4f + 0.6f * (iMenuFade / (float)17);
                cFade = new Color(Color.White, fAlpha);
            }

            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScalePop = 0.7f + 0.3f * (iMenuFadeOut / (float)1000);
                fAlpha = 0.05f + 0.95f * (iMenuFadeOut / (float)1000);
                cFade = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }

            }

			float fResolutionScale = 1;
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cFade, 0, new Vector2(240, 320), fScalePop * fResolutionScale, SpriteEffects.None, 1);

            // The title art comes from the region at (527, 0), sized 240x106, which differs from
            // the scoreboard's title region.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 270 * fResolutionScale), new Rectangle(527, 0, 240, 106), cFade, 0, new Vector2(120, 58), fScalePop * fResolutionScale, SpriteEffects.None, 1);

			#region Buttons

			Vector2 v2SourceOffset = new Vector2(158, 42);

            int iColorOption = 0;
            // The same three-state selection applies to all five buttons. Index 1 is RESUME and
            // index 5 is EXIT GAME, in the order the labels are drawn below.
            if (Menu_Pause.m_iChoise == 1)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 1)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 160 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 2)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 2)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 70 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 3)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 3)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 20 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 4)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 4)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 110 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);
            if (Menu_Pause.m_iChoise == 5)
            {
                iColorOption = 2;
            }
            else if (Menu_Pause.m_iSelected == 5)
            {
                iColorOption = 1;
            }
            else
            {
                iColorOption = 0;
            }
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 200 * fResolutionScale), new Rectangle(525, 120 + 84 * iColorOption, 316, 84), cFade, 0, v2SourceOffset, fResolutionScale, SpriteEffects.None, 1);

			#endregion
			
			#region PauseMenu Text

			Vector2 v2tOffset = new Vector2(crPauseMenuOption[0].Width / 2, crPauseMenuOption[0].Height / 2);

			// Labels follow the button order and y-positions above and are drawn with the fade
			// alpha.
			spriteBatch.DrawString(fontMenu, "RESUME", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESUME").X / 2, screenHeight / 2 - 160 * fResolutionScale - fontMenu.MeasureString("RESUME").Y / 2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "RESTART", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESTART").X / 2, screenHeight / 2 - 70 * fResolutionScale - fontMenu.MeasureString("RESTART").Y/2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "OPTIONS", new Vector2(screenWidth / 2 - fontMenu.MeasureString("OPTIONS").X / 2, screenHeight / 2 + 20 * fResolutionScale - fontMenu.MeasureString("OPTIONS").Y / 2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "MAIN MENU", new Vector2(screenWidth / 2 - fontMenu.MeasureString("MAIN MENU").X / 2, screenHeight / 2 + 110 * fResolutionScale - fontMenu.MeasureString("MAIN MENU").Y / 2 + 2), new Color(cColor, fAlpha));
			spriteBatch.DrawString(fontMenu, "EXIT GAME", new Vector2(screenWidth / 2 - fontMenu.MeasureString("EXIT GAME").X / 2, screenHeight / 2 + 200 * fResolutionScale - fontMenu.MeasureString("EXIT GAME").Y/2 + 2), new Color(cColor, fAlpha));

			#endregion

		}

        /// <summary>
        /// Shows the help image with the shared pop-in and fade-out animation. Like the other
        /// overlays, it closes itself by resetting iMainMenu when iMenuFadeOut runs out.
        /// </summary>
        private void AxeThrow_RenderHelp()
        {
            Color cColor = Color.White;

            float fScalePop = 1;
            float fAlpha = 1;
            Color cFade = Color.White;

            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScalePop = 0.95f + 0.07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScalePop = 1.02f - 0.02f * (iMenuFade / (float)17);
            }

            if (iMenuFade < 17)
            {
                fAlpha = 0.4f + 0.6f * (iMenuFade / (float)17);
                cFade = new Color(Color.White, fAlpha);
            }

            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScalePop = 0.7f + 0.3f * (iMenuFadeOut / (float)1000);
                fAlpha = 0.05f + 0.95f * (iMenuFadeOut / (float)1000);
                cFade = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }

            }

            float fResolutionScale = 1;

            // The origin is half the image size, so the image is centred on the screen whatever
            // its dimensions.
            spriteBatch.Draw(xTextureHandler.AxeThrow_Interface_Help, new Vector2(screenWidth / 2, screenHeight / 2), null, cFade, 0, new Vector2(xTextureHandler.AxeThrow_Interface_Help.Width, xTextureHandler.AxeThrow_Interface_Help.Height) / 2, fScalePop * fResolutionScale, SpriteEffects.None, 1);

        }

        #endregion





    }
}
