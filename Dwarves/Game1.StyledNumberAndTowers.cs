/*
 * Draws whole numbers as sprite glyphs from one of several numeric tile sheets, and checks whether
 * a 2x2 tower footprint fits on the game map. RenderStyledNumber picks a texture, works out the
 * total width for alignment, then draws an optional sign, zero padding and each digit, stepping 25
 * pixels per glyph, and returns the width it drew. TowerDefense_TryAddTower rejects positions
 * flagged by the border check, then needs every cell of the footprint in abyGameMap to be zero.
 */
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
        // Returns the rendered width
        // p_iNumber: the number to be rendered
        // p_cTextColor: the font color
        // p_v2Position: the starting position, the left, middle-bottom part of the text or the right-middle part, depending on the alignment
        // p_sAlignment: horizontal alignment: Left, Center and Right
        // p_bShowSign: if the sign should be shown allways (Positive numbers get a '+', negative numbers a '-')
        // p_fScale: the font scale
        // p_fAlpha: the alpha value
        // p_fRotation: the rotation of the text
        // p_sTileSet: the tileset that should be used: 'Normal', 'GUI', 'Plus', 'Minus', 'Score'
        // p_iForcedDigits: if less digits than forced are used, it is Padded to the Left with '0'
        private float RenderStyledNumber(long p_iNumber, Color p_cTextColor, Vector2 p_v2Position, string p_sAlignment = "Center", bool p_bShowSign = false, float p_fScale = 1f, float p_fAlpha = 1f, float p_fRotation = 0f, string p_sTileSet = "GUI", int p_iForcedDigits = 0)
        {
            // Any tileset name not matched below, including 'Normal', keeps txNumericTileset.
            Texture2D txRenderedTileSet = txNumericTileset;
            if (p_sTileSet == "GUI")
            {
                txRenderedTileSet = txNumbersGUI;
            }
            else if (p_sTileSet == "Plus")
            {
                txRenderedTileSet = txNumbersPlus;
            }
            else if (p_sTileSet == "Minus")
            {
                txRenderedTileSet = txNumbersMinus;
            }
            else if (p_sTileSet == "Score")
            {
                txRenderedTileSet = txNumbersScore;
            }

            // For negative numbers the string starts with '-', so that character is counted in
            // fWidth and later skipped by the digit loop; the separately drawn minus glyph fills
            // that slot.
            string sRenderableNumber = p_iNumber.ToString();

            float fLeft = 0;
            // Each glyph steps 25 pixels times the scale, though the source cells are 30 wide, so
            // neighbouring glyphs overlap by 5. Example: 123 at scale 2 gives 3 * 25 * 2 = 150.
            float fWidth = sRenderableNumber.Length * 25 * p_fScale;
            // Negative numbers need no extra slot here because their '-' is already in the string
            // length.
            if ((p_bShowSign == true) && (p_iNumber >= 0))
            {
                fWidth += 1 * 25 * p_fScale;
            }
            Vector2 v2Offset;
            // Any alignment other than "Left" or "Center" is treated as right-aligned.
            if (p_sAlignment == "Left")
            {
                v2Offset = new Vector2(0, 0);
            }
            else if (p_sAlignment == "Center")
            {
                // With a width of 150, the text starts 75 pixels left of p_v2Position.
                v2Offset = new Vector2(-fWidth / 2, 0);
            }
            else
            {
                v2Offset = new Vector2(-fWidth, 0);
            }

            // The minus glyph sits at x 330 and the plus glyph at x 300 on the tile sheet.
            if ((p_bShowSign == true) || (p_iNumber < 0))
            {
                Vector2 v2RenderPosition = p_v2Position + v2Offset + new Vector2(fLeft * 25 * p_fScale, 0);
                if (p_iNumber < 0)
                {
                    // The origin (0, 21) is the vertical middle of the 42-pixel cell, so the
                    // position marks the glyph's left-middle point. Rotation turns each glyph
                    // around its own origin, while the 25-pixel offsets stay horizontal.
                    spriteBatch.Draw(txRenderedTileSet, v2RenderPosition, new Rectangle(330, 0, 30, 42), new Color(p_cTextColor, p_fAlpha), p_fRotation, new Vector2(0, 21), p_fScale, SpriteEffects.None, 1);
                }
                else
                {
                    spriteBatch.Draw(txRenderedTileSet, v2RenderPosition, new Rectangle(300, 0, 30, 42), new Color(p_cTextColor, p_fAlpha), p_fRotation, new Vector2(0, 21), p_fScale, SpriteEffects.None, 1);
                }
                fLeft += 1.0f;
            }

            // The padding uses the '0' cell at x 270. The length includes a leading '-', so -5
            // with 3 forced digits gets one zero and draws "-05".
            if (sRenderableNumber.Length < p_iForcedDigits)
            {
                for (int i = 0; i < p_iForcedDigits - sRenderableNumber.Length; i = i + 1)
                {
                    Vector2 v2RenderPosition = p_v2Position + v2Offset + new Vector2(fLeft * 25 * p_fScale, 0);

                    spriteBatch.Draw(txRenderedTileSet, v2RenderPosition, new Rectangle(270, 0, 30, 42), new Color(p_cTextColor, p_fAlpha), p_fRotation, new Vector2(0, 21), p_fScale, SpriteEffects.None, 1);

                    fLeft += 1.0f;
                }
            }

            // Digits '1' to '9' sit at x = 30 * (digit - 1), and '0' sits at x 270.
            for (int i = 0; i < sRenderableNumber.Length; i = i + 1)
            {
                Rectangle Source;
                Vector2 v2OrderPosition = p_v2Position + v2Offset + new Vector2(fLeft * 25 * p_fScale, 0);
                if (sRenderableNumber[i] == '1')
                {
                    Source = new Rectangle(0, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '2')
                {
                    Source = new Rectangle(30, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '3')
                {
                    Source = new Rectangle(60, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '4')
                {
                    Source = new Rectangle(90, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '5')
                {
                    Source = new Rectangle(120, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '6')
                {
                    Source = new Rectangle(150, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '7')
                {
                    Source = new Rectangle(180, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '8')
                {
                    Source = new Rectangle(210, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '9')
                {
                    Source = new Rectangle(240, 0, 30, 42);
                }
                else if (sRenderableNumber[i] == '0')
                {
                    Source = new Rectangle(270, 0, 30, 42);
                }
                else
                {
                    // Any other character, such as '-', is skipped without moving fLeft.
                    continue;
                }

                spriteBatch.Draw(txRenderedTileSet, v2OrderPosition, Source, new Color(p_cTextColor, p_fAlpha), p_fRotation, new Vector2(0, 21), p_fScale, SpriteEffects.None, 1);

                fLeft += 1.0f;
            }

            // Counts every slot drawn: sign, padding and digits. -5 with 3 forced digits at scale
            // 1 returns 3 * 25 = 75.
            return fLeft * 25 * p_fScale;
        }

        /// <summary>
        /// The body is empty, so calling it does nothing.
        /// </summary>
        public void TowerDefense_Interface()
        {
        }

        public bool TowerDefense_TryAddTower(Vector2 p_v2Position)
        {
            bool bBuildable = true;
            // This check runs before any map cell is read, so positions it flags return false
            // without touching abyGameMap.
            if (TordavoMath.IsCloseToBorder(p_v2Position, playFieldWidth, playFieldHeight, 3) == true)
            {
                return false;
            }
            // The footprint covers cells (X, Y) to (X + 1, Y + 1), with the coordinates cut down
            // to integers. Any non-zero cell marks the spot as occupied.
            for(int y = 0; y < 2; ++y)
            {
                for(int x = 0; x < 2; ++x)
                {
                    if(abyGameMap[(int)p_v2Position.X + x, (int)p_v2Position.Y + y] != 0)//Check if the position is valid
                    {
                        bBuildable = false;
                    }
                }
            }
            // The method only reports whether the spot is free. It neither changes the map nor
            // places a tower.
            if(bBuildable == true)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
    }
}
