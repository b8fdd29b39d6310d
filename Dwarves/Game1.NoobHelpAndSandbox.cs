/*
 * Draws the in-game tip bubbles and handles their mouse input in two layouts: a spaced campaign
 * row and a tighter sandbox row. It also runs a yes/no dialog for turning tips off for good, and
 * resets a dynamic map's path grids so they can be rebuilt. Each Render/Interface pair works out
 * bubble positions from the same per-index formula, so the hit boxes line up with the drawn art.
 * Each Interface method rewrites the hover and pressed flags on every HelpBubble, and the matching
 * Render method reads those flags to pick sprite frames. Mouse-up and right-click flags are
 * cleared once acted on, so one click triggers at most one action.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.IO.Compression;

namespace Dwarves
{
    #region Game1 Class::
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Bubble i is centred at (195 + 385*i, 190) in 1280p units, since the spacing is
        /// iWidth*1.1 = 385; bubble 1 therefore sits at x = 580. The origin (175,125) is half of
        /// 350x250, so that position is the bubble's centre. The whole result is multiplied by
        /// fScaleVs1280p.
        /// </summary>
        private void RenderNoobHelp()
        {
            if (xInGameHelp.lxHelpBubbles.Count > 0)
            {
                int iWidth = 350;
                int iHeight = 250;
                Vector2 origin = new Vector2(iWidth / 2, iHeight / 2);

                for (int i = 0; i < xInGameHelp.lxHelpBubbles.Count; i++)
                {
                    // The position is scaled and the texture is drawn at scale fScaleVs1280p, so
                    // the layout is authored for a 1280-wide screen and stretches uniformly.
                    spriteBatch.Draw(xInGameHelp.lxHelpBubbles[i].txTexture, new Vector2(195 + iWidth * 1.1f * i, 190) * fScaleVs1280p, null, Color.White, 0, origin, fScaleVs1280p, SpriteEffects.None, 1.0f);

                    Color col = Color.White;
                    float fYOffSet = 0;
                    // The "click for help" label is half transparent unless Interface_NoobHelp
                    // marked this bubble as hovered on its last pass.
                    if (xInGameHelp.lxHelpBubbles[i].bHover == false)
                    {
                        col = new Color(Color.White, 0.5f);
                    }
                    // Bobbing follows a 50-frame triangle wave from 0 up to 10 px and back. Frame
                    // 10 gives 10/25*10 = 4; frame 35 gives 10 - (10/25)*10 = 6.
                    int iBobFrame = iFrameUpdates % 50;
                    if (iBobFrame < 25)
                        fYOffSet = (iBobFrame / 25f) * 10;
                    else
                        fYOffSet = 10 - ((iBobFrame - 25) / 25f) * 10;

                    spriteBatch.Draw(xTextureHandler.GUI_ClickForHelp, new Vector2(190 + iWidth * 1.1f * i, 330 + fYOffSet) * fScaleVs1280p, null, col, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1.0f);

                    // Picks the sprite frame: 0 normal, 1 hover, 2 pressed, with pressed taking
                    // priority. Close-button cells are 29x33 and start at x = 117 on the sheet, so
                    // pressed reads from x = 175.
                    int iOff = 0;
                    if (xInGameHelp.lxHelpBubbles[i].bCloseDown == true)
                        iOff = 2;
                    else if (xInGameHelp.lxHelpBubbles[i].bCloseHover == true)
                        iOff = 1;

                    spriteBatch.Draw(xTextureHandler.GUI_Tips_TurnOff, new Vector2(35 + iWidth * 1.1f * i, 70) * fScaleVs1280p, new Rectangle(0 + 117 + 29 * iOff, 0, 29, 33), Color.White, 0, new Vector2(0, 0), fScaleVs1280p, SpriteEffects.None, 1.0f);

                    iOff = 0;
                    // Only the first bubble draws the turn-off-tips button. Its frames are 111x31
                    // cells stacked downward, 31 px apart.
                    if (i == 0)
                    {
                        if (xInGameHelp.lxHelpBubbles[i].bHelpOffDown == true)
                            iOff = 2;
                        else if (xInGameHelp.lxHelpBubbles[i].bHelpOffHover == true)
                            iOff = 1;

                        spriteBatch.Draw(xTextureHandler.GUI_Tips_TurnOff, new Vector2(145 + iWidth * 1.1f * i, 310) * fScaleVs1280p, new Rectangle(0, 0 + 31 * iOff, 111, 31), Color.White, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1.0f);
                    }
                }
            }
        }
        /// <summary>
        /// Hit-tests the mouse against the same bubble centres as RenderNoobHelp, but with a
        /// 260-high box instead of 250. All flags are rewritten on every call, and the loop stops
        /// at the first bubble under the mouse, so at most one bubble reacts per call.
        /// </summary>
        private void Interface_NoobHelp()
        {
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;

            for (int i = 0; i < xInGameHelp.lxHelpBubbles.Count; i++)
            {
                // Resetting every bubble first means a bubble the mouse has left does not stay
                // highlighted or pressed.
                xInGameHelp.lxHelpBubbles[i].bHover = false;
                xInGameHelp.lxHelpBubbles[i].bCloseHover = false;
                xInGameHelp.lxHelpBubbles[i].bHelpOffDown = false;
                xInGameHelp.lxHelpBubbles[i].bCloseDown = false;
                xInGameHelp.lxHelpBubbles[i].bHoverCodex = false;
                xInGameHelp.lxHelpBubbles[i].bHelpOffHover = false;
                int iWidth = 350;
                float fWidth = (float)iWidth * fScaleVs1280p;
                float fHeight = (float)260 * fScaleVs1280p;
                Vector2 v2Pos = new Vector2(195 + iWidth * 1.1f * i, 190) * fScaleVs1280p;
                // The edges are exclusive. At scale 1, bubble 0 covers x 20..370 and y 60..320.
                if (v2Mouse.X > v2Pos.X - fWidth / 2 && v2Mouse.X < v2Pos.X + fWidth / 2 &&
                   v2Mouse.Y > v2Pos.Y - fHeight / 2 && v2Mouse.Y < v2Pos.Y + fHeight / 2)
                {
                    xInGameHelp.lxHelpBubbles[i].bHover = true;
                    xInGameHelp.lxHelpBubbles[i].bWobble = false;
                    sDebug1 = "Nu Hoooowrar!";

                    // Moves v2Pos to the box's top-left corner, so the button offsets below are
                    // measured from that corner and scaled like the art.
                    v2Pos -= new Vector2(fWidth / 2, fHeight / 2);

                    // This is the "turn off tips" button. Only bubble 0 draws it, so the hit test
                    // runs only for bubble 0.
                    if (i == 0 && v2Mouse.X > v2Pos.X - 45 * fScaleVs1280p && v2Mouse.X < v2Pos.X + 100 * fScaleVs1280p &&
                      v2Mouse.Y > v2Pos.Y + 230 * fScaleVs1280p && v2Mouse.Y < v2Pos.Y + 270 * fScaleVs1280p)
                    {
                        sDebug1 = "Steng NER!!";
                        xInGameHelp.lxHelpBubbles[i].bHelpOffHover = true;
                        if (xPlayerInteraction.m_bLeftMouse == true)
                            xInGameHelp.lxHelpBubbles[i].bHelpOffDown = true;
                        else
                            xInGameHelp.lxHelpBubbles[i].bHelpOffDown = false;

                        // At scale 1 this box is x -25..120 and y 290..330, which covers the drawn
                        // turn-off button at 20..131 by 290..321. A release here consumes the
                        // mouse-up, clears every bubble, switches iMainMenu to 14 and restarts
                        // iMenuFade at 1. Render_NoobHelpOff advances iMenuFade for its pop-in.
                        if (xPlayerInteraction.m_bLeftMouseUp == true)
                        {
                            xPlayerInteraction.m_bLeftMouseUp = false;
                            xPlayerInteraction.m_bArrowDrag = false;
                            xInGameHelp.lxHelpBubbles.Clear();
                            xInGameHelp.bHelpActive = false;

                            iMainMenu = 14;
                            iMenuFade = 1;
                            // Returns at once because the list was just emptied, and the loop must
                            // not index into it again.
                            return;
                        }
                    }

                    // At scale 1 the close box is x 25..65 and y 65..100 from the corner, around
                    // the drawn 29x33 close icon at 35..64 by 70..103.
                    if (v2Mouse.X > v2Pos.X + 5 * fScaleVs1280p && v2Mouse.X < v2Pos.X + 45 * fScaleVs1280p &&
                       v2Mouse.Y > v2Pos.Y + 5 * fScaleVs1280p && v2Mouse.Y < v2Pos.Y + 40 * fScaleVs1280p)
                    {
                        sDebug1 = "Steng NER!!";
                        xInGameHelp.lxHelpBubbles[i].bCloseHover = true;
                        if (xPlayerInteraction.m_bLeftMouse == true)
                            xInGameHelp.lxHelpBubbles[i].bCloseDown = true;
                        else
                            xInGameHelp.lxHelpBubbles[i].bCloseDown = false;

                        if (xPlayerInteraction.m_bLeftMouseUp == true)
                        {
                            xPlayerInteraction.m_bLeftMouseUp = false;
                            // RemoveAt shifts later bubbles down one index. Since positions come
                            // from the index, they slide left on the next draw. Returning avoids
                            // reading the shifted list in this pass.
                            xInGameHelp.lxHelpBubbles.RemoveAt(i);
                            xPlayerInteraction.m_bArrowDrag = false;
                            return;
                        }
                    }

                    // A right-click anywhere on the hovered bubble dismisses it, with the same
                    // index shift as the close button.
                    if (xPlayerInteraction.m_bRightMouseDown == true)
                    {
                        xPlayerInteraction.m_bRightMouseDown = false;
                        xInGameHelp.lxHelpBubbles.RemoveAt(i);
                        xPlayerInteraction.m_bArrowDrag = false;
                        return;
                    }

                    // Any other spot on the bubble links to the codex. A release switches game
                    // state to 3 and points the codex cursor at the bubble's sCodexCode, and the
                    // bubble stays in the list.
                    xInGameHelp.lxHelpBubbles[i].bHoverCodex = true;
                    if (xPlayerInteraction.m_bLeftMouseUp == true)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;

                        xGamestateFade.SwitchState(3);
                        xCodexControls.SetCursor(xInGameHelp.lxHelpBubbles[i].sCodexCode);

                        xPlayerInteraction.m_bArrowDrag = false;
                    }
                    // Stops after the first hovered bubble, so overlapping boxes never both react.
                    break;
                }
            }
        }
        /// <summary>
        /// Draws the confirmation dialog with a pop-in that runs while iMenuFade is below 17. Scale
        /// rises as 0.95 + 0.07*n/13, so n = 6 gives about 0.982. Then it eases to 1.02 -
        /// 0.02*n/17, so n = 13 gives about 1.005. From n = 17 on it stays at 1.
        /// </summary>
        private void Render_NoobHelpOff()
        {
            Color col = Color.White;
            float fMul = 1;
            float fGreyOut = 1;
            Color colFade = Color.White;
            iMenuFade++;

            if (iMenuFade < 13)
                fMul = 0.95f + 0.07f * ((float)iMenuFade / 13);
            else if (iMenuFade < 17)
                fMul = 1.02f - 0.02f * ((float)iMenuFade / 17);

            // Alpha fades in over the same 16 frames from 0.4 toward 1. For example, n = 8 gives
            // 0.4 + 0.6*8/17 ≈ 0.68.
            if (iMenuFade < 17)
            {
                fGreyOut = 0.4f + 0.6f * ((float)iMenuFade / 17);
                colFade = new Color(Color.White, fGreyOut);
            }

            // The fade-out overrides the pop-in values. Interface_NoobHelpOff sets iMenuFadeOut to
            // 1000, and each call subtracts 100 before computing, so the first frame uses 900:
            // scale 0.97 and alpha 0.905. On the tenth call it reaches 0, which returns iMainMenu
            // to 0 and parks the counter at -1 so this block goes idle.
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fMul = 0.7f + 0.3f * (((float)iMenuFadeOut) / 1000);
                fGreyOut = 0.05f + 0.95f * ((float)iMenuFadeOut / 1000);
                colFade = new Color(Color.White, fGreyOut);
                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }
            }

            float fScale = 1;
            Vector2 v2ButtonScale = new Vector2(0.5f, 1);
            // The pause-menu panel (480x640 region) is centred on the screen and squashed to 0.6
            // of its height. It uses raw screen pixels, not fScaleVs1280p.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), colFade, 0, new Vector2(480 / 2, 640 / 2), fMul * fScale * new Vector2(1, 0.6f), SpriteEffects.None, 1.0f);

            Vector2 v2Origin = new Vector2(316 / 2, 84 / 2);
            // The text is wrapped to 350 px and starts 175 px left of centre, so the text block is
            // centred.
            spriteBatch.DrawString(fontCodexDescription, String_CutToSize("Would you like to turn off Tips permanently? \n\nYou can turn them back on later in Options/Gameplay", 350, fontCodexDescription), new Vector2(screenWidth / 2 - 175, screenHeight / 2 - 130), colFade);

            // Button frames are 316x84 cells at x = 525, y = 120 + 84*frame. Frame 2 means pressed
            // (m_iChoise) and frame 1 means hovered (m_iSelected). The (0.5, 1) scale draws each
            // button 158 wide.
            int iTexOffSet;
            if (Menu_Pause.m_iChoise == 1)
                iTexOffSet = 2;
            else if (Menu_Pause.m_iSelected == 1)
                iTexOffSet = 1;
            else
                iTexOffSet = 0;
            // The Yes button is centred 93 px left of screen centre and No is 80 px right.
            // Interface_NoobHelpOff hit-tests these same centres.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 93, screenHeight / 2 + (100 * fScale)), new Rectangle(525, 120 + 84 * iTexOffSet, 316, 84), colFade, 0, v2Origin, fScale * v2ButtonScale, SpriteEffects.None, 1.0f);
            if (Menu_Pause.m_iChoise == 2)
                iTexOffSet = 2;
            else if (Menu_Pause.m_iSelected == 2)
                iTexOffSet = 1;
            else
                iTexOffSet = 0;
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 80, screenHeight / 2 + (100 * fScale)), new Rectangle(525, 120 + 84 * iTexOffSet, 316, 84), colFade, 0, v2Origin, fScale * v2ButtonScale, SpriteEffects.None, 1.0f);

            // Each label is centred on its button by subtracting half its measured size, then
            // nudged down 2 px. It fades with fGreyOut.
            spriteBatch.DrawString(fontMenu, "Yes", new Vector2(screenWidth / 2 - 93 - fontMenu.MeasureString("Yes").X / 2, screenHeight / 2 + (100 * fScale) - fontMenu.MeasureString("Yes").Y / 2) + new Vector2(0, 2), new Color(col, fGreyOut));
            spriteBatch.DrawString(fontMenu, "No", new Vector2(screenWidth / 2 + 80 - fontMenu.MeasureString("No").X / 2, screenHeight / 2 + (100 * fScale) - fontMenu.MeasureString("No").Y / 2) + new Vector2(0, 2), new Color(col, fGreyOut));
        }
        /// <summary>
        /// Each button's hit box is 160x80 around its centre. The centres are 173 px apart, so the
        /// boxes cannot overlap, and m_iSelected is 0, 1 (Yes) or 2 (No).
        /// </summary>
        private void Interface_NoobHelpOff()
        {
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;

            Vector2 v2Pos = new Vector2(screenWidth / 2 - 93, screenHeight / 2 + 100);
            Menu_Pause.m_iSelected = 0;
            if (v2Mouse.X > v2Pos.X - 80 && v2Mouse.X < v2Pos.X + 80 &&
               v2Mouse.Y > v2Pos.Y - 40 && v2Mouse.Y < v2Pos.Y + 40)
            {
                Menu_Pause.m_iSelected = 1;
            }

            v2Pos = new Vector2(screenWidth / 2 + 80, screenHeight / 2 + 100);
            if (v2Mouse.X > v2Pos.X - 80 && v2Mouse.X < v2Pos.X + 80 &&
               v2Mouse.Y > v2Pos.Y - 40 && v2Mouse.Y < v2Pos.Y + 40)
            {
                Menu_Pause.m_iSelected = 2;
            }

            // Escape, or a release on No, only starts the fade-out. Options stay unchanged.
            if (xPlayerInteraction.m_bEscapeDown == true || (xPlayerInteraction.m_bLeftMouseUp == true && Menu_Pause.m_iSelected == 2))
            {
                iMenuFadeOut = 1000;
            }

            // Yes also turns tips off in the options, commits them and writes the options file
            // before the same fade-out. The mouse-up flag is not consumed here.
            if (xPlayerInteraction.m_bLeftMouseUp == true && Menu_Pause.m_iSelected == 1)
            {
                iMenuFadeOut = 1000;
                xOptions.m_bShowTips = false;
                Options_Commit();
                SaveOptionsFile();
            }

            // m_iChoise holds the hovered button only while the left button is held, which gives
            // Render_NoobHelpOff its pressed frame.
            Menu_Pause.m_iChoise = 0;
            if (xPlayerInteraction.m_bLeftMouse)
                Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
        }
        /// <summary>
        /// After the help system's own update, this adds the arrow tip bubble (codex code "Arrow")
        /// and two help lines once. Setting bShowArrowHelp first keeps it from repeating until that
        /// flag is cleared again.
        /// </summary>
        private void UpdateNoobHelp()
        {
            xInGameHelp.Update();

            if (xInGameHelp.bShowArrowHelp == false)
            {
                xInGameHelp.bShowArrowHelp = true;
                xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_DrawArrows, "Arrow"));
                xInGameHelp.AddHelpString("Draw arrows by left clicking and dragging the mouse!");
                xInGameHelp.AddHelpString("Dwarfs that walk on arrows will follow them!");
            }
        }
        /// <summary>
        /// This is a tighter row than RenderNoobHelp. Spacing is 350*0.8 = 280, bubble i is centred
        /// at (150 + 280*i, 150), and its label is at y = 250. The close and turn-off icons use
        /// origin (125,20), so at scale 1 their top-left corners land at (30 + 280*i, 70) and (20,
        /// 200).
        /// </summary>
        private void RenderSandbox()
        {
            if (xInGameHelp.lxHelpBubbles.Count > 0)
            {
                int iWidth = 350;
                int iHeight = 250;
                Vector2 origin = new Vector2(iWidth / 2, iHeight / 2);

                for (int i = 0; i < xInGameHelp.lxHelpBubbles.Count; i++)
                {
                    Vector2 v2Pos = new Vector2(150 + iWidth * 0.8f * i, 150) * fScaleVs1280p;
                    spriteBatch.Draw(xInGameHelp.lxHelpBubbles[i].txTexture, v2Pos, null, Color.White, 0, origin, fScaleVs1280p, SpriteEffects.None, 1.0f);

                    Color col = Color.White;
                    float fYOffSet = 0;
                    if (xInGameHelp.lxHelpBubbles[i].bHover == false)
                    {
                        col = new Color(Color.White, 0.5f);
                    }
                    int iBobFrame = iFrameUpdates % 50;
                    if (iBobFrame < 25)
                        fYOffSet = (iBobFrame / 25f) * 10;
                    else
                        fYOffSet = 10 - ((iBobFrame - 25) / 25f) * 10;

                    spriteBatch.Draw(xTextureHandler.GUI_ClickForHelp, new Vector2(150 + iWidth * 0.8f * i, 250 + fYOffSet) * fScaleVs1280p, null, col, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1.0f);

                    int iOff = 0;
                    if (xInGameHelp.lxHelpBubbles[i].bCloseDown == true)
                        iOff = 2;
                    else if (xInGameHelp.lxHelpBubbles[i].bCloseHover == true)
                        iOff = 1;

                    spriteBatch.Draw(xTextureHandler.GUI_Tips_TurnOff, new Vector2(155 + iWidth * 0.8f * i, 90) * fScaleVs1280p, new Rectangle(0 + 117 + 29 * iOff, 0, 29, 33), Color.White, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1.0f);

                    iOff = 0;
                    if (i == 0)
                    {
                        if (xInGameHelp.lxHelpBubbles[i].bHelpOffDown == true)
                            iOff = 2;
                        else if (xInGameHelp.lxHelpBubbles[i].bHelpOffHover == true)
                            iOff = 1;

                        spriteBatch.Draw(xTextureHandler.GUI_Tips_TurnOff, new Vector2(145 + iWidth * 0.8f * i, 220) * fScaleVs1280p, new Rectangle(0, 0 + 31 * iOff, 111, 31), Color.White, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1.0f);
                    }
                }
            }
        }
        /// <summary>
        /// The hit box here is 250x180, smaller than the 350x250 art. At scale 1 bubble 0 spans x
        /// 25..275 and y 60..240, so its corner is (25,60).
        /// </summary>
        private void Interface_Sandbox()
        {
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;

            for (int i = 0; i < xInGameHelp.lxHelpBubbles.Count; i++)
            {
                xInGameHelp.lxHelpBubbles[i].bHover = false;
                xInGameHelp.lxHelpBubbles[i].bCloseHover = false;
                xInGameHelp.lxHelpBubbles[i].bHelpOffDown = false;
                xInGameHelp.lxHelpBubbles[i].bCloseDown = false;
                xInGameHelp.lxHelpBubbles[i].bHoverCodex = false;
                xInGameHelp.lxHelpBubbles[i].bHelpOffHover = false;
                int iWidth = 350;
                float fWidth = (float)250 * fScaleVs1280p;
                float fHeight = (float)180 * fScaleVs1280p;
                Vector2 v2Pos = new Vector2(150 + iWidth * 0.8f * i, 150) * fScaleVs1280p;
                if (v2Mouse.X > v2Pos.X - fWidth / 2 && v2Mouse.X < v2Pos.X + fWidth / 2 &&
                   v2Mouse.Y > v2Pos.Y - fHeight / 2 && v2Mouse.Y < v2Pos.Y + fHeight / 2)
                {
                    xInGameHelp.lxHelpBubbles[i].bHover = true;
                    xInGameHelp.lxHelpBubbles[i].bWobble = false;
                    sDebug1 = "Nu Hoooowrar!";

                    v2Pos -= new Vector2(fWidth / 2, fHeight / 2);

                    // At scale 1 this is x -20..125 and y 200..240, around the drawn turn-off
                    // button at 20..131 by 200..231.
                    if (i == 0 && v2Mouse.X > v2Pos.X - 45 * fScaleVs1280p && v2Mouse.X < v2Pos.X + 100 * fScaleVs1280p &&
                      v2Mouse.Y > v2Pos.Y + 140 * fScaleVs1280p && v2Mouse.Y < v2Pos.Y + 180 * fScaleVs1280p)
                    {
                        sDebug1 = "Steng NER!!";
                        xInGameHelp.lxHelpBubbles[i].bHelpOffHover = true;
                        if (xPlayerInteraction.m_bLeftMouse == true)
                            xInGameHelp.lxHelpBubbles[i].bHelpOffDown = true;
                        else
                            xInGameHelp.lxHelpBubbles[i].bHelpOffDown = false;

                        if (xPlayerInteraction.m_bLeftMouseUp == true)
                        {
                            xPlayerInteraction.m_bLeftMouseUp = false;
                            xPlayerInteraction.m_bArrowDrag = false;
                            xInGameHelp.lxHelpBubbles.Clear();
                            xInGameHelp.bHelpActive = false;
                            // Unlike the campaign version, this leaves iMainMenu alone, so no
                            // confirmation dialog follows; the bubbles and help flag are just
                            // cleared.
                            return;
                        }
                    }

                    // The close box is centred on the bubble's top-left corner, ±35 px: x -10..60
                    // and y 25..95 at scale 1. That covers the drawn 29x33 icon at 30..59 by
                    // 70..103.
                    if (v2Mouse.X > v2Pos.X - 35 * fScaleVs1280p && v2Mouse.X < v2Pos.X + 35 * fScaleVs1280p &&
                       v2Mouse.Y > v2Pos.Y - 35 * fScaleVs1280p && v2Mouse.Y < v2Pos.Y + 35 * fScaleVs1280p)
                    {
                        sDebug1 = "Steng NER!!";
                        xInGameHelp.lxHelpBubbles[i].bCloseHover = true;
                        if (xPlayerInteraction.m_bLeftMouse == true)
                            xInGameHelp.lxHelpBubbles[i].bCloseDown = true;
                        else
                            xInGameHelp.lxHelpBubbles[i].bCloseDown = false;

                        if (xPlayerInteraction.m_bLeftMouseUp == true)
                        {
                            xPlayerInteraction.m_bLeftMouseUp = false;
                            xInGameHelp.lxHelpBubbles.RemoveAt(i);
                            xPlayerInteraction.m_bArrowDrag = false;
                            return;
                        }
                    }

                    // A right-click on the hovered bubble removes it; the return avoids using the
                    // shifted indices in this pass.
                    if (xPlayerInteraction.m_bRightMouseDown == true)
                    {
                        xPlayerInteraction.m_bRightMouseDown = false;
                        xInGameHelp.lxHelpBubbles.RemoveAt(i);
                        xPlayerInteraction.m_bArrowDrag = false;
                        return;
                    }

                    // A release elsewhere on the bubble opens the codex at the bubble's
                    // sCodexCode, as in Interface_NoobHelp.
                    xInGameHelp.lxHelpBubbles[i].bHoverCodex = true;
                    if (xPlayerInteraction.m_bLeftMouseUp == true)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;

                        xGamestateFade.SwitchState(3);
                        xCodexControls.SetCursor(xInGameHelp.lxHelpBubbles[i].sCodexCode);

                        xPlayerInteraction.m_bArrowDrag = false;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// While the invincibility flag is set, the city's HP is refilled to its maximum on every
        /// call, after the sandbox controls update.
        /// </summary>
        private void UpdateSandbox()
        {
            xSandboxControls.Update();

            if (xSandboxControls.bInvincibleAgainstEnemies == true)
            {
                xCity.m_iHP = xCity.m_iMaxHP;
            }
        }
        /// <summary>
        /// Resets both the regular and wall path grids of map p_iMap so the search starts again
        /// from v2MapTarget. Every cell gets direction 4 and length 60000, and the target cell gets
        /// 0 for both. The target's coordinates are truncated to int and must lie inside the grid.
        /// </summary>
        private void DynamicMap_RecalculateNow(int p_iMap)
        {
            for (int x = 0; x < lDynamicMaps[p_iMap].iWidth; x++)
            {
                for (int y = 0; y < lDynamicMaps[p_iMap].iHeight; y++)
                {
                    lDynamicMaps[p_iMap].SquareDirRegularPath[x, y] = 4;
                    lDynamicMaps[p_iMap].SquareLengthRegularPath[x, y] = 60000;
                    lDynamicMaps[p_iMap].SquareDirWallPath[x, y] = 4;
                    lDynamicMaps[p_iMap].SquareLengthWallPath[x, y] = 60000;
                }
            }
            lDynamicMaps[p_iMap].SquareDirRegularPath[(int)lDynamicMaps[p_iMap].v2MapTarget.X,
                                                (int)lDynamicMaps[p_iMap].v2MapTarget.Y] = 0;
            lDynamicMaps[p_iMap].SquareLengthRegularPath[(int)lDynamicMaps[p_iMap].v2MapTarget.X,
                                                    (int)lDynamicMaps[p_iMap].v2MapTarget.Y] = 0;
            lDynamicMaps[p_iMap].SquareDirWallPath[(int)lDynamicMaps[p_iMap].v2MapTarget.X,
                                                (int)lDynamicMaps[p_iMap].v2MapTarget.Y] = 0;
            lDynamicMaps[p_iMap].SquareLengthWallPath[(int)lDynamicMaps[p_iMap].v2MapTarget.X,
                                                    (int)lDynamicMaps[p_iMap].v2MapTarget.Y] = 0;

            // Both the list and hash forms of the open and closed sets are emptied. Otherwise
            // cells from a previous search would leak into the new one.
            lDynamicMaps[p_iMap].lv2OpenWaveRegular.Clear();
            lDynamicMaps[p_iMap].lv2OpenWaveWall.Clear();
            lDynamicMaps[p_iMap].hv2OpenWaveWall.Clear();
            lDynamicMaps[p_iMap].hv2OpenWaveRegular.Clear();
            lDynamicMaps[p_iMap].lv2CloseWaveRegular.Clear();
            lDynamicMaps[p_iMap].lv2CloseWaveWall.Clear();
            lDynamicMaps[p_iMap].hv2CloseWaveWall.Clear();
            lDynamicMaps[p_iMap].hv2CloseWaveRegular.Clear();
            // Each open set is seeded with only the target, added to both the hash set and the end
            // of the linked list, so both waves start from that one cell.
            lDynamicMaps[p_iMap].hv2OpenWaveRegular.Add(lDynamicMaps[p_iMap].v2MapTarget);
            lDynamicMaps[p_iMap].hv2OpenWaveWall.Add(lDynamicMaps[p_iMap].v2MapTarget);
            lDynamicMaps[p_iMap].lv2OpenWaveRegular.AddLast(lDynamicMaps[p_iMap].v2MapTarget);
            lDynamicMaps[p_iMap].lv2OpenWaveWall.AddLast(lDynamicMaps[p_iMap].v2MapTarget);
            // Instead of running the search, this resets the completion frame count, clears the
            // pending flag and marks the map as recalculating.
            lDynamicMaps[p_iMap].iFramesSinceLastCompletion = 0;
            lDynamicMaps[p_iMap].bToBeRecalculated = false;
            lDynamicMaps[p_iMap].bRecalculating = true;
        }



    }
    #endregion
}
