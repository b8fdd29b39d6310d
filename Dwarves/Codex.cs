/*
 * Content-pipeline data for a codex. A collection holds an ordered list of categories, each
 * category holds a named list of entries, and each entry has a name, a description and an asset
 * type and name. Descriptions keep line breaks as (br) markers until AddLineBreaks is called.
 */
using System;
using System.Collections.Generic;

namespace Dwarves
{
    public class CodexCollection
    {
        [Microsoft.Xna.Framework.Content.ContentSerializer(CollectionItemName = "Category")]
        public List<CodexCategory> lxCodexCategories = new List<CodexCategory>();

        public CodexCollection()
        {
        }
    }

    public class CodexCategory
    {
        public string sCategoryName;
        [Microsoft.Xna.Framework.Content.ContentSerializer(CollectionItemName = "Entry")]
        public List<CodexEntry> lxCodexEntries = new List<CodexEntry>();

        public CodexCategory()
        {
        }
    }

    public class CodexEntry
    {
        public string sEntryName;
        public string sEntryDescription;
        public string sAssetType;
        public string sAssetName;

        /// <summary>
        /// Replaces every (br) in the description with a newline character, so calling it again
        /// changes nothing more. A null description makes Replace throw.
        /// </summary>
        public void AddLineBreaks()
        {
            sEntryDescription = sEntryDescription.Replace("(br)", "\n");
        }

        public CodexEntry()
        {
        }
    }
}
