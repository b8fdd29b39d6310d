/*
 * Loads the menu and score-screen SpriteFonts from a ContentManager and keeps them in public
 * fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

#region Using Statements
#endregion

namespace Dwarves
{
	public class FontLibrary
	{
		public ContentManager xFontContent;
		
		public SpriteFont
		MenuButtonFont,
		HighScoreInput,
		ScoreMenuTopTitle,
		ScoreMenuTopChoise,
		ScoreMenuSecondTitle,
		ScoreMenuSecondChoise,
		ScoreMenuScoreFont;			

		/// <summary>
		/// Must run before any font field is read, since the fields are null until then.
		/// ContentManager caches by asset name, so fields loaded from the same name share one
		/// SpriteFont instance.
		/// </summary>
		public void LoadTextures(ContentManager GlobalContent)
		{
			xFontContent = GlobalContent;
			
			// Loading Full Game Fonts
		    ScoreMenuTopTitle		= xFontContent.Load<SpriteFont>("Fonts/DwarfFont_48");
		    ScoreMenuSecondTitle	= xFontContent.Load<SpriteFont>("Fonts/DwarfFont_36");
		    ScoreMenuTopChoise		= xFontContent.Load<SpriteFont>("Fonts/fontCodexEntry");
		    ScoreMenuSecondChoise	= xFontContent.Load<SpriteFont>("Fonts/fontCodexEntry");
		    ScoreMenuScoreFont		= xFontContent.Load<SpriteFont>("LargeFont");
		    MenuButtonFont			= xFontContent.Load<SpriteFont>("LargeFont");
		    HighScoreInput			= xFontContent.Load<SpriteFont>("LargeFont");
		}
	}
}
