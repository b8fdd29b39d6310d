/*
 * Draws one frame of the playfield in two sprite batches. The first batch draws the map and
 * everything on it in world pixels through a camera matrix, back to front. The second draws fog
 * and the GUI in screen pixels. With post-processing, the second batch is split so that fog stays
 * in the scene target and the GUI goes to its own cleared target. Both passes use the same
 * truncated view-port corner and visible-square rectangle, so culling, world sprites and screen
 * markers line up. Shared helpers cut cells out of tile, unit, ring and effect sheets, and warning
 * markers store their screen positions on the objects for input handling.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Sheet layouts
        // Cells of Background/Tileset (rows of ciBlockWidth squares). Minerals 1-4 follow from ciTileMineral.
        const int ciTileFloor = 0, ciTileDirt = 1, ciTileRock = 2, ciTileHole = 3, ciTileStoneWall = 4, ciTileDark = 5, ciTileColdLava = 6, ciTileMineral = 8;
        // Background/Walls: one column per WallRenderAid.WallType, this one for a wall with no open
        // side; row 0 soil, row 1 solid rock.
        const int ciWallPlain = 7;
        // Unit sheets hold 8 frames of the 0-1000 animation cycle per row.
        const int ciUnitFrames = 8;

        // Animation rows of the unit sheets in sheet order. Dwarf and minion sheets hold one row per
        // direction (m_iDirection order) for each, boss sheets one row each.
        static readonly string[] asUnitAnimations = { "Walking", "Digging", "Fighting", "Attack", "Waiting", "Dynamite" };
        /// <summary>
        /// Boss sheets have one row per entry. Render_GetAnimationRow maps other spellings onto
        /// these names, and any name it cannot find falls back to row 0, Idle.
        /// </summary>
        static readonly string[] asBossAnimations = { "Idle", "Fight", "Attack", "Hit", "Chant", "Variant", "Appear" };
        #endregion

        /// <summary>
        /// Draws the playfield: map, everything on it, fog of war and the in-game GUI on top. Entered
        /// and left with no sprite batch open. With post-processing, the world goes to the scene
        /// target Draw has set and the GUI to the GUI target.
        /// </summary>
        private void RenderPlayfield()
        {
            // Both the world matrix and the visible rectangle derive from this corner, so what is
            // culled matches what is drawn.
            Vector2 v2TrueViewPort = Render_GetTrueViewPort();
            // Each world renderer inflates this rectangle by its own margin, because sprites such
            // as buildings or long arrows can reach in from squares outside it.
            Rectangle recSquares = Render_GetVisibleSquares(v2TrueViewPort);

            // World layer, in world pixels through the camera
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Render_GetWorldMatrix(v2TrueViewPort));
            // Deferred sorting keeps call order, so each later call draws over the earlier ones:
            // map first, then buildings, ground objects, ground particles, layer-0 effects,
            // enemies, dwarves, layer-1 effects and lParticles last.
            Render_MapSquares(recSquares);
            Render_Buildings(recSquares);
            Render_GroundObjects(recSquares);
            Render_Particles(lParticlesGround);
            // Effects are split by m_iLayer: layer 0 lies under the units drawn next, and layer 1
            // is drawn over them.
            Render_DynamicEffects(0, recSquares);
            Render_Enemies(recSquares);
            Render_Dwarves(recSquares);
            Render_DynamicEffects(1, recSquares);
            Render_Particles(lParticles);
            // The world batch must end here because the next batch has no camera matrix and works
            // in screen pixels.
            spriteBatch.End();

            // Screen layer: fog, then the GUI from the cursor marker up to the square menu on top
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // Fog is drawn before any target switch, so with post-processing it lands in the scene
            // target together with the world.
            Render_FogOfWar();
            if (bUsePostProcess)
            {
                // Draw lays the GUI target over scene and fog
                spriteBatch.End();
                // Switching targets needs the batch ended first, which is why it is closed and
                // reopened around the switch.
                device.SetRenderTarget(ren_GUIRenderTarget);
                // The target is cleared to transparent so that wherever the GUI draws nothing, the
                // scene and fog below stay visible once Draw lays the target over them.
                device.Clear(Color.Transparent);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            }
            // The GUI draws from the cursor marker upwards, and later calls cover earlier ones.
            Render_CursorMarker(v2TrueViewPort);
            RenderArrowDrag(v2TrueViewPort);
            // Only one of the help and sandbox panels is drawn, and help takes precedence when
            // both are active.
            if (xInGameHelp.bHelpActive)
            {
                RenderNoobHelp();
            }
            else if (xSandboxControls.bSandboxActive)
            {
                RenderSandbox();
            }
            RenderQuests();
            RenderHUD();
            Render_Warnings(v2TrueViewPort);
            // The square menu is drawn last so that it covers the HUD, quests and warnings.
            RenderSquareMenu(v2TrueViewPort);
            spriteBatch.End();
        }

        #region Camera
        // Top-left corner of the screen in world pixels; v2ViewPort is the screen centre.
        private Vector2 Render_GetTrueViewPort()
        {
            // The centre is moved back by half the screen measured in world pixels. Example:
            // centre (1000, 500), a 1280x720 screen and zoom 2 give 1280/2/2 = 320 and 720/2/2 =
            // 180, so the corner is (680, 320).
            return v2ViewPort - new Vector2(screenWidth, screenHeight) / fZoom / 2f;
        }

        // Same mapping as the screen-space renderers: (world - (int)view port) * zoom.
        private Matrix Render_GetWorldMatrix(Vector2 p_v2TrueViewPort)
        {
            // The corner is truncated to whole pixels before translating, matching
            // Render_ToScreen, so screen-space markers sit exactly on world sprites. Example:
            // corner (680.7, 320.2) translates by (-680, -320), then everything is scaled by
            // fZoom.
            return Matrix.CreateTranslation(-(int)p_v2TrueViewPort.X, -(int)p_v2TrueViewPort.Y, 0) * Matrix.CreateScale(fZoom, fZoom, 1f);
        }

        // Map squares on screen, one extra on each side.
        private Rectangle Render_GetVisibleSquares(Vector2 p_v2TrueViewPort)
        {
            // One extra square is taken on the low side and clamped at 0. A corner left of or
            // above the map gives 0 or a negative value, which Max turns into 0.
            int iX0 = Math.Max(0, (int)p_v2TrueViewPort.X / ciBlockWidth - 1);
            int iY0 = Math.Max(0, (int)p_v2TrueViewPort.Y / ciBlockWidth - 1);
            // The far edge is the corner plus the screen size in world pixels, converted to
            // squares, plus one extra square, and clamped to the last map column or row.
            int iX1 = Math.Min(playFieldWidth - 1, (int)((p_v2TrueViewPort.X + screenWidth / fZoom) / ciBlockWidth) + 1);
            int iY1 = Math.Min(playFieldHeight - 1, (int)((p_v2TrueViewPort.Y + screenHeight / fZoom) / ciBlockWidth) + 1);
            // Width and height count squares inclusively, so Right and Bottom are exclusive bounds
            // for the loops. Max(0) keeps the rectangle empty rather than negative when the view
            // lies wholly off the map, so the loops run zero times.
            return new Rectangle(iX0, iY0, Math.Max(0, iX1 - iX0 + 1), Math.Max(0, iY1 - iY0 + 1));
        }

        /// <summary>
        /// Maps a world pixel to a screen pixel using the same truncated corner and zoom as the
        /// world matrix. Example: world (700, 330), corner (680.7, 320.2) and zoom 2 give (40, 20).
        /// </summary>
        private Vector2 Render_ToScreen(Vector2 p_v2World, Vector2 p_v2TrueViewPort)
        {
            return (p_v2World - new Vector2((int)p_v2TrueViewPort.X, (int)p_v2TrueViewPort.Y)) * fZoom;
        }

        // Things on a hidden cave square are not shown until the cave opens.
        private bool Render_IsShown(Vector2 p_v2Square, Rectangle p_recNear)
        {
            int iX = (int)p_v2Square.X, iY = (int)p_v2Square.Y;
            // The rectangle test and the bounds check come first. Short-circuiting means the
            // overlay array is read only for squares inside the map. A positive overlay hides the
            // square.
            return p_recNear.Contains(iX, iY) && SquareCheck_IsInsidePlayfield(p_v2Square) && abyGameMapOverlay[iX, iY] <= 0;
        }
        #endregion

        #region Sheet helpers
        // Cell p_iCell of a sheet of p_iCellW x p_iCellH cells, read row by row, onto p_recDest.
        private void Render_Cell(Texture2D p_tx, Rectangle p_recDest, int p_iCell, int p_iCellW, int p_iCellH, Color p_c)
        {
            // The column count comes from the sheet width, and Max(1) keeps the modulo and
            // division from dividing by zero on a sheet narrower than one cell. Example: a 300 px
            // sheet with 60 px cells has 5 columns, so cell 7 is column 2, row 1, source (120,
            // 60).
            int iColumns = Math.Max(1, p_tx.Width / p_iCellW);
            spriteBatch.Draw(p_tx, p_recDest, new Rectangle(p_iCell % iColumns * p_iCellW, p_iCell / iColumns * p_iCellH, p_iCellW, p_iCellH), p_c);
        }

        /// <summary>
        /// Draws cell p_iCell of a sheet of square block-sized cells over map square (p_iX, p_iY),
        /// converting the square to world pixels.
        /// </summary>
        private void Render_TileCell(Texture2D p_tx, int p_iX, int p_iY, int p_iCell, Color p_c)
        {
            Render_Cell(p_tx, new Rectangle(p_iX * ciBlockWidth, p_iY * ciBlockWidth, ciBlockWidth, ciBlockWidth), p_iCell, ciBlockWidth, ciBlockWidth, p_c);
        }

        // A square cell turned about its centre, used for pieces facing a direction (0 = up).
        private void Render_TurnedCell(Texture2D p_tx, Vector2 p_v2Square, int p_iCell, int p_iRow, int p_iDirection, Color p_c)
        {
            // The position is shifted by v2StdOffset and the same vector is the origin, so
            // unrotated the cell still starts at the square's corner while the turn pivots about
            // that offset. Direction d turns the cell by d quarter turns.
            spriteBatch.Draw(p_tx, p_v2Square * ciBlockWidth + v2StdOffset, new Rectangle(p_iCell * ciBlockWidth, p_iRow * ciBlockWidth, ciBlockWidth, ciBlockWidth), p_c, p_iDirection * MathHelper.PiOver2, v2StdOffset, 1f, SpriteEffects.None, 0f);
        }

        // Frame of a 0-1000 animation cycle.
        private static int Render_GetFrame(int p_iAnimation)
        {
            // Multiplying before dividing keeps integer precision. Example: 0 gives frame 0,
            // 499*8/1000 = 3, and 1000 gives 8, which is clamped to frame 7.
            return MathHelper.Clamp(p_iAnimation * ciUnitFrames / 1000, 0, ciUnitFrames - 1);
        }

        /// <summary>
        /// Returns the sheet row group for an animation name. Boss and unit sheets use separate
        /// name lists, and unknown names map to 0 because IndexOf returns -1.
        /// </summary>
        private static int Render_GetAnimationRow(string p_sAnimation, bool p_bBoss)
        {
            // Both spellings of an animation share a row
            if (p_bBoss)
            {
                switch (p_sAnimation)
                {
                    case "Fighting": p_sAnimation = "Fight"; break;
                    case "Summon": case "Blast": p_sAnimation = "Chant"; break;
                    case "Jump": p_sAnimation = "Variant"; break;
                }
                // Boss sheets have one row per animation, so this index is the row itself.
                return Math.Max(0, Array.IndexOf(asBossAnimations, p_sAnimation));
            }
            switch (p_sAnimation)
            {
                case "Dig": p_sAnimation = "Digging"; break;
                case "Fight": p_sAnimation = "Fighting"; break;
                case "Wait": case "Idle": case "Appear": p_sAnimation = "Waiting"; break;
            }
            // For dwarves and minions this is a group index; callers multiply it by 4 and add the
            // direction to reach the row.
            return Math.Max(0, Array.IndexOf(asUnitAnimations, p_sAnimation));
        }

        // Frame p_iFrame of row p_iRow of a unit sheet (cells an eighth of the sheet wide) over
        // p_iSquares x p_iSquares squares from p_v2Pos. Sheets with fewer rows repeat theirs.
        private void Render_UnitFrame(Texture2D p_tx, Vector2 p_v2Pos, int p_iSquares, int p_iRow, int p_iFrame, Color p_c)
        {
            // Cells are square and as wide as an eighth of the sheet, so the row count is the
            // height over the cell size. Example: a 480x1440 sheet has 60 px cells and 24 rows,
            // which is 6 animations times 4 directions.
            int iCell = Math.Max(1, p_tx.Width / ciUnitFrames);
            int iRows = Math.Max(1, p_tx.Height / iCell);
            // Taking the row modulo the row count wraps rows beyond the sheet. A sheet with only 4
            // rows therefore shows its first direction group for every animation.
            spriteBatch.Draw(p_tx, new Rectangle((int)p_v2Pos.X, (int)p_v2Pos.Y, p_iSquares * ciBlockWidth, p_iSquares * ciBlockWidth),
                new Rectangle(p_iFrame * iCell, p_iRow % iRows * iCell, iCell, iCell), p_c);
        }

        // Fill step of a ring sheet (steps side by side, square cells) for p_fFill 0-1, centred on
        // p_v2Centre. A sheet of a single ring is cut to the fill from the top instead.
        private void Render_Circle(Texture2D p_tx, Vector2 p_v2Centre, float p_fFill, Color p_c)
        {
            // The height sets the cell size. A sheet not at least twice as wide as it is tall
            // gives fewer than 2 steps and takes the cut path.
            int iCell = p_tx.Height;
            int iSteps = p_tx.Width / iCell;
            p_fFill = MathHelper.Clamp(p_fFill, 0f, 1f);
            if (iSteps > 1)
            {
                // Fill picks the step by ceiling, so any fill above zero shows at least step 0 and
                // a full fill shows the last step. Example: 8 steps and fill 0.3 give ceil(2.4) -
                // 1 = 2; fill 0 gives Max(0, -1) = 0.
                int iStep = Math.Max(0, (int)Math.Ceiling(p_fFill * iSteps) - 1);
                spriteBatch.Draw(p_tx, p_v2Centre, new Rectangle(iStep * iCell, 0, iCell, iCell), p_c, 0f, new Vector2(iCell / 2f), 1f, SpriteEffects.None, 0f);
            }
            else
            {
                // Only the bottom part of the ring is kept, and it is moved down by the cut so it
                // stays where it sits in the whole ring. Example: a 64 px cell at fill 0.25 cuts
                // 48 rows and draws the lowest 16.
                int iCut = (int)(iCell * (1f - p_fFill));
                spriteBatch.Draw(p_tx, p_v2Centre + new Vector2(0, iCut), new Rectangle(0, iCut, iCell, iCell - iCut), p_c, 0f, new Vector2(iCell / 2f), 1f, SpriteEffects.None, 0f);
            }
        }

        // Frame of an effect sheet of square p_iCell cells for p_fTime 0-1: along row p_iRow, or
        // through the whole sheet row by row when p_iRow is -1. Drawn p_fSize wide, centred.
        private void Render_EffectFrame(Texture2D p_tx, Vector2 p_v2Centre, int p_iCell, int p_iRow, float p_fTime, float p_fSize, Color p_c)
        {
            // The column count comes from the width. With a row of -1, frames run across every
            // row; otherwise they run along one row only.
            int iColumns = Math.Max(1, p_tx.Width / p_iCell);
            int iFrames = p_iRow < 0 ? iColumns * Math.Max(1, p_tx.Height / p_iCell) : iColumns;
            // Time maps linearly onto the frames, and a time of 1 is clamped to the last frame.
            // Example: 10 columns and 3 rows with p_iRow -1 give 30 frames; time 0.5 gives frame
            // 15, which is row 1, column 5.
            int iFrame = MathHelper.Clamp((int)(p_fTime * iFrames), 0, iFrames - 1);
            int iRow = p_iRow < 0 ? iFrame / iColumns : p_iRow;
            // Scale turns the cell size into p_fSize, and the origin at half a cell centres the
            // frame on p_v2Centre.
            spriteBatch.Draw(p_tx, p_v2Centre, new Rectangle(iFrame % iColumns * p_iCell, iRow * p_iCell, p_iCell, p_iCell), p_c, 0f, new Vector2(p_iCell / 2f), p_fSize / p_iCell, SpriteEffects.None, 0f);
        }
        #endregion

        #region Map
        /// <summary>
        /// Draws every square of the rectangle in place: hidden caves as dark tiles, walls with
        /// optional mineral overlays, and open ground with flows, holes and decorations on top.
        /// </summary>
        private void Render_MapSquares(Rectangle p_recSquares)
        {
            Texture2D txFlow = xTextureHandler.Background_WaterLavaFlowdown;
            // The flow frame steps every 6 update frames and wraps over the strip's columns. It is
            // computed once, so every water and lava square animates in step.
            int iFlowFrame = (iFrameUpdates / 6) % Math.Max(1, txFlow.Width / ciBlockWidth);
            // One aid object is refilled by Render_GetWallAid for each wall square, so the loop
            // uses a single instance.
            WallRenderAid xWallAid = new WallRenderAid(Vector2.Zero, WallRenderAid.WallType.Straight, 0f, false, false);

            for (int x = p_recSquares.Left; x < p_recSquares.Right; x++)
            {
                for (int y = p_recSquares.Top; y < p_recSquares.Bottom; y++)
                {
                    // Hidden caves stay dark until a dwarf opens them
                    if (abyGameMapOverlay[x, y] > 0)
                    {
                        Render_TileCell(txBgTiles, x, y, ciTileDark, Color.White);
                        continue;
                    }
                    byte byMap = abyGameMap[x, y];
                    // Disarmed squares are tinted light gray on their base tile. Overlays such as
                    // minerals, flows and decorations keep white.
                    Color cTint = abyGameMapDisarmed[x, y] > 0 ? Color.LightGray : Color.White;
                    // SOLID and BOSS squares are walls. BOSS squares use the rock variant in both
                    // wall styles.
                    if (byMap == (byte)MapSquareType.SOLID || byMap == (byte)MapSquareType.BOSS)
                    {
                        if (!bUseNiceWalls)
                        {
                            // With nice walls off, walls are flat tiles: dirt for SOLID and rock
                            // for BOSS.
                            Render_TileCell(txBgTiles, x, y, byMap == (byte)MapSquareType.SOLID ? ciTileDirt : ciTileRock, cTint);
                        }
                        else if (Render_GetWallAid(x, y, xWallAid))
                        {
                            // The wall type's enum value picks the column and m_bRock picks row 1.
                            // The rotation is turned back into whole quarter turns for
                            // Render_TurnedCell.
                            Render_TurnedCell(xTextureHandler.Background_Walls, new Vector2(x, y), (int)xWallAid.m_enWallType, xWallAid.m_bRock ? 1 : 0, (int)(xWallAid.m_fRotation / MathHelper.PiOver2), cTint);
                        }
                        else
                        {
                            // A wall with no open neighbour gets the plain cell. For BOSS, adding
                            // one row's worth of columns moves Render_Cell's row-by-row index down
                            // to the rock row. Example: a sheet 10 cells wide gives cell 7 for
                            // soil and 17 for rock.
                            Render_TileCell(xTextureHandler.Background_Walls, x, y, ciWallPlain + (byMap == (byte)MapSquareType.BOSS ? xTextureHandler.Background_Walls.Width / ciBlockWidth : 0), cTint);
                        }
                        // Minerals show only on SOLID walls. Mineral value 1 draws cell
                        // ciTileMineral, and value 4 draws cell ciTileMineral + 3.
                        if (byMap == (byte)MapSquareType.SOLID && abyGameMapMinerals[x, y] > 0)
                        {
                            Render_TileCell(txBgTiles, x, y, ciTileMineral + abyGameMapMinerals[x, y] - 1, Color.White);
                        }
                        continue;
                    }

                    // Open ground: grass in the town, the tileset floor elsewhere
                    if (City_IsGroundNice(new Vector2(x, y)))
                    {
                        // The grass cell is a fixed function of the square, so the pattern does
                        // not change between frames. Example: (2, 5) gives 14 + 15 = 29, and 29 &
                        // 15 = 13.
                        Render_TileCell(xTextureHandler.Background_GrassTiles, x, y, (x * 7 + y * 3) & 15, cTint);
                    }
                    else
                    {
                        Render_TileCell(txBgTiles, x, y, ciTileFloor, cTint);
                    }
                    if (abyGameMapWater[x, y] > 0 || abyGameMapLava[x, y] > 0)
                    {
                        // Water uses the first row of the flow strip. Lava adds one row's worth of
                        // columns to reach the second row, and water wins when a square has both.
                        Render_TileCell(txFlow, x, y, iFlowFrame + (abyGameMapWater[x, y] > 0 ? 0 : txFlow.Width / ciBlockWidth), Color.White);
                    }
                    else if (byMap == 2 && Hole_ExistAt(x, y))
                    {
                        Render_TileCell(txBgTiles, x, y, ciTileHole, Color.White);
                    }
                    // A decoration value of zero means none; otherwise the value is the cell index
                    // in its sheet.
                    if (xDecorations.abyWallDecorations[x, y] > 0)
                    {
                        Render_TileCell(xTextureHandler.Background_WallDecorations, x, y, xDecorations.abyWallDecorations[x, y], Color.White);
                    }
                    if (xDecorations.abyGroundDecorations[x, y] > 0)
                    {
                        Render_TileCell(xTextureHandler.Background_GroundDecorations, x, y, xDecorations.abyGroundDecorations[x, y], Color.White);
                    }
                }
            }
        }

        // A square the walls open onto: inside the map, not wall and not a hidden cave.
        private bool Render_IsOpenSquare(int p_iX, int p_iY)
        {
            // Squares outside the map count as closed, so walls on the map edge get no open side
            // facing the border.
            if (p_iX < 0 || p_iY < 0 || p_iX >= playFieldWidth || p_iY >= playFieldHeight) { return false; }
            return abyGameMap[p_iX, p_iY] != (byte)MapSquareType.SOLID && abyGameMap[p_iX, p_iY] != (byte)MapSquareType.BOSS && abyGameMapOverlay[p_iX, p_iY] <= 0;
        }

        /// <summary>
        /// Fills p_xAid with the wall piece of square (x, y) from its open neighbours: the type, and
        /// the rotation that turns the piece (drawn open side up) towards them. False when no
        /// neighbour, diagonals included, is open.
        /// </summary>
        private bool Render_GetWallAid(int p_iX, int p_iY, WallRenderAid p_xAid)
        {
            // Bit d of iMask is set when the neighbour in direction d is open. iFirst becomes the
            // direction count of quarter turns the piece is rotated by.
            int iMask = 0, iOpen = 0, iFirst = -1;
            for (int d = 0; d < 4; d++)
            {
                Vector2 v2Neighbour = DirectionToVector2(d);
                if (Render_IsOpenSquare(p_iX + (int)v2Neighbour.X, p_iY + (int)v2Neighbour.Y))
                {
                    iMask |= 1 << d;
                    iOpen++;
                }
            }
            p_xAid.m_v2Pos = new Vector2(p_iX, p_iY);
            p_xAid.m_bRock = abyGameMap[p_iX, p_iY] == (byte)MapSquareType.BOSS;
            p_xAid.m_bDisarmed = abyGameMapDisarmed[p_iX, p_iY] > 0;
            if (iOpen == 0)
            {
                // Only a diagonal open: the inside corner faces the first one clockwise from up-right
                for (int d = 0; d < 4 && iFirst < 0; d++)
                {
                    // The sum of direction d and the next direction gives the diagonal between
                    // them, so the loop checks each corner in turn.
                    Vector2 v2Diagonal = DirectionToVector2(d) + DirectionToVector2(d + 1);
                    if (Render_IsOpenSquare(p_iX + (int)v2Diagonal.X, p_iY + (int)v2Diagonal.Y)) { iFirst = d; }
                }
                // A wall closed on all eight sides gets no piece, and the caller draws the plain
                // cell instead.
                if (iFirst < 0) { return false; }
                p_xAid.m_enWallType = WallRenderAid.WallType.InsideCorner;
            }
            else if (iOpen == 1 || iOpen == 3)
            {
                // One open side, or one closed side (the U-turn faces away from it)
                int iSide = 0;
                // The loop seeks the first side whose bit equals the wanted value: the open side
                // for one opening, the closed side for three. It stops because such a side exists.
                // Example: mask 11 (sides 0, 1 and 3 open) finds side 2, so the U-turn faces (2 +
                // 2) % 4 = 0.
                while (((iMask >> iSide) & 1) != (iOpen == 1 ? 1 : 0)) { iSide++; }
                iFirst = iOpen == 1 ? iSide : (iSide + 2) % 4;
                p_xAid.m_enWallType = iOpen == 1 ? WallRenderAid.WallType.Straight : WallRenderAid.WallType.UTurn;
            }
            else if (iOpen == 2)
            {
                // Mask 5 holds directions 0 and 2, and mask 10 holds 1 and 3: two opposite sides.
                if (iMask == 5 || iMask == 10)
                {
                    // Open on two opposite sides: a thin wall, up-down or left-right
                    iFirst = iMask == 5 ? 0 : 1;
                    p_xAid.m_enWallType = WallRenderAid.WallType.OUTStraight;
                }
                else
                {
                    // Two sides next to each other: the corner faces the first of them clockwise
                    iFirst = 0;
                    // The loop finds d where both d and the next direction clockwise are open. It
                    // stops because the two open sides are adjacent. Example: mask 3 gives 0, and
                    // mask 9 (bits 0 and 3) gives 3, since 3 and 0 wrap around.
                    while (((iMask >> iFirst) & 1) == 0 || ((iMask >> ((iFirst + 1) % 4)) & 1) == 0) { iFirst++; }
                    p_xAid.m_enWallType = WallRenderAid.WallType.OutsideCorner;
                }
            }
            else
            {
                // With all four sides open the island piece is symmetric, so it needs no turn.
                iFirst = 0;
                p_xAid.m_enWallType = WallRenderAid.WallType.Island;
            }
            // Quarter turns become radians here, and Render_MapSquares divides by PiOver2 to get
            // them back.
            p_xAid.m_fRotation = iFirst * MathHelper.PiOver2;
            return true;
        }
        #endregion

        #region Buildings and ground objects
        /// <summary>
        /// Draws the town in world pixels: dirt patches, special buildings, the city picture and
        /// outposts, each culled by its anchor square.
        /// </summary>
        private void Render_Buildings(Rectangle p_recSquares)
        {
            Rectangle recNear = p_recSquares;
            // The wide margin keeps multi-square pictures drawing when only their anchor square
            // lies off screen.
            recNear.Inflate(5, 5);

            // Dirt patches and special buildings of the town
            foreach (GrassDirtDecor xDirt in xSpecialBuildings.lxDirt)
            {
                if (recNear.Contains((int)xDirt.v2Pos.X, (int)xDirt.v2Pos.Y))
                {
                    Render_TileCell(xTextureHandler.Background_DirtTiles, (int)xDirt.v2Pos.X, (int)xDirt.v2Pos.Y, xDirt.iType, Color.White);
                }
            }
            foreach (SpecialBuilding xBuilding in xSpecialBuildings.lxBuildings)
            {
                if (recNear.Contains((int)xBuilding.v2Position.X, (int)xBuilding.v2Position.Y))
                {
                    // The tileset region is in 60 px squares, the map in ciBlockWidth squares
                    Vector2 v2Size = xBuilding.xInfo.v2SizeInSquares * ciBlockWidth;
                    // The building is drawn from its top-left square, with its source region
                    // stretched over its size in squares.
                    spriteBatch.Draw(xTextureHandler.Background_SpecialBuildings, new Rectangle((int)xBuilding.v2Position.X * ciBlockWidth, (int)xBuilding.v2Position.Y * ciBlockWidth, (int)v2Size.X, (int)v2Size.Y), xBuilding.xInfo.recTilesetSrc, Color.White);
                }
            }

            // The city picture is 5x5 squares: its 3x3 squares and a ring around them
            Texture2D txCity = xTextureHandler.Background_City;
            if (recNear.Contains((int)xCity.m_v2Position.X, (int)xCity.m_v2Position.Y))
            {
                // The picture starts one square up and left, so its middle 3x3 covers m_v2Position
                // to two squares beyond.
                spriteBatch.Draw(txCity, new Rectangle(((int)xCity.m_v2Position.X - 1) * ciBlockWidth, ((int)xCity.m_v2Position.Y - 1) * ciBlockWidth, 5 * ciBlockWidth, 5 * ciBlockWidth), Color.White);
            }
            // Outposts use the city's middle 3x3, faint while being built
            foreach (Outpost xOutpost in lOutposts)
            {
                if (!recNear.Contains((int)xOutpost.m_v2Position.X, (int)xOutpost.m_v2Position.Y)) { continue; }
                // Alpha runs from 0.4 at no progress to 1 at 1000 and above. Example: progress 500
                // gives 0.4 + 0.3 = 0.7.
                Color cOutpost = Color.White * (0.4f + 0.6f * MathHelper.Clamp(xOutpost.m_fBuildProgress / 1000f, 0f, 1f));
                // A destroyed or drowned outpost is shown in dim gray, whatever its build
                // progress.
                if (xOutpost.m_bIsDestroyed || xOutpost.m_bIsDrowned) { cOutpost = Color.DimGray; }
                spriteBatch.Draw(txCity, new Rectangle((int)xOutpost.m_v2Position.X * ciBlockWidth, (int)xOutpost.m_v2Position.Y * ciBlockWidth, 3 * ciBlockWidth, 3 * ciBlockWidth),
                    new Rectangle(txCity.Width / 5, txCity.Height / 5, txCity.Width * 3 / 5, txCity.Height * 3 / 5), cOutpost);
            }
        }

        /// <summary>
        /// Draws what lies on open squares: static flows, water and lava fronts, growing grass,
        /// stone walls, treasure, dynamite, mines, arrows and spawn gates. Everything except arrows
        /// and gates is skipped on hidden cave squares.
        /// </summary>
        private void Render_GroundObjects(Rectangle p_recSquares)
        {
            Rectangle recNear = p_recSquares;
            recNear.Inflate(2, 2);
            Texture2D txFlow = xTextureHandler.Background_WaterLavaFlowdown;
            int iFlowFrames = Math.Max(1, txFlow.Width / ciBlockWidth);

            // Cold lava, and water or lava pouring into a hole from its direction
            foreach (StaticEffect xEffect in lStaticEffects)
            {
                if (!Render_IsShown(xEffect.m_v2Position, recNear)) { continue; }
                if (xEffect.m_sType == "ColdLava")
                {
                    Render_TileCell(txBgTiles, (int)xEffect.m_v2Position.X, (int)xEffect.m_v2Position.Y, ciTileColdLava, Color.White);
                }
                else
                {
                    // Flow into a hole uses the shared flow animation, row 1 for LavaHole and row
                    // 0 otherwise, turned toward the effect's direction.
                    Render_TurnedCell(txFlow, xEffect.m_v2Position, (iFrameUpdates / 6) % iFlowFrames, xEffect.m_sType == "LavaHole" ? 1 : 0, xEffect.m_iDirection, Color.White);
                }
            }
            // Fronts fill their square as the flow goes from 0 to 1000
            foreach (WaterFront xFront in lWaterFront)
            {
                if (Render_IsShown(xFront.m_v2Position, recNear))
                {
                    // The front's flow of 0 to 1000 is spread over the strip's frames. Example: 8
                    // frames at flow 400 give 3.2, which is frame 3.
                    Render_TurnedCell(txFlow, xFront.m_v2Position, MathHelper.Clamp((int)(xFront.m_fPartialFlow * iFlowFrames / 1000), 0, iFlowFrames - 1), 0, xFront.m_iDirection, Color.White);
                }
            }
            foreach (LavaFront xFront in lLavaFront)
            {
                // Marker fronts are not drawn.
                if (!xFront.m_bIsMarker && Render_IsShown(xFront.m_v2Position, recNear))
                {
                    Render_TurnedCell(txFlow, xFront.m_v2Position, MathHelper.Clamp((int)(xFront.m_fPartialFlow * iFlowFrames / 1000), 0, iFlowFrames - 1), 1, xFront.m_iDirection, Color.White);
                }
            }

            // Grass grows over a hole in the town, one stage per part of its life
            Texture2D txGrass = xTextureHandler.Background_GrowGrass;
            int iGrassStages = Math.Max(1, txGrass.Width / ciBlockWidth);
            foreach (GrowingGrass xGrass in lGrowingGrass)
            {
                if (Render_IsShown(xGrass.m_v2Position, recNear))
                {
                    // As m_fLifeTime falls from its maximum toward zero, the stage rises. Max(1)
                    // keeps a zero maximum from dividing by zero. Example: maximum 1000, life 250
                    // and 4 stages give 0.75 * 4 = stage 3.
                    int iStage = (int)((1f - xGrass.m_fLifeTime / Math.Max(1f, xGrass.m_fLifeTimeMax)) * iGrassStages);
                    Render_TileCell(txGrass, (int)xGrass.m_v2Position.X, (int)xGrass.m_v2Position.Y, MathHelper.Clamp(iStage, 0, iGrassStages - 1), Color.White);
                }
            }
            // Stone walls darken as they are broken down
            foreach (StoneWall xWall in lStoneWall)
            {
                if (Render_IsShown(xWall.m_v2Position, recNear))
                {
                    // Tint runs from dim gray at zero health to white at full health.
                    Render_TileCell(txBgTiles, (int)xWall.m_v2Position.X, (int)xWall.m_v2Position.Y, ciTileStoneWall, Color.Lerp(Color.DimGray, Color.White, xWall.m_fHealth / xWall.m_fMaxHealth));
                }
            }
            foreach (Treasure xTreasure in lTreasure)
            {
                if (Render_IsShown(xTreasure.m_v2Position, recNear))
                {
                    Render_TileCell(txTreasure, (int)xTreasure.m_v2Position.X, (int)xTreasure.m_v2Position.Y, xTreasure.m_iTexture, Color.White);
                }
            }
            // Dynamite burns its fuse frame by frame; mines lie as an unlit stick
            int iDynamiteFrames = Math.Max(1, txDynamite.Width / ciBlockWidth);
            foreach (Dynamite xDynamite in lDynamite)
            {
                if (Render_IsShown(xDynamite.m_v2Position, recNear))
                {
                    // The fuse frame steps every 8 update frames, the same for every stick.
                    Render_TileCell(txDynamite, (int)xDynamite.m_v2Position.X, (int)xDynamite.m_v2Position.Y, (iFrameUpdates / 8) % iDynamiteFrames, Color.White);
                }
            }
            foreach (Mine xMine in lMine)
            {
                if (Render_IsShown(xMine.m_v2Position, recNear))
                {
                    // Mines reuse the first dynamite cell, tinted gray.
                    Render_TileCell(txDynamite, (int)xMine.m_v2Position.X, (int)xMine.m_v2Position.Y, 0, Color.Gray);
                }
            }
            // Arrows take the already inflated rectangle and inflate it further themselves.
            Render_Arrows(recNear);

            // Spawn gates of Base Defend, closed once sealed
            foreach (SpawnSign xSign in xTowerDefense.lxSpawnSigns)
            {
                if (recNear.Contains((int)xSign.v2Pos.X, (int)xSign.v2Pos.Y))
                {
                    Texture2D txGate = xSign.bIsSealed ? xTextureHandler.TowerDefense_GateDisabled : xTextureHandler.TowerDefense_Gate;
                    // The gate picture is centred on its square at its own size, whatever the
                    // block size.
                    spriteBatch.Draw(txGate, xSign.v2Pos * ciBlockWidth + v2StdOffset, null, Color.White, 0f, new Vector2(txGate.Width, txGate.Height) / 2f, 1f, SpriteEffects.None, 0f);
                }
            }
        }

        // Placed arrows in the frames RenderArrowDrag uses: start at x 0, body at 232, tip at 290;
        // a red arrow is the single cell at 58. Worn arrows fade.
        private void Render_Arrows(Rectangle p_recNear)
        {
            // A long arrow's body can lie far from its start square, so culling uses a much wider
            // rectangle.
            Rectangle recLong = p_recNear;
            recLong.Inflate(30, 30);
            foreach (Arrow xArrow in lArrow)
            {
                if (!recLong.Contains((int)xArrow.m_v2Position.X, (int)xArrow.m_v2Position.Y)) { continue; }
                // Opacity follows health but never drops below 0.3. Example: half health gives
                // 0.5, and a tenth gives 0.3.
                Color cArrow = Color.White * MathHelper.Clamp(xArrow.m_fHealth / xArrow.m_fMaxHealth, 0.3f, 1f);
                Vector2 v2Step = DirectionToVector2(xArrow.m_iDirection);
                if (xArrow.m_sColor == "Red")
                {
                    Render_TurnedCell(txGreenArrow, xArrow.m_v2Position, 1, 0, xArrow.m_iDirection, cArrow);
                    continue;
                }
                Render_TurnedCell(txGreenArrow, xArrow.m_v2Position, 0, 0, xArrow.m_iDirection, cArrow);
                // Body cells fill squares 1 to length - 1 along the direction and are skipped on
                // squares holding a stone wall.
                for (int l = 1; l < xArrow.m_iLength; l++)
                {
                    if (StoneWall_GetIndex(xArrow.m_v2Position + v2Step * l) < 0)
                    {
                        Render_TurnedCell(txGreenArrow, xArrow.m_v2Position + v2Step * l, 232 / ciBlockWidth, 0, xArrow.m_iDirection, cArrow);
                    }
                }
                // The tip goes one square past the last body square. Max(1) still puts it beside
                // the start for an arrow of length 0.
                Vector2 v2Tip = xArrow.m_v2Position + v2Step * Math.Max(1, xArrow.m_iLength);
                // The tip is left out outside the map and where another arrow or a stone wall
                // already sits.
                if (SquareCheck_IsInsidePlayfield(v2Tip) && Arrow_GetIndex(v2Tip) == -1 && StoneWall_GetIndex(v2Tip) == -1)
                {
                    Render_TurnedCell(txGreenArrow, v2Tip, 290 / ciBlockWidth, 0, xArrow.m_iDirection, cArrow);
                }
            }
        }
        #endregion

        #region Units
        /// <summary>
        /// Maps an enemy type to its sheet, and any unlisted type gets the goblin sheet.
        /// </summary>
        private Texture2D Render_GetEnemyTexture(string p_sEnemyType)
        {
            switch (p_sEnemyType)
            {
                case "Drow": return txDrows;
                case "SmallSpider": return xTextureHandler.EnemyMinion_SmallSpider;
                case "Spider": return xTextureHandler.EnemyMinion_Spider;
                case "Skeleton": return xTextureHandler.EnemyMinion_Skeleton;
                case "Zombie": return xTextureHandler.EnemyMinion_Zombie;
                case "Blob": return xTextureHandler.EnemyMinion_Blob;
                case "Shaman": return txShaman;
                case "Lich": return xTextureHandler.EnemyBoss_Lich;
                case "Spiderqueen": return xTextureHandler.EnemyBoss_Spiderqueen;
                case "Dragon": return xTextureHandler.EnemyBoss_Dragon;
                default: return txGoblins;
            }
        }

        // Tower sheets in tower number order: 1 photon, 2 arrow, 3 spike, 4 fire, 5 lich, 6 spider,
        // 7 missile, 8 lightning, each beside its shot texture
        private Texture2D TowerDefense_GetTowerTexture(TDTower.TowerType p_enType)
        {
            // Tower types not listed here get the first tower sheet.
            switch (p_enType)
            {
                case TDTower.TowerType.Arrow: return xTextureHandler.TowerDefense_Tower2;
                case TDTower.TowerType.Melee: return xTextureHandler.TowerDefense_Tower3;
                case TDTower.TowerType.Fire: return xTextureHandler.TowerDefense_Tower4;
                case TDTower.TowerType.Lich: return xTextureHandler.TowerDefense_Tower5;
                case TDTower.TowerType.Spider: return xTextureHandler.TowerDefense_Tower6;
                case TDTower.TowerType.Missile: return xTextureHandler.TowerDefense_Tower7;
                case TDTower.TowerType.El: return xTextureHandler.TowerDefense_Tower8;
                default: return xTextureHandler.TowerDefense_Tower1;
            }
        }

        /// <summary>
        /// Draws each enemy on a shown square: spawns as eggs or turning targets, bosses as
        /// multi-square frames with a constant HP ring, and minions with an HP ring when hurt and a
        /// net when webbed.
        /// </summary>
        private void Render_Enemies(Rectangle p_recSquares)
        {
            Rectangle recNear = p_recSquares;
            recNear.Inflate(3, 3);
            foreach (Enemy xEnemy in lEnemy)
            {
                if (!Render_IsShown(xEnemy.m_v2Position, recNear)) { continue; }
                // The direction is normalised into 0-3 even when negative. Example: -1 gives (-1 +
                // 4) % 4 = 3.
                int iDirection = ((xEnemy.m_iDirection % 4) + 4) % 4;
                Vector2 v2Pos = xEnemy.m_v2Position * ciBlockWidth;
                if (xEnemy.m_iAction == 0)
                {
                    // Action 0 adds the offset toward the next square, so a walking enemy slides
                    // between squares instead of jumping.
                    v2Pos += TordavoMath.GetMovementOffset(xEnemy.m_iDirection, xEnemy.m_fMoveProgress, ciBlockWidth);
                }
                if (xTowerDefense.bIsActive)
                {
                    // In tower defence an extra per-enemy offset is added on top.
                    v2Pos += xEnemy.m_v2TowerDefenseOffset;
                }
                // Red while hit takes precedence over green while poisoned. Full stealth then
                // scales either tint down to 30%.
                Color cTint = xEnemy.m_iIsHit > 0 ? Color.Red : (xEnemy.m_iPoison > 0 ? Color.LightGreen : Color.White);
                if (xEnemy.m_bCanStealth && xEnemy.m_fStealthCounter >= 1000)
                {
                    cTint *= 0.3f;
                }

                if (xEnemy.m_sEnemyCategory == "Spawn")
                {
                    // Spider eggs hatch frame by frame; goblin and water summons turn on their target
                    int iHatch = ciUnitFrames - 1 - Math.Min(ciUnitFrames - 1, xEnemy.m_iFramesUntilSpawn / 100);
                    if (xEnemy.m_sEnemyType == "Spawn_SmallSpider" || xEnemy.m_sEnemyType == "Spawn_LargeSpider")
                    {
                        Texture2D txEgg = xEnemy.m_sEnemyType == "Spawn_SmallSpider" ? xTextureHandler.EnemyMinion_SpiderEggSmall : xTextureHandler.EnemyMinion_SpiderEggBig;
                        Render_TileCell(txEgg, (int)xEnemy.m_v2Position.X, (int)xEnemy.m_v2Position.Y, iHatch, cTint);
                    }
                    else
                    {
                        // The target turns 0.05 radians per remaining spawn frame, so it spins as
                        // the countdown runs.
                        spriteBatch.Draw(txSummonTarget, v2Pos + v2StdOffset, null, cTint, xEnemy.m_iFramesUntilSpawn * 0.05f, v2StdOffset, 1f, SpriteEffects.None, 0f);
                    }
                }
                else if (xEnemy.m_sEnemyCategory == "Boss")
                {
                    // The dragon covers 3x3 squares, and other bosses cover 2x2.
                    int iSquares = xEnemy.m_sEnemyType == "Dragon" ? 3 : 2;
                    // A jumping boss flies from its square to the landing square
                    if (xEnemy.m_iAction == 3 && (xEnemy.m_sEnemyType == "Spiderqueen" || xEnemy.m_sEnemyType == "Dragon"))
                    {
                        // During a jump the position is lerped over 120 ticks of action progress
                        // from the boss's square to its buffered landing square. Past 120 ticks it
                        // stays on the landing square.
                        v2Pos = Vector2.Lerp(xEnemy.m_v2Position, xEnemy.m_v2BufferPosition, MathHelper.Clamp(xEnemy.m_fActionProgress / 120f, 0f, 1f)) * ciBlockWidth;
                    }
                    // A boss's HP ring is always shown, centred on its whole footprint. Max(1)
                    // guards against a zero maximum.
                    Render_Circle(txBossCircle, v2Pos + new Vector2(iSquares * ciBlockWidth / 2f), (float)xEnemy.m_iHP / Math.Max(1, xEnemy.m_iMaxHP), Color.White);
                    Render_UnitFrame(Render_GetEnemyTexture(xEnemy.m_sEnemyType), v2Pos, iSquares, Render_GetAnimationRow(xEnemy.m_sAnimation, true), Render_GetFrame(xEnemy.m_iAnimation), cTint);
                }
                else
                {
                    if (xEnemy.m_iHP < xEnemy.m_iMaxHP)
                    {
                        Render_Circle(txRedCircle, v2Pos + v2StdOffset, (float)xEnemy.m_iHP / Math.Max(1, xEnemy.m_iMaxHP), Color.White);
                    }
                    // The minion row is the animation group times four plus the direction.
                    // Example: group 2 facing direction 3 uses row 11.
                    Render_UnitFrame(Render_GetEnemyTexture(xEnemy.m_sEnemyType), v2Pos, 1, Render_GetAnimationRow(xEnemy.m_sAnimation, false) * 4 + iDirection, Render_GetFrame(xEnemy.m_iAnimation), cTint);
                    if (xEnemy.m_iWebbed > 0)
                    {
                        // The net's whole texture is treated as one cell and drawn over the
                        // enemy's square.
                        Render_Cell(xTextureHandler.Effect_SpiderNet, new Rectangle((int)v2Pos.X, (int)v2Pos.Y, ciBlockWidth, ciBlockWidth), 0, xTextureHandler.Effect_SpiderNet.Width, xTextureHandler.Effect_SpiderNet.Height, Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Draws each dwarf near the view with its HP and experience rings, its frame, a net when
        /// webbed, and lit dynamite with a countdown cell.
        /// </summary>
        private void Render_Dwarves(Rectangle p_recSquares)
        {
            Rectangle recNear = p_recSquares;
            recNear.Inflate(2, 2);
            int iCountdownFrames = Math.Max(1, txDynamiteCountdown.Width / ciBlockWidth);
            foreach (Dwarf xDwarf in lDwarf)
            {
                // Dwarves are culled by the rectangle only; the hidden-cave overlay is not
                // checked.
                if (!recNear.Contains((int)xDwarf.m_v2Position.X, (int)xDwarf.m_v2Position.Y)) { continue; }
                int iDirection = ((xDwarf.m_iDirection % 4) + 4) % 4;
                Vector2 v2Pos = xDwarf.m_v2Position * ciBlockWidth;
                if (xDwarf.m_iAction == Dwarf.Action.Walk)
                {
                    v2Pos += TordavoMath.GetMovementOffset(xDwarf.m_iDirection, xDwarf.m_fMoveProgress, ciBlockWidth);
                }
                bool bWarrior = xDwarf.m_sClass == "Warrior";

                // HP ring when hurt or under the cursor, experience ring under the cursor
                float fHover = MathHelper.Clamp(xDwarf.m_iCursorHover / 30f, 0f, 1f);
                if (xDwarf.m_iHP < xDwarf.m_iMaxHP || fHover > 0)
                {
                    // The ring's opacity is the larger of the hover fade and 1 when hurt. A hurt
                    // dwarf's ring is always solid, and a healthy dwarf's ring fades in over 30
                    // hover ticks.
                    Render_Circle(bWarrior ? txBlueHPCircle : txGreenHPCircle, v2Pos + v2StdOffset, (float)xDwarf.m_iHP / Math.Max(1, xDwarf.m_iMaxHP), Color.White * Math.Max(fHover, xDwarf.m_iHP < xDwarf.m_iMaxHP ? 1f : 0f));
                }
                if (fHover > 0)
                {
                    // The experience ring shows only under the cursor, filled by experience over
                    // the amount needed for the next level.
                    Render_Circle(txExpCircle, v2Pos + v2StdOffset, (float)xDwarf.m_iExp / Math.Max(1, xDwarf.m_iExpForLevel), Color.White * fHover);
                }

                Render_UnitFrame(bWarrior ? txDwarfWarriors : txDwarfDiggers, v2Pos, 1, Render_GetAnimationRow(xDwarf.m_sAnimation, false) * 4 + iDirection, Render_GetFrame(xDwarf.m_iAnimation), xDwarf.m_iIsHit > 0 ? Color.Red : Color.White);
                if (xDwarf.m_iWebbed > 0)
                {
                    Render_Cell(xTextureHandler.Effect_SpiderNet, new Rectangle((int)v2Pos.X, (int)v2Pos.Y, ciBlockWidth, ciBlockWidth), 0, xTextureHandler.Effect_SpiderNet.Width, xTextureHandler.Effect_SpiderNet.Height, Color.White);
                }
                // Lit dynamite in hand, its countdown above the head
                if (xDwarf.m_fDynamiteCountdown > 0)
                {
                    // The stick in hand uses the same 8-frame fuse animation as dynamite on the
                    // ground.
                    Render_Cell(txDynamite, new Rectangle((int)v2Pos.X, (int)v2Pos.Y, ciBlockWidth, ciBlockWidth), (iFrameUpdates / 8) % Math.Max(1, txDynamite.Width / ciBlockWidth), ciBlockWidth, ciBlockWidth, Color.White);
                    // The countdown is spread over the countdown sheet's frames in proportion to
                    // cfDynamiteTimer. Example: half the timer left on a 5-frame sheet gives frame
                    // 2.
                    int iCount = MathHelper.Clamp((int)(xDwarf.m_fDynamiteCountdown / cfDynamiteTimer * iCountdownFrames), 0, iCountdownFrames - 1);
                    // The countdown cell sits one square above the dwarf's square.
                    Render_Cell(txDynamiteCountdown, new Rectangle((int)v2Pos.X, (int)v2Pos.Y - ciBlockWidth, ciBlockWidth, ciBlockWidth), iCount, ciBlockWidth, ciBlockWidth, Color.White);
                }
            }
        }
        #endregion

        #region Effects
        /// <summary>
        /// Draws a list of particles in world pixels. A texture name picks either a whole texture
        /// or a square part of the skeleton strip, and any unknown name uses the lava particle.
        /// </summary>
        private void Render_Particles(List<Particle> p_lxParticles)
        {
            foreach (Particle xParticle in p_lxParticles)
            {
                Texture2D tx = null;
                int iPart = -1;
                switch (xParticle.m_sTexture)
                {
                    case "Smoke01": tx = txSmoke01; break;
                    case "Smoke02": tx = txSmoke02; break;
                    case "Smoke03": tx = txSmoke03; break;
                    case "Smoke04": tx = txSmoke04; break;
                    case "Feather": tx = txFeather; break;
                    case "HurtStar": tx = txHurtStar; break;
                    case "SkeletonSpark": tx = xTextureHandler.Particle_Spark; break;
                    case "GlimmerParticle": tx = xTextureHandler.Effects_GlimmerParticle; break;
                    case "WarningEcho": tx = xTextureHandler.Effect_WarningEcho; break;
                    // Skeleton pieces share one strip of square parts
                    case "SkeletonHead": iPart = 0; break;
                    case "SkeletonArmPart1": iPart = 1; break;
                    case "SkeletonArmPart2": iPart = 2; break;
                    case "SkeletonRibcage": iPart = 3; break;
                    case "SkeletonWholeArm": iPart = 5; break;
                    default: tx = txLavaParticle; break;
                }
                // Named textures are drawn whole. Skeleton parts leave tx null here and get their
                // texture and source just below.
                Rectangle recSource = tx == null ? new Rectangle(0, 0, 0, 0) : tx.Bounds;
                if (iPart >= 0)
                {
                    tx = xTextureHandler.Effect_SkeletonBoom;
                    // Parts are squares as wide as the strip is tall, so part n starts at n times
                    // the height. Value 5 leaves cell 4 unused by these names.
                    recSource = new Rectangle(iPart * tx.Height, 0, tx.Height, tx.Height);
                }
                // The origin at the source's centre makes the position the particle's centre for
                // rotation and scale. Alpha multiplies the particle's colour.
                spriteBatch.Draw(tx, xParticle.m_v2Position, recSource, xParticle.m_cColor * xParticle.m_fAlpha, xParticle.m_fRotation, new Vector2(recSource.Width, recSource.Height) / 2f, xParticle.m_fScale, SpriteEffects.None, 0f);
            }
        }

        // Ticks an effect lives: fixed for some kinds (see UpdateEffects), else its AltValA.
        private static float Render_GetEffectLife(DynamicEffect p_xEffect)
        {
            // Life is the divisor for effect time. Max(1) on AltValA keeps a zero value from
            // dividing by zero.
            switch (p_xEffect.m_sType)
            {
                case "DwarfDeath": case "MinionDeath": case "GoblinDeath": return 87f;
                case "Miss": case "MissBoss": case "ShamanAttackMiss": case "DamageNormal": case "DamageBoss": return 58f;
                case "BossDeath": return 116f;
                case "Lava Burn": return 15f;
                case "Coin": case "RedCoin": case "SmallRedCoin": return 60f;
                default: return Math.Max(1, p_xEffect.m_iAltValA);
            }
        }

        /// <summary>
        /// Draws the dynamic effects of one layer. Each effect's counter over its life gives a 0-1
        /// time that picks a sheet frame or a fade.
        /// </summary>
        private void Render_DynamicEffects(int p_iLayer, Rectangle p_recSquares)
        {
            Rectangle recNear = p_recSquares;
            recNear.Inflate(3, 3);
            foreach (DynamicEffect xEffect in lDynamicEffects)
            {
                if (xEffect.m_iLayer != p_iLayer || !recNear.Contains((int)xEffect.m_v2Position.X, (int)xEffect.m_v2Position.Y)) { continue; }
                Vector2 v2Square = xEffect.m_v2Position * ciBlockWidth;
                Vector2 v2Centre = v2Square + v2StdOffset;
                Vector2 v2Facing = DirectionToVector2(xEffect.m_iDirection);
                // Example: a Miss effect at counter 29 has a time of 29/58 = 0.5, so cFade is half
                // white.
                float fTime = MathHelper.Clamp(xEffect.m_fCounter / Render_GetEffectLife(xEffect), 0f, 1f);
                Color cFade = Color.White * (1f - fTime);
                // Rising effects move up 0.6 pixels per counter tick from the square's centre.
                Vector2 v2Rise = v2Centre - new Vector2(0, xEffect.m_fCounter * 0.6f);

                switch (xEffect.m_sType)
                {
                    case "DwarfDeath":
                        // The death frame is shifted along the facing by AltValA pixels.
                        Render_EffectFrame(txDwarfDeath, v2Centre + v2Facing * xEffect.m_iAltValA, ciBlockWidth, -1, fTime, ciBlockWidth, Color.White);
                        break;
                    case "MinionDeath":
                        Render_EffectFrame(txMinionDeath, v2Centre, ciBlockWidth, -1, fTime, ciBlockWidth, Color.White);
                        break;
                    case "GoblinDeath":
                        Render_EffectFrame(txGoblinDeath, v2Centre, ciBlockWidth, -1, fTime, ciBlockWidth, Color.White);
                        break;
                    case "BossDeath":
                        // A boss death is centred on the 2x2 boss at one block from its corner and
                        // drawn two blocks wide.
                        Render_EffectFrame(txBossDeath, v2Square + new Vector2(ciBlockWidth), 2 * ciBlockWidth, -1, fTime, 2 * ciBlockWidth, Color.White);
                        break;
                    case "DiggingDust":
                        // Dust flies off the wall face the dwarf hacks at
                        Render_EffectFrame(txDiggingDust, v2Centre + v2Facing * (ciBlockWidth / 2), ciBlockWidth, xEffect.m_iDirection, fTime, ciBlockWidth, Color.White);
                        break;
                    case "Rock Explosion":
                    case "Boss Explosion":
                        // The explosion sheet has 10 columns, so the cell is a tenth of its width
                        // and the frames run through every row.
                        Render_EffectFrame(txRockExplode, v2Centre, txRockExplode.Width / 10, -1, fTime, txRockExplode.Width / 10, Color.White);
                        break;
                    case "LichExplosion":
                        // The lich explosion is one row of cells as tall as the sheet, drawn two
                        // squares wide.
                        Render_EffectFrame(xTextureHandler.Effect_LichExplosion, v2Centre, xTextureHandler.Effect_LichExplosion.Height, 0, fTime, 2 * ciBlockWidth, Color.White);
                        break;
                    case "LichPhantom":
                        Render_EffectFrame(xTextureHandler.Effect_LichPhantom, v2Centre, ciBlockWidth, xEffect.m_iDirection, fTime, ciBlockWidth, Color.White);
                        break;
                    case "LevelUp":
                        Render_EffectFrame(txLevelUp, v2Centre, ciBlockWidth, -1, fTime, ciBlockWidth, Color.White);
                        break;
                    case "Glimmer":
                        // Glitter frames are square cells as tall as the sheet, run along row 0
                        // and drawn one square wide.
                        Render_EffectFrame(txGlitter, v2Centre, txGlitter.Height, 0, fTime, ciBlockWidth, Color.White);
                        break;
                    case "Coin":
                    case "RedCoin":
                    case "SmallRedCoin":
                        // A spinning coin rises with the amount won or spent beside it
                        float fCoinScale = xEffect.m_sType == "SmallRedCoin" ? 0.4f : 0.6f;
                        // The coin spins on a 32-tick loop, independent of its life, and fades
                        // with time.
                        Render_EffectFrame(txCoin, v2Rise, txCoin.Height, 0, (xEffect.m_fCounter % 32) / 32f, txCoin.Height * fCoinScale * 2f, cFade);
                        // A plain coin shows a plus amount, and red coins show it negated with a
                        // minus style. The number starts just right of the coin.
                        RenderStyledNumber(xEffect.m_sType == "Coin" ? xEffect.m_iAltValA : -xEffect.m_iAltValA, Color.White, v2Rise + new Vector2(txCoin.Height * fCoinScale, 0), "Left", true, fCoinScale, 1f - fTime, 0, xEffect.m_sType == "Coin" ? "Plus" : "Minus");
                        break;
                    case "Miss":
                    case "MissBoss":
                    case "ShamanAttackMiss":
                        spriteBatch.Draw(txMiss, v2Rise, null, cFade, 0f, new Vector2(txMiss.Width, txMiss.Height) / 2f, 0.6f, SpriteEffects.None, 0f);
                        break;
                    case "DamageNormal":
                    case "DamageBoss":
                        // Damage shows AltValA negated, larger for bosses, fading as it rises.
                        RenderStyledNumber(-xEffect.m_iAltValA, Color.White, v2Rise, "Center", false, xEffect.m_sType == "DamageBoss" ? 0.8f : 0.6f, 1f - fTime, 0, "Minus");
                        break;
                    case "Flash":
                    case "DisarmFlash":
                        // A white square over the tile fades from 80% to nothing over the effect's
                        // life.
                        spriteBatch.Draw(txNoTex, new Rectangle((int)v2Square.X, (int)v2Square.Y, ciBlockWidth, ciBlockWidth), Color.White * (0.8f * (1f - fTime)));
                        break;
                    case "SolidifyPulse":
                        // Pulses over twice its AltValA, then starts again
                        spriteBatch.Draw(txNoTex, new Rectangle((int)v2Square.X, (int)v2Square.Y, ciBlockWidth, ciBlockWidth), Color.White * (0.5f * (1f - Math.Abs(xEffect.m_fCounter / Math.Max(1, xEffect.m_iAltValA) - 1f))));
                        break;
                    case "Fading Dwarf":
                        // The row is the direction alone, which is the first animation group of
                        // the warrior sheet. The frames run once over the effect's life.
                        Render_UnitFrame(txDwarfWarriors, v2Square, 1, xEffect.m_iDirection, Render_GetFrame((int)(fTime * 1000)), cFade);
                        break;
                    case "DwarfAttention":
                        // The attention sign floats one square above the square's centre, fading.
                        spriteBatch.Draw(txAttention, v2Centre - new Vector2(0, ciBlockWidth), null, cFade, 0f, new Vector2(txAttention.Width, txAttention.Height) / 2f, 1f, SpriteEffects.None, 0f);
                        break;
                    case "ShamanShockwave":
                    case "Shockwave":
                    case "BossDeathShockwave":
                        // Grows from the middle of the 2x2 boss to five squares across
                        Vector2 v2Wave = xEffect.m_sType == "Shockwave" ? v2Centre : v2Square + new Vector2(ciBlockWidth);
                        // The scale grows the wave from nothing to five squares across as time
                        // goes from 0 to 1. Shockwave centres on its own square, and the other two
                        // centre on a 2x2 footprint.
                        spriteBatch.Draw(txShockwaveBlue, v2Wave, null, cFade, 0f, new Vector2(txShockwaveBlue.Width, txShockwaveBlue.Height) / 2f, fTime * 5 * ciBlockWidth / txShockwaveBlue.Width, SpriteEffects.None, 0f);
                        break;
                    case "Lava Burn":
                    case "LavaBoil":
                        // Lava burn and boil draw one fading lava particle, enlarged, on the
                        // square's centre.
                        spriteBatch.Draw(txLavaParticle, v2Centre, null, cFade, 0f, new Vector2(txLavaParticle.Width, txLavaParticle.Height) / 2f, 1.5f, SpriteEffects.None, 0f);
                        break;
                    case "LavaSmoke":
                        spriteBatch.Draw(txSmoke04, v2Rise, null, cFade, 0f, new Vector2(txSmoke04.Width, txSmoke04.Height) / 2f, 0.6f, SpriteEffects.None, 0f);
                        break;
                }
            }
        }
        #endregion

        #region Screen markers
        // A world point on screen, kept p_fMargin inside the edges so far-off things still show.
        private Vector2 Render_ClampToScreen(Vector2 p_v2World, Vector2 p_v2TrueViewPort, float p_fMargin)
        {
            // The margin is applied in screen pixels on all four edges. Example: a point at screen
            // x -200 with margin 30 is held at x 30.
            Vector2 v2Screen = Render_ToScreen(p_v2World, p_v2TrueViewPort);
            return new Vector2(MathHelper.Clamp(v2Screen.X, p_fMargin, screenWidth - p_fMargin), MathHelper.Clamp(v2Screen.Y, p_fMargin, screenHeight - p_fMargin));
        }

        /// <summary>
        /// Warning markers at their squares (held at the screen edge when off screen), the newest
        /// warning's text, and the caution signs of dwarves near water or lava or lost and of grass
        /// growing over a hole. The screen positions are kept for MouseOverGUI, which jumps the
        /// view there on a click.
        /// </summary>
        private void Render_Warnings(Vector2 p_v2TrueViewPort)
        {
            float fScale = xOptions.m_fWarningDisplayScale;
            foreach (Warning xWarning in lWarning)
            {
                // The marker's margin grows with the warning scale, so larger markers stay whole
                // on screen.
                xWarning.m_v2CurrentScreenPos = Render_ClampToScreen(xWarning.m_v2Position * ciBlockWidth + v2StdOffset, p_v2TrueViewPort, 40 * fScale);
                // Each 60-tick pulse grows the outer ring from half to full scale while it fades
                // out. The inner ring turns 0.05 radians per tick.
                float fPulse = (xWarning.m_iCounter % 60) / 60f;
                spriteBatch.Draw(txWarningCircleOuter, xWarning.m_v2CurrentScreenPos, null, Color.White * (1f - fPulse), 0f, new Vector2(txWarningCircleOuter.Width, txWarningCircleOuter.Height) / 2f, fScale * (0.5f + 0.5f * fPulse), SpriteEffects.None, 0f);
                spriteBatch.Draw(txWarningCircleInner, xWarning.m_v2CurrentScreenPos, null, Color.White, xWarning.m_iCounter * 0.05f, new Vector2(txWarningCircleInner.Width, txWarningCircleInner.Height) / 2f, fScale * 0.5f, SpriteEffects.None, 0f);
                spriteBatch.Draw(txWarning, xWarning.m_v2CurrentScreenPos, null, Color.White, 0f, new Vector2(txWarning.Width, txWarning.Height) / 2f, fScale, SpriteEffects.None, 0f);
            }
            // Only the last warning in the list shows its text, and only when it has a
            // description.
            if (lWarning.Count > 0 && !string.IsNullOrEmpty(lWarning[lWarning.Count - 1].m_sDescription))
            {
                Warning xNewest = lWarning[lWarning.Count - 1];
                // The text fades linearly over the display time. Example: a display time of 300 at
                // counter 150 gives an alpha of 0.5.
                float fAlpha = MathHelper.Clamp(1f - xNewest.m_iCounter / xOptions.m_fWarningDisplayTime, 0f, 1f);
                // The position is a fraction of the screen size, and the origin at half the
                // measured text centres the string there.
                spriteBatch.DrawString(fontLarge, xNewest.m_sDescription, xOptions.m_v2WarningDisplayPosition * new Vector2(screenWidth, screenHeight), xNewest.m_cTextColor * fAlpha, 0f, fontLarge.MeasureString(xNewest.m_sDescription) / 2f, fScale * fGUIScale, SpriteEffects.None, 0f);
            }
            foreach (Dwarf xDwarf in lDwarf)
            {
                if (xDwarf.m_iCaution > 0 || xDwarf.m_bIsLost)
                {
                    // The sign sits half a square right of and above the dwarf's square corner,
                    // held 30 px inside the screen.
                    xDwarf.m_v2CautionOnScreen = Render_ClampToScreen(xDwarf.m_v2Position * ciBlockWidth + new Vector2(ciBlockWidth / 2, -ciBlockWidth / 2), p_v2TrueViewPort, 30);
                    // Caution 2 is orange red and caution 1 light blue. A lost dwarf with no
                    // caution gets white.
                    Color cCaution = xDwarf.m_iCaution == 2 ? Color.OrangeRed : (xDwarf.m_iCaution == 1 ? Color.LightBlue : Color.White);
                    spriteBatch.Draw(txAttention, xDwarf.m_v2CautionOnScreen, null, cCaution, 0f, new Vector2(txAttention.Width, txAttention.Height) / 2f, fGUIScale, SpriteEffects.None, 0f);
                }
            }
            // Grass growing over a hole in town, until the hole is grown shut
            foreach (GrowingGrass xGrass in lGrowingGrass)
            {
                // Resetting the position each frame means grass with a shut hole keeps no screen
                // position from an earlier frame.
                xGrass.m_v2CautionOnScreen = new Vector2(-1000, -1000);
                if (!xGrass.m_bHoleGrownShut)
                {
                    xGrass.m_v2CautionOnScreen = Render_ClampToScreen(xGrass.m_v2Position * ciBlockWidth + new Vector2(ciBlockWidth / 2, -ciBlockWidth / 2), p_v2TrueViewPort, 30);
                    spriteBatch.Draw(txAttention, xGrass.m_v2CautionOnScreen, null, Color.LightGreen, 0f, new Vector2(txAttention.Width, txAttention.Height) / 2f, fGUIScale, SpriteEffects.None, 0f);
                }
            }
        }

        // The bracket on the square under the cursor, or the city, outpost or boss marker when the
        // cursor is on one (Input_CursorStatus), placed like RenderArrowDrag's start marker.
        private void Render_CursorMarker(Vector2 p_v2TrueViewPort)
        {
            // No marker is drawn in the main menu, in the square menu, while dragging an arrow,
            // with the mouse on the GUI, or with the cursor outside the map.
            if (iMainMenu != 0 || Menu_Square.m_bInMenu || xPlayerInteraction.m_bArrowDrag || xPlayerInteraction.m_bMouseOnGui || !SquareCheck_IsInsidePlayfield(v2_cursorPosition))
            {
                return;
            }
            // Below half zoom a separate zoomed-out marker texture is used.
            Texture2D txMarker = fZoom < 0.5f ? txMarkerGreenZoom : txMarkerGreen;
            Vector2 v2Square = v2_cursorPosition;
            if (xPlayerInteraction.m_sCursorMark == "City" || xPlayerInteraction.m_sCursorMark == "Outpost")
            {
                txMarker = txMarkerCity;
                // City, outpost and boss markers use the position stored by the cursor status
                // instead of the raw cursor square.
                v2Square = xPlayerInteraction.m_v2CursorPosition;
            }
            else if (xPlayerInteraction.m_sCursorMark == "Boss")
            {
                txMarker = txMarkerBoss;
                v2Square = xPlayerInteraction.m_v2CursorPosition;
            }
            // The marker starts one world pixel up and left of the square's corner and is scaled
            // by the zoom, at 80% opacity.
            spriteBatch.Draw(txMarker, Render_ToScreen(v2Square * ciBlockWidth - Vector2.One, p_v2TrueViewPort), null, Color.White * 0.8f, 0f, Vector2.Zero, fZoom, SpriteEffects.None, 1f);
        }
        #endregion
    }
}
