/*
 * Draws the drag preview for placing green arrows on the map. It shows a marker on the tile where
 * the left button went down, optional faint guide lines at that tile and at the cursor tile, up to
 * two pending arrows from the player interaction state, and the running cost beside the cursor.
 * The method reads shared Game1 state, including zoom, cursor tile, block width, the map layer
 * arrays, options and difficulty. Its only output is spriteBatch.Draw calls and the cost render,
 * so it has to run while the sprite batch is begun. Every tile becomes a screen point the same
 * way: multiply by block width, subtract the truncated viewport, then multiply by fZoom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
              //   Render green arrow drag if active

        private void RenderArrowDrag(Vector2 v2TrueViewPort)
        {

            // Nothing is drawn unless a drag is in progress, the button-down tile differs from the
            // cursor tile, and gold covers the per-arrow cost plus the start cost. For example, if
            // those costs were 5 and 10, gold of 14 would hide the whole preview and 15 would show
            // it.
            if (xPlayerInteraction.m_bArrowDrag && xPlayerInteraction.m_v2LeftMouseDown != v2_cursorPosition && resources.GetGold() >= ciCostGreenArrow + ciCostGreenArrowStart)
            {

                // Outside dark mode, SquareCheck_IsClear must accept the button-down tile for the
                // "Arrow" check, or everything below, including the cost figure, is skipped. In
                // dark mode that check is not made at all.
                if (xDifficulty.m_bDarkMode || SquareCheck_IsClear(xPlayerInteraction.m_v2LeftMouseDown, "Arrow"))
                {

                    // Stays 0 for diagonal drags. It is later replaced by each arrow's own length
                    // before the arrow loop uses it.
                    int iTempLength = 0;

                    // The marker is placed at the tile's top-left corner, shifted one pixel up and
                    // left, not at its centre. It is drawn with a zero origin, so the texture's
                    // corner lands on that point, and the corner and the viewport shift are scaled
                    // together by fZoom.
                    Vector2 v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth - 1 - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth - 1 - (int)v2TrueViewPort.Y) * fZoom;
                    Texture2D xTexture_Used = txMarkerGreen;
                    float fMul = 1f;
                    Color xColorUsed = Color.White;
                    // Only the texture changes with zoom: fMul stays 1 and the tint stays white,
                    // so the swapped texture is scaled by fZoom exactly like the normal one.
                    if (fZoom < 0.5f)
                    {
                        // Uses new bigger bracket
                        xTexture_Used = txMarkerGreenZoom;

                    }
                    spriteBatch.Draw(xTexture_Used, v2_PositionCal, null, new Color(xColorUsed, 0.8f), 0, new Vector2(0f, 0f), fMul * fZoom, SpriteEffects.None, 1f);



                    // Guides are tailored only to straight drags. A shared column (same X) picks
                    // the vertical cases, a shared row picks the horizontal ones, and any diagonal
                    // drag falls to the last branch, which can draw all four guides at the start
                    // tile.
                    if (xPlayerInteraction.m_v2LeftMouseDown.X == v2_cursorPosition.X)
                    {

                        // A smaller Y means the cursor is above the start tile, since screen Y
                        // grows downward.
                        if (v2_cursorPosition.Y < xPlayerInteraction.m_v2LeftMouseDown.Y)
                        {
                            // The length is the number of tiles between start and cursor; for
                            // example, start Y 10 and cursor Y 6 give 4.
                            iTempLength = (int)(xPlayerInteraction.m_v2LeftMouseDown.Y - v2_cursorPosition.Y);

                            // v2GuideScale's Y is divided by fZoom and later multiplied by fZoom
                            // again, so the guide's thickness stays a constant 1.5 while its
                            // length scales with zoom. For example, at fZoom 0.5 the final scale
                            // is (0.5, 1.5).
                            Vector2 v2GuideScale = new Vector2(1, 1.5f / fZoom);
                            // Each guide is the same texture rotated about texel (29, 256).
                            // Rotation 0 points up with offset (-1, -26·zoom), PiOver2 right with
                            // (24·zoom, -1), Pi down with (-1, 24·zoom), and 3·PiOver2 left with
                            // (-26·zoom, -1). The start tile here gets right, down and left,
                            // leaving out up, which is the direction the drag runs.
                            if (xOptions.m_bArrowDragHelpersOrigin)
                            {
                                // Guides are anchored at the tile centre (half a block added on
                                // each axis), unlike the marker, which uses the tile corner.
                                v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);



                            }
                            // At the cursor tile the guide pointing back down toward the start is
                            // left out, so up, right and left are drawn.
                            if (xOptions.m_bArrowDragHelpersEnd)
                            {
                                // This reuses v2_PositionCal, so the origin-guide position
                                // computed just above is discarded once the end guides are drawn.
                                v2_PositionCal = new Vector2((v2_cursorPosition.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (v2_cursorPosition.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                            }

                        }
                        else if (v2_cursorPosition.Y > xPlayerInteraction.m_v2LeftMouseDown.Y)
                        {
                            // Cursor below the start: start Y 4 and cursor Y 9 give a length of 5.
                            iTempLength = (int)(v2_cursorPosition.Y - xPlayerInteraction.m_v2LeftMouseDown.Y);

                            Vector2 v2GuideScale = new Vector2(1, 1.5f / fZoom);
                            // The start tile omits the down guide, the direction of the drag, and
                            // draws up, right and left.
                            if (xOptions.m_bArrowDragHelpersOrigin)
                            {
                                v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                            }
                            // The cursor tile omits the up guide, which points back toward the
                            // start, and draws down, right and left.
                            if (xOptions.m_bArrowDragHelpersEnd)
                            {
                                v2_PositionCal = new Vector2((v2_cursorPosition.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (v2_cursorPosition.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                            }

                        }

                    }
                    else if (xPlayerInteraction.m_v2LeftMouseDown.Y == v2_cursorPosition.Y)
                    {

                        // Same row, cursor to the left of the start tile.
                        if (v2_cursorPosition.X < xPlayerInteraction.m_v2LeftMouseDown.X)
                        {
                            // For example, start X 12 and cursor X 7 give 5.
                            iTempLength = (int)(xPlayerInteraction.m_v2LeftMouseDown.X - v2_cursorPosition.X);

                            Vector2 v2GuideScale = new Vector2(1, 1.5f / fZoom);
                            // The start tile omits the left guide along the drag and draws up,
                            // right and down.
                            if (xOptions.m_bArrowDragHelpersOrigin)
                            {
                                v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                            }
                            // The cursor tile omits the right guide pointing back to the start and
                            // draws up, left and down.
                            if (xOptions.m_bArrowDragHelpersEnd)
                            {
                                v2_PositionCal = new Vector2((v2_cursorPosition.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (v2_cursorPosition.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                            }

                        }
                        else if (v2_cursorPosition.X > xPlayerInteraction.m_v2LeftMouseDown.X)
                        {
                            // Cursor to the right: start X 3 and cursor X 8 give 5.
                            iTempLength = (int)(v2_cursorPosition.X - xPlayerInteraction.m_v2LeftMouseDown.X);

                            Vector2 v2GuideScale = new Vector2(1, 1.5f / fZoom);
                            // The start tile omits the right guide and draws up, down and left.
                            if (xOptions.m_bArrowDragHelpersOrigin)
                            {
                                v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);


                            }
                            // The cursor tile omits the left guide and draws up, right and down.
                            if (xOptions.m_bArrowDragHelpersEnd)
                            {
                                v2_PositionCal = new Vector2((v2_cursorPosition.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (v2_cursorPosition.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                                spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);


                            }

                        } // else it is directly on top, do nothing

                    }
                    else if (xOptions.m_bArrowDragHelpersOrigin)
                    {

                        // The drag is diagonal, so no single direction is excluded and all four
                        // guides surround the start tile. No guides are drawn at the cursor in
                        // this case.
                        v2_PositionCal = new Vector2((xPlayerInteraction.m_v2LeftMouseDown.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xPlayerInteraction.m_v2LeftMouseDown.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                        Vector2 v2GuideScale = new Vector2(1, 1.5f / fZoom);
                        spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, -26 * fZoom), null, new Color(Color.White, 0.4f), 0, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                        spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(24 * fZoom, -1), null, new Color(Color.White, 0.4f), MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                        spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-1, 24 * fZoom), null, new Color(Color.White, 0.4f), MathHelper.Pi, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);
                        spriteBatch.Draw(txGreenMarkerLength, v2_PositionCal + new Vector2(-26 * fZoom, -1), null, new Color(Color.White, 0.4f), 3 * MathHelper.PiOver2, new Vector2(29f, 256f), v2GuideScale * fZoom, SpriteEffects.None, 1f);

                    }


                    //   Do arrows stuff
                    for (int i = 0; i < 2; ++i)
                    {

                        // There are two fixed slots. A slot that is null is skipped, so zero, one
                        // or two arrows may be drawn.
                        Arrow xArrow2Use = null;

                        if (i == 0)
                            xArrow2Use = xPlayerInteraction.m_xArrow1;
                        else
                            xArrow2Use = xPlayerInteraction.m_xArrow2;

                        if (xArrow2Use != null)
                        {

                            // do green arrow
                            v2_PositionCal = new Vector2((xArrow2Use.m_v2Position.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (xArrow2Use.m_v2Position.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;
                            // The arrow is placed at its tile centre with a half-block origin, so
                            // rotation turns the tile in place instead of swinging it around a
                            // corner.
                            Vector2 v2_OriginCal = new Vector2(ciBlockWidth / 2.0f, ciBlockWidth / 2.0f);

                            float fRotationUsed = 0.0f;

                            // Pending arrows are drawn at 0.75 alpha.
                            float fTransparency = 1f - 0.25f;

                            // From here on the length comes from the arrow itself, not from the
                            // drag guides.
                            iTempLength = xArrow2Use.m_iLength;

                            // This uses the same rotation mapping as the guides: the texture
                            // points up at 0, and each quarter turn clockwise gives right, down
                            // and left. If the direction matches none of the four, rotation stays
                            // 0.
                            if (xArrow2Use.m_iDirection == Dwarf.Direction.Up)
                            {
                                fRotationUsed = 0.0f;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Down)
                            {
                                fRotationUsed = MathHelper.Pi;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Right)
                            {
                                fRotationUsed = MathHelper.PiOver2;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Left)
                            {
                                fRotationUsed = MathHelper.Pi + MathHelper.PiOver2;
                            }
                              

                            // Source rectangle x 0 is the head frame, drawn on the arrow's own
                            // tile.
                            spriteBatch.Draw(txGreenArrow, v2_PositionCal, new Microsoft.Xna.Framework.Rectangle(0, 0, ciBlockWidth, ciBlockWidth), new Color(Color.White, fTransparency), fRotationUsed, v2_OriginCal, fZoom, SpriteEffects.None, 1f);
                            float fPosX = xArrow2Use.m_v2Position.X;
                            float fPosY = xArrow2Use.m_v2Position.Y;
                            // Steps one tile at a time for length minus one tiles. For example, an
                            // Up arrow at (5, 5) with length 3 visits (5, 4) and (5, 3). A length
                            // of 0 or 1 draws no body.
                            for (int iStep = 1; iStep < iTempLength; ++iStep)
                            {
                                if (xArrow2Use.m_iDirection == Dwarf.Direction.Up)
                                {
                                    fPosY -= 1;
                                }
                                else if (xArrow2Use.m_iDirection == Dwarf.Direction.Down)
                                {
                                    fPosY += 1;
                                }
                                else if (xArrow2Use.m_iDirection == Dwarf.Direction.Right)
                                {
                                    fPosX += 1;
                                }
                                else if (xArrow2Use.m_iDirection == Dwarf.Direction.Left)
                                {
                                    fPosX -= 1;
                                }

                                // && binds tighter than ||, so a tile qualifies in either of two
                                // cases. One is dark mode with a non-zero overlay. The other, in
                                // any mode, is overlay, lava and water all at or below zero. The
                                // position is truncated to int to index the map arrays.
                                if (xDifficulty.m_bDarkMode && abyGameMapOverlay[(int)fPosX, (int)fPosY] != 0 || abyGameMapOverlay[(int)fPosX, (int)fPosY] <= 0 && abyGameMapLava[(int)fPosX, (int)fPosY] <= 0 && abyGameMapWater[(int)fPosX, (int)fPosY] <= 0)
                                {
                                    // A negative index from StoneWall_GetIndex means no stone wall
                                    // is found at the tile; only then is a body piece drawn.
                                    // Skipped tiles still advance the walk.
                                    if (StoneWall_GetIndex(new Vector2(fPosX, fPosY)) < 0)
                                    {
                                        v2_PositionCal = new Vector2((fPosX) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (fPosY) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                        // Source rectangle x 232 is the body frame. It uses the
                                        // same rotation and alpha as the head.
                                        spriteBatch.Draw(txGreenArrow, v2_PositionCal, new Microsoft.Xna.Framework.Rectangle(232, 0, ciBlockWidth, ciBlockWidth), new Color(Color.White, fTransparency), fRotationUsed, v2_OriginCal, fZoom, SpriteEffects.None, 1f);
                                    }
                                }

                            }

                            // Advances once more past the last body tile to reach the end cell. In
                            // the length 3 example above that is (5, 2); for length 0 or 1 it is
                            // the tile next to the head.
                            if (xArrow2Use.m_iDirection == Dwarf.Direction.Up)
                            {
                                fPosY -= 1;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Down)
                            {
                                fPosY += 1;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Right)
                            {
                                fPosX += 1;
                            }
                            else if (xArrow2Use.m_iDirection == Dwarf.Direction.Left)
                            {
                                fPosX -= 1;
                            }

                            // The test here is stricter than the body test. Dark mode needs an
                            // overlay above zero, and otherwise overlay, water and lava must each
                            // be exactly zero.
                            if (xDifficulty.m_bDarkMode && abyGameMapOverlay[(int)fPosX, (int)fPosY] > 0 || abyGameMapOverlay[(int)fPosX, (int)fPosY] == 0 && abyGameMapWater[(int)fPosX, (int)fPosY] == 0 && abyGameMapLava[(int)fPosX, (int)fPosY] == 0)
                            {
                                // The end cap is also skipped when Arrow_GetIndex finds an arrow
                                // on that cell. Both lookups must return exactly -1.
                                if (Arrow_GetIndex(new Vector2(fPosX, fPosY)) == -1 && StoneWall_GetIndex(new Vector2(fPosX, fPosY)) == -1)
                                {
                                    v2_PositionCal = new Vector2((fPosX) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (fPosY) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                                    // Source rectangle x 290 is the end-cap frame.
                                    spriteBatch.Draw(txGreenArrow, v2_PositionCal, new Microsoft.Xna.Framework.Rectangle(290, 0, ciBlockWidth, ciBlockWidth), new Color(Color.White, fTransparency), fRotationUsed, v2_OriginCal, fZoom, SpriteEffects.None, 1f);
                                }
                            }



                        }
                    }


                    // Render length


                    v2_PositionCal = new Vector2((v2_cursorPosition.X) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.X, (v2_cursorPosition.Y) * ciBlockWidth + ciBlockWidth / 2.0f - (int)v2TrueViewPort.Y) * fZoom;

                    // The total cost is passed negated and placed 50 pixels right of and 35 above
                    // the cursor tile centre. The offset is added after the zoom multiply, so the
                    // label keeps a fixed pixel distance from the cursor at any zoom.
                    RenderStyledNumber(
                        -xPlayerInteraction.m_iArrowsTotalCost,
                        Color.White,
                        new Vector2(v2_PositionCal.X + 20 + 30, v2_PositionCal.Y - 35),
                        "Right",
                        false,
                        1,
                        1,
                        0,
                        "Minus",
                        0);


                }


            }
        }



    }
}
