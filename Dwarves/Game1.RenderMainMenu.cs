/*
 * Draws one frame of the animated main-menu scene and, when a submenu is open, its overlay, then
 * advances the menu's own timers and counters as it draws. All artwork is authored for a 1920-wide
 * canvas and scaled to the window width, with any leftover height split evenly above and below.
 * Most layers pick a sprite-sheet cell from the shared frame counter iTrueFrameUpdates, and the
 * selected top-level entry (Menu_Main.m_iSelectedLv1) either freezes a layer on its first cell or
 * adds a highlight sprite. The method reads and writes state on Menu_Main and on Game1 fields such
 * as iMenuFade, iMenuFadeOut and iStateProgressB, so it must run once per frame, between the
 * sprite batch's begin and end, for the fades and countdowns to advance at the intended rate.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
                /// <summary>
                /// Emits every main-menu draw call for the current frame, back to front:
                /// background, animated props, midground, front bushes, foreground, clickable props
                /// and highlights, credits panel, submenu overlay, info bubble, version text and
                /// finally the black fade-in. Besides drawing, it mutates Menu_Main (twinkle list,
                /// twinkle timer, info bubble texts, submenu reset after fade-out) and the intro
                /// progress counters, so calling it twice in one frame would double those steps.
                /// </summary>
                void RenderMainMenu()
        {
            // Sets the shared debug label so other code can tell that the main-menu render path
            // ran this frame.
            sDebug3 = "Render Main";
            // Scale factor from the 1920-wide authoring canvas to the window; every position and
            // size below is written in canvas units and multiplied by it. Example: a 1280-wide
            // window gives 1280 / 1920 = 0.6667, so canvas x 1055 lands at about 703 pixels.
            float iScreenScaleWidth = screenWidth / 1920f; //Scale for Width
            // Height left over after the 1080-tall canvas is scaled to the window width. Example:
            // 1280x800 scales the art to 720 tall, leaving 80 pixels; an ultrawide window makes
            // this negative, so the art overhangs top and bottom.
            float fNeededShiftY = screenHeight - 1080f * iScreenScaleWidth;
            // Half of the leftover height, so the scene is centred vertically; every
            // canvas-anchored layer adds this shift before drawing.
            Vector2 v2BackgroundShift = new Vector2(0, fNeededShiftY / 2);

            //Menu Background
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuBackground, v2BackgroundShift, null, Color.White, 0, new Vector2(0, 228), iScreenScaleWidth, SpriteEffects.None, 1f);

            // Reused for each layer as the current animation cell index; each block recomputes it
            // from iTrueFrameUpdates at its own speed before using it.
            int frame;

            //Dragon eyes
            if ((iTrueFrameUpdates / 240) % 5 == 2)
            {
                // Only the third of every five 240-frame windows shows the eyes, and this is the
                // position inside that window (0 to 239).
                frame = iTrueFrameUpdates % 240;
                float fEyeAlpha = 1f; //First 1.3 seconds fade in
                // Alpha ramps linearly over the first 80 frames, stays at 1 between 80 and 160,
                // then ramps down. Example: frame 200 gives (80 - 40) / 80 = 0.5.
                if (frame < 80) fEyeAlpha = frame / 80f;
                //Last 1.3 seconds fade out, and 4/5's of the time there's no event
                else if (frame > 160) fEyeAlpha = (80 - (frame - 160)) / 80f;
                // The eyes are drawn unscaled beyond the canvas scale, with the colour's alpha
                // carrying the fade.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuDragonEyes, v2BackgroundShift + new Vector2(1055, 435) * iScreenScaleWidth,
                    null, new Color(Color.White, fEyeAlpha), 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }

            //Score Highlight
            if (Menu_Main.m_iSelectedLv1 == 6)
            {
                // Selection value 6 is the Score entry, matching the header text the info bubble
                // uses further down.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Score, v2BackgroundShift + new Vector2(1115, 232) * iScreenScaleWidth, null, Color.White, 0f,
                    Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
            }

            //Twinkling thingies on the treasure
            if (Menu_Main.iTimeToNextTwinkle <= 0)
            {
                // Next twinkle spawns after 40 to 89 frames, since Next(50) returns 0 to 49.
                Menu_Main.iTimeToNextTwinkle = 40 + randomizer.Next(50);
                Vector2 v2Twink;
                // One draw in four picks the smaller lower region, otherwise the larger upper
                // region; both rectangles are in canvas units.
                if (randomizer.Next(4) == 0) v2Twink = new Vector2(1131 + randomizer.Next(83), 571 + randomizer.Next(44));
                else v2Twink = new Vector2(1188 + randomizer.Next(95), 466 + randomizer.Next(121));
                // Each twinkle lives 60 to 79 frames; its counter starts at whatever the
                // MainMenuTreasureTwinkle constructor sets and is advanced only in the loop below.
                Menu_Main.lxTreasureTwinkle.Add(new MainMenuTreasureTwinkle(v2Twink, 60 + randomizer.Next(20)));
            }
            else Menu_Main.iTimeToNextTwinkle--;
            // Draws, ages and culls every live twinkle in one pass; removal happens in place, so
            // the index is adjusted after each RemoveAt.
            for (int i = 0; i < Menu_Main.lxTreasureTwinkle.Count; i++)
            {
                // Stored positions are canvas units, so only the scale is applied here.
                Vector2 v2Pos = Menu_Main.lxTreasureTwinkle[i].v2Pos * iScreenScaleWidth;

                // Cell column is the twinkle's age as a fraction of its lifetime, stretched over
                // 20 cells 64 pixels apart; the origin of (32, 32) centres it and 0.4 shrinks it.
                // Example: counter 30, death 60 gives 0.5 * 20 = 10, so the source x is 640.
                spriteBatch.Draw(txGlitter, v2Pos, new Rectangle(64 * (int)((float)Menu_Main.lxTreasureTwinkle[i].iCounter / (float)Menu_Main.lxTreasureTwinkle[i].iDeath * 20), 0, ciBlockWidth, ciBlockWidth),
                    Color.White, 0, new Vector2(32, 32), 0.4f, SpriteEffects.None, 1f);
                // Aging happens after drawing, so a new twinkle shows cell 0 on its first frame.
                ++Menu_Main.lxTreasureTwinkle[i].iCounter;
                // Post-decrementing i makes the next iteration revisit the same index, which now
                // holds the entry that followed the removed one, so no twinkle is skipped.
                if (Menu_Main.lxTreasureTwinkle[i].iCounter >= Menu_Main.lxTreasureTwinkle[i].iDeath) Menu_Main.lxTreasureTwinkle.RemoveAt(i--);
            }

            //Mosspiggy on the Sword
            frame = iTrueFrameUpdates / 7 % 15;
            // The sheet is five cells wide and three tall, 15 frames advancing every 7 updates.
            // Example: iTrueFrameUpdates 100 gives 100 / 7 = 14, column 4, row 2, source (160,
            // 150, 40, 75).
            int iColumn = frame % 5;
            int iRow = frame / 5;
            // Drawn at twice the canvas scale, so the 40x75 cell covers 80x150 canvas units.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuMosspigg, v2BackgroundShift + new Vector2(502, 450) * iScreenScaleWidth, new Rectangle(iColumn * 40, iRow * 75, 40, 75),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 2, SpriteEffects.None, 1f);

            //Bush
            frame = iTrueFrameUpdates / 6 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // Same 5x3 layout as the other props, here with 200x100 cells stepping every 6
            // updates.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuBush, v2BackgroundShift + new Vector2(650, 528) * iScreenScaleWidth, new Rectangle(iColumn * 200, iRow * 100, 200, 100),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);



            //Lizard
            frame = iTrueFrameUpdates / 5 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // 50x50 cells at 1.6 times the canvas scale, stepping every 5 updates.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuLizard, v2BackgroundShift + new Vector2(720, 150) * iScreenScaleWidth, new Rectangle(iColumn * 50, iRow * 50, 50, 50),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.6f, SpriteEffects.None, 1f);

            //Fire
            frame = iTrueFrameUpdates / 5 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // All three flames share one cell index, so they flicker in step; each is a 40x80 cell
            // drawn at three times the canvas scale.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuFire, v2BackgroundShift + new Vector2(1265, 373) * iScreenScaleWidth, new Rectangle(iColumn * 40, iRow * 80, 40, 80),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 3, SpriteEffects.None, 1f);
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuFire, v2BackgroundShift + new Vector2(1380, 331) * iScreenScaleWidth, new Rectangle(iColumn * 40, iRow * 80, 40, 80),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 3, SpriteEffects.None, 1f);
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuFire, v2BackgroundShift + new Vector2(1536, 326) * iScreenScaleWidth, new Rectangle(iColumn * 40, iRow * 80, 40, 80),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 3, SpriteEffects.None, 1f);

            //Lots of Dwarfs
            frame = iTrueFrameUpdates / 4 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // Large 380x208 cells at the fastest prop rate of one step every 4 updates.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuLotsofDwarfs, v2BackgroundShift + new Vector2(1040, 540) * iScreenScaleWidth, new Rectangle(iColumn * 380, iRow * 208, 380, 208),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1, SpriteEffects.None, 1f);

            //Door Animation
            if (Menu_Main.m_iDoorAnimation == 0) frame = 0;
            else frame = (int)(Menu_Main.m_iDoorAnimation / 60f * 14f);
            // The door cell index is not time-driven but follows Menu_Main.m_iDoorAnimation mapped
            // from 0..60 onto 0..14. Example: 60 gives 14, column 4, row 2; 30 gives 7, column 2,
            // row 1.
            iColumn = frame % 5;
            iRow = frame / 5;
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuDoor, v2BackgroundShift + new Vector2(1660, 110) * iScreenScaleWidth, new Rectangle(iColumn * 222, iRow * 466, 222, 466),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.3f, SpriteEffects.None, 1f);

            //Dwarflord
            frame = iTrueFrameUpdates / 5 % 15;
            // Value 7 is the Campaign entry; while it is selected the lord and the flag below hold
            // still on their first cell and a selection overlay is added instead.
            iColumn = frame % 5;
            iRow = frame / 5;
            if (Menu_Main.m_iSelectedLv1 != 7)
            {
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuDwarflord, v2BackgroundShift + new Vector2(1280, 320) * iScreenScaleWidth, new Rectangle(iColumn * 300, iRow * 400, 300, 400),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
            }
            else
            {
                // Frozen pose: the first cell of the sheet, drawn at the same place and scale as
                // the animated one.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuDwarflord, v2BackgroundShift + new Vector2(1280, 320) * iScreenScaleWidth, new Rectangle(0, 0, 300, 400),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
            }
            //Campaign Flag
            frame = iTrueFrameUpdates / 7 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // Same Campaign check as for the lord, so both props freeze together.
            if (Menu_Main.m_iSelectedLv1 != 7)
            {
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuFlag, v2BackgroundShift + new Vector2(1545, 395) * iScreenScaleWidth, new Rectangle(iColumn * 280, iRow * 90, 280, 90),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }
            else
            {
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuFlag, v2BackgroundShift + new Vector2(1545, 395) * iScreenScaleWidth, new Rectangle(0, 0, 280, 90),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
                // The Campaign highlight is anchored near the lord rather than the flag, and drawn
                // after the flag so it sits over it.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Campaign, v2BackgroundShift + new Vector2(1280, 340) * iScreenScaleWidth, null, Color.White, 0f,
                    Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }

            //Drow
            frame = iTrueFrameUpdates / 5 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // 100x190 cells at 1.2 times the canvas scale.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuDrow, v2BackgroundShift + new Vector2(830, 520) * iScreenScaleWidth, new Rectangle(iColumn * 100, iRow * 190, 100, 190),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);

                // The Skirmish sheet is four cells wide, so 15 frames span four rows. Example:
                // frame 14 gives column 2, row 3, source (834, 1356).
                frame = iTrueFrameUpdates / 5 % 15; //10 - 15
                iColumn = frame % 4;
                iRow = frame / 4;

            // Value 3 is the Bonus Modes entry; when it is hovered the prop freezes on its first
            // cell under a highlight, otherwise it animates.
            if (Menu_Main.m_iSelectedLv1 != 3)
            {
                // The spark sheet is used during the first 75 frames of every 750, that is while
                // (iTrueFrameUpdates / 75) % 10 is 0.
                if ((iTrueFrameUpdates / 75) % 10 == 0) //Every 10th event, only without a selection
                {
                    // Spark variant uses the same cell grid as the plain sheet, so iColumn and iRow carry
                    // over.
                    spriteBatch.Draw(xTextureHandler.GUI_MainMenuSkirmish_Spark, v2BackgroundShift + new Vector2(365, 270) * iScreenScaleWidth, new Rectangle(iColumn * 417, iRow * 452, 417, 452),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.4f, SpriteEffects.None, 1f);
                }
                else
                {
                    spriteBatch.Draw(xTextureHandler.GUI_MainMenuSkirmish, v2BackgroundShift + new Vector2(365, 270) * iScreenScaleWidth, new Rectangle(iColumn * 417, iRow * 452, 417, 452),
                        Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.4f, SpriteEffects.None, 1f);
                }
            }
            else
            {
                // Frozen first cell, then the highlight drawn over it with the same scale so the
                // two align.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSkirmish, v2BackgroundShift + new Vector2(365, 270) * iScreenScaleWidth, new Rectangle(0, 0, 417, 452),
                               Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.4f, SpriteEffects.None, 1f);
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Skirmish, v2BackgroundShift + new Vector2(365, 270) * iScreenScaleWidth, null, Color.White, 0f,
                Vector2.Zero, iScreenScaleWidth * 1.4f, SpriteEffects.None, 1f);
            }

            //Water
            frame = iTrueFrameUpdates / 5 % 15;
            // Water uses a three-column layout, so frames 0 to 14 fill five rows of 550x300 cells.
            iColumn = frame % 3;
            iRow = frame / 3;
            // Water is hidden at 0 and rises 2.5 canvas units per step of m_iWaterAnimation.
            // Example: 40 places its top at canvas y 980 - 100 = 880.
            if (Menu_Main.m_iWaterAnimation > 0)
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuWater, v2BackgroundShift + new Vector2(145, 980 - Menu_Main.m_iWaterAnimation * 2.5f) * iScreenScaleWidth, new Rectangle(iColumn * 550, iRow * 300, 550, 300),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1, SpriteEffects.None, 1f);

            //Midground
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuMidground, v2BackgroundShift, null, Color.White, 0, new Vector2(0, 228), iScreenScaleWidth, SpriteEffects.None, 1f);

            //Bushs
            frame = iTrueFrameUpdates / 7 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // Front bushes are drawn after the midground and before the foreground, so they sit
            // between those two full-screen layers.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuBushF, v2BackgroundShift + new Vector2(615, 680) * iScreenScaleWidth, new Rectangle(iColumn * 241, iRow * 190, 241, 190),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1f);

            //Foreground
            spriteBatch.Draw(xTextureHandler.GUI_MainMenuForeground, v2BackgroundShift, null, Color.White, 0, new Vector2(0, 228), iScreenScaleWidth, SpriteEffects.None, 1f);

            //Codex
            frame = iTrueFrameUpdates / 7 % 15;
            iColumn = frame % 5;
            iRow = frame / 5;
            // Value 2 is the Codex entry; selecting it freezes the codex on its first cell and
            // adds its highlight.
            if (Menu_Main.m_iSelectedLv1 != 2)
            {
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuCodex_A, v2BackgroundShift + new Vector2(1600, 720) * iScreenScaleWidth, new Rectangle(iColumn * 241, iRow * 190, 241, 190),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }
            else
            {
                // Frozen first cell; the highlight below uses the same origin and scale so it
                // lines up exactly.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuCodex_A, v2BackgroundShift + new Vector2(1600, 720) * iScreenScaleWidth, new Rectangle(0, 0, 241, 190),
                   Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Codex, v2BackgroundShift + new Vector2(1600, 720) * iScreenScaleWidth, null, Color.White, 0f,
                    Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }

            //TD Mode
            frame = iTrueFrameUpdates / 9 % 8;
            // Eight frames in a single row of 255x182 cells, advancing every 9 updates, so only
            // the column changes.
            spriteBatch.Draw(xTextureHandler.GUI_MainMenu_TowerDefense, v2BackgroundShift + new Vector2(1265, 725) * iScreenScaleWidth, new Rectangle(frame * 255, 0, 255, 182),
                Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            // Value 8 is the Base Defend entry; its highlight is drawn on top of the animated
            // sheet without freezing it.
            if (Menu_Main.m_iSelectedLv1 == 8) spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_TowerDefense, v2BackgroundShift + new Vector2(1265, 725) * iScreenScaleWidth,
                null, Color.White, 0f, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);

            //Arcade Screen
            if (Menu_Main.m_iSelectedLv1 == 1)
            {
                // Unlike most props, the arcade screen animates only while its entry (value 1) is
                // selected; the sheet is six cells wide by four tall, 24 frames.
                frame = iTrueFrameUpdates / 7 % 24; //8 - 24
                iColumn = frame % 6;
                iRow = frame / 6;
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuArcadescreen, v2BackgroundShift + new Vector2(970, 710) * iScreenScaleWidth, new Rectangle(iColumn * 100, iRow * 68, 100, 68),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);

                //Arcade Tophandle
                frame = iTrueFrameUpdates / 7 % 6;
                // Six handle frames in a three-by-two grid, cycling every 7 updates.
                iColumn = frame % 3;
                iRow = frame / 3;
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuStick, v2BackgroundShift + new Vector2(937, 775) * iScreenScaleWidth, new Rectangle(iColumn * 150, iRow * 68, 150, 68),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);

                //Arcade Machine
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Arcade, v2BackgroundShift + new Vector2(797, 570) * iScreenScaleWidth, null, Color.White, 0f,
                    Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
            }
            else
            {
                // When not selected, screen and handle rest on their first cells and no machine
                // highlight is drawn.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuArcadescreen, v2BackgroundShift + new Vector2(970, 710) * iScreenScaleWidth, new Rectangle(0, 0, 100, 68),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);

                //Arcade Tophandle
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuStick, v2BackgroundShift + new Vector2(937, 775) * iScreenScaleWidth, new Rectangle(0, 0, 150, 68),
                    Color.White, 0, Vector2.Zero, iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
            }

            //Options
            if (Menu_Main.m_iSelectedLv1 == 4) spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Options, v2BackgroundShift + new Vector2(0, 65) * iScreenScaleWidth,
                null, Color.White, 0f, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
            else if (Menu_Main.m_iSelectedLv1 == 5) spriteBatch.Draw(xTextureHandler.GUI_MainMenuSelection_Exit, v2BackgroundShift + new Vector2(190, 516) * iScreenScaleWidth,
                null, Color.White, 0f, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);

            //The credits shall now roll
            if (Menu_Main.m_iCreditsHover > 0)
            {
                // Number of credit pages; Menu_Main.m_iCreditsLoop is reduced modulo this to pick
                // the page, so it can grow without bound. Example: a value of 14 shows page 2.
                int iCreditAllocation = 6;
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuCredits, v2BackgroundShift + new Vector2(165f, 0f) * iScreenScaleWidth, null, Color.White, 0f,
                    new Vector2(0, 228), iScreenScaleWidth, SpriteEffects.None, 1f);

                // Centre of the credits panel: the screen centre nudged down 60 canvas units; page
                // logos and titles are placed relative to it.
                Vector2 v2CreditsPos = new Vector2(screenWidth / 2, screenHeight / 2 + 60f * iScreenScaleWidth);
                float fCreditsAlpha = 1f;
                // The panel fades in over the first 30 hover steps and stays opaque after that.
                // Example: 15 gives alpha 0.5.
                if (Menu_Main.m_iCreditsHover < 30) fCreditsAlpha = Menu_Main.m_iCreditsHover / 30f;

                string sPageTitle = "";
                Color cCreditsColor = new Color(Color.White, fCreditsAlpha);
                // Centred on the screen with the origin shifted 25 source pixels right, which
                // moves the backdrop slightly left of centre.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuCreditsBackground, new Vector2(screenWidth / 2, screenHeight / 2), null, cCreditsColor, 0f, new Vector2(xTextureHandler.GUI_MainMenuCreditsBackground.Width / 2 + 25, xTextureHandler.GUI_MainMenuCreditsBackground.Height / 2),
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                // Each page draws its title 310 canvas units above the panel centre, centred on
                // its measured size, plus the page's own logo or text.
                if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 0)
                {
                    spriteBatch.Draw(xTextureHandler.GUI_MainMenuPo2Logo, v2CreditsPos + new Vector2(30f, 0f) * iScreenScaleWidth, null, cCreditsColor, 0f,
                               new Vector2(xTextureHandler.GUI_MainMenuPo2Logo.Width, xTextureHandler.GUI_MainMenuPo2Logo.Height) / 2f,
                               iScreenScaleWidth * 0.8f, SpriteEffects.None, 1f);
                    sPageTitle = "Development";
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                }
                else if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 1)
                {
                    spriteBatch.Draw(xTextureHandler.GUI_MainMenu_Tripwire, v2CreditsPos, null, cCreditsColor, 0f,
                        new Vector2(xTextureHandler.GUI_MainMenu_Tripwire.Width, xTextureHandler.GUI_MainMenu_Tripwire.Height) / 2f,
                        iScreenScaleWidth * 0.8f, SpriteEffects.None, 1f);
                    sPageTitle = "Publishing";
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                }
                else if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 2)
                {
                    sPageTitle = "Music";
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(xTextureHandler.Logo_Tonescroll, v2CreditsPos, null, cCreditsColor, 0f,
                        new Vector2(xTextureHandler.Logo_Tonescroll.Width, xTextureHandler.Logo_Tonescroll.Height) / 2f,
                        iScreenScaleWidth * 1f, SpriteEffects.None, 1f);
                }
                else if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 3)
                {
                    // The voice cue starts whenever nothing is voicing while this page is shown,
                    // so it replays each time it finishes as long as the page stays open.
                    if (!xSoundSystem.IsPlayingVoice()) xSoundSystem.PlayVoiceCue("DiggyHole");
                    spriteBatch.Draw(xTextureHandler.GUI_MainMenu_Yogscast, v2CreditsPos - new Vector2(0f, 65f) * iScreenScaleWidth, null, cCreditsColor, 0f,
                        new Vector2(xTextureHandler.GUI_MainMenu_Yogscast.Width, xTextureHandler.GUI_MainMenu_Yogscast.Height) / 2f,
                        iScreenScaleWidth * 1.5f, SpriteEffects.None, 1f);
                    sPageTitle = "Voices";
                                       spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                }
                else if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 4)
                {
                    spriteBatch.Draw(xTextureHandler.Logo_ElectricBloo, v2CreditsPos, null, cCreditsColor, 0f,
                        new Vector2(xTextureHandler.Logo_ElectricBloo.Width, xTextureHandler.Logo_ElectricBloo.Height) / 2f,
                        iScreenScaleWidth * 0.8f, SpriteEffects.None, 1f);
                    sPageTitle = "Sound Design";
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                }
                else if (Menu_Main.m_iCreditsLoop % iCreditAllocation == 5)
                {
                    sPageTitle = "Sound Contributors";
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sPageTitle, v2CreditsPos - new Vector2(0f, 310f) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(sPageTitle) / 2f,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
                    // Names are comma-separated in one literal; some appear more than once and
                    // they are drawn in the order written.
                    string sContributors = "Sndwright, FxPebble, rivetpaw, tromp777, Larkfield42, pendulane, mossy_fern, k1tt3nz, Lumen_Q, ReTuned, Sparkwell, good_morning, MarkWendel, " +
                    "Nils Verhoff, zerplink, Grain , jomble, starsoft, Oredan, Glints_, flush41, Bounceotron, kelmorland, vandroit, HarbourTales, tolli, kebra, Bugle, obscura, KTrandOne, annabelk, Arnold_Pembry, WaveMan, " +
                    "felsaide, qwinlar, rumorio, dspoon, FxPebble, klangman, Ostel, ranvi, pulltomend, Noble, xyzsounddesign, digibirdmusic, Tomas Verendi, Pavo, ornast, mintheron, " +
                    "olivart, soundopia, kelmorland, Tqx5104, FxPebble, ancientry, frozenkits, SoftWAV, wobben, Gerold Marsk, mediaflux, tornmedia, kublai featherstone, samwarrick, pupka, mintheron, " +
                    "heraa, HarbourTales, zerplink, A_dealio, Limbo's Noise Guy, GeroldMarsk, Hum-dee, sponja,  Boris, scratchknee31, QRVU, " +
                    " Dunmore, chipspoon, QuickZ, GlitcHsProfile,  p_U_p, vandrel,  southern42,  tjfarrow,  guy, DJ Kairo, slowdaughter";
                    // String_CutToSize receives the contributor text with a 1500 limit measured in
                    // MenuButtonFont, and its result replaces the literal.
                    sContributors = String_CutToSize(sContributors, 1500, libFonts.MenuButtonFont);
                    // Anchored to the canvas rather than the panel centre, so this list keeps its
                    // place relative to the background art.
                    Vector2 v2ContributorsPos = v2BackgroundShift + new Vector2(250, 400) * iScreenScaleWidth;
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sContributors, v2ContributorsPos,
                    cCreditsColor, 0f,
                    Vector2.Zero,
                    iScreenScaleWidth, SpriteEffects.None, 1f);
                }
                // Drawn on every credits page; this method only reads m_iCreditsLoop and never
                // changes it.
                spriteBatch.DrawString(libFonts.MenuButtonFont, "Credits - Click to cycle through the amazing participants!", v2BackgroundShift + new Vector2(450, 900) * iScreenScaleWidth,
                    cCreditsColor, 0f,
                    Vector2.Zero,
                    iScreenScaleWidth * 1.2f, SpriteEffects.None, 1f);
            }
            else
            {
                spriteBatch.Draw(xTextureHandler.GUI_MainMenuCredits, v2BackgroundShift + new Vector2(165f, 0f) * iScreenScaleWidth, null, Color.White, 0f,
                    new Vector2(0, 228), iScreenScaleWidth, SpriteEffects.None, 1f);
            }

            // Level 1 means a submenu overlay is open; m_sSubmenu chooses which layout is drawn.
            if (Menu_Main.m_iMenuLevel == 1)
            {
                Color cFontColor = Color.White;
                // Scale multiplier for the overlay frame, producing a small pop on open and a
                // shrink on close.
                float fSinus = 1f; // as in Sinus
                float fAlpha = 1f; //as in opacity
                Color cAlpha = Color.White;

                //In 0.5 sec we show this menu
                iMenuFade++;
                // For the first 13 frames the scale grows from 0.95 towards about 1.015. Example:
                // iMenuFade 6 gives 0.95 + 0.07 * 6 / 13, about 0.982.
                if (iMenuFade < 13)
                {
                    // iMenuFade is counted up here every frame, so the open animation assumes this
                    // method runs once per frame.
                    fSinus = 0.95f + 0.07f * ((float)iMenuFade / 13);
                }
                else if (iMenuFade < 17) fSinus = 1.02f - 0.02f * ((float)iMenuFade / 17);
                // Alpha rises from 0.4 to just under 1 across frames 0 to 16, and stays at its
                // initial 1 from frame 17 onward.
                if (iMenuFade < 17)
                {
                    fAlpha = 0.4f + 0.6f * ((float)iMenuFade / 17);
                    cAlpha = new Color(Color.White, fAlpha);
                }

                //Fade out
                if (iMenuFadeOut >= 0)
                {
                    // Closing takes ten frames when iMenuFadeOut starts at 1000, since it drops by
                    // 100 per frame; these values replace the fade-in values for this frame.
                    iMenuFadeOut -= 100;
                    // Shrinks from 1.0 to 0.7 and fades from 1.0 to 0.05 as the counter falls.
                    // Example: 500 gives scale 0.85 and alpha 0.525.
                    fSinus = 0.7f + 0.3f * ((float)iMenuFadeOut / 1000);
                    fAlpha = 0.05f + 0.95f * ((float)iMenuFadeOut / 1000);
                    cAlpha = new Color(Color.White, fAlpha);
                    // When the countdown reaches zero the submenu is closed and its hover cleared,
                    // and the counter parks at -1 so this block stops running.
                    if (iMenuFadeOut <= 0)
                    {
                        Menu_Main.m_sSubmenu = "";
                        Menu_Main.m_iSelectedLv2 = 0;
                        Menu_Main.m_iMenuLevel = 0;
                        iMenuFadeOut = -1;
                    }
                }

                // Full-screen dim under the overlay, at most 60 percent black and scaled by the
                // overlay alpha so it fades with it.
                spriteBatch.Draw(txNoTex, new Rectangle(0, 0, screenWidth, screenHeight), new Color(Color.Black, 0.6f * fAlpha));

                // These three submenus share one four-button layout; only the labels differ
                // between the difficulty and the duration sets.
                if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "TimeSelect" || Menu_Main.m_sSubmenu == "Endless")
                {
                    spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cAlpha, 0, new Vector2(240, 330), fSinus * iScreenScaleWidth,
                        SpriteEffects.None, 1);

                    int yoffset;
                    // Buttons are centred on their positions by using half of the 316x84 button
                    // cell as origin, and stretched 1.5 times vertically.
                    Vector2 v2Origins = new Vector2(316, 84) / 2;
                    Vector2 v2Scale = new Vector2(1, 1.5f);

                     // A button's cell row comes from two states: a matching m_iChoise wins and
                     // picks the third cell (y 288), a matching hover picks the second (y 204),
                     // otherwise the first (y 120).
                     if (Menu_Main.m_iChoise == 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 1) yoffset = 1; else yoffset = 0;
                    Vector2 v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 180 *iScreenScaleWidth);
                    // Buttons sit 120 canvas units apart at -180, -60, +60 and +180 from the
                    // screen centre.
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    else spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    // The default label belongs to the TimeSelect set and is replaced when the
                    // submenu is Arcade or Endless.
                    string sLabel = "5min";
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless") sLabel = "Easy";
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                    // With bOnly15min set, every duration after the first 5-minute button is drawn
                    // grey; the colour stays grey for buttons 2 to 4 and is restored at the end.
                    if (bOnly15min && Menu_Main.m_sSubmenu == "TimeSelect") cFontColor = Color.Gray;
                    if (Menu_Main.m_iChoise == 2) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 2) yoffset = 1; else yoffset = 0;
                     if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless") sLabel = "Normal"; else sLabel = "15min";
                    v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 60 * iScreenScaleWidth);
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    else
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                    if (Menu_Main.m_iChoise == 3) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 3) yoffset = 1; else yoffset = 0;
                     if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless") sLabel = "Hard"; else sLabel = "30min";
                    v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 60 * iScreenScaleWidth);
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    else
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                    if (Menu_Main.m_iChoise == 4) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 4) yoffset = 1; else yoffset = 0;
                     if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless") sLabel = "B-Hardcore"; else sLabel = "60min";
                    v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 180 * iScreenScaleWidth);
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    else
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                    // Restores white so later overlays and text in this frame are not left grey.
                    if (bOnly15min && Menu_Main.m_sSubmenu == "TimeSelect") cFontColor = Color.White;
                }
                else if (Menu_Main.m_sSubmenu == "Skirmish")
                {
                    // With bHasCarnival the list gains a fifth entry, the frame is stretched 1.2
                    // times vertically and the spacing stays 120 units, so buttons run from -240
                    // to +240.
                    if (bHasCarnival)
                    {
                        // Vector2 scale combined with fSinus lets the open and close pop act on
                        // both axes while keeping the vertical stretch.
                        spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cAlpha, 0, new Vector2(240, 330), fSinus * iScreenScaleWidth * new Vector2(1, 1.2f),
                            SpriteEffects.None, 1);
                        int yoffset;
                        Vector2 v2Origins = new Vector2(316, 84) / 2;
                        Vector2 v2Scale = new Vector2(1, 1.5f);

                        if (Menu_Main.m_iChoise == 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 1) yoffset = 1; else yoffset = 0;
                        string sLabel = "Sandbox";
                        // Button ids 1 to 5 map to Sandbox, Rush Mode, Endless, Dark Mode and the
                        // carnival entry, in the same order the info bubble reads them.
                        Vector2 v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 240 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 2) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 2) yoffset = 1; else yoffset = 0;
                        sLabel = "Rush Mode";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 120 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 3) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 3) yoffset = 1; else yoffset = 0;
                        sLabel = "Endless";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 00 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 4) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 4) yoffset = 1; else yoffset = 0;
                        sLabel = "Dark Mode";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 120 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);


                        if (Menu_Main.m_iChoise == 5) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 5) yoffset = 1; else yoffset = 0;
                        sLabel = "Carnival!";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 240 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);


                    }
                    else
                    {
                        // Without the extra mode the frame keeps its normal height and the four
                        // buttons use the -180 to +180 spacing.
                        spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cAlpha, 0, new Vector2(240, 330), fSinus * iScreenScaleWidth,
                            SpriteEffects.None, 1);
                        int yoffset;
                        Vector2 v2Origins = new Vector2(316, 84) / 2;
                        Vector2 v2Scale = new Vector2(1, 1.5f);

                        if (Menu_Main.m_iChoise == 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 1) yoffset = 1; else yoffset = 0;
                        string sLabel = "Sandbox";
                        Vector2 v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 180 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 2) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 2) yoffset = 1; else yoffset = 0;
                        sLabel = "Rush Mode";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 60 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 3) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 3) yoffset = 1; else yoffset = 0;
                        sLabel = "Endless";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 60 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                        if (Menu_Main.m_iChoise == 4) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 4) yoffset = 1; else yoffset = 0;
                        sLabel = "Dark Mode";
                        v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 180 * iScreenScaleWidth);
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignA")//Basically the same as arcade, except for less options
                {

                    // The frame is squashed to 0.7 height to fit its two buttons.
                    spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), cAlpha, 0, new Vector2(240, 330), fSinus * iScreenScaleWidth * new Vector2(1, 0.7f),
                        SpriteEffects.None, 1);
                    int yoffset;
                    Vector2 v2Origins = new Vector2(316, 84) / 2;
                    Vector2 v2Scale = new Vector2(1, 1.5f);

                    if (Menu_Main.m_iChoise == 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 1) yoffset = 1; else yoffset = 0;
                    string sLabel = "Tutorial";
                    // Buttons sit 80 units above and below centre; id 1 is Tutorial and id 2 is
                    // Challenges.
                    Vector2 v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 - 80 * iScreenScaleWidth);
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);

                    if (Menu_Main.m_iChoise == 2) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 2) yoffset = 1; else yoffset = 0;
                    sLabel = "Challenges";
                    v2CenterOnScreen = new Vector2(screenWidth / 2, screenHeight / 2 + 80 * iScreenScaleWidth);
                    spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0, libFonts.MenuButtonFont.MeasureString(sLabel) / 2f, iScreenScaleWidth * 1.5f, SpriteEffects.None, 1);
                }
                else if (Menu_Main.m_sSubmenu == "CampaignTutorial")
                {
                    // This list frame is placed by its top-left corner (origin zero) at canvas
                    // (45, 220), not centred like the other overlays.
                    Vector2 v2ListFramePos = new Vector2(45, 220) * iScreenScaleWidth;
                    spriteBatch.Draw(txPauseMenu, v2ListFramePos, new Rectangle(0, 0, 480, 640), cAlpha, 0, Vector2.Zero, fSinus * iScreenScaleWidth * new Vector2(1, 1.3f),
                            SpriteEffects.None, 1);
                    int yoffset;
                    Vector2 v2Origins = new Vector2(316, 84) / 2;
                    Vector2 v2Scale = new Vector2(1, 0.7f);
                    Vector2 v2CenterOnScreen;
                    string sMissionText;

                    //Level buttons
                    for (int i = 0; i < xTutorialDefinitions.lxMissionDefinitions.Count; i++)
                    {
                        if (Menu_Main.m_iChoise == i + 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == i + 1) yoffset = 1; else yoffset = 0;
                        sMissionText = xTutorialDefinitions.lxMissionDefinitions[i].sName;
                        // One button per tutorial definition, 60 canvas units apart starting 120
                        // below the frame top; button ids are the list index plus one.
                        v2CenterOnScreen = v2ListFramePos + new Vector2(230, 120 + 60 * i) * iScreenScaleWidth;
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sMissionText, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0,
                            libFonts.MenuButtonFont.MeasureString(sMissionText) / 2f, iScreenScaleWidth, SpriteEffects.None, 1);
                    }

                    //Mission Frame
                    Vector2 v2MissionFramePos = v2ListFramePos + new Vector2(500, 0) * iScreenScaleWidth;
                    // The mission detail frame sits 500 units right of the list and is stretched
                    // twice as wide as its source region.
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos, new Rectangle(875, 0, 680, 650), cAlpha, 0, Vector2.Zero, fSinus * iScreenScaleWidth * new Vector2(2, 1.3f),
                            SpriteEffects.None, 1);
                    //Mission Rate Framets
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(555, 155) * iScreenScaleWidth, new Rectangle(1472, 725, 195, 290), cAlpha, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);
                    // Rating icons here use the overlay alpha only, without the completion-based
                    // tint the challenge page applies.
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(518, 205) * iScreenScaleWidth, new Rectangle(1241, 776, 229, 199), cAlpha, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(587, 205) * iScreenScaleWidth, new Rectangle(980, 776, 229, 199), cAlpha, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);

                    //Texts
                    sMissionText = xTutorialDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sName;
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sMissionText, v2MissionFramePos + new Vector2(660, 125) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, libFonts.ScoreMenuTopTitle.MeasureString(sMissionText) / 2f, iScreenScaleWidth, SpriteEffects.None, 1f);
                    // m_iActiveCampaignMission must be a valid index into the tutorial list, since
                    // it is used directly; the objective text is prefixed and then limited to 970
                    // via String_CutToSize.
                    sMissionText = "Main Objective: " + xTutorialDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sMainObjective;
                    sMissionText = String_CutToSize(sMissionText, 970, libFonts.ScoreMenuTopChoise);
                    spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, sMissionText, v2MissionFramePos + new Vector2(155, 440) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);

                }
                else if (Menu_Main.m_sSubmenu == "CampaignChallenges")
                {
                    Vector2 v2ListFramePos = new Vector2(45, 220) * iScreenScaleWidth;
                    spriteBatch.Draw(txPauseMenu, v2ListFramePos, new Rectangle(0, 0, 480, 640), cAlpha, 0, Vector2.Zero, fSinus * iScreenScaleWidth * new Vector2(1, 1.3f),
                            SpriteEffects.None, 1);
                    int yoffset;
                    Vector2 v2Origins = new Vector2(316, 84) / 2;
                    Vector2 v2Scale = new Vector2(1, 0.7f);
                    Vector2 v2CenterOnScreen;
                    string sMissionText;

                    //Level buttons
                    for (int i = 0; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                    {
                        if (Menu_Main.m_iChoise == i + 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == i + 1) yoffset = 1; else yoffset = 0;
                        sMissionText = xChallengeDefinitions.lxMissionDefinitions[i].sName;
                        v2CenterOnScreen = v2ListFramePos + new Vector2(230, 120 + 60 * i) * iScreenScaleWidth;
                        spriteBatch.Draw(txPauseMenu, v2CenterOnScreen, new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, v2Scale * iScreenScaleWidth, SpriteEffects.None, 1);
                        spriteBatch.DrawString(libFonts.MenuButtonFont, sMissionText, v2CenterOnScreen, new Color(cFontColor, fAlpha), 0,
                            libFonts.MenuButtonFont.MeasureString(sMissionText) / 2f, iScreenScaleWidth, SpriteEffects.None, 1);
                    }

                    //Mission Frame
                    Vector2 v2MissionFramePos = v2ListFramePos + new Vector2(500, 0) * iScreenScaleWidth;
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos, new Rectangle(875, 0, 680, 650), cAlpha, 0, Vector2.Zero, fSinus * iScreenScaleWidth * new Vector2(2, 1.3f),
                            SpriteEffects.None, 1);
                    //Mission Rate Framets

                    Color cRating1 = Color.White;
                    Color cRating2 = Color.White;
                    Color cRating3 = Color.White;

                    // Each rating icon past the completed count is greyed to 0.4 alpha. Example: a
                    // count of 1 leaves the first icon white and greys the second and third; a
                    // count of 3 or more keeps all white.
                    if (xPointlessData.liChallengesCompleted[Menu_Main.m_iActiveCampaignMission] < 3)
                    {
                        cRating3 = new Color(Color.Gray, 0.4f);
                        if (xPointlessData.liChallengesCompleted[Menu_Main.m_iActiveCampaignMission] < 2)
                        {
                            cRating2 = new Color(Color.Gray, 0.4f);
                            if (xPointlessData.liChallengesCompleted[Menu_Main.m_iActiveCampaignMission] < 1) cRating1 = new Color(Color.Gray, 0.4f);
                        }
                    }

                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(555, 155) * iScreenScaleWidth, new Rectangle(1472, 725, 195, 290), cRating1, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(518, 205) * iScreenScaleWidth, new Rectangle(1241, 776, 229, 199), cRating2, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(587, 205) * iScreenScaleWidth, new Rectangle(980, 776, 229, 199), cRating3, 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1);

                    // Small 0.3-scale icon groups of one, two and three next to the three
                    // objective lines at 450, 545 and 650.
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(125, 450) * iScreenScaleWidth, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(125, 550) * iScreenScaleWidth, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(115, 570) * iScreenScaleWidth, new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(125, 650) * iScreenScaleWidth, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(115, 670) * iScreenScaleWidth, new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);
                    spriteBatch.Draw(txPauseMenu, v2MissionFramePos + new Vector2(135, 670) * iScreenScaleWidth, new Rectangle(980, 776, 229, 199), Color.White, 0, Vector2.Zero, iScreenScaleWidth * 0.3f, SpriteEffects.None, 1);

                    //Texts
                    sMissionText = xChallengeDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sName;
                    spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, sMissionText, v2MissionFramePos + new Vector2(660, 125) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, libFonts.ScoreMenuTopTitle.MeasureString(sMissionText) / 2f, iScreenScaleWidth, SpriteEffects.None, 1f);
                    // Missing objective texts fall back to an empty string before String_CutToSize
                    // runs, so a challenge without a second or third goal draws nothing on that
                    // line.
                    sMissionText = xChallengeDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sMainObjective ?? "";
                    SpriteFont xObjectiveFont = libFonts.ScoreMenuTopChoise; sMissionText = String_CutToSize(sMissionText, 930, xObjectiveFont);
                    spriteBatch.DrawString(xObjectiveFont, sMissionText, v2MissionFramePos + new Vector2(200, 440) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
                    sMissionText = xChallengeDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sTwoAxe ?? "";
                    sMissionText = String_CutToSize(sMissionText, 930, xObjectiveFont);
                    spriteBatch.DrawString(xObjectiveFont, sMissionText, v2MissionFramePos + new Vector2(200, 545) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
                    sMissionText = xChallengeDefinitions.lxMissionDefinitions[Menu_Main.m_iActiveCampaignMission].sThreeAxe ?? "";
                    sMissionText = String_CutToSize(sMissionText, 930, xObjectiveFont);
                    spriteBatch.DrawString(xObjectiveFont, sMissionText, v2MissionFramePos + new Vector2(200, 650) * iScreenScaleWidth, new Color(cFontColor, fAlpha), 0, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);

                }
                else if (Menu_Main.m_sSubmenu == "WannaTutorial")
                {

                    // This prompt is laid out in raw pixels around the screen centre and is not
                    // multiplied by the canvas scale, so it keeps a fixed size on every
                    // resolution.
                    float fPromptScale = 1f;
                    Vector2 v2ButtonScale = new Vector2(0.5f, 1f);
                     spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 +50), new Rectangle(0, 0, 480, 640), cAlpha, 0, new Vector2(240, 320), fSinus * fPromptScale * new Vector2(1, 0.8f),
                            SpriteEffects.None, 1);
                    Vector2 v2Origins = new Vector2(158, 42);

                    // The message is limited to 350 via String_CutToSize and starts 175 pixels
                    // left of centre, so its intended width is centred on the screen.
                    spriteBatch.DrawString(fontCodexDescription, String_CutToSize("You haven't played through the tutorial yet! The tutorial takes roughly 15 minutes and will explain the " +
                        "basic concepts of the game.\n\nDo you want to give the tutorial a try before going into Arcade? ", 350, fontCodexDescription), new Vector2(screenWidth / 2 - 175, screenHeight / 2 - 140), cAlpha);

                    int yoffset;
                    if (Menu_Main.m_iChoise == 1) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 1) yoffset = 1; else yoffset = 0;
                    // Two half-width buttons (316 * 0.5 = 158 pixels) centred 93 pixels left and
                    // 80 pixels right of centre; id 1 plays and id 2 skips.
                    spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2-93, screenHeight / 2 + 215*fPromptScale), new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, fPromptScale*v2ButtonScale, SpriteEffects.None, 1);
                    if (Menu_Main.m_iChoise == 2) yoffset = 2; else if (Menu_Main.m_iSelectedLv2 == 2) yoffset = 1; else yoffset = 0;
                    spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2+80, screenHeight / 2 + 215 * fPromptScale), new Rectangle(525, 120 + 84 * yoffset, 316, 84), cAlpha, 0, v2Origins, fPromptScale*v2ButtonScale, SpriteEffects.None, 1);

                    // Labels are centred by subtracting half their measured size from the button
                    // centre, with a 2-pixel downward nudge.
                    spriteBatch.DrawString(fontMenu, "Play Tutorial", new Vector2(screenWidth / 2 - 93 - fontMenu.MeasureString("Play Tutorial").X / 2, screenHeight / 2 + 215 * fPromptScale -
                        fontMenu.MeasureString("Play Tutorial").Y / 2 + 2), new Color(cFontColor, fAlpha));
                    spriteBatch.DrawString(fontMenu, "Skip Tutorial", new Vector2(screenWidth / 2 + 80 - fontMenu.MeasureString("Skip Tutorial").X / 2, screenHeight / 2 + 215 * fPromptScale -
                        fontMenu.MeasureString("Skip Tutorial").Y / 2 + 2), new Color(cFontColor, fAlpha));
                }
            }

            //Infobox
            if (Menu_Main.m_iInfoBubbleFade > 0)
            {
                // Start value is replaced below by Menu_Main.m_cInfoBubbleColor before use.
                Color cHeaderColor = Color.White;
                // The bubble reaches full opacity after 20 fade steps and is clamped there.
                // Example: 10 gives 0.5, and 35 gives 1.
                float fBubbleAlpha = Menu_Main.m_iInfoBubbleFade / 20f;
                if (fBubbleAlpha > 1) fBubbleAlpha = 1;
                // A hovered submenu item takes precedence over the top-level hover; if neither
                // matches any case, the texts written in an earlier frame stay in place.
                if (Menu_Main.m_iSelectedLv2 > 0)
                {
                    // Arcade and Endless share the four difficulty descriptions, matching the
                    // shared labels on their buttons.
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                    {
                        if (Menu_Main.m_iSelectedLv2 == 1)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Easy Mode";
                            Menu_Main.m_sInfoBubbleMessage = "For new players. Cheap prices and a softened edge on the challenges. Good for getting to know the game.";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 2)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Normal Mode";
                            Menu_Main.m_sInfoBubbleMessage = "Recommended for most players. Balanced prices and challenges.";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 3)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Hard Mode";
                            Menu_Main.m_sInfoBubbleMessage = "For confident players. Prices are up, enemies are stronger and water and lava travels faster!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 4)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Brom Hardcore";
                            Menu_Main.m_sInfoBubbleMessage = "Recommended for no-one. Extremely tough: you'll need madskillz and probably some luck to survive!";
                        }
                    }
                    else if (Menu_Main.m_sSubmenu == "TimeSelect")
                    {
                        if (Menu_Main.m_iSelectedLv2 == 1)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "5 Minutes";
                            Menu_Main.m_sInfoBubbleMessage = "Need a quick fix? Working fast is key in a 5 minute game!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 2)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "15 Minutes";
                            Menu_Main.m_sInfoBubbleMessage = "For short sessions. How far can you go in 15 minutes?";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 3)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "30 Minutes";
                            Menu_Main.m_sInfoBubbleMessage = "Got 30 minutes to spare? Let's see how deep you can dig!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 4)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "60 Minutes";
                            Menu_Main.m_sInfoBubbleMessage = "An hour long game! Can you even make it that long?";
                        }
                    }
                    else if (Menu_Main.m_sSubmenu == "Skirmish")
                    {
                        if (Menu_Main.m_iSelectedLv2 == 1)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Sandbox";
                            Menu_Main.m_sInfoBubbleMessage = "Play around with the engine however you want! Create caves and spawn dwarfs, minions or bosses!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 2)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Rush Mode";
                            Menu_Main.m_sInfoBubbleMessage = "New Dwarfs spawn all the time, and you can only let 200 of them die! A true test of an Overseer!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 3)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Endless";
                            Menu_Main.m_sInfoBubbleMessage = "Salty after building an empire in a 60-minute game and then getting time-out? Endless is for you!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 4)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Dark Mode";
                            Menu_Main.m_sInfoBubbleMessage = "Arcade Mode not exciting enough? In Dark Mode, undiscovered caves are hidden! Explore!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 5)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Axe Throwing";
                            Menu_Main.m_sInfoBubbleMessage = "Throw some axes like a pr0!";
                        }
                    }
                    else if (Menu_Main.m_sSubmenu == "CampaignA")
                    {
                        if (Menu_Main.m_iSelectedLv2 == 1)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Tutorial";
                            Menu_Main.m_sInfoBubbleMessage = "Learn how to play Dwarfs, and how to beat your friends in the high score league!";
                        }
                        else if (Menu_Main.m_iSelectedLv2 == 2)
                        {
                            Menu_Main.m_sInfoBubbleHeader = "Challenges";
                            Menu_Main.m_sInfoBubbleMessage = "Test your skills by completing short, pre-scripted scenarios! Can you collect all the Axes?";
                        }
                    }
                }
                else if (Menu_Main.m_iSelectedLv1 > 0)
                {
                    // Top-level ids map 1 Arcade, 2 Codex, 3 Bonus Modes, 4 Options, 5 Exit, 6
                    // Score, 7 Campaign, 8 Base Defend, the same numbers the scene uses for its
                    // highlights.
                    if (Menu_Main.m_iSelectedLv1 == 1)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Arcade Mode";
                        Menu_Main.m_sInfoBubbleMessage = "The main attraction! Explore a huge dungeon in a timed game, and compete for the highest score!";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 2)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Codex";
                        Menu_Main.m_sInfoBubbleMessage = "Learn how to play Dwarfs, find out about useful tricks and read up on the lore!";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 3)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Bonus Modes";
                        Menu_Main.m_sInfoBubbleMessage = "Play some of the awesome bonus modes available for your enjoyment!";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 4)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Options";
                        Menu_Main.m_sInfoBubbleMessage = "Change video resolutions, sound levels and gameplay options.";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 5)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Exit";
                        Menu_Main.m_sInfoBubbleMessage = "Leave the world of Dwarfs (for now!)";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 6)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Score";
                        Menu_Main.m_sInfoBubbleMessage = "View your High Scores, Campaign Trophies, fun Stats and Achievement Medals!";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 7)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Campaign";
                        Menu_Main.m_sInfoBubbleMessage = "Play through the Tutorial to learn the skills, or take on Challenges to test them!";
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 8)
                    {
                        Menu_Main.m_sInfoBubbleHeader = "Base Defend";
                        Menu_Main.m_sInfoBubbleMessage = "Defend your Town Hall from a never ending assault! Using Towers! This has never been done before.";
                    }



                }
                // The header colour comes from Menu_Main, while the message text is always white.
                cHeaderColor = Menu_Main.m_cInfoBubbleColor;
                // Box centred at 1 / 2.7 of the screen width and 130 canvas units down, squashed
                // to 0.75 height, with its own alpha capped at 60 percent.
                spriteBatch.Draw(xTextureHandler.GUI_MainMenu_Infobox, new Vector2(screenWidth / 2.7f, 130 * iScreenScaleWidth), null, new Color(Color.White, 0.6f * fBubbleAlpha), 0f,
                    new Vector2(xTextureHandler.GUI_MainMenu_Infobox.Width, xTextureHandler.GUI_MainMenu_Infobox.Height) / 2f, new Vector2(1f, 0.75f) * iScreenScaleWidth, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, Menu_Main.m_sInfoBubbleHeader, new Vector2(screenWidth / 2.7f, 80 * iScreenScaleWidth), new Color(cHeaderColor, fBubbleAlpha), 0f,
                    libFonts.ScoreMenuTopTitle.MeasureString(Menu_Main.m_sInfoBubbleHeader) / 2f, iScreenScaleWidth, SpriteEffects.None, 1f);
                // The message is limited to 900 in ScoreMenuTopChoise through String_CutToSize,
                // matching the 450-unit left offset used to place it.
                string sInfoBubbleMessage = String_CutToSize(Menu_Main.m_sInfoBubbleMessage, 900, libFonts.ScoreMenuTopChoise);
                // Left edge sits 450 canvas units left of the box centre, so the 900-wide text is
                // centred under the header.
                spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, sInfoBubbleMessage, new Vector2(screenWidth / 2.7f -450* iScreenScaleWidth, 110 * iScreenScaleWidth), new Color(Color.White, fBubbleAlpha), 0f, Vector2.Zero, iScreenScaleWidth, SpriteEffects.None, 1f);
            }

            //Version display
            if (Keyboard.GetState().IsKeyDown(Keys.V))
                spriteBatch.DrawString(fontLarge, csVersion, new Vector2(screenWidth - 50 - fontLarge.MeasureString(csVersion).X, screenHeight - 50), Color.White);

            // Intro handling for the main menu, drawn last so the black fade covers everything
            // above.
            if (iMainMenu == 0) //Main Menu
            {
                if (iStateProgressA == 0) //Main Menu - Show
                {
                    // This check runs before the counter is incremented, so the boss-kill
                    // achievements are granted only on the first frame of this intro state.
                    if (iStateProgressB == 0) //At it's first time
                    {
                        //Achievements
                        if (xPointlessData.iBossKills >= 60) //Slayer of Kings
                        {
                            // Tiers are exclusive: 60 or more kills grants level 3, 30 to 59
                            // grants level 2, 10 to 29 level 1. Example: 45 kills takes the middle
                            // branch.
                            _xSteamStats.UnlockAchievement((int)AchievementDB.Achievement.AchiSlay);
                            Achievement_GrantAchievement("Slayer of Kings", 3);
                        }
                        else if (xPointlessData.iBossKills >= 30) //Slayer of Kings
                        {
                            // The _xSteamStats unlock is requested for the two higher tiers only;
                            // level 1 is granted through Achievement_GrantAchievement alone.
                            _xSteamStats.UnlockAchievement((int)AchievementDB.Achievement.AchiSlay);
                            Achievement_GrantAchievement("Slayer of Kings", 2);
                        }
                        else if (xPointlessData.iBossKills >= 10) //Slayer of Kings
                        {
                            // Lowest tier, reached with 10 to 29 boss kills.
                            Achievement_GrantAchievement("Slayer of Kings", 1);
                        }
                    }


                    //Fade in from black

                    iStateProgressB++;
                    // Black overlay alpha falls from 1 by 1/60 per frame. Example: after 30 frames
                    // it is 0.5.
                    spriteBatch.Draw(txNoTex, new Rectangle(0, 0, screenWidth, screenHeight), new Color(Color.Black, (1f - (float)iStateProgressB / 60f)));
                    // The fade ends on the 60th frame, when the overlay has become fully
                    // transparent.
                    if (iStateProgressB == 60)
                    {
                        // The video player volume follows the voice volume option, and is set only
                        // when video playback is available.
                        if (bCanPlayVideo) xVideoPlayer.Volume = xOptions.m_fVoiceVolume;
                        // Moving iStateProgressA on ends this intro block; the hover and info
                        // bubble are reset so the menu opens with nothing selected.
                        iStateProgressA = 2;
                        Menu_Main.m_iSelectedLv1 = 0;
                        Menu_Main.m_iInfoBubbleFade = 0f;
                    }

                }
            }
        }
    }
}
