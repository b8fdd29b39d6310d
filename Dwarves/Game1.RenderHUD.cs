/*
 * Draws the game's heads-up display each frame: a bottom command bar, a top status strip and a
 * sandbox tool panel, all as sprites cut from texture atlases and placed at unscaled offsets
 * multiplied by fGUIScale. Sprite frames are chosen from the bottom HUD's selected and pressed
 * button ids, current gold, game speed, keyboard modifiers and the tower-defense, sandbox and
 * rush-mode flags. Apart from drawing, it advances the digger and warrior milestone flags in
 * xUSoGood and reports each one through USoGood_Add. The sprite batch must already be begun when
 * this runs. The batch may be ended and restarted around the playfield flag and the cooldown-clock
 * shader, and it is left begun for the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Drawing runs in a fixed order: bottom bar, milestone checks, top strip, timer, counters,
        /// then the sandbox panel. Every sprite uses layer depth 1, so what lands on top depends on
        /// call order rather than depth values.
        /// </summary>
        void RenderHUD()
        {
            // The keyboard is sampled once per call, and only the Shift and Control indicator
            // tests read this snapshot.
            KeyboardState keyState = Keyboard.GetState();

            #region Renders bottom area
            // When bRestartBatchAroundPlayfield is set, the sprite batch is restarted in AlphaBlend/Deferred
            // with SaveStateMode.None. The cooldown clock further down ends and restarts the batch
            // the same way around its shader pass.
            if (bRestartBatchAroundPlayfield)
            {
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            }

            // The bar is centred horizontally and sits on the bottom edge: 452 is half of the
            // 904-wide bar sprite and 126 is its height. For example, a 1920×1080 screen at scale
            // 1 gives (508, 954), and at scale 0.5 gives (734, 1017), so the 452-pixel-wide bar
            // spans 734 to 1186.
            Vector2 v2BottomCorner = new Vector2(screenWidth / 2, screenHeight) - new Vector2(452, 126) * fGUIScale;

            // Normal play draws the build bar with favourites, while tower-defense mode draws a
            // taller tower shop in the else branch. Both branches are positioned from the same
            // v2BottomCorner.
            if (!xTowerDefense.bIsActive)
            {
                // The bar background is drawn first so the buttons and indicators drawn after it
                // appear on top.
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner, new Rectangle(563, 386, 904, 126), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                // The first test fails when id 1 is hovered or the cursor tool is "Remove", so the
                // remove button stays lit while that tool is active. It then shows the second
                // frame unless id 1 is also pressed, in which case the third frame is used.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 1 && Menu_Square.m_sOnCursor != "Remove")
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(120, 58) * fGUIScale, new Rectangle(39, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 1 || xPlayerInteraction.m_xBottomHUD.m_iPressed != 1 && Menu_Square.m_sOnCursor == "Remove")
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(120, 58) * fGUIScale, new Rectangle(79, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(120, 58) * fGUIScale, new Rectangle(119, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                // Buttons follow a three-frame rule. If m_iSelected differs from the button's id,
                // the idle frame is drawn. If it matches but m_iPressed differs, the hover frame
                // is drawn. If both match, the pressed frame is drawn.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 2)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190, 50) * fGUIScale, new Rectangle(1930, 41, 54, 54), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 2)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190, 50) * fGUIScale, new Rectangle(1930, 97, 54, 54), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190, 50) * fGUIScale, new Rectangle(1930, 152, 54, 54), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);


                // Id 3 uses the same rule, taking its three frames from one atlas column.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 3)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(259, 45) * fGUIScale, new Rectangle(1848, 34, 67, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 3)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(259, 45) * fGUIScale, new Rectangle(1848, 103, 67, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(259, 45) * fGUIScale, new Rectangle(1848, 171, 67, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);


                // While m_fGameSpeed is below m_fSpeedUpMultiplier, id 4 follows the normal
                // three-frame rule. Once the speed reaches the multiplier, both earlier tests fail
                // and the pressed frame shows whatever the pointer does, so the button looks held
                // down while sped up.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 4 && xOptions.m_fGameSpeed < xOptions.m_fSpeedUpMultiplier)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(672, 52) * fGUIScale, new Rectangle(119, 52, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 4 && xOptions.m_fGameSpeed < xOptions.m_fSpeedUpMultiplier)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(672, 52) * fGUIScale, new Rectangle(119, 113, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(672, 52) * fGUIScale, new Rectangle(119, 174, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);


                // Id 17 uses the same atlas frames as the tower-defense bar's id 12 button, drawn
                // at a different spot.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 17)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(748, 58) * fGUIScale, new Rectangle(184, 66, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 17)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(748, 58) * fGUIScale, new Rectangle(184, 111, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(748, 58) * fGUIScale, new Rectangle(184, 156, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                // One highlight sprite is drawn at one of three spots. Shift or the "Wall" cursor
                // tool selects the first, Control or "Solidify" selects the second, and anything
                // else selects the third. Shift wins when both modifiers are held. Outside
                // iGameState 1 with iMainMenu 0, the third spot is always used.
                if (iGameState == 1 && iMainMenu == 0 && (keyState.IsKeyDown(Keys.LeftShift) || keyState.IsKeyDown(Keys.RightShift) || Menu_Square.m_sOnCursor == "Wall"))
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(382, 22) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                else if (iGameState == 1 && iMainMenu == 0 && (keyState.IsKeyDown(Keys.LeftControl) || keyState.IsKeyDown(Keys.RightControl) || Menu_Square.m_sOnCursor == "Solidify"))
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(434, 22) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(409, -18) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);

                // These three icons are drawn at fixed offsets after the highlight, so the
                // highlight sits underneath whichever icon it marks.
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(436, 10) * fGUIScale, new Rectangle(140, 302, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(461, 47) * fGUIScale, new Rectangle(140, 339, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(409, 48) * fGUIScale, new Rectangle(140, 372, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);

                // By default the favourites arrows are drawn mirrored. When the favourites row is
                // up, they switch to the unmirrored sprite and a raised origin.
                SpriteEffects spriteEffect = SpriteEffects.FlipHorizontally;
                Vector2 v2ArrowOrigin = new Vector2(21, 18);

                // When the favourites row is open, ten slots are drawn above the bar, and the
                // arrow flip and origin are changed for the arrow pair below.
                if (xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp)
                {
                    spriteEffect = SpriteEffects.None;
                    // The origin moves from (21, 18) to (21, 11), which shifts the drawn arrow
                    // down by 7 unscaled pixels, because a larger origin pulls the sprite the
                    // other way.
                    v2ArrowOrigin.Y += -7;

                    // Each slot i is button id i + 7, so the ten slots occupy ids 7 to 16, between
                    // the arrow id 6 and the id 17 button.
                    for (int i = 0; i < 10; i++)
                    {
                        float fXPlus = 0;
                        Rectangle rect = new Rectangle(0, 0, 0, 0);

                        // The first five slots take pictograms from one atlas row and the last
                        // five from the next row, stepping 47 pixels across. For example, i = 2
                        // reads x 1668, y 114, and i = 7 also reads x 1668 but at y 150.
                        if (i < 5)
                            rect = new Rectangle(1574 + i * 47, 114, 46, 32);
                        else
                        {
                            rect = new Rectangle(1574 + (i - 5) * 47, 150, 46, 32);
                            // The 75-pixel gap separates the two groups of five on screen. Slot x
                            // is 190 + 50·i + fXPlus, so slot 4 sits at 390 and slot 5 at 515.
                            fXPlus = 75;
                        }

                        // Empty slots are drawn at 0.38 alpha. Any slot whose m_aiFavourites entry
                        // is above -1 is drawn at full strength, so -1 acts as the empty marker.
                        float fCellColorMultiplier = 0.38f;

                        if(xPlayerInteraction.m_aiFavourites[i] > -1)
                            fCellColorMultiplier = 1f;

                        // The slot's button background follows the three-frame rule with id i + 7.
                        // Drawing around a centred origin of (17, 17) places the 34-pixel sprite
                        // centred on the slot position.
                        if (xPlayerInteraction.m_xBottomHUD.m_iSelected != i + 7)
                            spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190 + 50 * i + fXPlus, -20) * fGUIScale, new Rectangle(1721, 194, 34, 35), Color.White, 0f, new Vector2(17, 17), fGUIScale, SpriteEffects.None, 1f);
                        else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != i + 7)
                            spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190 + 50 * i + fXPlus, -20) * fGUIScale, new Rectangle(1721, 229, 34, 35), Color.White, 0f, new Vector2(17, 17), fGUIScale, SpriteEffects.None, 1f);
                        else
                            spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190 + 50 * i + fXPlus, -20) * fGUIScale, new Rectangle(1721, 263, 34, 35), Color.White, 0f, new Vector2(17, 17), fGUIScale, SpriteEffects.None, 1f);

                        // The slot pictogram is tinted black with the alpha chosen above and
                        // centred with origin (23.5, 16), half of its 46×32 size. This places it
                        // over the background drawn just before.
                        spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(190 + 50 * i + fXPlus, -20) * fGUIScale, rect, new Color(Color.Black, fCellColorMultiplier), 0f, new Vector2(23.5f, 16), fGUIScale, SpriteEffects.None, 1);
                        // A smaller copy of the idle button sprite at three-quarter scale sits 10
                        // right and 18 up from the slot centre as the badge behind the number.
                        spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(200 + 50 * i + fXPlus, -38) * fGUIScale, new Rectangle(1721, 194, 34, 35), Color.White, 0f, new Vector2(17, 17), fGUIScale * 0.75f, SpriteEffects.None, 1f);
                        // The label is (i + 1) % 10, so the slots read 1 to 9 and then 0. It
                        // shares the slot's empty or filled alpha so empty slots show a faded
                        // number.
                        spriteBatch.DrawString(fontLarge, ((i + 1) % 10).ToString(), v2BottomCorner + new Vector2(200 + 50 * i + fXPlus, -35) * fGUIScale, new Color(Color.Black, fCellColorMultiplier), 0f, fontLarge.MeasureString(i.ToString()) / 2, fGUIScale * 0.7f, SpriteEffects.None, 1);
                    }
                       
                }
                
                // Both arrows share one state, and each is drawn at scale 1f around the
                // v2ArrowOrigin origin.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 6)
                {
                    // Both arrows take their flip from spriteEffect and their origin from
                    // v2ArrowOrigin, as set above. They therefore change direction and height
                    // together whenever the favourites row opens or closes.
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(160, 20) * fGUIScale, new Rectangle(1765, 199, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(745, 20) * fGUIScale, new Rectangle(1765, 199, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                }
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 6)
                {
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(160, 20) * fGUIScale, new Rectangle(1765, 233, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(745, 20) * fGUIScale, new Rectangle(1765, 233, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                }
                else
                {
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(160, 20) * fGUIScale, new Rectangle(1765, 267, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(745, 20) * fGUIScale, new Rectangle(1765, 267, 42, 36), Color.White, 0f, v2ArrowOrigin, 1f, spriteEffect, 1f);
                }
            }
            else
            {
                // The tower-defense bar is 925×144, taller than the normal bar, and is drawn 13
                // scaled pixels higher from the same corner.
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner - new Vector2(0, 13) * fGUIScale, new Rectangle(556, 240, 925, 144), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                // This is the same modifier indicator as the normal bar, with the same priority
                // between Shift and Control. It is shifted by (10, -6) to match the taller
                // background.
                if (iGameState == 1 && iMainMenu == 0 && (keyState.IsKeyDown(Keys.LeftShift) || keyState.IsKeyDown(Keys.RightShift) || Menu_Square.m_sOnCursor == "Wall"))
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(392, 16) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                else if (iGameState == 1 && iMainMenu == 0 && (keyState.IsKeyDown(Keys.LeftControl) || keyState.IsKeyDown(Keys.RightControl) || Menu_Square.m_sOnCursor == "Solidify"))
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(444, 16) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(419, -24) * fGUIScale, new Rectangle(366, 400, 89, 88), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);

                // The three icons are shifted by (12, -4) from their normal-bar positions and
                // drawn after the highlight so they stay on top of it.
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(448, 6) * fGUIScale, new Rectangle(140, 302, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(473, 43) * fGUIScale, new Rectangle(140, 339, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(421, 44) * fGUIScale, new Rectangle(140, 372, 35, 34), new Color(Color.White, 1f), 0, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
                
                // colTemp is reused for every tower button. Before each one it is set to white
                // when gold covers that tower's cost, or gray otherwise.
                Color colTemp = Color.White;
                //Wall
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 1 && Menu_Square.m_sOnCursor != "Remove")
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(73, 75) * fGUIScale, new Rectangle(39, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 1 || xPlayerInteraction.m_xBottomHUD.m_iPressed != 1 && Menu_Square.m_sOnCursor == "Remove")
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(73, 75) * fGUIScale, new Rectangle(79, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(73, 75) * fGUIScale, new Rectangle(119, 447, 40, 40), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Archer
                if (resources.GetGold() >= TowerDefenseControls.ciArrowTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                // Gray only applies to the idle frame. Hover and pressed frames are always white,
                // so an unaffordable tower looks normal while the pointer is on it. Tower buttons
                // sit 67 pixels apart, starting at 136.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 2)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(136, 47) * fGUIScale, new Rectangle(759, 110, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f); 
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 2)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(136, 47) * fGUIScale, new Rectangle(1160, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f); 
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(136, 47) * fGUIScale, new Rectangle(414, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f); 

                //Photon
                if (resources.GetGold() >= TowerDefenseControls.ciPhotonTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 3)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(203, 47) * fGUIScale, new Rectangle(692, 110, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 3)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(203, 47) * fGUIScale, new Rectangle(1093, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(203, 47) * fGUIScale, new Rectangle(347, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Bird
                if (resources.GetGold() >= TowerDefenseControls.ciMeleeTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 4)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(270, 47) * fGUIScale, new Rectangle(826, 110, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 4)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(270, 47) * fGUIScale, new Rectangle(1227, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(270, 47) * fGUIScale, new Rectangle(481, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Fire
                if (resources.GetGold() >= TowerDefenseControls.ciFireTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                // The tower ids run 2, 3, 4, then 6 to 10. Id 5 is skipped in this bar, and the
                // timer block below tests id 5 only outside tower-defense mode.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 6)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(337, 47) * fGUIScale, new Rectangle(893, 110, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 6)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(337, 47) * fGUIScale, new Rectangle(1294, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(337, 47) * fGUIScale, new Rectangle(548, 110, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Lich
                if (resources.GetGold() >= TowerDefenseControls.ciLichTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                // After the fire tower, the row jumps from 337 to 537, leaving space for the wave
                // and enemy text. The second group of towers uses the atlas row at y 172.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 7)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(537, 47) * fGUIScale, new Rectangle(692, 172, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 7)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(537, 47) * fGUIScale, new Rectangle(1093, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(537, 47) * fGUIScale, new Rectangle(347, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Spider
                if (resources.GetGold() >= TowerDefenseControls.ciSpiderTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 8)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(604, 47) * fGUIScale, new Rectangle(759, 172, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 8)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(604, 47) * fGUIScale, new Rectangle(1160, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(604, 47) * fGUIScale, new Rectangle(414, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Missile
                if (resources.GetGold() >= TowerDefenseControls.ciMissileTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 9)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(671, 47) * fGUIScale, new Rectangle(826, 172, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 9)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(671, 47) * fGUIScale, new Rectangle(1227, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(671, 47) * fGUIScale, new Rectangle(481, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                //Lightning
                if (resources.GetGold() >= TowerDefenseControls.ciLightningTowerCost) colTemp = Color.White; else colTemp = Color.Gray;
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 10)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(738, 47) * fGUIScale, new Rectangle(893, 172, 63, 62), colTemp, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 10)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(738, 47) * fGUIScale, new Rectangle(1294, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(738, 47) * fGUIScale, new Rectangle(548, 172, 63, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);


                // In this bar the speed button tests for inequality with m_fSpeedUpMultiplier,
                // where the normal bar tests for being below it. Here the pressed frame shows
                // whenever the speed equals the multiplier exactly.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 11 && xOptions.m_fGameSpeed != xOptions.m_fSpeedUpMultiplier)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(824, 53) * fGUIScale, new Rectangle(119, 52, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 11 && xOptions.m_fGameSpeed != xOptions.m_fSpeedUpMultiplier)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(824, 53) * fGUIScale, new Rectangle(119, 113, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(824, 53) * fGUIScale, new Rectangle(119, 174, 55, 53), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);


                // Id 12 sits at the far left of the tower-defense bar and uses the same frames as
                // the normal bar's id 17 button.
                if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 12)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(17, 72) * fGUIScale, new Rectangle(184, 66, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 12)
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(17, 72) * fGUIScale, new Rectangle(184, 111, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2BottomCorner + new Vector2(17, 72) * fGUIScale, new Rectangle(184, 156, 45, 44), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                // Each price is drawn centred 28 right and 49 down from its button's corner, just
                // under the 63×62 button. Prices are always white, even when the button itself is
                // grayed.
                RenderStyledNumber(TowerDefenseControls.ciArrowTowerCost, Color.White, v2BottomCorner + (new Vector2(136, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciPhotonTowerCost, Color.White, v2BottomCorner + (new Vector2(203, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciMeleeTowerCost, Color.White, v2BottomCorner + (new Vector2(270, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciFireTowerCost, Color.White, v2BottomCorner + (new Vector2(337, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciLichTowerCost, Color.White, v2BottomCorner + (new Vector2(537, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciSpiderTowerCost, Color.White, v2BottomCorner + (new Vector2(604, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciMissileTowerCost, Color.White, v2BottomCorner + (new Vector2(671, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
                RenderStyledNumber(TowerDefenseControls.ciLightningTowerCost, Color.White, v2BottomCorner + (new Vector2(738, 47) + new Vector2(28, 49)) * fGUIScale, "Center", false, 0.55f * fGUIScale);
            
            
                // Waves above 50 switch to a red "Armageddon Wave" label counted from 51. For
                // example, iWave 53 shows "Armageddon Wave 3". The text is centred on its measured
                // size.
                if(xTowerDefense.iWave <= 50)
                    spriteBatch.DrawString(libFonts.HighScoreInput, "Wave " + xTowerDefense.iWave.ToString(), v2BottomCorner + new Vector2(280, 8) * fGUIScale, Color.White, 0f, libFonts.HighScoreInput.MeasureString("Wave " + xTowerDefense.iWave.ToString()) / 2, fGUIScale * 0.8f, SpriteEffects.None, 1f);
                else
                    spriteBatch.DrawString(libFonts.HighScoreInput, "Armageddon Wave " + (xTowerDefense.iWave - 50).ToString(), v2BottomCorner + new Vector2(280, 8) * fGUIScale, Color.Red, 0f, libFonts.HighScoreInput.MeasureString("Armageddon Wave " + (xTowerDefense.iWave - 50).ToString()) / 2, fGUIScale * 0.8f, SpriteEffects.None, 1f);

                // The enemy count is left-aligned with a zero origin, unlike the centred wave
                // label, so longer counts grow to the right.
                spriteBatch.DrawString(libFonts.HighScoreInput, xTowerDefense.iEnemiesLeft + " enemies left", v2BottomCorner + new Vector2(575, -8) * fGUIScale, Color.White, 0f, Vector2.Zero, fGUIScale * 0.8f, SpriteEffects.None, 1f);

                // A bouncing pointer arrow appears only while bHasSpikeTower is false and more
                // than 12 spawn signs exist.
                if (!xTowerDefense.bHasSpikeTower && xTowerDefense.lxSpawnSigns.Count > 12)
                {
                    float fArrowOffset = 0f;

                    // This makes a 60-frame triangle wave between 0 and 30. Frames 0 to 29 of each
                    // cycle give 0 to 29, and frames 30 to 59 give 30 down to 1. For example,
                    // iFrameUpdates 40 gives 30 − 10 = 20.
                    if (iFrameUpdates % 60 < 30)
                        fArrowOffset = iFrameUpdates % 30;
                    else
                        fArrowOffset = 30 - iFrameUpdates % 30;

                    // A rotation of π turns the pointer sprite upside down around its (30, 30)
                    // origin, so it points the opposite way to its texture, with the bounce added
                    // to its y position.
                    spriteBatch.Draw(xTextureHandler.GUI_PointerArrow, v2BottomCorner + new Vector2(300, -10 + fArrowOffset) * fGUIScale, null, Color.White, 3.1415927f, new Vector2(30, 30), fGUIScale, SpriteEffects.None, 1);
                }
            }

            #endregion
            #region Dwarfs, gold and water
            // Warriors are counted by class name. All other dwarves count as diggers, both for the
            // milestones and for the top-strip dwarf number.
            int iWarriors = 0;
            for (int i = 0; i < lDwarf.Count; i++)
                if (lDwarf[i].m_sClass == "Warrior")
                    iWarriors++;

            // The milestones form one else-if chain, so each call tests only the first flag still
            // unset. Milestones therefore unlock in order, at most one per frame, and a jump from
            // 0 to 120 diggers unlocks the 50 milestone this frame and the 100 milestone the next.
            if (!xUSoGood.bGotten50Dwarfs)
            {
                // The digger count excludes warriors. For example, 60 dwarves with 8 warriors
                // gives 52, which meets the 50 threshold.
                if (lDwarf.Count - iWarriors >= 50)
                {
                    xUSoGood.bGotten50Dwarfs = true;
                    USoGood_Add(USoGoodMaster.UGood._50Diggers);
                }
            }
            else if (!xUSoGood.bGotten100Dwarfs)
            {
                if (lDwarf.Count - iWarriors >= 100)
                {
                    xUSoGood.bGotten100Dwarfs = true;
                    USoGood_Add(USoGoodMaster.UGood._100Diggers);
                }
            }
            else if (!xUSoGood.bGotten250Dwarfs)
            {
                if (lDwarf.Count - iWarriors >= 250)
                {
                    xUSoGood.bGotten250Dwarfs = true;
                    USoGood_Add(USoGoodMaster.UGood._250Diggers);
                }
            }
            else if (!xUSoGood.bGotten500Dwarfs)
            {
                if (lDwarf.Count - iWarriors >= 500)
                {
                    xUSoGood.bGotten500Dwarfs = true;
                    USoGood_Add(USoGoodMaster.UGood._500Diggers);
                }
            }
            else if (!xUSoGood.bGotten1000Dwarfs)
            {
                if (lDwarf.Count - iWarriors >= 1000)
                {
                    xUSoGood.bGotten1000Dwarfs = true;
                    USoGood_Add(USoGoodMaster.UGood._1000Diggers);
                }
            }
            else if (!xUSoGood.bGotten10Warriors)
            {
                // The ten-warriors check is last in the chain, so it is only tested after all five
                // digger milestones have been reached.
                if (iWarriors >= 10)
                {
                    xUSoGood.bGotten10Warriors = true;
                    USoGood_Add(USoGoodMaster.UGood._10Warriors);
                }
            }

            #endregion
            #region Rendering upper area and its elements

            // The warrior capacity starts from the city's m_iMaxWarriors and adds each outpost
            // whose m_fBuildProgress has reached 1000. Unfinished outposts add nothing.
            int iTotalWarriors = 0;
            iTotalWarriors += xCity.m_iMaxWarriors;
            for (int i = 0; i < lOutposts.Count; i++)
                if (lOutposts[i].m_fBuildProgress >= 1000)
                    iTotalWarriors += lOutposts[i].m_iMaxWarriors;

            // The top-strip numbers are placed relative to this edge: 640 scaled pixels left of
            // centre, for example 320 on a 1920-wide screen at scale 1. Gold sits at 685, dwarves
            // at 175, warriors at 345 with the capacity at 410, score at 975 and time at 1080. In
            // rush mode, the dwarf slot shows m_iRushModeDwarfsLeft and the score slot shows
            // iFrameUpdates × 10.
            float fLeftUpperEdge = screenWidth / 2 - 320 * 2 * fGUIScale;
            //------ Render upper area
            if (xSandboxControls.bSandboxActive)
            {
                // The sandbox strip is 113 pixels tall, against 100 for the normal strip. Both are
                // 1594 wide and start 797 scaled pixels left of centre, which centres them.
                spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 - 797 * fGUIScale, 0), new Rectangle(229, 0, 1594, 113), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                // The submenu panel is drawn only when a submenu is chosen, starting 100 scaled
                // pixels down. This is the same corner that the sandbox tabs and pictograms below
                // are laid out from.
                if (xSandboxControls.iChosenSubmenu > 0)
                    spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 - 570 * fGUIScale, 100 * fGUIScale), new Rectangle(439, 151, 1117, 92), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
            }
            else
            {
                // Outside sandbox mode, the normal top strip comes from the main interface atlas
                // rather than the sandbox texture.
                spriteBatch.Draw(txGUIMainInterface, new Vector2(screenWidth / 2 - 797 * fGUIScale, 0), new Rectangle(229, 0, 1594, 100), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
            }
            
            //------ Render Timer / TD button
            Vector2 v2TimerSection = v2BottomCorner + new Vector2(587, 45) * fGUIScale;
            //------ Timer / TD button -- TD button
            if (xTowerDefense.bIsActive)
                v2TimerSection = v2BottomCorner + new Vector2(852, 58) * fGUIScale;

            //------ Timer / TD button -- Timer
            if (!xTowerDefense.bIsActive)
            {
                // The cooldown clock is drawn only when the playfield restart flag is set, a
                // slowdown cooldown is counting and no slowdown is in progress. Otherwise id 5
                // chooses a frame. The idle frame is used when not hovered and no slowdown runs.
                // The third-row frame is used when id 5 is pressed or a slowdown is running
                // (m_fSlowDownProgress above 0). The hover frame covers the remaining case. In
                // tower-defense mode v2TimerSection is moved, but nothing here draws at it.
                if (bRestartBatchAroundPlayfield && xPlayerInteraction.m_iSlowDownCooldown > 0 && xPlayerInteraction.m_fSlowDownProgress == 0)
                {
                    // The plain timer frame goes down first, so the shaded clock overlay drawn
                    // after it sits on top.
                    spriteBatch.Draw(txGUIMainInterface, v2TimerSection, new Rectangle(39, 43, 64, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                    // The batch must be ended before it can be begun again with the cooldown
                    // effect. Sprites queued so far are flushed here with the earlier settings.
                    spriteBatch.End();
                    // The effect receives the fraction of cooldown already elapsed. For example,
                    // 300 frames left out of 1200 gives 1 − 0.25 = 0.75.
                    fxCooldown.Parameters["foo"].SetValue(1f - (float)xPlayerInteraction.m_iSlowDownCooldown / (float)xDifficulty.m_iSlowdownCooldown);
                    // XNA 4: the sprite batch applies the effect's pass itself.
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, fxCooldown);
                    //fxCooldown.Begin();
                    //fxCooldown.CurrentTechnique.Passes[0].Begin();
                    // The shader samples the clock texture from texture slot 1, alongside the
                    // sprite texture in slot 0.
                    GraphicsDevice.Textures[1] = txClock;
                    // The overlay is drawn at the same spot and scale as the frame beneath it, so
                    // the shader's output lines up with the clock face.
                    spriteBatch.Draw(txCooldown, v2TimerSection, null, Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    // Ending here flushes the overlay while the effect and the slot-1 texture are
                    // still bound, before the batch returns to default settings.
                    spriteBatch.End();
                    //fxCooldown.CurrentTechnique.Passes[0].End();
                    //fxCooldown.End();
                    // The batch is restarted with default settings so the rest of the HUD keeps
                    // drawing.
                    spriteBatch.Begin();
                }
                else if (xPlayerInteraction.m_xBottomHUD.m_iSelected != 5 && xPlayerInteraction.m_fSlowDownProgress <= 0)
                    spriteBatch.Draw(txGUIMainInterface, v2TimerSection, new Rectangle(39, 43, 64, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else if (!(xPlayerInteraction.m_xBottomHUD.m_iPressed != 5 && xPlayerInteraction.m_fSlowDownProgress <= 0))
                    spriteBatch.Draw(txGUIMainInterface, v2TimerSection, new Rectangle(39, 169, 64, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                else
                    spriteBatch.Draw(txGUIMainInterface, v2TimerSection, new Rectangle(39, 106, 64, 62), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
            }

            //Render gold
            RenderStyledNumber(resources.GetGold(), Color.White, new Vector2(fLeftUpperEdge + 685 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale);

            //Render dwarfs
            if (!xDifficulty.m_bRushMode)
                RenderStyledNumber(lDwarf.Count - iWarriors, Color.White, new Vector2(fLeftUpperEdge + 175 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale);
            else
                RenderStyledNumber(xDifficulty.m_iRushModeDwarfsLeft, Color.White, new Vector2(fLeftUpperEdge + 175 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale);


            //Render warriors
            float fWarriorOffset = 0;
            // In sandbox mode the warrior count moves 65 pixels right, to 410, because the
            // capacity number and slash are not drawn there.
            if (xSandboxControls.bSandboxActive)
                fWarriorOffset = 65;

            // The live warrior count comes from the dwarf list scan above, not from the capacity
            // total.
            RenderStyledNumber(iWarriors, Color.White, new Vector2(fLeftUpperEdge + (345 + fWarriorOffset) * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale);
            // The capacity from iTotalWarriors is shown only outside sandbox mode.
            if (!xSandboxControls.bSandboxActive)
                RenderStyledNumber(iTotalWarriors, Color.White, new Vector2(fLeftUpperEdge + 410 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale);

            //Render score 
            if (!xDifficulty.m_bRushMode)
                RenderStyledNumber(resources.m_iScoreFloating, Color.White, new Vector2(fLeftUpperEdge + 975 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale, 1f, 0f, "Score");
            else
                RenderStyledNumber(iFrameUpdates * 10, Color.White, new Vector2(fLeftUpperEdge + 975 * fGUIScale, 24 * fGUIScale), "Right", false, 0.65f * fGUIScale, 1f, 0f, "Score");



            //Render time played or time left
            if (xDifficulty.m_enTime == Difficulty.TimeSetting.Endless)
            {
                // In endless games the slash between warriors and capacity is drawn only outside
                // sandbox mode, matching the hidden capacity number.
                if(!xSandboxControls.bSandboxActive)
                    spriteBatch.Draw(txGUISlash, new Vector2(fLeftUpperEdge + 352 * fGUIScale, 24 * fGUIScale), null, Color.White, 0f, new Vector2(16, 16), fGUIScale * 0.9f, SpriteEffects.None, 1f);

                // m_uiTimePlayed / 3600 is shown as minutes. The returned width places the minute
                // glyph right after the digits. For example, 7500 gives 2.
                float fWidth = RenderStyledNumber((int)(resources.m_uiTimePlayed / 3600), Color.White, new Vector2(fLeftUpperEdge + 1080 * fGUIScale, 24 * fGUIScale), "Left", false, 0.65f * fGUIScale);
                // The minute glyph is drawn at 0.35 scale with a (0, 25) origin, so it starts
                // exactly where the number ended and sits on its baseline.
                spriteBatch.Draw(txGUIMin, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth, 26 * fGUIScale), null, Color.White, 0f, new Vector2(0, 25), 0.35f * fGUIScale, SpriteEffects.None, 1f);

                // (m_uiTimePlayed / 60) % 60 is shown as seconds, so 60 units make one displayed
                // second. For example, 7500 gives 125 % 60 = 5, for a display of 2 min 5 s. The
                // seconds start 60 scaled pixels after the minute digits.
                float fWidth2 = RenderStyledNumber((int)(resources.m_uiTimePlayed / 60u % 60u), Color.White, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth + 60 * fGUIScale, 24 * fGUIScale), "Left", false, 0.65f * fGUIScale, 1f, 0f, "GUI", 2);
                // The second glyph is placed after the seconds digits using the width returned for
                // them, in the same way as the minute glyph.
                spriteBatch.Draw(txGUISec, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth + 60 * fGUIScale + fWidth2, 26 * fGUIScale), null, Color.White, 0f, new Vector2(0, 25), 0.35f * fGUIScale, SpriteEffects.None, 1f);
            }
            else
            {
                // Timed games always draw the slash, including in sandbox mode.
                spriteBatch.Draw(txGUISlash, new Vector2(fLeftUpperEdge + 352 * fGUIScale, 24 * fGUIScale), null, Color.White, 0f, new Vector2(16, 16), fGUIScale * 0.9f, SpriteEffects.None, 1f);
                // m_iTimeLeft / 3780 gives the minutes left. Because 3780 is 60 × 63, the two
                // readouts stay in step. For example, 8000 gives 2.
                float fWidth = RenderStyledNumber(xCity.m_iTimeLeft / 3780, Color.White, new Vector2(fLeftUpperEdge + 1080 * fGUIScale, 24 * fGUIScale), "Left", false, 0.65f * fGUIScale);
                spriteBatch.Draw(txGUIMin, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth, 26 * fGUIScale), null, Color.White, 0f, new Vector2(0, 25), 0.35f * fGUIScale, SpriteEffects.None, 1f);

                // (m_iTimeLeft / 63) % 60 gives the seconds. For example, 8000 gives 126 % 60 = 6,
                // for a display of 2 min 6 s.
                float fWidth2 = RenderStyledNumber((xCity.m_iTimeLeft / 63) % 60, Color.White, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth + 60 * fGUIScale, 24 * fGUIScale), "Left", false, 0.65f * fGUIScale, 1f, 0f, "GUI", 2);
                spriteBatch.Draw(txGUISec, new Vector2(fLeftUpperEdge + 1080 * fGUIScale + fWidth + 60 * fGUIScale + fWidth2, 26 * fGUIScale), null, Color.White, 0f, new Vector2(0, 25), 0.35f * fGUIScale, SpriteEffects.None, 1f);
            }
            #endregion
            #region Sandbox HUD
            // The sandbox panel is drawn last, on top of the top strip and its counters.
            if (xSandboxControls.bSandboxActive)
            {
                // This is the same corner the submenu panel was drawn at, so the tabs and labels
                // line up with it.
                Vector2 v2SandboxLeftUpperCorner = new Vector2(screenWidth / 2 - 570 * fGUIScale, 100 * fGUIScale);
                // Tabs 1 to 6 sit 174 scaled pixels apart, above the panel's top edge. A chosen
                // tab wins over a selected (hovered) one, and all other tabs use the idle frame.
                for (int i = 1; i <= 6; i++)
                {
                    if (xSandboxControls.iChosenSubmenu == i)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, v2SandboxLeftUpperCorner + new Vector2(32 + 174 * (i - 1), -33) * fGUIScale, new Rectangle(282, 321, 182, 34), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    else if (xSandboxControls.iSelectedSubmenu == i)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, v2SandboxLeftUpperCorner + new Vector2(32 + 174 * (i - 1), -33) * fGUIScale, new Rectangle(282, 287, 182, 34), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    else
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, v2SandboxLeftUpperCorner + new Vector2(32 + 174 * (i - 1), -33) * fGUIScale, new Rectangle(282, 253, 182, 34), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                }

                // Labels are centred on their measured size and placed 175 pixels apart, starting
                // 130 in from the corner.
                spriteBatch.DrawString(fontCodexDescription, "Landscape", v2SandboxLeftUpperCorner + new Vector2(130, -13) * fGUIScale, Color.White, 0f, fontCodexDescription.MeasureString("Landscape") / 2, fGUIScale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(fontCodexDescription, "Dwarfs", v2SandboxLeftUpperCorner + new Vector2(130 + 175 * 1, -13) * fGUIScale, Color.White, 0f, fontCodexDescription.MeasureString("Dwarfs") / 2, fGUIScale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(fontCodexDescription, "Minions", v2SandboxLeftUpperCorner + new Vector2(130 + 175 * 2, -13) * fGUIScale, Color.White, 0f, fontCodexDescription.MeasureString("Minions") / 2, fGUIScale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(fontCodexDescription, "Bosses", v2SandboxLeftUpperCorner + new Vector2(130 + 175 * 3, -13) * fGUIScale, Color.White, 0f, fontCodexDescription.MeasureString("Bosses") / 2, fGUIScale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(fontCodexDescription, "Settings", v2SandboxLeftUpperCorner + new Vector2(130 + 175 * 4, -13) * fGUIScale, Color.White, 0f, fontCodexDescription.MeasureString("Settings") / 2, fGUIScale, SpriteEffects.None, 1f);

                // Each submenu first draws a row of item frames, with chosen winning over selected
                // and item ids starting at 1. It then draws 13 icons from its own row of the icons
                // atlas, 69 scaled pixels apart and starting 458 left of centre.
                if (xSandboxControls.iChosenSubmenu == 1)//Landscape
                {
                    #region Landscape pictogram row
                    // The landscape submenu draws seven item frames. The 13 icons that follow are
                    // drawn whatever the frame count.
                    for (int i = 0; i < 7; i++)
                    {
                        // Item i is id i + 1, so iChosenItem or iSelectedItem equal to 0
                        // highlights no frame.
                        if (xSandboxControls.iChosenItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1906, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else if (xSandboxControls.iSelectedItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1837, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1768, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    }
                    // The landscape icons come from atlas row y 130.
                    for (int i = 0; i < 13; i++)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxIcons, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(65 * i, 130, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                    #endregion
                }
                else if (xSandboxControls.iChosenSubmenu == 2)//Dwarfs
                {
                    #region Dwarfs pictogram row
                    // The dwarf submenu draws ten item frames.
                    for (int i = 0; i < 10; i++)
                    {
                        // This uses the same chosen, selected and idle frame rule as the landscape
                        // row, with id i + 1.
                        if (xSandboxControls.iChosenItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1906, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else if (xSandboxControls.iSelectedItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1837, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1768, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    }
                    // The dwarf icons come from atlas row y 65.
                    for (int i = 0; i < 13; i++)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxIcons, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(65 * i, 65, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                    #endregion
                }
                else if (xSandboxControls.iChosenSubmenu == 3)//Minions
                {
                    #region Minions pictogram row
                    // The minion submenu draws ten item frames.
                    for (int i = 0; i < 10; i++)
                    {
                        // This uses the same three-frame rule with item id i + 1.
                        if (xSandboxControls.iChosenItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1906, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else if (xSandboxControls.iSelectedItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1837, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1768, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    }
                    // The minion icons come from atlas row y 0.
                    for (int i = 0; i < 13; i++)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxIcons, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(65 * i, 0, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                    #endregion
                }
                else if (xSandboxControls.iChosenSubmenu == 4)//Bosses
                {
                    #region Bosses pictogram row
                    // The boss submenu draws only three item frames, so only item ids 1 to 3 can
                    // be highlighted.
                    for (int i = 0; i < 3; i++)
                    {
                        // This uses the same three-frame rule with item id i + 1.
                        if (xSandboxControls.iChosenItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1906, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else if (xSandboxControls.iSelectedItem == i + 1)
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1837, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                        else
                            spriteBatch.Draw(xTextureHandler.GUI_SandboxMain, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(1768, 430, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);
                    }
                    // The boss icons come from atlas row y 195. Submenus 5 and 6 draw no pictogram
                    // row in this method.
                    for (int i = 0; i < 13; i++)
                        spriteBatch.Draw(xTextureHandler.GUI_SandboxIcons, new Vector2(screenWidth / 2 + (-458 + 69 * i) * fGUIScale, 104 * fGUIScale), new Rectangle(65 * i, 195, 65, 65), Color.White, 0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1f);

                    #endregion
                }
            }
            #endregion
        }

    }
}
