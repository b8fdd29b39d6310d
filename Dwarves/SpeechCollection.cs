/*
 * Content-pipeline data for dialogue. Speeches are looked up by string key, and each has an asset
 * name and an ordered list of messages read from DialogueLine elements. A message carries its
 * text, an audio string and an AvatarMood from a fixed set of sixteen values.
 */
using System.Collections.Generic;


namespace Dwarves
{
    public class SpeechCollection
    {
        public Dictionary<string, Speech> dxSpeeches = new Dictionary<string, Speech>();

        public SpeechCollection()
        {
        }
    }

    public class Speech
    {
        public string sAssetName;
        [Microsoft.Xna.Framework.Content.ContentSerializer(CollectionItemName = "DialogueLine")]
        public List<SpeechMessage> lxMessages = new List<SpeechMessage>();

        public Speech()
        {
        }
    }

    public class SpeechMessage
    {
        public enum AvatarMood
        {
            Neutral, Cheering, CoverEyes, AngryPointing, Laughing, Sleeping, Angry,
            Hiding, Serious, Crying, LookingFar, ToBattle, Drinking, Pondering,
            InspectingGold, Satisfied
        }
        public string sMessage;
        /// <summary>
        /// Defaults to Neutral, the first member, when the content does not set it.
        /// </summary>
        public AvatarMood enAvatarMood;
        public string sAudio;

        public SpeechMessage()
        {
        }
    }
}
