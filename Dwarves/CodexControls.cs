/*
 * Holds the codex screen's state in public fields: which categories are expanded, the highlighted
 * and chosen entry, scroll values and flags, and the image and video loaded for the chosen entry.
 * SetCursor maps a string code to an entry, expands that entry's category, and loads the entry's
 * assets through CodexContentManager from CodexCollection. Unload later frees everything that
 * content manager loaded, on a background thread, with bUnloading keeping calls from overlapping.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Dwarves {
	public class CodexControls {
		public ContentManager CodexContentManager;
		public CodexCollection CodexCollection;
		/// <summary>
		/// Indexed by category number. SetCursor writes index 0 and the mapped category, so the
		/// list must already have elements up to index 2.
		/// </summary>
		public List<bool> lbCategoryExpanded;
		/// <summary>
		/// X is the category index and Y the 1-based entry number within it. SetCursor gives
		/// MenuChoise the same values.
		/// </summary>
		public Vector2 MenuSelect;
		public Vector2 MenuChoise;
		public bool bVideoHover;
		public bool bScrollNonBarHover;
		public bool bScrollBarSelected;
		public bool bScrollBarPressed;
		public bool bScrollUpSelected;
		public bool bScrollUpPressed;
		public bool bScrollDownSelected;
		public bool bScrollDownPressed;
		public bool bBackHover;
		public Thread thrUnloadCodex;
		public bool bUnloading;
		public Vector2 v2MouseSnapshot;
		public float fScrollSnapshot;
		public float fScroll;
		public float fScrollHeight;
		public Video xVideo;
		public Texture2D xImage;
		public Texture2D xVideoImage;
		public int iOrigin;

		public void Unload() {
			if ( this.bUnloading )
				return;
			this.bUnloading = true;
			// The unload runs on this thread; bUnloading stays true until it finishes, so calls
			// made meanwhile return early.
			this.thrUnloadCodex = new Thread( () => this.TrueUnload() );
			this.thrUnloadCodex.Start();
		}

		public void TrueUnload() {
			// Frees every asset loaded through this manager, including the image and video that
			// SetCursor loaded.
			this.CodexContentManager.Unload();
			this.bUnloading = false;
		}

		public void SetCursor(string p_sCodexCode) {
			// Arrow
			// Walls
			// Dynamite
			// Holes
			// Solidify
			// MovingAround
			// CityMenu
			int categoryMenuCode;
			int elementMenuCode;
			if ( p_sCodexCode == "Arrow" ) {
				categoryMenuCode = 2;
				elementMenuCode = 1;
			} else if ( p_sCodexCode == "Walls" ) {
				categoryMenuCode = 2;
				elementMenuCode = 2;
			} else if ( p_sCodexCode == "Dynamite" ) {
				categoryMenuCode = 2;
				elementMenuCode = 3;
			} else if ( p_sCodexCode == "Holes" ) {
				categoryMenuCode = 2;
				elementMenuCode = 3;
			} else if ( p_sCodexCode == "Solidify" ) {
				categoryMenuCode = 2;
				elementMenuCode = 4;
			} else if ( p_sCodexCode == "MovingAround" ) {
				categoryMenuCode = 1;
				elementMenuCode = 1;
			} else if ( p_sCodexCode == "CityMenu" ) {
				categoryMenuCode = 1;
				elementMenuCode = 2;
			} else {
				// Any unrecognised code, null included, falls back to the first entry of category
				// 0.
				categoryMenuCode = 0;
				elementMenuCode = 1;
			}
			// update
			this.lbCategoryExpanded[0] = false;
			this.lbCategoryExpanded[categoryMenuCode] = true;
			this.MenuSelect = new Vector2(categoryMenuCode, elementMenuCode);
			this.MenuChoise = new Vector2(categoryMenuCode, elementMenuCode);
			// Entry numbers are 1-based, hence the minus one: "Walls" gives category 2 and
			// lxCodexEntries[1]. The image is loaded for every entry, whether or not it is a
			// video.
			this.xImage = this.CodexContentManager.Load<Texture2D>("Codex/Images/" + this.CodexCollection.lxCodexCategories[categoryMenuCode].lxCodexEntries[elementMenuCode - 1].sAssetName);
			// Video entries also load a Video with the same asset name from the video folder.
			if ( this.CodexCollection.lxCodexCategories[categoryMenuCode].lxCodexEntries[elementMenuCode - 1].sAssetType == "Video" )
				this.xVideo = this.CodexContentManager.Load<Video>("Codex/Video/" + this.CodexCollection.lxCodexCategories[categoryMenuCode].lxCodexEntries[elementMenuCode - 1].sAssetName);
		}
	}
}
