/*
 * Data classes that the XNA content pipeline fills from content files: a string-keyed collection
 * of achievement definitions. Each definition has a name, a secret flag, three level descriptions
 * and a clear description, an asset name with a position, and an integer value. ContentSerializer
 * attributes map fields to element names that differ from the field names.
 */
using System.Collections.Generic;

namespace Dwarves
{
    public class AchievementCollection
    {
        /// <summary>
        /// Each dictionary item is read from an element named NewAchievement.
        /// </summary>
        [Microsoft.Xna.Framework.Content.ContentSerializer(CollectionItemName = "NewAchievement")]
        public Dictionary<string, AchievementDefinition> lxAchievementDefinitions =
            new Dictionary<string, AchievementDefinition>();

        public AchievementCollection()
        {
        }
    }

    public class AchievementDefinition
    {
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "Name_TR")]
        public string sName;

        public bool bSecret;

        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "DescriptionLv1_TR")]
        public string sDescriptionLv1;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "DescriptionLv2_TR")]
        public string sDescriptionLv2;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "DescriptionLv3_TR")]
        public string sDescriptionLv3;
        [Microsoft.Xna.Framework.Content.ContentSerializer(ElementName = "DescriptionClr_TR")]
        public string sDescriptionClr;

        public string sAssetName;
        public int iAssetPosition;

        public int iValue;

        public AchievementDefinition()
        {
        }
    }
}
