/*
 * Submits a highscore to a web server. It first downloads a text with a GET request, appends four
 * strings held by other objects, and hashes the result with CalculateMD5Hash. It then sends the
 * score fields, sCDKey and that hash as a query string, retrying while the server rejects them.
 * Every call blocks the calling thread, and the outcome is reported only through xHighScore's
 * fields.
 */
using System.Threading;
using System.Text;
using System.Xml.XPath;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		public void TryOnlineHighscore(string p_sDifficulty, string p_sTimeMode, string p_sName, long p_iScore, string p_sNick)
		{
			string sURL = xCity.m_sAuthU;
			bool bScoreSaved = false;
			string sTemp = "";

			try
			{
				System.Net.WebRequest req = System.Net.WebRequest.Create(sURL);
				using (System.Net.WebResponse resp = req.GetResponse())
				using (System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream(),
				System.Text.Encoding.UTF8))
				{
					sTemp = sr.ReadToEnd();
				}

				// The hash covers the freshly downloaded text, so it changes whenever the server's
				// response changes.
				sTemp = sTemp + xDifficulty.m_sAuP1 + xGamestateFade.sAuP2 + xSandboxControls.sAuP3 + xSpecialBuildings.sAuP4;
				sTemp = CalculateMD5Hash(sTemp);
				sURL = xCity.m_sSubmitU + "Difficulty=" + p_sDifficulty + "&TimeMode=" + p_sTimeMode + "&Name=" + p_sName + "&Key=" + sCDKey + "&Score=" + p_iScore + "&Hash=" + sTemp + "&Nick=" + p_sNick;

				// At most ten attempts; only the reply "Not OKE!" leads to another try, after a 50
				// ms pause.
				for (int i = 0; i < 10; i++)
				{
					System.Net.WebRequest req2 = System.Net.WebRequest.Create(sURL);
					string sResult;
					using (System.Net.WebResponse resp2 = req2.GetResponse())
					using (System.IO.StreamReader sr2 = new System.IO.StreamReader(
						resp2.GetResponseStream(), System.Text.Encoding.UTF8))
					{
						sResult = sr2.ReadToEnd();
					}
					if (sResult == "OK!")
					{
						bScoreSaved = true;
						sDebug1 = "Okee!";
						xHighScore.sReturn = sResult;
						break;
					}
					else if (sResult != "Not OKE!")
					{
						bScoreSaved = true;
						sDebug1 = sResult;
						xHighScore.sReturn = sResult;
						break;
					}

					sDebug1 = "Snopp!";
					System.Threading.Thread.Sleep(50);
				}
			}
			catch
			{
				xHighScore.bScoreSaveFailed = true;
			}

			if (!bScoreSaved) xHighScore.bScoreSaveFailed = true;
			// bIsSaving is cleared on every path, whether the save succeeded or failed.
			xHighScore.bIsSaving = false;
		}
	}
}
