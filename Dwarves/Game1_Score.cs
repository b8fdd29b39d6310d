/*
 * Draws the score screen each frame from the menu state kept in Menu_Score. It draws a shared
 * frame (background, back button, title and four top tabs), then one of four pages picked by
 * m_iChoiseLv1: Arcade leaderboards filtered by difficulty, duration and board type, bonus-mode
 * leaderboards, a scrollable achievement list, or a lifetime statistics sheet. Every position is
 * written in a design space 1024 units high, multiplied by modX and offset by pos, the left edge
 * of a centred panel. The method draws into a spriteBatch that is already begun and leaves it
 * begun on return, even where the achievements page restarts it with stencil states. The Choise
 * fields hold each menu level's committed choice and the Selected fields its hovered one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Works only with the shared fields of Game1 and Menu_Score and draws nothing until the
        /// caller ends the batch. Choice values are 1-based at every level. Each highlight position
        /// is computed as base + step × value, so a value of 0 puts the plate one step before the
        /// first item.
        /// </summary>
        private void RenderScoreMenu()
        {
            // Clears the shared debug string at the start of every score-screen frame.
            sDebug1 = "";

            Rectangle scrollBarBGBot = new Rectangle(23, 216, 60, 57);
            Rectangle scrollBarBGTop = new Rectangle(23, 40, 60, 57);

            // Default colour for titles, labels and even score rows. The committed choice at each
            // level is drawn in black instead, on top of its highlight plate.
            Color textColor = new Color(247, 166, 25);

            //Sceen ratios
            float ratio = 1024;
            // Every layout number below is in units of a 1024-high screen, and modX converts them
            // to pixels.
            float currentRatio = screenHeight;
            // Example: at 1920×1080, modX = 1080 / 1024 ≈ 1.0547, so a design offset of 640 lands
            // about 675 pixels from pos.
            float modX = currentRatio / ratio;
            // Aspect ratio of the window. It is read only at the end, to decide whether there is
            // side room for the dancing dwarfs.
            float sizeX = (float)screenWidth / (float)screenHeight;

            float heightOfFont = 0;
            heightOfFont = fontCodexCategory.MeasureString("N").Y;
            heightOfFont = fontCodexEntry.MeasureString("N").Y;

            // Vertical scroll offset in design units. Only the achievements page changes and reads
            // it.
            float offSet = 0f;

            // The panel is treated as 1.25 screen-heights wide and centred horizontally.
            float stretcherX = 1.25f;

            // Example: 1920×1080 gives pos.X = 960 − 1350 / 2 = 285. Y is always 0, so the panel
            // starts at the top edge.
            Vector2 pos = new Vector2(screenWidth / 2 - (screenHeight * stretcherX) / 2, 0);


            float bgScale = 1f;

            // The background art is scaled against a 1080-pixel height, unlike the 1024 basis of
            // modX.
            bgScale = currentRatio / 1080;


            //Background
            spriteBatch.Draw(xTextureHandler.GUI_Score_Background, pos, null, Color.White, 0, new Vector2(285, 0), bgScale, SpriteEffects.None, 1);
            // Both background sprites use origin x 285 scaled by bgScale. At 16:9 this cancels
            // pos.X exactly: at 1920×1080 it is 285 − 285 = 0, and at 1280×720 it is 190 − 285 ×
            // 0.667 = 0, so the art starts at screen x 0. The stripe is stretched 1500 times
            // vertically to cover the full height, and its layer depth is 0 instead of 1.
            spriteBatch.Draw(xTextureHandler.GUI_Background_Stripe, pos, null, Color.White, 0, new Vector2(285, 0), new Vector2(1, 1500) * bgScale, SpriteEffects.None, 0);

            


            // The back button at design x 1105 swaps between two 110×110 cells of the codex sheet
            // depending on whether it is hovered.
            if (!Menu_Score.bBackHover)
            {
                spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(1105, 0) * modX, new Rectangle(657, 15, 110, 110), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 0);
            }
            else {
                spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(1105, 0) * modX, new Rectangle(777, 15, 110, 110), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 0);
            }

      


            //Top title
            spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, "Score", pos + new Vector2(640, 60) * modX, textColor, 0, libFonts.ScoreMenuTopTitle.MeasureString("Score") / 2, modX * 1.2f, SpriteEffects.None, 1f);



            //Spray/decoration
            spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(640, 100) * modX, new Rectangle(0, 8, 23, 989), Color.White, (float)Math.PI / 2, new Vector2(23, 989) / 2, new Vector2(1, 1.2f) * modX, SpriteEffects.None, 1.0f);
            // The same 23×989 strip is drawn as two horizontal rules under the title, at y 100 and
            // y 150. It is rotated π/2 about its own centre, and the 1.2 scale stretches its
            // length before rotation, making each rule about 1187 design units wide centred on x
            // 640.
            spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(640, 150) * modX, new Rectangle(0, 8, 23, 989), Color.White, (float)Math.PI / 2, new Vector2(23, 989) / 2, new Vector2(1, 1.2f) * modX, SpriteEffects.None, 1.0f);


            // Unrotated copies of the strip form vertical borders at x 45 and x 1212, starting
            // below the tabs.
            spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(45, 160) * modX, new Rectangle(0, 8, 23, 989), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1.0f);
            spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(1212, 160) * modX, new Rectangle(0, 8, 23, 989), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1.0f);

            Vector2 textPos = Vector2.Zero;
            Vector2 hiPos = Vector2.Zero;

            //Location of Highlight
            textPos = pos + new Vector2(40 + 240 * Menu_Score.m_iChoiseLv1, 125) * modX;
            // Tabs sit 240 units apart: choice 1 to 4 gives x 280, 520, 760 and 1000, matching the
            // centres of the tab labels below. The highlight plate is centred on that point.
            hiPos = pos + new Vector2(40 + 240 * Menu_Score.m_iSelectedLv1, 125) * modX;
            // The hover plate is drawn only for a real hovered tab that is not already the chosen
            // one, so the chosen plate is never doubled.
            if (Menu_Score.m_iSelectedLv1 > 0 && Menu_Score.m_iSelectedLv1 != Menu_Score.m_iChoiseLv1)
            {
                spriteBatch.Draw(txGUICodexMenu, hiPos, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 65) / 2, new Vector2(0.5f, 0.64f) * modX, SpriteEffects.None, 1f);
            }
            // The chosen plate comes from a different row of the sheet, scaled to 240×41.6 design
            // units.
            spriteBatch.Draw(txGUICodexMenu, textPos, new Rectangle(162, 164, 480, 65), Color.White, 0, new Vector2(480, 65) / 2, new Vector2(0.5f, 0.64f) * modX, SpriteEffects.None, 1f);



            //Category text
            Color choiseClr = textColor;

            // Each tab label checks its own index, so only the chosen tab's text turns black.
            if (Menu_Score.m_iChoiseLv1 == 1) { choiseClr = Color.Black; } else { choiseClr = textColor; }
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Arcade", pos + new Vector2(280, 125) * modX, choiseClr, 0, libFonts.ScoreMenuTopChoise.MeasureString("Arcade") / 2, modX, SpriteEffects.None, 1);

            if (Menu_Score.m_iChoiseLv1 == 2) { choiseClr = Color.Black; } else { choiseClr = textColor; }
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Bonus Modes", pos + new Vector2(520, 125) * modX, choiseClr, 0, libFonts.ScoreMenuTopChoise.MeasureString("Bonus Modes") / 2, modX, SpriteEffects.None, 1);

            if (Menu_Score.m_iChoiseLv1 == 3) { choiseClr = Color.Black; } else { choiseClr = textColor; }
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Medals", pos + new Vector2(760, 125) * modX, choiseClr, 0, libFonts.ScoreMenuTopChoise.MeasureString("Medals") / 2, modX, SpriteEffects.None, 1);

            if (Menu_Score.m_iChoiseLv1 == 4) { choiseClr = Color.Black; } else { choiseClr = textColor; }
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Stats", pos + new Vector2(1000, 125) * modX, choiseClr, 0, libFonts.ScoreMenuTopChoise.MeasureString("Stats") / 2, modX, SpriteEffects.None, 1);

            // Arcade page: difficulty column (level 2), duration column (level 3), board-type
            // icons (level 4) and the list itself. The view tabs (level 5) and paging (level 6)
            // appear only when level 4 is 2.
            if (Menu_Score.m_iChoiseLv1 == 1)
            {
                //Regular scrollbar
                spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(335, 160) * modX, new Rectangle(0, 8, 23, 989), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1.0f);
                // Two separators at y 440 and 730 (150 + 290 × i for i = 1, 2). The thin strip is
                // rotated horizontally and scaled to a quarter of its length, about 247 units,
                // centred on x 200.
                for (int i = 1; i < 3; i++)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(200, 150 + 290 * i) * modX, new Rectangle(130, 20, 12, 990), Color.White, (float)Math.PI / 2, new Vector2(12, 990) / 2, new Vector2(1, 0.25f) * modX, SpriteEffects.None, 1.0f);

                }

                //Level 2
                textPos = pos + new Vector2(200, 190 + 45 * Menu_Score.m_iChoiseLv2) * modX;
                // Rows are 45 units apart from 190, so choice 1 to 4 puts the plate at 235, 280,
                // 325 and 370, the y of the Easy to Borin Hardcore labels. The origin (240, 5)
                // hangs the plate just above that y because these labels are drawn from their
                // top-left corner.
                hiPos = pos + new Vector2(200, 190 + 45 * Menu_Score.m_iSelectedLv2) * modX;
                // As with the tabs, hover is only drawn when it differs from the committed
                // difficulty.
                if (Menu_Score.m_iSelectedLv2 > 0 && Menu_Score.m_iSelectedLv2 != Menu_Score.m_iChoiseLv2)
                {
                    spriteBatch.Draw(txGUICodexMenu, hiPos, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.57f, 0.8f) * modX, SpriteEffects.None, 1f);
                }
                spriteBatch.Draw(txGUICodexMenu, textPos, new Rectangle(162, 164, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.57f, 0.8f) * modX, SpriteEffects.None, 1f);

                // Column titles are centred on their position by using half the measured string
                // size as the origin.
                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, "Difficulty", pos + new Vector2(200, 200) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString("Difficulty") / 2, modX, SpriteEffects.None, 1f);


                //Level2  choises
                choiseClr = textColor;
                // choiseClr is reset before this check, so the black colour left by a chosen top
                // tab does not leak into the first difficulty label.
                if (Menu_Score.m_iChoiseLv2 == 1) { choiseClr = Color.Black; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Easy", pos + new Vector2(80, 235) * modX, choiseClr, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);


                if (Menu_Score.m_iChoiseLv2 == 2) { choiseClr = Color.Black; } else { choiseClr = textColor; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Normal", pos + new Vector2(80, 280) * modX, choiseClr, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);


                if (Menu_Score.m_iChoiseLv2 == 3) { choiseClr = Color.Black; } else { choiseClr = textColor; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Hard", pos + new Vector2(80, 325) * modX, choiseClr, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv2 == 4) { choiseClr = Color.Black; } else { choiseClr = textColor; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Borin Hardcore", pos + new Vector2(80, 370) * modX, choiseClr, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);




                //Level 3
                textPos = pos + new Vector2(200, 480 + 45 * Menu_Score.m_iChoiseLv3) * modX;
                hiPos = pos + new Vector2(200, 480 + 45 * Menu_Score.m_iSelectedLv3) * modX;
                if (Menu_Score.m_iSelectedLv3 > 0 && Menu_Score.m_iSelectedLv3 != Menu_Score.m_iChoiseLv3)
                {
                    spriteBatch.Draw(txGUICodexMenu, hiPos, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.57f, 0.8f) * modX, SpriteEffects.None, 1f);
                }
                spriteBatch.Draw(txGUICodexMenu, textPos, new Rectangle(162, 164, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.57f, 0.8f) * modX, SpriteEffects.None, 1f);


                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, "Duration", pos + new Vector2(200, 490) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString("Duration") / 2, modX, SpriteEffects.None, 1f);

                choiseClr = textColor;
                if (Menu_Score.m_iChoiseLv3 == 1) { choiseClr = Color.Black; }
                // Duration labels are positioned against x 315 by using a measured width as the
                // origin. 30min and 60min use their own width and so end at x 315. 5min uses the
                // width of "15min", so it starts where 15min starts.
                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "5min", pos + new Vector2(315, 525) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("15min").X, 0), modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv3 == 2) { choiseClr = Color.Black; } else { choiseClr = textColor; }
                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "15min", pos + new Vector2(315, 570) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("15min").X, 0), modX, SpriteEffects.None, 1f);


                if (Menu_Score.m_iChoiseLv3 == 3) { choiseClr = Color.Black; } else { choiseClr = textColor; }
                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "30min", pos + new Vector2(315, 615) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("30min").X, 0), modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv3 == 4) { choiseClr = Color.Black; } else { choiseClr = textColor; }
                spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "60min", pos + new Vector2(315, 660) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("60min").X, 0), modX, SpriteEffects.None, 1f);

                // Board-type icons come from a 125-pixel grid. The column is 0 when chosen, 125
                // when hovered and 250 otherwise. The first option uses row 125 and is the one
                // that selects the Offline lists below.
                Rectangle icon = new Rectangle(250, 125, 125, 125);
                if (Menu_Score.m_iChoiseLv4 == 1)
                {
                    icon = new Rectangle(0, 125, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv4 == 1)
                {
                    icon = new Rectangle(125, 125, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(140, 750) * modX, icon, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                // The second option uses row 0 with the same column rule, written here with an
                // explicit else because icon still holds the first option's rectangle.
                if (Menu_Score.m_iChoiseLv4 == 2)
                {
                    icon = new Rectangle(0, 0, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv4 == 2)
                {
                    icon = new Rectangle(125, 0, 125, 125);
                }
                else
                {
                    icon = new Rectangle(250, 0, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(140, 880) * modX, icon, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                //Header of the chosen board
                string sHeader = "";
                // Any difficulty other than 1 to 3 reads as Borin Hardcore, and any duration other
                // than 1 to 3 reads as 60min, matching the fallbacks used to choose the list.
                // Example: level 2 = 2 and level 3 = 3 give "Normal - 30min".
                if (Menu_Score.m_iChoiseLv2 == 1) { sHeader += "Easy"; }
                else if (Menu_Score.m_iChoiseLv2 == 2) { sHeader += "Normal"; }
                else if (Menu_Score.m_iChoiseLv2 == 3) { sHeader += "Hard"; }
                else { sHeader += "Borin Hardcore"; }

                sHeader += " - ";

                if (Menu_Score.m_iChoiseLv3 == 1) { sHeader += "5min"; }
                else if (Menu_Score.m_iChoiseLv3 == 2) { sHeader += "15min"; }
                else if (Menu_Score.m_iChoiseLv3 == 3) { sHeader += "30min"; }
                else { sHeader += "60min"; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, sHeader, pos + new Vector2(780, 200) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString(sHeader) / 2, modX, SpriteEffects.None, 1f);

                // Odd-numbered rows use this darker colour, so rows alternate with textColor.
                Color bronzeRed = new Color(145, 105, 34);

                Color colorOfSelect = textColor;

                HighScoreLists difficultyLists;

                // Picks the block of per-duration lists for the chosen difficulty. Values outside
                // 1 to 3 fall through to the hardcore entries.
                if (Menu_Score.m_iChoiseLv2 == 1)
                {
                    difficultyLists = xHighScore.xEasyEntries;
                }
                else if (Menu_Score.m_iChoiseLv2 == 2)
                {
                    difficultyLists = xHighScore.xNormalEntries;
                }
                else if (Menu_Score.m_iChoiseLv2 == 3)
                {
                    difficultyLists = xHighScore.xHardEntries;
                }
                else
                {
                    difficultyLists = xHighScore.xHardcoreEntries;
                }

                List<HighScoreEntry> wantedList;

                // Board type 1 takes the local list for the chosen duration. Any other value takes
                // the matching lxOnline list, and when the value is 2 that is replaced just below.
                if (Menu_Score.m_iChoiseLv4 == 1)
                {
                    //Offline
                    if (Menu_Score.m_iChoiseLv3 == 1) { wantedList = difficultyLists.lx5mEntries; }
                    else if (Menu_Score.m_iChoiseLv3 == 2) { wantedList = difficultyLists.lx15mEntries; }
                    else if (Menu_Score.m_iChoiseLv3 == 3) { wantedList = difficultyLists.lx30mEntries; }
                    else { wantedList = difficultyLists.lx60mEntries; }
                }
                else if (Menu_Score.m_iChoiseLv3 == 1) { wantedList = difficultyLists.lxOnline5mEntries; }
                else if (Menu_Score.m_iChoiseLv3 == 2) { wantedList = difficultyLists.lxOnline15mEntries; }
                else if (Menu_Score.m_iChoiseLv3 == 3) { wantedList = difficultyLists.lxOnline30mEntries; }
                else { wantedList = difficultyLists.lxOnline60mEntries; }

                // For board type 2 the rows shown are whatever xHighScore.xCurrentList holds at
                // this moment, not one of the per-difficulty lists.
                if (Menu_Score.m_iChoiseLv4 == 2)
                {
                    wantedList = xHighScore.xCurrentList;
                }

                // Row pitch is the measured height of one digit plus 5. Example: a 30-unit-tall
                // "5" puts row i at 350 + 35 × i, so row 3 is at y 455.
                float gapInScore = xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString("5").Y + 5;
                float heightOfTop = 350;

                if (Menu_Score.m_iChoiseLv4 == 2)
                {
                    // View tabs are 275 apart: choice 1 to 3 gives x 500, 775 and 1050, the
                    // centres of Top Players, Around You and Your Friends.
                    textPos = pos + new Vector2(225 + 275 * Menu_Score.m_iChoiseLv5, heightOfTop - 75) * modX;
                    hiPos = pos + new Vector2(225 + 275 * Menu_Score.m_iSelectedLv5, heightOfTop - 75) * modX;
                    if (Menu_Score.m_iSelectedLv5 > 0 && Menu_Score.m_iSelectedLv5 != Menu_Score.m_iChoiseLv5)
                    {
                        spriteBatch.Draw(txGUICodexMenu, hiPos, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.5f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    spriteBatch.Draw(txGUICodexMenu, textPos, new Rectangle(162, 164, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.5f, 0.75f) * modX, SpriteEffects.None, 1f);

                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 1) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Top Players", pos + new Vector2(500, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Top Players").X / 2, 0), modX, SpriteEffects.None, 1f);

                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 2) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Around You", pos + new Vector2(775, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Around You").X / 2, 0), modX, SpriteEffects.None, 1f);

                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 3) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Your Friends", pos + new Vector2(1050, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Your Friends").X / 2, 0), modX, SpriteEffects.None, 1f);

                    // Previous and Next only ever show a hover plate. Neither has a committed
                    // state, so their text stays in textColor.
                    if (Menu_Score.m_iSelectedLv6 == 1)
                    {
                        spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(470, 760) * modX, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.3f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    else if (Menu_Score.m_iSelectedLv6 == 2)
                    {
                        spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(1115, 760) * modX, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.3f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Previous", pos + new Vector2(470, 760) * modX, textColor, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Previous").X / 2, 0), modX, SpriteEffects.None, 1f);

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Next", pos + new Vector2(1115, 760) * modX, textColor, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Next").X / 2, 0), modX, SpriteEffects.None, 1f);
                }

                string scoreOutput = "";

                // Local boards are listed without waiting for anything. Any other board type is
                // listed only when the leaderboard object's m_iProgress is 4 and
                // Menu_Score.bScoreLoaded is set. Otherwise the two branches below show either the
                // loading text or the failure text.
                if (Menu_Score.m_iChoiseLv4 == 1 || (_xSteamLeaderboards.m_iProgress == 4 && Menu_Score.bScoreLoaded))
                {
                    // With board type 2 and no entries, the text depends on GetInternalProgress():
                    // 7 shows the empty-board message, 8 shows the no-score message, and any other
                    // value draws nothing for this frame.
                    if (Menu_Score.m_iChoiseLv4 == 2 && Menu_Score.iScoreLength == 0)
                    {
                        if (_xSteamLeaderboards.GetInternalProgress() == 7)
                        {
                            // The origin is the width of "1. ", so the message starts exactly
                            // where a first-row rank number would start.
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "This scoreboard is empty!", pos + new Vector2(465, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                        }
                        else if (_xSteamLeaderboards.GetInternalProgress() == 8)
                        {
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "You do not have a score on this scoreboard!", pos + new Vector2(465, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                        }
                    }
                    else {
                        // One row per entry in the chosen list, with no cap in this method. An
                        // empty local list simply draws no rows.
                        for (int i = 0; i < wantedList.Count; i++)
                        {
                            if (i % 2 == 1)
                            {
                                colorOfSelect = bronzeRed;
                            }
                            else {
                                colorOfSelect = textColor;
                            }

                            // Each entry is also appended to the local string scoreOutput as "name
                            // - score" on a new line.
                            string lineToAdd = wantedList[i].sName + " - " + wantedList[i].iScore;

                            scoreOutput += "\n" + (lineToAdd);

                            // Online rows show the rank stored in each entry (iPosition), which
                            // can start anywhere, for example around the player. Local rows number
                            // themselves i + 1 from the top.
                            if (Menu_Score.m_iChoiseLv4 == 2)
                            {
                                spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, wantedList[i].iPosition + ". ", pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(((wantedList[i].iPosition) + ". ")).X, 0), modX, SpriteEffects.None, 1f);
                            }
                            else
                            {
                                spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, (i + 1) + ". ", pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(((i + 1) + ". ")).X, 0), modX, SpriteEffects.None, 1f);
                            }
                            // The rank is right-aligned at x 465 by using its own width as the
                            // origin, and the name starts at that same x, so rank and name meet
                            // without a gap column.
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, wantedList[i].sName, pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                            // Scores are right-aligned at x 1125. The number is formatted by
                            // String_InsertSpacesInNumbers before both drawing and measuring, so
                            // the alignment uses the width of the formatted text.
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, String_InsertSpacesInNumbers(wantedList[i].iScore + ""), pos + new Vector2(1125, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2((xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(String_InsertSpacesInNumbers(wantedList[i].iScore + ""))).X, 0), modX, SpriteEffects.None, 1f);
                        }
                    }
                }
                else if (!Menu_Score.bScoreLoaded)
                {
                    string dotShow = ".";
                    // Adds 0 to 2 dots to the one already there, changing every 10 frame updates.
                    // Example: iTrueFrameUpdates = 47 gives (4 % 3) = 1 extra dot, so "..".
                    int addDotAmount = (iTrueFrameUpdates / 10) % 3;
                    for (int i = 0; i < addDotAmount; i++) { dotShow += "."; }

                    spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "Scores are attempting to load" + dotShow, pos + new Vector2(485, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                }
                else
                {
                    // Reached when scores are marked loaded but m_iProgress is not 4.
                    spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "Could not load Online Scores!\nAre you connected to the Internet?\n\nIf you are, it might be our server!\nTry again later!", pos + new Vector2(485, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                }

            }
            else if (Menu_Score.m_iChoiseLv1 == 2)
            {
                //Regular scrollbar
                spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(335, 160) * modX, new Rectangle(0, 8, 23, 989), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1.0f);
                // Bonus page separators sit at y 380 and 610 (150 + 230 × i), closer together than
                // on the Arcade page because there are three mode groups.
                for (int i = 1; i < 3; i++)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(200, 150 + 230 * i) * modX, new Rectangle(130, 20, 12, 990), Color.White, (float)Math.PI / 2, new Vector2(12, 990) / 2, new Vector2(1, 0.25f) * modX, SpriteEffects.None, 1.0f);
                }
                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, "Rush Mode", pos + new Vector2(200, 200) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString("Rush Mode") / 2, modX, SpriteEffects.None, 1f);

                Rectangle wantedType;

                // Level 2 here selects one of six icons: odd values are the offline icon (x 70)
                // and even values the online icon (x 210) of Rush Mode, Base Defend and Dark Mode
                // in turn. Each icon uses the same chosen/hovered/idle column rule as the Arcade
                // board-type icons.
                wantedType = new Rectangle(250, 125, 125, 125);
                if (Menu_Score.m_iChoiseLv2 == 1)
                {
                    wantedType = new Rectangle(0, 125, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 1)
                {
                    wantedType = new Rectangle(125, 125, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(70, 225) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv2 == 2)
                {
                    wantedType = new Rectangle(0, 0, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 2)
                {
                    wantedType = new Rectangle(125, 0, 125, 125);
                }
                else
                {
                    wantedType = new Rectangle(250, 0, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(210, 225) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, "Base Defend", pos + new Vector2(200, 425) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString("Base Defend") / 2, modX, SpriteEffects.None, 1f);

                wantedType = new Rectangle(250, 125, 125, 125);
                if (Menu_Score.m_iChoiseLv2 == 3)
                {
                    wantedType = new Rectangle(0, 125, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 3)
                {
                    wantedType = new Rectangle(125, 125, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(70, 450) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv2 == 4)
                {
                    wantedType = new Rectangle(0, 0, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 4)
                {
                    wantedType = new Rectangle(125, 0, 125, 125);
                }
                else
                {
                    wantedType = new Rectangle(250, 0, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(210, 450) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, "Dark Mode", pos + new Vector2(200, 650) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString("Dark Mode") / 2, modX, SpriteEffects.None, 1f);

                wantedType = new Rectangle(250, 125, 125, 125);
                if (Menu_Score.m_iChoiseLv2 == 5)
                {
                    wantedType = new Rectangle(0, 125, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 5)
                {
                    wantedType = new Rectangle(125, 125, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(70, 675) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                if (Menu_Score.m_iChoiseLv2 == 6)
                {
                    wantedType = new Rectangle(0, 0, 125, 125);
                }
                else if (Menu_Score.m_iSelectedLv2 == 6)
                {
                    wantedType = new Rectangle(125, 0, 125, 125);
                }
                else
                {
                    wantedType = new Rectangle(250, 0, 125, 125);
                }
                spriteBatch.Draw(xTextureHandler.GUI_ScoreGlobalLocal, pos + new Vector2(210, 675) * modX, wantedType, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                string sHeader = "";
                // A level-2 value outside 1 to 6 leaves the header empty, and the centred draw
                // then places an empty string.
                if (Menu_Score.m_iChoiseLv2 == 1) { sHeader += "Rush Mode - Offline"; } 
                else if (Menu_Score.m_iChoiseLv2 == 2) { sHeader += "Rush Mode - Online"; } 
                else if (Menu_Score.m_iChoiseLv2 == 3) { sHeader += "Base Defend - Offline"; } 
                else if (Menu_Score.m_iChoiseLv2 == 4) { sHeader += "Base Defend - Online"; } 
                else if (Menu_Score.m_iChoiseLv2 == 5) { sHeader += "Dark Mode - Offline"; } 
                else if (Menu_Score.m_iChoiseLv2 == 6) { sHeader += "Dark Mode - Online"; }

                spriteBatch.DrawString(libFonts.ScoreMenuSecondTitle, sHeader, pos + new Vector2(780, 200) * modX, textColor, 0, libFonts.ScoreMenuSecondTitle.MeasureString(sHeader) / 2, modX, SpriteEffects.None, 1f);

                Color bronzeRed = new Color(145, 105, 34);

                Color colorOfSelect = textColor;

                List<HighScoreEntry> wantedList;

                // Only the offline choices 1, 3 and 5 read fixed lists from xPointlessData. Every
                // other value, including the online ones, shows xHighScore.xCurrentList.
                if (Menu_Score.m_iChoiseLv2 == 1)
                {
                    wantedList = xPointlessData.lxRushModeEntries;
                }
                else if (Menu_Score.m_iChoiseLv2 == 3)
                {
                    wantedList = xPointlessData.lxTowerDefenseEntries;
                }
                else if (Menu_Score.m_iChoiseLv2 == 5)
                {
                    wantedList = xPointlessData.lxDarkModeEntries;
                }
                else
                {
                    wantedList = xHighScore.xCurrentList;
                }

                float gapInScore = xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString("5").Y + 5;
                float heightOfTop = 350;

                // Even choices are the online boards and get the same view tabs and paging
                // controls as the online Arcade board.
                if (Menu_Score.m_iChoiseLv2 % 2 == 0)
                {
                   

                    textPos = pos + new Vector2(225 + 275 * Menu_Score.m_iChoiseLv5, heightOfTop - 75) * modX;
                    hiPos = pos + new Vector2(225 + 275 * Menu_Score.m_iSelectedLv5, heightOfTop - 75) * modX;
                    if (Menu_Score.m_iSelectedLv5 > 0 && Menu_Score.m_iSelectedLv5 != Menu_Score.m_iChoiseLv5)
                    {
                        spriteBatch.Draw(txGUICodexMenu, hiPos, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.5f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    spriteBatch.Draw(txGUICodexMenu, textPos, new Rectangle(162, 164, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.5f, 0.75f) * modX, SpriteEffects.None, 1f);


                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 1) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Top Players", pos + new Vector2(500, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Top Players").X / 2, 0), modX, SpriteEffects.None, 1f);

                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 2) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Around You", pos + new Vector2(775, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Around You").X / 2, 0), modX, SpriteEffects.None, 1f);

                    choiseClr = textColor;
                    if (Menu_Score.m_iChoiseLv5 == 3) { choiseClr = Color.Black; }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Your Friends", pos + new Vector2(1050, heightOfTop - 75) * modX, choiseClr, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Your Friends").X / 2, 0), modX, SpriteEffects.None, 1f);

                    if (Menu_Score.m_iSelectedLv6 == 1)
                    {
                        spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(470, 760) * modX, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.3f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    else if (Menu_Score.m_iSelectedLv6 == 2)
                    {
                        spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(1115, 760) * modX, new Rectangle(162, 236, 480, 65), Color.White, 0, new Vector2(480, 10) / 2, new Vector2(0.3f, 0.75f) * modX, SpriteEffects.None, 1f);
                    }
                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Previous", pos + new Vector2(470, 760) * modX, textColor, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Previous").X / 2, 0), modX, SpriteEffects.None, 1f);

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, "Next", pos + new Vector2(1115, 760) * modX, textColor, 0, new Vector2(libFonts.ScoreMenuSecondChoise.MeasureString("Next").X / 2, 0), modX, SpriteEffects.None, 1f);
                }



                string scoreOutput = "";

                // Mirrors the Arcade rule with parity in place of board type: odd (offline)
                // choices always list, even ones need m_iProgress 4 and bScoreLoaded.
                if (Menu_Score.m_iChoiseLv2 % 2 == 1 || (_xSteamLeaderboards.m_iProgress == 4 && Menu_Score.bScoreLoaded))
                {

                    // As on the Arcade page, an empty online board shows a message only for
                    // internal progress 7 or 8.
                    if (Menu_Score.m_iChoiseLv2 % 2 == 0 && Menu_Score.iScoreLength == 0)
                    {
                        if (_xSteamLeaderboards.GetInternalProgress() == 7)
                        {
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "This scoreboard is empty!", pos + new Vector2(465, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                        }
                        else if (_xSteamLeaderboards.GetInternalProgress() == 8)
                        {
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "You do not have a score on this scoreboard!", pos + new Vector2(465, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                        }
                    }
                    else {


                        for (int i = 0; i < wantedList.Count; i++)
                        {
                            if (i % 2 == 1)
                            {
                                colorOfSelect = bronzeRed;
                            }
                            else {
                                colorOfSelect = textColor;
                            }

                            string lineToAdd = wantedList[i].sName + " - " + wantedList[i].iScore;

                            scoreOutput += "\n" + (lineToAdd);

                            // Online bonus rows use the stored rank, and offline ones count from
                            // 1.
                            if (Menu_Score.m_iChoiseLv2 % 2 == 0)
                            {
                                spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, wantedList[i].iPosition + ". ", pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(((wantedList[i].iPosition) + ". ")).X, 0), modX, SpriteEffects.None, 1f);
                            }
                            else
                            {
                                spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, (i + 1) + ". ", pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(((i + 1) + ". ")).X, 0), modX, SpriteEffects.None, 1f);
                            }
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, wantedList[i].sName, pos + new Vector2(465, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                            spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, String_InsertSpacesInNumbers(wantedList[i].iScore + ""), pos + new Vector2(1125, heightOfTop + gapInScore * i) * modX, colorOfSelect, 0, new Vector2((xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString(String_InsertSpacesInNumbers(wantedList[i].iScore + ""))).X, 0), modX, SpriteEffects.None, 1f);
                        }
                    }
                }
                else if (!Menu_Score.bScoreLoaded)
                {

                    string dotShow = ".";
                    // Same three-step dot animation as on the Arcade page, cycling every 30 frame
                    // updates.
                    int addDotAmount = (iTrueFrameUpdates / 10) % 3;
                    for (int i = 0; i < addDotAmount; i++) { dotShow += "."; }
                    
  

                    spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "Scores are attempting to load" + dotShow, pos + new Vector2(485, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                }
                else
                {
                    spriteBatch.DrawString(xTextureHandler.GUI_ScoreMenu_ScoreFont, "Could not load Online Scores!\nAre you connected to the Internet?\n\nIf you are, it might be our server!\nTry again later!", pos + new Vector2(485, heightOfTop + gapInScore * 0) * modX, colorOfSelect, 0, new Vector2(xTextureHandler.GUI_ScoreMenu_ScoreFont.MeasureString((1) + ". ").X, 0), modX, SpriteEffects.None, 1f);
                }

            }
            else if (Menu_Score.m_iChoiseLv1 == 3)
            {
                // Achievements page. offSet begins 30 below the top and moves with
                // Menu_Score.fScroll; a negative fScroll lifts the content.
                offSet = 30f + Menu_Score.fScroll;

                // Ends the caller's batch so the following batches can be started with their own
                // blend and stencil states. Anything already queued is flushed now, below the
                // list.
                spriteBatch.End();

                // First pass: with colour writes off, every pixel the next sprite covers gets
                // stencil value 1 and nothing visible is drawn.
                // XNA 4 sets these states per batch through state objects.
                DepthStencilState dssMask = new DepthStencilState();
                // ReferenceStencil 1 with Always and Replace stamps 1 wherever the mask sprite
                // covers.
                dssMask.StencilEnable = true;
                dssMask.StencilFunction = CompareFunction.Always;
                dssMask.StencilPass = StencilOperation.Replace;
                dssMask.ReferenceStencil = 1;
                BlendState bsNoColor = new BlendState();
                bsNoColor.ColorWriteChannels = ColorWriteChannels.None;


                // Null sampler and rasterizer arguments use the batch's defaults. Only blend and
                // depth-stencil are customised.
                spriteBatch.Begin(SpriteSortMode.Deferred, bsNoColor, null, dssMask, null);
                // pos.Y is 0, so the mask covers from the top of the screen down to design y 155,
                // the band with the title and tabs. It is 2000 pixels wide from pos.X. Example: at
                // 1080p it is 0 to about 163 pixels tall.
                spriteBatch.Draw(txNoTex, new Rectangle((int)pos.X, 0, 2000, (int)(pos.Y + 155 * modX)), Color.Black);
                spriteBatch.End();

                DepthStencilState dssClip = new DepthStencilState();

                dssClip.StencilEnable = true;
                // NotEqual 1 drops any pixel inside the masked band, so entries scrolled upward
                // vanish under the header instead of drawing over it. Pixels below the band are
                // not clipped by this state.
                dssClip.StencilFunction = CompareFunction.NotEqual;
                dssClip.ReferenceStencil = 1;

                // Everything until the next End, including the legend and every entry, is drawn
                // through this clipping state.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, dssClip, null);

                string howAchievementsWork = "The bronze level will grant you the icon in this room\n\nThe silver will grant you the achievement on Steam\n\nThe gold will prove you have the thickest beard!";

                // Legend text moves with the scroll. With fScroll at 0 it starts at design y 195.
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, howAchievementsWork, pos + new Vector2(170, 165 + offSet) * modX, Color.White, 0, Vector2.Zero, modX * 1.1f, SpriteEffects.None, 1f);

                // Legend medals use sheet rows 0, 131 and 262 at y 315, 230 and 150. These are the
                // same rows the formula below gives for collected levels 3, 2 and 1.
                spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(100, 315 + offSet) * modX, new Rectangle(1075, 0, 106, 131), Color.White, 0, Vector2.Zero, modX * 0.7f, SpriteEffects.None, 1f);

                spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(100, 230 + offSet) * modX, new Rectangle(1075, 131, 106, 131), Color.White, 0, Vector2.Zero, modX * 0.7f, SpriteEffects.None, 1f);
                spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(100, 150 + offSet) * modX, new Rectangle(1075, 262, 106, 131), Color.White, 0, Vector2.Zero, modX * 0.7f, SpriteEffects.None, 1f);

                //list scroll backing

                spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(80, 130 + offSet) * modX, new Rectangle(0, 0, 1057, 305), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);




                // Reserves 315 design units for the legend block before the first entry.
                offSet += 315;


                //Now the root one

                foreach (KeyValuePair<string, AchievementDefinition> kvpAchievement in xAchievements.xAchievementCollection.lxAchievementDefinitions)
                {
                    // When this key is reached and bHasCarnival is false, the break ends the whole
                    // loop, so this entry and every entry after it are skipped. Otherwise a
                    // section title is drawn and 120 units are added before the entry.
                    if (kvpAchievement.Key == "Stupid Achievement")
                    {
                        if (!bHasCarnival) { break; }

                        spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "CARNIVAL MINIGAME", pos + new Vector2(160, 160 + offSet) * modX, Color.White, 0, Vector2.Zero, modX * 1.25f, SpriteEffects.None, 1f);

                        offSet += 120;
                    }

                    // A collected level above 0 draws a medal at the right of the row and the
                    // achievement's own icon. The level is looked up by the definition's key.
                    if (xAchievements.dsiAchievementsCollected[kvpAchievement.Key] > 0)
                    {
                        // The medal row is (3 − level) × 131: level 1 gives 262, level 2 gives 131
                        // and level 3 gives 0.
                        spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(1030, 115 + offSet) * modX, new Rectangle(1075, (3 - xAchievements.dsiAchievementsCollected[kvpAchievement.Key]) * 131, 106, 131), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                        spriteBatch.Draw(xTextureHandler.Achievements_IconSheet, pos + new Vector2(103, 152 + offSet) * modX, Achievement_GetSourceRect(kvpAchievement.Value.iAssetPosition), Color.White, 0, Vector2.Zero, modX * 1.25f, SpriteEffects.None, 1f);
                    }
                    else {
                        // Uncollected achievements all show icon index 15 instead of their own
                        // iAssetPosition.
                        spriteBatch.Draw(xTextureHandler.Achievements_IconSheet, pos + new Vector2(103, 152 + offSet) * modX, Achievement_GetSourceRect(15), Color.White, 0, Vector2.Zero, modX * 1.25f, SpriteEffects.None, 1f);
                    }

                    // Names are drawn in light grey at x 260, left of the description.
                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, kvpAchievement.Value.sName, pos + new Vector2(260, 160 + offSet) * modX, Color.LightGray, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                    int wantedValue = kvpAchievement.Value.iValue / 4;


                    // The description follows the collected level: 0 shows sDescriptionLv1, 1
                    // shows Lv2, 2 shows Lv3, and 3 or more shows sDescriptionClr.
                    string wantedDescription = kvpAchievement.Value.sDescriptionLv1;
                    if (xAchievements.dsiAchievementsCollected[kvpAchievement.Key] >= 3) { 
                        
                        wantedDescription = kvpAchievement.Value.sDescriptionClr;

                        wantedValue *= 4;
                    }
                    else if (xAchievements.dsiAchievementsCollected[kvpAchievement.Key] >= 2)
                    {
                        wantedDescription = kvpAchievement.Value.sDescriptionLv3;
                        wantedValue *= 4;
                    }
                    else if (xAchievements.dsiAchievementsCollected[kvpAchievement.Key] >= 1)
                    {
                        wantedDescription = kvpAchievement.Value.sDescriptionLv2;
                        wantedValue *= 2;
                    }

                    spriteBatch.DrawString(libFonts.ScoreMenuSecondChoise, kvpAchievement.Value.sName, pos + new Vector2(260, 160 + offSet) * modX, Color.LightGray, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                    // The text is first passed through ScoreMenuParseAchievement, then through
                    // String_CutToSize with a 700 limit. The cut is measured with
                    // ScoreMenuScoreFont, the same font used to draw it just below.
                    wantedDescription = ScoreMenuParseAchievement(wantedDescription);
                    wantedDescription = String_CutToSize(wantedDescription, 700, libFonts.ScoreMenuScoreFont);

                    spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, wantedDescription, pos + new Vector2(260, 195 + offSet) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);


                    //List back1
                    spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(80, 130 + offSet) * modX, new Rectangle(0, 324, 1056, 170), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                    //List back2
                    spriteBatch.Draw(xTextureHandler.Achievements_InScore, pos + new Vector2(80, 151 + offSet) * modX, new Rectangle(0, 509, 1033, 128), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                    // Every entry takes a fixed 180 units, whatever its description length.
                    offSet += 180;
                }
                // An extra 180 units of padding after the last entry lets it scroll fully into
                // view.
                offSet += 180;


                //Now the scrollbar
                spriteBatch.End();
                // The stencil is turned off before the scrollbar so the bar and its arrows are not
                // clipped by the mask.
                // The plain Begin below sets DepthStencilState.None.
                //device.RenderState.StencilEnable = false;

                spriteBatch.Begin();

                // The scrollbar track is 1000 pixels of sheet art squeezed to 850 design units
                // tall.
                Vector2 stretch = new Vector2(1f, 0.85f);


                // Track placement in design units. barHeight is the travel of the thumb from its
                // top position.
                float offSetX = 1150;
                float offSetY = 160;
                float barHeight = 584;


                spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX, offSetY) * modX, new Rectangle(83, 13, 61, 1000), Color.White, 0, Vector2.Zero, stretch * modX, SpriteEffects.None, 1f);



                // Each arrow has three looks from one sheet row: pressed (x 222), hovered (x 186)
                // or idle (x 150), with pressed taking priority over hovered.
                if (Menu_Score.bScrollUpPressed)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, offSetY) * modX, new Rectangle(222, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }
                else if (Menu_Score.bScrollUpSelected)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, offSetY) * modX, new Rectangle(186, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }
                else
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, offSetY) * modX, new Rectangle(150, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }

                if (Menu_Score.bScrollDownPressed)
                {
                    // The down arrow reuses the up-arrow art flipped vertically, placed 75 units
                    // above the 1024 design bottom (y 949).
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, ratio - 75) * modX, new Rectangle(222, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.FlipVertically, 1f);
                }
                else if (Menu_Score.bScrollDownSelected)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, ratio - 75) * modX, new Rectangle(186, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.FlipVertically, 1f);
                }
                else
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + new Vector2(offSetX + 10, ratio - 75) * modX, new Rectangle(150, 337, 38, 57), Color.White, 0, Vector2.Zero, modX, SpriteEffects.FlipVertically, 1f);
                }


                //scrollbar

                Vector2 scrollPubOffSet = new Vector2(offSetX + 10, offSetY + 55);

                // Removing fScroll from offSet gives the content height independent of scrolling:
                // 30 + 315 + 180 per entry (+120 with the carnival title) + 180.
                float texSize = (offSet - Menu_Score.fScroll);
                // Scrollable range is content height minus one screen (1024) plus 50 margin.
                // Example: 10 entries without carnival give 2325 − 1024 + 50 = 1351.
                float totalScroll = texSize - ratio + 50;


                // Content shorter than the screen gives no range, and the thumb then stays at the
                // top.
                if (totalScroll < 0)
                {
                    totalScroll = 0;
                }
                // Past the end, the thumb is pinned at the bottom of its travel instead of going
                // beyond it.
                if (-Menu_Score.fScroll > totalScroll)
                {
                    scrollPubOffSet.Y += barHeight * 1;
                }
                else if (totalScroll > 0)
                {
                    // The thumb moves proportionally. Example: range 1351 and fScroll −675.5 put
                    // it at 215 + 584 × 0.5 = 507.
                    scrollPubOffSet.Y += barHeight * -Menu_Score.fScroll / totalScroll;
                }

                // Writes the range computed from this frame's layout back onto Menu_Score so it
                // can be read outside this method. It is refreshed on every draw of this page.
                Menu_Score.fScrollHeight = totalScroll;

                // The thumb uses the same pressed/hovered/idle column choice as the arrows, from
                // the row at y 393.
                if (Menu_Score.bScrollBarPressed)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + scrollPubOffSet * modX, new Rectangle(225, 393, 38, 157), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }
                else if (Menu_Score.bScrollBarSelected)
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + scrollPubOffSet * modX, new Rectangle(186, 393, 38, 157), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }
                else
                {
                    spriteBatch.Draw(txGUICodexMenu, pos + scrollPubOffSet * modX, new Rectangle(150, 393, 38, 157), Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                }

            }
            else if (Menu_Score.m_iChoiseLv1 == 4)
            {


                // Stats page: rows at 200 + 40 × k. Skipped values of k leave blank lines between
                // groups. The right column is shifted 520 units from the left one at x 115.
                int yGap = 40;
                int multiColumnOffSet = 520;


                //right
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Diggers Spawned: " + xPointlessData.iDiggersTrained, pos + new Vector2(115 + multiColumnOffSet, 200) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Diggers Killed: " + xPointlessData.iDiggerDeaths, pos + new Vector2(115 + multiColumnOffSet, (200 + yGap)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Warriors Spawned: " + xPointlessData.iWarriorsTrained, pos + new Vector2(115 + multiColumnOffSet, (200 + yGap * 3)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Warriors Killed: " + xPointlessData.iWarriorDeaths, pos + new Vector2(115 + multiColumnOffSet, (200 + yGap * 4)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);


                // Max Dwarfs Ever is shown as the sum of the two separate maxima, not as its own
                // counter.
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Max Dwarfs Ever: " + (xPointlessData.iMaxDiggers + xPointlessData.iMaxWarriors), pos + new Vector2(115 + multiColumnOffSet, 200 + yGap * 6) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Max Diggers Ever: " + (xPointlessData.iMaxDiggers), pos + new Vector2(115 + multiColumnOffSet, 200 + yGap * 7) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Max Warriors Ever: " + (xPointlessData.iMaxWarriors), pos + new Vector2(115 + multiColumnOffSet, 200 + yGap * 8) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Minion Kills: " + (xPointlessData.iMinionKills), pos + new Vector2(115 + multiColumnOffSet, 200 + yGap * 10) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Boss Kills: " + (xPointlessData.iBossKills), pos + new Vector2(115 + multiColumnOffSet, 200 + yGap * 11) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                //left
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Squares Dug: " + (xPointlessData.iSquaresDug), pos + new Vector2(115, 200) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Minerals Mined: " + (xPointlessData.iMineralSquaresDug), pos + new Vector2(115, (200 + yGap)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Gold Mined: " + (xPointlessData.iGoldMined), pos + new Vector2(115, (200 + yGap * 2)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Treasure Found: " + (xPointlessData.iTreasureFound), pos + new Vector2(115, (200 + yGap * 3)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Gold Spent: " + (xPointlessData.iGoldSpent), pos + new Vector2(115, (200 + yGap * 4)) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Total Arrow Length: " + (xPointlessData.iArrowLengths), pos + new Vector2(115, 200 + yGap * 6) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Squares Solidifed: " + (xPointlessData.iSquaresSolidified), pos + new Vector2(115, 200 + yGap * 7) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Walls Built: " + (xPointlessData.iWallsBuilt), pos + new Vector2(115, 200 + yGap * 8) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Walls Razed: " + (xPointlessData.iWallsDestroyedByDwarfs), pos + new Vector2(115, 200 + yGap * 9) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);

                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Caves Discovered: " + (xPointlessData.iCavesDiscovered), pos + new Vector2(115, 200 + yGap * 11) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Caves Disarmed: " + (xPointlessData.iCavesDisarmed), pos + new Vector2(115, 200 + yGap * 12) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);
                spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, "Instant Seals: " + (xPointlessData.iInstantSeal), pos + new Vector2(115, 200 + yGap * 13) * modX, Color.White, 0, Vector2.Zero, modX, SpriteEffects.None, 1f);


            }



            // Only windows at 1.6:1 or wider (16:10, 16:9) get the dancing dwarfs, drawn left of
            // the panel at design x −180.
            if (sizeX >= 1.6f)
            {
                // A 40-frame animation, with each frame held for 5 updates, so it repeats every
                // 200 updates.
                int wantedFrame = (iTrueFrameUpdates / 5) % 40;
                int iFrameColumn = wantedFrame % 10;
                // Frames are laid out 10 per row in 128×256 cells. Example: 263 updates → 52 % 40
                // = 12 → column 2, row 1 → source (256, 256).
                int iFrameRow = wantedFrame / 10;
                spriteBatch.Draw(xTextureHandler.GUI_CodexDancingDwarfs, pos + new Vector2(-180, 685) * modX, new Rectangle(iFrameColumn * 128, iFrameRow * 256, 128, 256), Color.White, 0, Vector2.Zero, modX * 1.3f, SpriteEffects.None, 1f);
            }




        }
    }
}
