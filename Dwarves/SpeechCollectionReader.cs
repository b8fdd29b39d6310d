    /*
     * Lets the content pipeline load a SpeechCollection. Read ignores any existing instance,
     * builds a new collection and fills its string-keyed speech dictionary from one object in the
     * content stream.
     */
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework;

    namespace Dwarves
    {
        public class SpeechCollectionReader : ContentTypeReader<SpeechCollection>
        {
            protected override SpeechCollection Read(ContentReader input, SpeechCollection existingInstance)
            {
                SpeechCollection sprite = new SpeechCollection();

                sprite.dxSpeeches = input.ReadObject<System.Collections.Generic.Dictionary<string, Speech>>();

                return sprite;
            }
        }
    }
