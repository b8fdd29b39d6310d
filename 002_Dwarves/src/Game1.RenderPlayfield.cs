using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // Draws the map and everything on it; entered and left with no sprite batch open
        private void RenderPlayfield()
        {
        }
    }
}
