/*
 * Pairs an audio cue with a world position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Dwarves
{
    public class Sound
    {
        public Vector2 v2Position;
        public Cue xCue;
    }
}
