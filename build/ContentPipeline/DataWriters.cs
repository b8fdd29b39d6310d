using System.Collections.Generic;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace Dwarves
{
    /// <summary>
    /// Passes the XML data through unchanged. mgcb rebuilds an asset when its processor's assembly
    /// changes, so with this processor the data follows every change of the types and writers here.
    /// </summary>
    [ContentProcessor(DisplayName = "Dwarves Data")]
    public class DwarvesDataProcessor : PassThroughProcessor
    {
    }

    // One writer per root type of the XML data. Each writes exactly what the game's reader reads
    // (a single object) and names that reader. Nested types (MissionDefinition, CodexEntry, ...)
    // use MonoGame's reflective writer; this assembly is called "Dwarves", so their names in the
    // .xnb resolve to the game's types.

    /// <summary>
    /// Pairs with XMLMissionReader: one List of MissionDefinition.
    /// </summary>
    [ContentTypeWriter]
    public class MissionCollectionWriter : ContentTypeWriter<MissionCollection>
    {
        protected override void Write(ContentWriter p_xOutput, MissionCollection p_xValue)
        {
            p_xOutput.WriteObject(p_xValue.lxMissionDefinitions ?? new List<MissionDefinition>());
        }

        public override string GetRuntimeReader(TargetPlatform p_enPlatform)
        {
            return "Dwarves.XMLMissionReader, Dwarves";
        }

        public override string GetRuntimeType(TargetPlatform p_enPlatform)
        {
            return "Dwarves.MissionCollection, Dwarves";
        }
    }

    /// <summary>
    /// Pairs with XMLCodexReader: one List of CodexCategory.
    /// </summary>
    [ContentTypeWriter]
    public class CodexCollectionWriter : ContentTypeWriter<CodexCollection>
    {
        protected override void Write(ContentWriter p_xOutput, CodexCollection p_xValue)
        {
            p_xOutput.WriteObject(p_xValue.lxCodexCategories ?? new List<CodexCategory>());
        }

        public override string GetRuntimeReader(TargetPlatform p_enPlatform)
        {
            return "Dwarves.XMLCodexReader, Dwarves";
        }

        public override string GetRuntimeType(TargetPlatform p_enPlatform)
        {
            return "Dwarves.CodexCollection, Dwarves";
        }
    }

    /// <summary>
    /// Pairs with SpeechCollectionReader: one Dictionary of Speech by string key.
    /// </summary>
    [ContentTypeWriter]
    public class SpeechCollectionWriter : ContentTypeWriter<SpeechCollection>
    {
        protected override void Write(ContentWriter p_xOutput, SpeechCollection p_xValue)
        {
            p_xOutput.WriteObject(p_xValue.dxSpeeches ?? new Dictionary<string, Speech>());
        }

        public override string GetRuntimeReader(TargetPlatform p_enPlatform)
        {
            return "Dwarves.SpeechCollectionReader, Dwarves";
        }

        public override string GetRuntimeType(TargetPlatform p_enPlatform)
        {
            return "Dwarves.SpeechCollection, Dwarves";
        }
    }

    /// <summary>
    /// Pairs with XMLAchievementReader: one Dictionary of AchievementDefinition by string key.
    /// </summary>
    [ContentTypeWriter]
    public class AchievementCollectionWriter : ContentTypeWriter<AchievementCollection>
    {
        protected override void Write(ContentWriter p_xOutput, AchievementCollection p_xValue)
        {
            p_xOutput.WriteObject(p_xValue.lxAchievementDefinitions ?? new Dictionary<string, AchievementDefinition>());
        }

        public override string GetRuntimeReader(TargetPlatform p_enPlatform)
        {
            return "Dwarves.XMLAchievementReader, Dwarves";
        }

        public override string GetRuntimeType(TargetPlatform p_enPlatform)
        {
            return "Dwarves.AchievementCollection, Dwarves";
        }
    }
}
