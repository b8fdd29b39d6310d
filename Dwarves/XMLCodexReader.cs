/*
 * Content reader that builds a new CodexCollection, filling its category list from the content
 * stream.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Dwarves {
	public class XMLCodexReader : ContentTypeReader<CodexCollection> {
		protected override CodexCollection Read(ContentReader input, CodexCollection existingInstance) {
			CodexCollection codexCollection = new CodexCollection();
			codexCollection.lxCodexCategories = input.ReadObject<List<CodexCategory>>();
			return codexCollection;
		}
	}
}
