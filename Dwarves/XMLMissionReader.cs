/*
 * Reads compiled mission content into a new MissionCollection by deserializing its list of mission
 * definitions with ReadObject. The existingInstance argument is ignored, so every load builds a
 * fresh collection.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Dwarves
{
    public class XMLMissionReader : ContentTypeReader<MissionCollection>
    {
        protected override MissionCollection Read(ContentReader input, MissionCollection existingInstance)
        {
            MissionCollection ourMissionCollection = new MissionCollection();
            ourMissionCollection.lxMissionDefinitions = input.ReadObject<List<MissionDefinition>>();
            return ourMissionCollection;
        }
    }
}
