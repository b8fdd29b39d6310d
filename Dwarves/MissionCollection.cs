/*
 * Content-pipeline data for missions. A list keeps the definitions in file order, and each one is
 * read from a NewMission element. Each definition holds a name, a main objective, and two more
 * strings read from the TwoAxe_TR and ThreeAxe_TR elements.
 */
using System.Collections.Generic;

namespace Dwarves
{
    public class MissionCollection
    {
        [Microsoft.Xna.Framework.Content.ContentSerializer(CollectionItemName = "NewMission")]
        public List<MissionDefinition> lxMissionDefinitions = new List<MissionDefinition>();

        public MissionCollection()
        {
        }
    }

    public class MissionDefinition
    {
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "Name_TR")]
        public string sName;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "MainObjective_TR")]
        public string sMainObjective;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "TwoAxe_TR")]
        public string sTwoAxe;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "ThreeAxe_TR")]
        public string sThreeAxe;

        public MissionDefinition()
        {
        }
    }
}
