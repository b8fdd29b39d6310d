/*
 * Draws the map overlays that sit on top of game squares for one frame. First come the fading
 * health bars over the city and over each standing outpost while they are hovered. Then, if a
 * square menu is open, it draws the controls of whichever submenu Menu_Square.m_sSubmenu names: a
 * dwarf, the city, an outpost, a favourite picker or a tower upgrade box. Every anchor is a tile
 * coordinate times ciBlockWidth, minus the truncated viewport offset, times fZoom.
 * Menu_Square.m_iSelected and m_iPressed pick each button's frame. The outpost and tower branches
 * also clear Menu_Square to close the menu when their target is gone. Every draw goes through
 * spriteBatch, so the batch must already be begun when this runs.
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
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Renders square overlays and menus using v2TrueViewPort as the camera offset in unzoomed
        /// world pixels. Each use truncates it to int before subtracting, so overlays move in whole
        /// world pixels before zoom is applied. Nothing is returned. The early returns below only
        /// stop drawing for the current frame, except where they also reset Menu_Square.
        /// </summary>
        void RenderSquareMenu(Vector2 v2TrueViewPort)
        {
            // m_iHover acts as a fade counter. At zero or below, the city bar is skipped entirely.
            if (xCity.m_iHover > 0)
            {
                // The fade reaches full opacity after 30 hover steps. For example, a hover value
                // of 15 gives 0.5 and 45 gives 1.5 before the clamp below.
                float fAlpha = xCity.m_iHover / 30f;

                // Clamps so the colour alpha never exceeds fully opaque once the hover counter
                // passes 30.
                if (fAlpha > 1)
                    fAlpha = 1;

                // Adding 1 to each tile coordinate moves the anchor one block right and down from
                // the city's stored position, and the whole vector is then zoomed. For example,
                // with a block width of 60, position X 3, viewport X 100.7 and zoom 0.5: (4 * 60 -
                // 100) * 0.5 = 70.
                Vector2 v2Render = new Vector2((xCity.m_v2Position.X + 1) * ciBlockWidth - (int) v2TrueViewPort.X,
                                               (xCity.m_v2Position.Y + 1) * ciBlockWidth - (int) v2TrueViewPort.Y)*fZoom;

                // The 29 pixel nudge is multiplied by zoom, so it stays proportional to the zoomed
                // map. The same nudge is applied to every square anchor in this method.
                v2Render.X += 29*fZoom;
                v2Render.Y += 29*fZoom;

                // Casting m_iHP to float before dividing avoids integer division. 30 HP of 60
                // gives 0.5 here, where int division would give 0 and draw an empty bar.
                float fHealth = (float) xCity.m_iHP/xCity.m_iMaxHP;

                // The bar colour starts from white with blue removed. Red and green are then set
                // from the health fraction, so the bar blends between green and red.
                Color cBar = Color.White;
                cBar.B = 0;

                // Red rises as health falls. At full health red is 0, and at half health it is 255
                // - 127.5, truncated to 127 by the byte cast.
                cBar.R = (byte)(255 - 255*fHealth);
                // Green uses 225 instead of 255 as its peak. Full health gives 225 and half health
                // gives 112 after truncation.
                cBar.G = (byte) (225*fHealth);
                
                // While the city submenu is open, the bars are drawn at scale 1 and a fixed 100
                // pixels above the anchor. Otherwise, in the else branch, both the offset and the
                // scale follow fZoom.
                if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "City")
                {
                    // The bar's source rectangle is cut to Width * fHealth from the left. The
                    // origin stays at the centre of the full texture, so the left edge holds still
                    // and the right edge pulls back as health drops: a 100 pixel bar at 0.37
                    // health shows 37 pixels. The frame texture is drawn next at the same point
                    // and origin with the same alpha, so it lines up around the cropped bar.
                    spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPBar, new Vector2(v2Render.X, v2Render.Y - 100),
                                new Rectangle(0, 0, (int)(xTextureHandler.GUI_InGame_CityHPBar.Width * fHealth),
                                 xTextureHandler.GUI_InGame_CityHPBar.Height), new Color(cBar, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPBar.Width, xTextureHandler.GUI_InGame_CityHPBar.Height) / 2f, 1, SpriteEffects.None, 1); spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPRam, new Vector2(v2Render.X, v2Render.Y - 100), null, new Color(Color.White,fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPRam.Width, xTextureHandler.GUI_InGame_CityHPRam.Height) / 2f, 1, SpriteEffects.None, 1);
                }
                else
                {
                    // Same bar and frame pair as above. Here the 100 pixel lift and the sprite
                    // scale are both multiplied by fZoom, so the pair shrinks and grows with the
                    // map.
                    spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPBar, new Vector2(v2Render.X, v2Render.Y - 100 * fZoom),
                                 new Rectangle(0, 0, (int)(xTextureHandler.GUI_InGame_CityHPBar.Width * fHealth),
                                  xTextureHandler.GUI_InGame_CityHPBar.Height), new Color(cBar, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPBar.Width, xTextureHandler.GUI_InGame_CityHPBar.Height) / 2f, fZoom, SpriteEffects.None, 1); spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPRam, new Vector2(v2Render.X, v2Render.Y - 100 * fZoom), null, new Color(Color.White, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPRam.Width, xTextureHandler.GUI_InGame_CityHPRam.Height) / 2f, fZoom, SpriteEffects.None, 1);
                }
            }

            // Outposts get the same hover-faded bar as the city, one per list entry, in list
            // order.
            for (int i = 0; i < lOutposts.Count; i++)
            {
                // Destroyed outposts draw no bar, even if their hover counter is still above zero.
                if (!lOutposts[i].m_bIsDestroyed && lOutposts[i].m_iHover > 0)
                {
                    // Same 30-step fade as the city: a hover value of 6 gives an alpha of 0.2.
                    float fAlpha = lOutposts[i].m_iHover / 30f;

                    if (fAlpha > 1)
                        fAlpha = 1;

                    // Anchor from the outpost's tile position, with the same one-block shift as
                    // the city anchor.
                    Vector2 v2Render = new Vector2((lOutposts[i].m_v2Position.X + 1) * ciBlockWidth - (int)v2TrueViewPort.X,
                                                   (lOutposts[i].m_v2Position.Y + 1) * ciBlockWidth - (int)v2TrueViewPort.Y)*fZoom;

                    v2Render.X += 29*fZoom;
                    v2Render.Y += 29*fZoom;

                    // Float division again, so a partly damaged outpost gives a fraction between 0
                    // and 1 instead of 0.
                    float fHealth = (float)lOutposts[i].m_iHP / lOutposts[i].m_iMaxHP;

                    // Same green-to-red blend as the city bar, with blue forced to zero.
                    Color cBar = Color.White;
                    cBar.B = 0;

                    cBar.R = (byte)(255 - 255 * fHealth);
                    cBar.G = (byte)(225 * fHealth);

                    // The fixed-scale case depends on the city submenu even for outpost bars, so
                    // every hovered outpost bar also stops following zoom while that submenu is
                    // open.
                    if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "City")
                    {
                        // Fixed-scale bar cropped to the health fraction, followed by its frame at
                        // the same anchor.
                        spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPBar, new Vector2(v2Render.X, v2Render.Y - 100),
                                 new Rectangle(0, 0, (int)(xTextureHandler.GUI_InGame_CityHPBar.Width * fHealth),
                                  xTextureHandler.GUI_InGame_CityHPBar.Height), new Color(cBar, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPBar.Width, xTextureHandler.GUI_InGame_CityHPBar.Height) / 2f, 1, SpriteEffects.None, 1); spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPRam, new Vector2(v2Render.X, v2Render.Y - 100), null, new Color(Color.White, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPRam.Width, xTextureHandler.GUI_InGame_CityHPRam.Height) / 2f, 1, SpriteEffects.None, 1);
                    }
                    else
                    {
                        // Zoom-scaled bar and frame for outposts, built the same way as the city
                        // version.
                        spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPBar, new Vector2(v2Render.X, v2Render.Y - 100 * fZoom),
                                     new Rectangle(0, 0, (int)(xTextureHandler.GUI_InGame_CityHPBar.Width * fHealth),
                                      xTextureHandler.GUI_InGame_CityHPBar.Height), new Color(cBar, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPBar.Width, xTextureHandler.GUI_InGame_CityHPBar.Height) / 2f, fZoom, SpriteEffects.None, 1); spriteBatch.Draw(xTextureHandler.GUI_InGame_CityHPRam, new Vector2(v2Render.X, v2Render.Y - 100 * fZoom), null, new Color(Color.White, fAlpha), 0, new Vector2(xTextureHandler.GUI_InGame_CityHPRam.Width, xTextureHandler.GUI_InGame_CityHPRam.Height) / 2f, fZoom, SpriteEffects.None, 1);
                    }
                }
            }

            // Everything below draws only while a square menu is open. Exactly one submenu branch
            // runs, chosen by the string compare on m_sSubmenu.
            if (Menu_Square.m_bInMenu)
            {
                // The default anchor is the cursor's tile with no one-block shift. The city,
                // outpost and tower branches replace it with their own anchor.
                Vector2 v2Render = new Vector2(v2_cursorPosition.X*ciBlockWidth - (int) v2TrueViewPort.X,
                                               v2_cursorPosition.Y*ciBlockWidth - (int) v2TrueViewPort.Y)*fZoom;

                // Warrior menu: a background plate, button 1 and button 2, and the dwarf's level.
                if (Menu_Square.m_sSubmenu == "WarriorDwarf")
                {
                    // Looks up the dwarf on the cursor tile, first with the extra true flag and
                    // then without it. The second lookup only runs when the first returns -1.
                    int i = Dwarf_GetIndex(v2_cursorPosition, true);
                    if (i == -1)
                        i = Dwarf_GetIndex(v2_cursorPosition);

                    // With no dwarf on either lookup, nothing else is drawn this frame. The menu
                    // flags stay as they are.
                    if (i == -1)
                        return;

                    // Same zoom-scaled 29 pixel nudge as the health bars.
                    v2Render.X += 29*fZoom;
                    v2Render.Y += 29*fZoom;

                    // The background plate is drawn at scale 2 around origin (29, 27), so it
                    // covers twice its atlas size centred on the anchor.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X, v2Render.Y),
                        new Rectangle(
                            1661, 201,
                            ciBlockWidth, 54), Color.White, 0f, new Vector2(29, 27), 2f, SpriteEffects.None, 1f);

                    // Every button uses the same three-frame rule. An unselected button shows the
                    // first frame. A selected but unpressed button shows the second. A button that
                    // is both selected and pressed shows the third. A pressed but unselected
                    // button still shows the first frame. The +50 offset is not zoomed, so the
                    // button keeps its screen distance from the anchor.
                    if (Menu_Square.m_iSelected != 1)
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                         new Rectangle(
                             1721, 194,
                             34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                    else
                    {
                        // Reached only when button 1 is selected. m_iPressed then chooses between
                        // the second and third frames.
                        if (Menu_Square.m_iPressed != 1)
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                                 new Rectangle(
                                     1721, 229,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            // Third frame, for a button that is both selected and pressed.
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                                 new Rectangle(
                                     1721, 264,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        }
                    }

                    // Icon drawn over button 1 after the frame, at the same centre, in every
                    // state.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                        new Rectangle(
                            1623, 238,
                            34, 30), Color.White, 0f, new Vector2(17, 15), 1, SpriteEffects.None, 1f);

                    // Button 2 sits at a fixed 30 pixels right and 40 pixels down from the anchor
                    // and follows the same three-frame rule.
                    if (Menu_Square.m_iSelected != 2)
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 30, v2Render.Y + 40),
                         new Rectangle(
                             1721, 194,
                             34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                    else
                    {                        
                        // Pressed state for button 2, checked only once it is selected.
                        if (Menu_Square.m_iPressed != 2)
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 30, v2Render.Y + 40),
                                 new Rectangle(
                                     1721, 229,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 30, v2Render.Y + 40),
                                 new Rectangle(
                                     1721, 264,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        }
                    }

                    // The icon on button 2 depends on the dwarf's objective. An exact match on
                    // "Return Home" picks one atlas cell, and any other objective picks the other.
                    if (lDwarf[i].m_sObjective == "Return Home")
                    {
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 30, v2Render.Y + 40),
                            new Rectangle(1623, 191, 36, 34), Color.White, 0f, new Vector2(18, 17), 1, SpriteEffects.None, 1f);
                    }
                    else
                    {
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 30, v2Render.Y + 40),
                            new Rectangle(1583, 193, 36, 34), Color.White, 0f, new Vector2(18, 17), 1, SpriteEffects.None, 1f);
                    }

                    // Draws the dwarf's level number at the anchor, over the background plate.
                    RenderStyledNumber(lDwarf[i].m_iLevel, Color.White, v2Render);
                }
                else if (Menu_Square.m_sSubmenu == "DiggerDwarf")
                {
                    // Digger menu: same lookup order as the warrior menu, first with the extra
                    // flag, then without.
                    int i = Dwarf_GetIndex(v2_cursorPosition, true);
                    if (i == -1)
                        i = Dwarf_GetIndex(v2_cursorPosition);

                    // No dwarf under the cursor means no digger menu this frame.
                    if (i == -1)
                        return;

                    // Same zoom-scaled nudge as the other square anchors.
                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Same doubled background plate as the warrior menu.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X, v2Render.Y),
                        new Rectangle(
                            1661, 201,
                            ciBlockWidth, 54), Color.White, 0f, new Vector2(29, 27), 2f, SpriteEffects.None, 1f);

                    // The digger menu has only button 1, with the usual three-frame rule. There is
                    // no second button.
                    if (Menu_Square.m_iSelected != 1)
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                         new Rectangle(
                             1721, 194,
                             34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                    else
                    {
                        // Pressed frame only when button 1 is also selected.
                        if (Menu_Square.m_iPressed != 1)
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                                 new Rectangle(
                                     1721, 229,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                                 new Rectangle(
                                     1721, 264,
                                     34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        }
                    }

                    // Button 1's icon is drawn over whichever frame was chosen.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 50, v2Render.Y - 0),
                        new Rectangle(
                            1623, 238,
                            34, 30), Color.White, 0f, new Vector2(17, 15), 1, SpriteEffects.None, 1f);

                    // The level number is drawn last, at the anchor.
                    RenderStyledNumber(lDwarf[i].m_iLevel, Color.White, v2Render);
                }
                else if (Menu_Square.m_sSubmenu == "SetFavourite")
                {
                    // Favourite-slot menu for a dwarf: ten slot buttons in a ring around the
                    // dwarf.
                    int i = Dwarf_GetIndex(v2_cursorPosition, true);
                    if (i == -1)
                        i = Dwarf_GetIndex(v2_cursorPosition);

                    // Without a dwarf under the cursor the ring is not drawn.
                    if (i == -1)
                        return;

                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Same doubled background plate as the other dwarf menus.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X, v2Render.Y),
                        new Rectangle(
                            1661, 201,
                            ciBlockWidth, 54), Color.White, 0f, new Vector2(29, 27), 2f, SpriteEffects.None, 1f);

                    // Slots are numbered 1 to 10 and match m_iSelected and m_iPressed directly.
                    // The dwarf menus have no other button to offset them.
                    for (int iRect = 1; iRect <= 10; iRect++)
                    {
                        // Each slot is 36 degrees further round the circle, starting at angle 0
                        // (straight right). Screen Y grows downward, so the ring runs clockwise on
                        // screen.
                        float x = (float)Math.Cos((2 * Math.PI / 10f) * (iRect - 1));
                        float y = (float)Math.Sin((2 * Math.PI / 10f) * (iRect - 1));

                        // Radius 60, not zoomed, with each offset truncated toward zero. Slot 1
                        // sits at (60, 0). Slot 3, at 72 degrees, gives cos 0.309 and sin 0.951,
                        // so (18, 57). Slot 6, at 180 degrees, gives (-60, 0).
                        Vector2 v2Button = v2Render + new Vector2((int)(x * 60), (int)(y * 60));

                        // Same three-frame rule as the other buttons, compared against the slot
                        // number itself.
                        if (Menu_Square.m_iSelected != iRect)
                            spriteBatch.Draw(txGUIMainInterface, v2Button,
                             new Rectangle(
                                 1721, 194,
                                 34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            if (Menu_Square.m_iPressed != iRect)
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 229,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            else
                            {
                                // Third frame for a slot that is both selected and pressed.
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 263,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            }
                        }

                        // Placeholder rectangle, replaced on every pass by one of the two branches
                        // below.
                        Rectangle rShow = new Rectangle(0, 0,0,0);
                        
                        // Slots 1 to 5 take icons from one atlas row and slots 6 to 10 from the
                        // row below, stepping 47 pixels across. For example, slot 7 gives x = 1574
                        // + 1 * 47 = 1621 on the second row.
                        if (iRect < 6)
                            rShow = new Rectangle(1574 + (iRect-1)*47, 114, 46, 32);
                        else
                            rShow = new Rectangle(1574 + (iRect - 6) * 47, 150, 46, 32);

                        // Empty slots draw their icon faintly at 0.38.
                        float fOpacity = 0.38f;

                        // A slot counts as filled when its favourites entry is above -1. The array
                        // is read at indices 0 to 9, so it must hold at least ten entries.
                        if (xPlayerInteraction.m_aiFavourites[iRect-1] > -1)
                            fOpacity = 1;

                        // The slot icon is tinted black at the chosen opacity and centred on the
                        // button with origin (23.5, 16), half its 46 by 32 size.
                        spriteBatch.Draw(txGUIMainInterface, v2Button,
                            rShow, new Color(Color.Black, fOpacity), 0f, new Vector2(23.5f, 16), 1, SpriteEffects.None, 1f);
                    }

                    // The dwarf's level is drawn at the ring's centre.
                    RenderStyledNumber(lDwarf[i].m_iLevel, Color.White, v2Render);
                }
                else if (Menu_Square.m_sSubmenu == "City")
                {
                    // The city menu ignores the cursor and anchors to the city tile, using the
                    // same one-block shift as the city health bar.
                    v2Render = new Vector2((xCity.m_v2Position.X + 1) * ciBlockWidth - (int)v2TrueViewPort.X,
                                               (xCity.m_v2Position.Y + 1) * ciBlockWidth - (int)v2TrueViewPort.Y)*fZoom;

                    // Same zoom-scaled nudge.
                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Backdrop of 174 by 174 pixels centred on the anchor, at scale 1 regardless
                    // of zoom.
                    spriteBatch.Draw(txGUITilesCity, v2Render,
                        new Rectangle(
                            13,138,
                            174, 174), Color.White, 0f, new Vector2(87,87), 1, SpriteEffects.None, 1f);

                    // Moves the anchor by a fixed, unzoomed (70, 50). All later city button
                    // offsets are relative to this new point.
                    v2Render += new Vector2(70, 50);

                    // Panel that sits behind the city buttons, centred at origin (55, 50).
                    spriteBatch.Draw(txGUITilesCity, v2Render,
                    new Rectangle(
                        20,8,
                        114, 115), Color.White, 0f, new Vector2(55, 50), 1, SpriteEffects.None, 1f);

                    // City buttons use origin zero, so each offset below is the button's top-left
                    // corner, not its centre.
                    if (Menu_Square.m_iSelected != 1)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 4, v2Render.Y - 51),
                            new Rectangle(340, 0, 48, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        // Button 1 picks its second or third frame only while it is selected.
                        if (Menu_Square.m_iPressed != 1)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 4, v2Render.Y - 51),
                                new Rectangle(388,0,48,46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X+4, v2Render.Y-51),
                                new Rectangle(436,0,48,46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }

                    // Button 2 sits 53 pixels left of the shifted anchor and follows the same
                    // three-frame rule.
                    if (Menu_Square.m_iSelected != 2)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X-53, v2Render.Y-1),
                            new Rectangle(339, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        // Pressed frame for button 2, checked only once it is selected.
                        if (Menu_Square.m_iPressed != 2)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 53, v2Render.Y - 1),
                                new Rectangle(387, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 53, v2Render.Y - 1),
                                new Rectangle(435, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }

                    // Buttons 3, 4 and 5 share x = -20 and differ only in Y (-61, -33 and -90).
                    // Their hover and pressed frames come from a different atlas area than their
                    // normal frames.
                    if (Menu_Square.m_iSelected != 3)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X-20, v2Render.Y-61),
                            new Rectangle(487, 4, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        // Button 3's second and third frames sit side by side at y 100 in the
                        // atlas.
                        if (Menu_Square.m_iPressed != 3)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 61),
                                new Rectangle(173, 100, 24,26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 61),
                                new Rectangle(198, 100, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }

                    // Button 4 is at -33, between buttons 3 and 5 vertically.
                    if (Menu_Square.m_iSelected != 4)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                            new Rectangle(487, 35, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        // Button 4's hover and pressed frames sit next to button 3's in the atlas.
                        if (Menu_Square.m_iPressed != 4)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                                new Rectangle(222, 101, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                                new Rectangle(246, 101, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }

                    // Button 5 is the highest of the three, at -90.
                    if (Menu_Square.m_iSelected != 5)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                            new Rectangle(487, 66, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        // Button 5's hover and pressed frames also serve as the single button of
                        // the favourite menus below.
                        if (Menu_Square.m_iPressed != 5)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                                new Rectangle(271, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                                new Rectangle(296, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }

                    // Button 6 has two sets of frames. A spawn location of -1 picks the set at
                    // atlas row 112, and any other value picks the set at row 170.
                    if (xCity.m_iSpawnLocation == -1)
                    {
                        // Three-frame rule for button 6 while the spawn location is -1.
                        if (Menu_Square.m_iSelected != 6)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                new Rectangle(341, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            if (Menu_Square.m_iPressed != 6)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(389, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(437, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }
                    }
                    else
                    {
                        // Same button 6 position and frame rule, taken from the row-170 set.
                        if (Menu_Square.m_iSelected != 6)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                new Rectangle(341, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            if (Menu_Square.m_iPressed != 6)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(389, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(437, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }
                    }

                    // DWARF COUNTER

                    v2Render = new Vector2(v2Render.X - 95, v2Render.Y - 55);

                    // The counter is hidden while sandbox mode is active. The favourite variant of
                    // the city menu has no such check.
                    if (!xSandboxControls.bSandboxActive)
                    {
                        // A slash sprite at 1.2 scale sits between the two counter numbers.
                        spriteBatch.Draw(txGUISlash, new Vector2(v2Render.X + 20, v2Render.Y + 3), null,
                                 Color.White, 0f, new Vector2(16, 16), 1.2f, SpriteEffects.None, 1f);

                        // The left number is warriors minus m_iQueueOut, so queued departures are
                        // not counted. For example, 8 warriors with 3 queued show 5.
                        RenderStyledNumber(xCity.m_iWarriors - xCity.m_iQueueOut, Color.White, new Vector2(v2Render.X, v2Render.Y + 3));
                        // The right number is the maximum, 35 pixels to the right of the current
                        // count.
                        RenderStyledNumber(xCity.m_iMaxWarriors, Color.White, new Vector2(v2Render.X + 35, v2Render.Y + 3));
                    }
                }
                else if (Menu_Square.m_sSubmenu == "CityFavourite")
                {
                    // City favourite picker: same city anchor and backdrop as the city menu, with
                    // a ring of ten slots instead of the button set.
                    v2Render = new Vector2((xCity.m_v2Position.X + 1) * ciBlockWidth - (int)v2TrueViewPort.X,
                                               (xCity.m_v2Position.Y + 1) * ciBlockWidth - (int)v2TrueViewPort.Y)*fZoom;

                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Same centred 174 pixel backdrop as the city menu.
                    spriteBatch.Draw(txGUITilesCity, v2Render,
                        new Rectangle(
                            13, 138,
                            174, 174), Color.White, 0f, new Vector2(87, 87), 1, SpriteEffects.None, 1f);

                    // Same fixed (70, 50) shift as the city menu, so button 1 lands where the city
                    // menu's button 5 was.
                    v2Render += new Vector2(70, 50);

                    // This button has only two looks, driven by m_iPressed alone. Selection does
                    // not change its frame.
                    if (Menu_Square.m_iPressed != 1)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                            new Rectangle(271, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                            new Rectangle(296, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    }

                    // Ring slots here match selection indices 2 to 11, because index 1 belongs to
                    // the button above.
                    for (int iRect = 1; iRect <= 10; iRect++)
                    {
                        // Same 36 degree steps starting from straight right as the dwarf ring.
                        float x = (float)Math.Cos((2 * Math.PI / 10f) * (iRect - 1));
                        float y = (float)Math.Sin((2 * Math.PI / 10f) * (iRect - 1));

                        // The ring is centred 75 pixels left of and 60 above the shifted anchor,
                        // with radius 95. Slot 1 sits at (+95, 0) from that centre, and slot 6, at
                        // 180 degrees, at (-95, 0).
                        Vector2 v2Button = v2Render - new Vector2(75, 60) + new Vector2((int)(x * 95), (int)(y * 95));

                        // Slot iRect is highlighted when m_iSelected is iRect + 1, so selection 2
                        // lights up slot 1.
                        if (Menu_Square.m_iSelected != iRect+1)
                            spriteBatch.Draw(txGUIMainInterface, v2Button,
                             new Rectangle(
                                 1721, 194,
                                 34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check with the same +1 offset.
                            if (Menu_Square.m_iPressed != iRect + 1)
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 229,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 263,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            }
                        }

                        // Placeholder, always replaced by the row choice below.
                        Rectangle rShow = new Rectangle(0, 0, 0, 0);

                        // Same two-row icon layout as the dwarf ring: slots 1 to 5 on the first
                        // row, 6 to 10 on the second.
                        if (iRect < 6)
                            rShow = new Rectangle(1574 + (iRect - 1) * 47, 114, 46, 32);
                        else
                            rShow = new Rectangle(1574 + (iRect - 6) * 47, 150, 46, 32);

                        // Empty slots here draw at 0.75, much stronger than the 0.38 used in the
                        // dwarf ring.
                        float fOpacity = 0.75f;

                        // Same filled-slot test as the dwarf ring: any value above -1 counts as
                        // set.
                        if (xPlayerInteraction.m_aiFavourites[iRect - 1] > -1)
                            fOpacity = 1f;

                        // Slot icon centred on its button, tinted black at the chosen opacity.
                        spriteBatch.Draw(txGUIMainInterface, v2Button,
                            rShow, new Color(Color.Black, fOpacity), 0f, new Vector2(23.5f, 16), 1, SpriteEffects.None, 1f);
                    }

                    // DWARF COUNTER

                    v2Render = new Vector2(v2Render.X - 95, v2Render.Y - 55);

                    // The counter is drawn even in sandbox mode in this variant.
                    spriteBatch.Draw(txGUISlash, new Vector2(v2Render.X + 20, v2Render.Y + 3), null,
                                 Color.White, 0f, new Vector2(16, 16), 1.2f, SpriteEffects.None, 1f);

                    // Current count minus the queued departures, the same as in the city menu.
                    RenderStyledNumber(xCity.m_iWarriors - xCity.m_iQueueOut, Color.White, new Vector2(v2Render.X, v2Render.Y + 3));
                    // Maximum drawn to the right of the slash.
                    RenderStyledNumber(xCity.m_iMaxWarriors, Color.White, new Vector2(v2Render.X + 35, v2Render.Y + 3));
                }
                else if (Menu_Square.m_sSubmenu == "Outpost")
                {
                    // The outpost is found from the cursor tile, not from a stored index.
                    int i = Outpost_GetIndex(v2_cursorPosition);
                    if (i == -1)
                    {
                        // No outpost under the cursor closes the menu by clearing both submenu and
                        // flag. Drawing therefore changes menu state, and the menu stays closed on
                        // later frames.
                        Menu_Square.m_sSubmenu = "";
                        Menu_Square.m_bInMenu = false;
                        return;
                    }

                    // Anchor from the outpost tile, with the same one-block shift as the outpost
                    // bars.
                    v2Render = new Vector2((lOutposts[i].m_v2Position.X + 1) * ciBlockWidth - (int)v2TrueViewPort.X,
                        (lOutposts[i].m_v2Position.Y + 1) * ciBlockWidth - (int)v2TrueViewPort.Y)*fZoom;

                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Same centred 174 pixel backdrop as the city menu.
                    spriteBatch.Draw(txGUITilesCity, v2Render,
                        new Rectangle(
                            13, 138,
                            174, 174), Color.White, 0f, new Vector2(87, 87), 1, SpriteEffects.None, 1f);

                    // Build progress below 1000 means construction is still under way. Only a
                    // percentage is shown, with no buttons.
                    if (lOutposts[i].m_fBuildProgress < 1000)
                    {
                        // UNDER CONSTRUCTION

                        spriteBatch.DrawString(fontLarge, (lOutposts[i].m_fBuildProgress/10) + "%",
                                               v2Render + new Vector2(-25, -12), Color.Lime);
                    }
                    else
                    {
                        // Finished outposts use the same fixed (70, 50) shift and button layout as
                        // the city, plus buttons 7 and 8.
                        v2Render += new Vector2(70, 50);

                        // Same panel as behind the city buttons.
                        spriteBatch.Draw(txGUITilesCity, v2Render,
                            new Rectangle(
                                20, 8,
                                114, 115), Color.White, 0f, new Vector2(55, 50), 1, SpriteEffects.None, 1f);

                        // Button 1 at the same corner offset as the city's button 1.
                        if (Menu_Square.m_iSelected != 1)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 4, v2Render.Y - 51),
                                new Rectangle(340, 0, 48, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed frame only while button 1 is selected.
                            if (Menu_Square.m_iPressed != 1)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 4, v2Render.Y - 51),
                                    new Rectangle(388, 0, 48, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 4, v2Render.Y - 51),
                                    new Rectangle(436, 0, 48, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // Button 2, 53 pixels left of the shifted anchor.
                        if (Menu_Square.m_iSelected != 2)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 53, v2Render.Y - 1),
                                new Rectangle(339, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check for button 2.
                            if (Menu_Square.m_iPressed != 2)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 53, v2Render.Y - 1),
                                    new Rectangle(387, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 53, v2Render.Y - 1),
                                    new Rectangle(435, 59, 50, 50), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // Buttons 3 to 5 reuse the city's column at x = -20.
                        if (Menu_Square.m_iSelected != 3)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 61),
                                new Rectangle(487, 4, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Same hover and pressed frames as the city's button 3.
                            if (Menu_Square.m_iPressed != 3)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 61),
                                    new Rectangle(173, 100, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 61),
                                    new Rectangle(198, 100, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // Button 4, in the middle of the column.
                        if (Menu_Square.m_iSelected != 4)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                                new Rectangle(487, 35, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check for button 4.
                            if (Menu_Square.m_iPressed != 4)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                                    new Rectangle(222, 101, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 33),
                                    new Rectangle(246, 101, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // Button 5, at the top of the column.
                        if (Menu_Square.m_iSelected != 5)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                                new Rectangle(487, 66, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check for button 5.
                            if (Menu_Square.m_iPressed != 5)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                                    new Rectangle(271, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                                    new Rectangle(296, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // When m_bDiggerSpawn is true, button 6 uses the same row-112 frames the
                        // city uses when its spawn location is -1. Otherwise it uses the row-170
                        // frames.
                        if (lOutposts[i].m_bDiggerSpawn)
                        {
                            // Three-frame rule for button 6 in the digger-spawn set.
                            if (Menu_Square.m_iSelected != 6)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(341, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                if (Menu_Square.m_iPressed != 6)
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                        new Rectangle(389, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                else
                                {
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                        new Rectangle(437, 112, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                }
                            }
                        }
                        else
                        {
                            // The same three-frame rule from the row-170 set, when digger spawn is
                            // off.
                            if (Menu_Square.m_iSelected != 6)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                    new Rectangle(341, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                if (Menu_Square.m_iPressed != 6)
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                        new Rectangle(389, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                else
                                {
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X + 11, v2Render.Y + 16),
                                        new Rectangle(437, 170, 46, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                }
                            }
                        }

                        // Button 7 sits 142 pixels left of the shifted anchor. Its source
                        // rectangle is 54 pixels wide and ciBlockWidth pixels high, with the three
                        // frames 54 pixels apart.
                        if (Menu_Square.m_iSelected != 7)
                            spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 142, v2Render.Y - 20),
                                new Rectangle(337, 225, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check for button 7.
                            if (Menu_Square.m_iPressed != 7)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 142, v2Render.Y - 20),
                                    new Rectangle(391, 225, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 142, v2Render.Y - 20),
                                    new Rectangle(445, 225, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            }
                        }

                        // TRAINING BUTTON

                        if (lOutposts[i].m_bTrainingActive)
                        {
                            // When training is active, button 8 takes its frames from atlas row
                            // 282. Otherwise, in the else branch, they come from row 340. The
                            // position and the three-frame rule are the same in both.
                            if (Menu_Square.m_iSelected != 8)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                    new Rectangle(337, 282, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                // Pressed check for button 8 while training is active.
                                if (Menu_Square.m_iPressed != 8)
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                        new Rectangle(391, 282, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                else
                                {
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                        new Rectangle(445, 282, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                }
                            }
                        }
                        else
                        {
                            // Inactive training set for button 8.
                            if (Menu_Square.m_iSelected != 8)
                                spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                    new Rectangle(337, 340, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                            else
                            {
                                // Pressed check for the inactive set.
                                if (Menu_Square.m_iPressed != 8)
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                        new Rectangle(391, 340, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                else
                                {
                                    spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 165, v2Render.Y - 77),
                                        new Rectangle(445, 340, 54, ciBlockWidth), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                                }
                            }
                        }

                        // DWARF COUNTER

                        v2Render = new Vector2(v2Render.X - 95, v2Render.Y - 55);

                        // The counter is only drawn for finished outposts, since it sits inside
                        // the completed-build branch.
                        spriteBatch.Draw(txGUISlash, new Vector2(v2Render.X + 20, v2Render.Y + 3), null,
                                       Color.White, 0f, new Vector2(16, 16), 1.2f, SpriteEffects.None, 1f);

                        // The outpost's warriors minus its own queued departures: 4 warriors with
                        // 1 queued shows 3.
                        RenderStyledNumber(lOutposts[i].m_iWarriors - lOutposts[i].m_iQueueOut, Color.White, new Vector2(v2Render.X, v2Render.Y + 3));
                        // The outpost's maximum, to the right of the slash.
                        RenderStyledNumber(lOutposts[i].m_iMaxWarriors, Color.White, new Vector2(v2Render.X + 35, v2Render.Y + 3));
                    }
                }
                else if (Menu_Square.m_sSubmenu == "OutpostFavourite")
                {
                    // Outpost favourite picker: same cursor lookup as the outpost menu.
                    int i = Outpost_GetIndex(v2_cursorPosition);
                    if (i == -1)
                    {
                        // Closes the menu when the cursor is not on an outpost, the same as the
                        // outpost menu.
                        Menu_Square.m_sSubmenu = "";
                        Menu_Square.m_bInMenu = false;
                        return;
                    }

                    // Anchor from the outpost tile with the one-block shift.
                    v2Render = new Vector2((lOutposts[i].m_v2Position.X + 1) * ciBlockWidth - (int)v2TrueViewPort.X,
                                               (lOutposts[i].m_v2Position.Y + 1) * ciBlockWidth - (int)v2TrueViewPort.Y)*fZoom;

                    v2Render.X += 29 * fZoom;
                    v2Render.Y += 29 * fZoom;

                    // Same centred backdrop as the other building menus. Unlike the outpost menu,
                    // this one does not check build progress.
                    spriteBatch.Draw(txGUITilesCity, v2Render,
                        new Rectangle(
                            13, 138,
                            174, 174), Color.White, 0f, new Vector2(87, 87), 1, SpriteEffects.None, 1f);

                    // Fixed (70, 50) shift, as in the city favourite picker.
                    v2Render += new Vector2(70, 50);

                    // As in the city favourite picker, this button shows only a normal or pressed
                    // frame, taken from m_iPressed.
                    if (Menu_Square.m_iPressed != 1)
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                            new Rectangle(271, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    else
                    {
                        spriteBatch.Draw(txGUITilesCity, new Vector2(v2Render.X - 20, v2Render.Y - 90),
                            new Rectangle(296, 102, 24, 26), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    }

                    // Ten slots mapped to selection indices 2 to 11, as in the city picker.
                    for (int iRect = 1; iRect <= 10; iRect++)
                    {
                        // Angles advance 36 degrees per slot, starting straight right.
                        float x = (float)Math.Cos((2 * Math.PI / 10f) * (iRect - 1));
                        float y = (float)Math.Sin((2 * Math.PI / 10f) * (iRect - 1));

                        // The ring is centred 75 left of and 60 above the shifted anchor, with
                        // radius 95 and integer-truncated offsets.
                        Vector2 v2Button = v2Render - new Vector2(75, 60) + new Vector2((int)(x * 95), (int)(y * 95));

                        // Highlight comparison uses iRect + 1, because index 1 is the top button.
                        if (Menu_Square.m_iSelected != iRect + 1)
                            spriteBatch.Draw(txGUIMainInterface, v2Button,
                             new Rectangle(
                                 1721, 194,
                                 34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                        else
                        {
                            // Pressed check with the same offset.
                            if (Menu_Square.m_iPressed != iRect + 1)
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 229,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            else
                            {
                                spriteBatch.Draw(txGUIMainInterface, v2Button,
                                     new Rectangle(
                                         1721, 263,
                                         34, 35), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                            }
                        }

                        // Placeholder, always overwritten below.
                        Rectangle rShow = new Rectangle(0, 0, 0, 0);

                        // Two icon rows, five slots each, 47 pixels apart.
                        if (iRect < 6)
                            rShow = new Rectangle(1574 + (iRect - 1) * 47, 114, 46, 32);
                        else
                            rShow = new Rectangle(1574 + (iRect - 6) * 47, 150, 46, 32);

                        // Empty slots are drawn at 0.75 opacity here as well.
                        float fOpacity = 0.75f;

                        // Favourites entries above -1 mark filled slots.
                        if (xPlayerInteraction.m_aiFavourites[iRect - 1] > -1)
                            fOpacity = 1f;

                        // Icon tinted black and centred on its slot.
                        spriteBatch.Draw(txGUIMainInterface, v2Button,
                            rShow, new Color(Color.Black, fOpacity), 0f, new Vector2(23.5f, 16), 1, SpriteEffects.None, 1f);
                    }

                    // DWARF COUNTER

                    v2Render = new Vector2(v2Render.X - 95, v2Render.Y - 55);

                    // Counter for the outpost, drawn whatever its build state.
                    spriteBatch.Draw(txGUISlash, new Vector2(v2Render.X + 20, v2Render.Y + 3), null,
                                   Color.White, 0f, new Vector2(16, 16), 1.2f, SpriteEffects.None, 1f);

                    // Outpost warriors minus its queued departures.
                    RenderStyledNumber(lOutposts[i].m_iWarriors - lOutposts[i].m_iQueueOut, Color.White, new Vector2(v2Render.X, v2Render.Y + 3));
                    // Outpost maximum to the right of the slash.
                    RenderStyledNumber(lOutposts[i].m_iMaxWarriors, Color.White, new Vector2(v2Render.X + 35, v2Render.Y + 3));
                }
                else if (Menu_Square.m_sSubmenu == "Tower")
                {
                    // The tower is taken from a stored index, not the cursor. The index lives in
                    // m_iSelectedOutpost and is used directly on the tower list.
                    int i = Menu_Square.m_iSelectedOutpost;

                    if (i == -1)
                    {
                        // An index of -1 closes the menu the same way as the outpost branches.
                        Menu_Square.m_sSubmenu = "";
                        Menu_Square.m_bInMenu = false;
                        return;
                    }

                    // tbTower and lxTowers[i] refer to the same list entry. Both are used below.
                    TDTower tbTower = xTowerDefense.lxTowers[i];

                    // The tower anchor adds 1 to X only, so it sits one block to the right of the
                    // tower's tile without the downward shift.
                    v2Render = new Vector2((xTowerDefense.lxTowers[i].v2Position.X + 1)*ciBlockWidth - (int) v2TrueViewPort.X,
                                           (xTowerDefense.lxTowers[i].v2Position.Y)*ciBlockWidth - (int) v2TrueViewPort.Y)*fZoom;

                    // X gets the usual 29 pixel zoomed nudge, but Y only 14.
                    v2Render.X += 29*fZoom;
                    v2Render.Y += 14*fZoom;

                    Rectangle rLeft;

                    // Button 1 here checks pressed before selected, so a pressed button shows its
                    // third frame even when it is not selected. The menu buttons above do the
                    // reverse.
                    if (Menu_Square.m_iPressed == 1)
                        rLeft = new Rectangle(1769,373, 34, 33);
                    else if (Menu_Square.m_iSelected == 1)
                        rLeft = new Rectangle(1769,340, 34, 33);
                    else
                        rLeft = new Rectangle(1769, 305, 34, 33);

                    Rectangle rRight;

                    // Button 2 follows the same pressed-first order, from an atlas column 38
                    // pixels to the left.
                    if (Menu_Square.m_iPressed == 2)
                        rRight = new Rectangle(1731, 373, 34, 33);
                    else if (Menu_Square.m_iSelected == 2)
                        rRight = new Rectangle(1731, 340, 34, 33);
                    else
                        rRight = new Rectangle(1731, 305, 34, 33);

                    // The buy box is drawn with origin zero, so the anchor is its top-left corner
                    // and every text offset below is measured from there.
                    spriteBatch.Draw(xTextureHandler.TowerDefense_BuyBox, v2Render, null, Color.White, 0, Vector2.Zero,
                                     1, SpriteEffects.None, 1);

                    // The level is shown one-based: an iLevel of 0 prints as "Lv. 1".
                    spriteBatch.DrawString(font, tbTower.sNiceName + " Lv. " + (xTowerDefense.lxTowers[i].iLevel + 1), v2Render + new Vector2(30, 25), Color.DarkGreen);

                    // The upgrade button exists only below level 4. At level 4 only the other
                    // button is drawn.
                    if (tbTower.iLevel < 4)
                    {
                        Color cLeftColor = Color.White;

                        // The upgrade button turns red when current gold is below this level's
                        // upgrade cost. It is still drawn.
                        if (resources.GetGold() < tbTower.aiUpgradeCost[tbTower.iLevel])
                        {
                            cLeftColor = Color.Red;
                        }

                        // Centred at (75, 130) inside the box with origin (17, 17).
                        spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 75, v2Render.Y + 130),
new Rectangle(
    rLeft.X, rLeft.Y,
    rLeft.Width, rLeft.Height), cLeftColor, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);
                    }

                    // Button 2 is always drawn, 35 pixels left of the upgrade button.
                    spriteBatch.Draw(txGUIMainInterface, new Vector2(v2Render.X + 40, v2Render.Y + 130),
                     new Rectangle(
                         rRight.X, rRight.Y,
                         rRight.Width, rRight.Height), Color.White, 0f, new Vector2(17, 17), 1, SpriteEffects.None, 1f);

                    // Showing next-level deltas reads index iLevel + 1, so each stat array needs
                    // at least five entries for levels 0 to 3.
                    if (tbTower.iLevel < 4 && Menu_Square.m_iSelected == 1)
                    {
                        Color cCol = Color.White;

                        // Damage shows the current value and the gain to the next level. For
                        // example, a current damage of 10 and a next-level damage of 15 print
                        // "Damage: 10 (+5)".
                        spriteBatch.DrawString(font, "Damage: " + tbTower.aiDamage[(tbTower.iLevel)] + " (+" + (tbTower.aiDamage[(tbTower.iLevel)+1] - tbTower.aiDamage[tbTower.iLevel]) + ")", v2Render + new Vector2(30, 50), Color.Black);
                        // Range follows the same current-plus-gain format, using the range array.
                        spriteBatch.DrawString(font, "Range: " + tbTower.afRange[(tbTower.iLevel)] + " (+" + (tbTower.afRange[(tbTower.iLevel) + 1] - tbTower.afRange[tbTower.iLevel]) + ")" , v2Render + new Vector2(30, 70), Color.Black);

                        // Non-spider towers show fire delay with a minus sign: current minus next.
                        // A delay of 30 dropping to 25 prints "Delay: 30 (-5)".
                        if (tbTower.enType != TDTower.TowerType.Spider)
                            spriteBatch.DrawString(font, "Delay: " + tbTower.aiFireDelay[(tbTower.iLevel)] + " (-" + (tbTower.aiFireDelay[(tbTower.iLevel)] - tbTower.aiFireDelay[(tbTower.iLevel)+1]) + ")" , v2Render + new Vector2(30, 90), Color.Black);
                        else
                            spriteBatch.DrawString(font, "Slow: " + (tbTower.iLevel * 4 + 24) + " %(+4 %)" , v2Render + new Vector2(30, 90), Color.Black);

                        // The cost text is red when gold is short and black otherwise, matching
                        // the upgrade button's tint.
                        if (resources.GetGold() < tbTower.aiUpgradeCost[tbTower.iLevel])
                            cCol = Color.Red;
                        else
                            cCol = Color.Black;

                        // The price is printed at (97, 120), to the right of both buttons.
                        if (Menu_Square.m_iSelected == 1)
                            spriteBatch.DrawString(font, "Cost: " + tbTower.aiUpgradeCost[(tbTower.iLevel)] + "G", v2Render + new Vector2(97, 120), cCol);
                        else if (Menu_Square.m_iSelected == 2)
                            spriteBatch.DrawString(font, "Sell for " + tbTower.aiSellValue[(tbTower.iLevel)] + "G", v2Render + new Vector2(97, 120), Color.Black);
                    }
                    else
                    {
                        // This branch runs at level 4 or whenever button 1 is not selected. It
                        // prints plain current values with no deltas, so it never reads index
                        // iLevel + 1.
                        spriteBatch.DrawString(font, "Damage: " + tbTower.aiDamage[(tbTower.iLevel)], v2Render + new Vector2(30, 50), Color.Black);
                        spriteBatch.DrawString(font, "Range: " + tbTower.afRange[(tbTower.iLevel)], v2Render + new Vector2(30, 70), Color.Black);

                        // Same choice between fire delay and computed slow, without the change to
                        // the next level.
                        if (tbTower.enType != TDTower.TowerType.Spider)
                            spriteBatch.DrawString(font, "Delay: " + tbTower.aiFireDelay[(tbTower.iLevel)], v2Render + new Vector2(30, 90), Color.Black);
                        else
                            spriteBatch.DrawString(font, "Slow: " + (tbTower.iLevel*4+24) + " %", v2Render + new Vector2(30, 90), Color.Black);

                        // The sell price for the current level is shown only while button 2 is
                        // selected.
                        if (Menu_Square.m_iSelected == 2)
                            spriteBatch.DrawString(font, "Sell for " + tbTower.aiSellValue[(tbTower.iLevel)] + "G", v2Render + new Vector2(97, 120), Color.Black);
                    }
                }
            }
        }
    }
}
