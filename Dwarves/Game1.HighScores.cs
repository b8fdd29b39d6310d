/*
 * Keeps the game's high scores: local top-ten tables for each difficulty and time setting, their
 * text file, score submission to Steam leaderboards, online tables fetched from a web page, and
 * the dialog for saving a score online. All of this state lives in xHighScore.
 * _HighScore_LoadScores rebuilds it from the file and falls back to _HighScore_CreateEmptyScores,
 * which writes a fresh file through _HighScore_SaveScores. _HighScore_AddScore ranks a result into
 * the matching local list and can forward it to _HighScore_AddOnlineScore.
 * _HighScore_LoadOnlineScores fills all sixteen online lists through FetchOnlineHighscores, and
 * _HighScore_UpdateThreads marks loading done once the fetch thread has ended.
 * Render_HighScoreOnlineSaving both draws the dialog and moves iMainMenu through states 5, 6 and
 * 7.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using Dwarves;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Net;
using SteamWrap;

namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs every frame while the dialog is open and changes iMainMenu while drawing, so the
        /// dialog's state flow depends on it being called once per frame. State 5 asks whether to
        /// upload, or whether to retry after a failure. State 6 shows a spinner and settles the
        /// save result. State 7 shows the result and then starts the fade that leads back to state
        /// 2.
        /// </summary>
        private void Render_HighScoreOnlineSaving()
        {
            // With no fade running, the dialog draws at full scale and full opacity.
            Color tex_Color = Color.White;
            float fScale = 1.0f;
            float fAlpha = 1.0f;

            // iMenuFadeOut is -1 when idle. From 1000 it drops by 100 each frame, so a fade lasts
            // ten frames. At 500 the scale is 0.7 + 0.15 = 0.85 and the alpha is 0.05 + 0.475 =
            // 0.525.
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScale = 0.7f + 0.3f * ((float)iMenuFadeOut / 1000f);
                fAlpha = 0.05f + 0.95f * ((float)iMenuFadeOut / 1000f);
                tex_Color = new Color(Color.White, fAlpha);

                // At zero the menu returns to state 2, and parking the value at -1 stops this
                // block from running again.
                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 2;
                    iMenuFadeOut = -1;
                }
            }


            // The panel is a 480x640 region of the pause-menu texture, drawn at half height,
            // shrunk by fScale during a fade, and centred on the screen.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(0, 0, 480, 640), tex_Color, 0.0f, new Vector2(480 / 2, 660 / 2), new Vector2(1, 0.5f) * fScale, SpriteEffects.None, 1.0f);

            if (iMainMenu == 5)
            {
                // The Yes/No buttons below are shared by the first prompt and the retry prompt;
                // only the heading changes with the failure flag.
                if (xHighScore.bScoreSaveFailed == false)
                {
                    spriteBatch.DrawString(fontCodexCategory, "Upload Score?", new Vector2(screenWidth / 2, screenHeight / 2 - 75), tex_Color, 0.0f, fontCodexCategory.MeasureString("Upload Score?") / 2, 0.8f, SpriteEffects.None, 1.0f);
                }
                else
                {
                    spriteBatch.DrawString(fontCodexCategory, "Upload failed!", new Vector2(screenWidth / 2, screenHeight / 2 - 80), tex_Color, 0.0f, fontCodexCategory.MeasureString("Upload failed!") / 2, 0.6f, SpriteEffects.None, 1.0f);
                    spriteBatch.DrawString(fontCodexCategory, "Retry?", new Vector2(screenWidth / 2, screenHeight / 2 - 20), tex_Color, 0.0f, fontCodexCategory.MeasureString("Retry?") / 2, 0.7f, SpriteEffects.None, 1.0f);
                }

                int _iSquareSide;

                // The origin is half of the 316x84 button region, so each button centres on its
                // position. The scale keeps 40% of the width.
                Vector2 v2Origin = new Vector2(316, 84) / 2;
                Vector2 v2Position;
                Vector2 v2Scale = new Vector2(0.4f, 1f);

                // Picks the sprite row for button 1: row 2 when chosen, row 1 when hovered, row 0
                // otherwise. Each row is 84 pixels tall, so row 1 starts at y = 120 + 84 = 204.
                if (Menu_Square.m_iChoise == 1) _iSquareSide = 2;
                else if (Menu_Square.m_iSelected == 1) _iSquareSide = 1;
                else _iSquareSide = 0;

                string sLabel = "Yes";
                // Yes sits 70 pixels left of centre and No sits 70 pixels right, both 60 pixels
                // below the middle.
                v2Position = new Vector2(screenWidth / 2 - 70, screenHeight / 2 + 60);
                spriteBatch.Draw(txPauseMenu, v2Position, new Rectangle(525, 120 + 84 * _iSquareSide, 316, 84), tex_Color, 0.0f, v2Origin, v2Scale, SpriteEffects.None, 1.0f);

                spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2Position, tex_Color, 0.0f, libFonts.MenuButtonFont.MeasureString(sLabel) / 2, 1.1f, SpriteEffects.None, 1.0f);

                // Same row choice as above, for button 2 (No).
                if (Menu_Square.m_iChoise == 2) _iSquareSide = 2;
                else if (Menu_Square.m_iSelected == 2) _iSquareSide = 1;
                else _iSquareSide = 0;

                sLabel = "No";

                v2Position = new Vector2(screenWidth / 2 + 70, screenHeight / 2 + 60);
                spriteBatch.Draw(txPauseMenu, v2Position, new Rectangle(525, 120 + 84 * _iSquareSide, 316, 84), tex_Color, 0.0f, v2Origin, v2Scale, SpriteEffects.None, 1.0f);

                spriteBatch.DrawString(libFonts.MenuButtonFont, sLabel, v2Position, tex_Color, 0.0f, libFonts.MenuButtonFont.MeasureString(sLabel) / 2, 1.1f, SpriteEffects.None, 1.0f);
            }
            else if (iMainMenu == 6)
            {
                // Halving the frame counter and taking it modulo 30 gives 30 steps of 12 degrees,
                // so the spinner turns once every 60 frames. For example, frame 70 gives 35 % 30 =
                // 5, which is 5 * 2π/30 = π/3.
                int _iAngleInSteps = (iTrueFrameUpdates / 2) % 30;
                float _fAngleInRads = 2 * MathHelper.Pi / 30 * _iAngleInSteps;

                spriteBatch.DrawString(fontCodexCategory, "Saving...", new Vector2(screenWidth / 2, screenHeight / 2 - 50), tex_Color, 0.0f, fontCodexCategory.MeasureString("Saving...") / 2, fScale, SpriteEffects.None, 1.0f);

                spriteBatch.Draw(txSummonTarget, new Vector2(screenWidth / 2, screenHeight / 2 + 25), null, Color.White, _fAngleInRads, v2StdOffset, 1f, SpriteEffects.None, 1.0f);

                // Both branches below change iMainMenu, so state 6 lasts one frame. The thread
                // reference and the saving flag are cleared before the result is checked.
                thrSaveOnlineScore = null;

                xHighScore.bIsSaving = false;

                if (xHighScore.bScoreSaveFailed == false)
                {
                    // Clears the typed name once the save succeeds.
                    xInputHighScore.sCurrentInput = "";

                    //Show results
                    iMainMenu = 7;
                    // Moving iOKBoxTimer off zero arms the counter for state 7; at zero it would
                    // never advance.
                    xHighScore.iOKBoxTimer++;
                }
                else
                {
                    //Failed to save online scores, show error message
                    iMainMenu = 5;
                }
            }
            else if (iMainMenu == 7)
            {
                // Counts frames only while armed. At 60 it disarms and starts the fade from 1000,
                // so the result stays up for about 59 frames before the ten-frame fade.
                if (xHighScore.iOKBoxTimer > 0) xHighScore.iOKBoxTimer++;
                spriteBatch.DrawString(fontCodexCategory, xHighScore.sReturn, new Vector2(screenWidth / 2, screenHeight / 2), tex_Color, 0.0f, fontCodexCategory.MeasureString(xHighScore.sReturn) / 2, fScale, SpriteEffects.None, 1.0f);
                spriteBatch.DrawString(fontCodexCategory, "Saved!", new Vector2(screenWidth / 2, screenHeight / 2), tex_Color, 0.0f, fontCodexCategory.MeasureString("Saved!") / 2, fScale, SpriteEffects.None, 1.0f);

                if (xHighScore.iOKBoxTimer == 60)
                {
                    xHighScore.iOKBoxTimer = 0;

                    iMenuFadeOut = 1000;
                }
            }


        }

        /// <summary>
        /// Inserts before the first entry whose score is less than or equal to the new one, so a
        /// tie ranks above the existing entry. It then drops the last entry to keep the length
        /// unchanged. For example, adding 300 to [500,300,100] gives [500,300new,300], and the call
        /// returns true. A score below every entry, or an empty list, leaves the list untouched and
        /// returns false.
        /// </summary>
        bool HighScore_AddSpecialScore(List<HighScoreEntry> lxEntries, long iScoreToAdd, string sName)
        {
            for (int i = 0; i < lxEntries.Count; i++)
            {
                if (iScoreToAdd >= lxEntries[i].iScore)
                {
                    lxEntries.Insert(i, new HighScoreEntry(sName, iScoreToAdd));
                    lxEntries.RemoveAt(lxEntries.Count - 1);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same test as HighScore_AddSpecialScore without changing anything and returns
        /// the 1-based rank the score would take. For example, 200 against [500,300,100] stops at
        /// index 2 and returns 3. It returns 0 when the score ranks nowhere.
        /// </summary>
        int HighScore_CompareSpecialScore(List<HighScoreEntry> lxEntries, long iScoreToAdd)
        {
            for (int i = 0; i < lxEntries.Count; i++)
            {
                if (iScoreToAdd >= lxEntries[i].iScore)
                {
                    return i + 1;
                }
            }

            return 0;
        }

   

        /// <summary>
        /// Any difficulty string other than Easy, Normal or Hard selects the Hardcore lists. Any
        /// time setting other than m15, m30 or m60 selects lx5mEntries, which the file stores under
        /// #ENDLESS. The list must already hold at least ten entries.
        /// </summary>
        void _HighScore_AddScore(string p_sDifficulty, Difficulty.TimeSetting p_enTimeSetting, string p_sName, long p_iScore, bool p_bSaveOnline = false)
        {
            HighScoreLists _lxListSet;

            //Find the right difficulty
            if (p_sDifficulty == "Easy")
                _lxListSet = xHighScore.xEasyEntries;
            else if (p_sDifficulty == "Normal")
                _lxListSet = xHighScore.xNormalEntries;
            else if (p_sDifficulty == "Hard")
                _lxListSet = xHighScore.xHardEntries;
            else
                _lxListSet = xHighScore.xHardcoreEntries;

            //And right time setup
            List<HighScoreEntry> _lxFinalList;

            if (p_enTimeSetting == Difficulty.TimeSetting.m15)
                _lxFinalList = _lxListSet.lx15mEntries;
            else if (p_enTimeSetting == Difficulty.TimeSetting.m30)
                _lxFinalList = _lxListSet.lx30mEntries;
            else if (p_enTimeSetting == Difficulty.TimeSetting.m60)
                _lxFinalList = _lxListSet.lx60mEntries;
            else
                _lxFinalList = _lxListSet.lx5mEntries;


            // The comparison is strict, so a tie ranks below the existing entry. For example, 850
            // against [900,800,...] inserts at index 1, making eleven entries, and RemoveAt(10)
            // trims the list back to ten. A score that beats none of the top ten changes nothing.
            for (int i = 0; i < 10; i++)
            {
                if (p_iScore > _lxFinalList[i].iScore)
                {
                    _lxFinalList.Insert(i, new HighScoreEntry(p_sName, p_iScore));
                    _lxFinalList.RemoveAt(10);
                    break;
                }
            }
            
            // The online submission depends only on the flag and debug mode, not on whether the
            // score made the local list.
            if (p_bSaveOnline && !bUseDebugFeatures)
                _HighScore_AddOnlineScore(p_sDifficulty, p_enTimeSetting, p_sName, p_iScore);
        }

        /// <summary>
        /// Nothing is sent when BalanceTheAccount returns false. The three special-mode senders
        /// differ only in the mode number passed (4, 6 and 5) and the constant subtracted from
        /// GetScore(). Each passes time 0, the play time and the city width.
        /// </summary>
        void _HighScore_AddOnlineTDScore(long p_iScore)
        {
            if (resources.BalanceTheAccount() == false)
            {
                return;
            }

            _xSteamLeaderboards.SaveScore((int)p_iScore, 4, 0, (int)resources.m_uiTimePlayed, resources.GetScore() - 1335, resources.m_iCityWidth);
        }

        /// <summary>
        /// Same as the sender above, with mode number 6 and its own constant.
        /// </summary>
        void _HighScore_AddOnlineDarkScore(long p_iScore)
        {
            if (resources.BalanceTheAccount() == false)
            {
                return;
            }

            _xSteamLeaderboards.SaveScore((int)p_iScore, 6, 0, (int)resources.m_uiTimePlayed, resources.GetScore() - 1336, resources.m_iCityWidth);
        }

        /// <summary>
        /// Same as the sender above, with mode number 5 and its own constant.
        /// </summary>
        void _HighScore_AddOnlineRushScore(long p_iScore)
        {
            if (resources.BalanceTheAccount() == false)
            {
                return;
            }

            _xSteamLeaderboards.SaveScore((int)p_iScore, 5, 0, (int)resources.m_uiTimePlayed, resources.GetScore() - 1337, resources.m_iCityWidth);
        }

        /// <summary>
        /// Gated by BalanceTheAccount like the special modes. The difficulty maps to 0 to 3 and the
        /// time setting to 0 to 3. The fifth argument is GetScore() minus difficultyType * 10 minus
        /// timeType, so Hard (2) with m30 (2) sends GetScore() - 22.
        /// </summary>
        void _HighScore_AddOnlineScore(string p_sDifficulty, Difficulty.TimeSetting p_enTimeSetting, string p_sName, long p_iScore)
        {
            if (resources.BalanceTheAccount() == false)
            {
                return;
            }

            int difficultyType = 0;
            int timeType = 0;

            if (p_sDifficulty == "Easy")
                difficultyType = 0;
            else if (p_sDifficulty == "Normal")
                difficultyType = 1;
            else if (p_sDifficulty == "Hard")
                difficultyType = 2;
            else
                difficultyType = 3; //Hardcore

            // A time setting other than m15, m30 or m60 keeps timeType 0, the same default that
            // sends local scores to the endless list.
            if (p_enTimeSetting == Difficulty.TimeSetting.m15)
                timeType = 1;
            else if (p_enTimeSetting == Difficulty.TimeSetting.m30)
                timeType = 2;
            else if (p_enTimeSetting == Difficulty.TimeSetting.m60)
                timeType = 3;


            _xSteamLeaderboards.SaveScore((int)p_iScore, difficultyType, timeType, (int)resources.m_uiTimePlayed, resources.GetScore() - difficultyType * 10 - timeType, resources.m_iCityWidth);
        }

        /// <summary>
        /// Refills each of the 16 online lists in turn. The first false result or exception sets
        /// bScoreLoadFailed and abandons the rest, so lists fetched earlier keep their new data and
        /// later ones keep their old contents. FetchOnlineHighscores clears its list before
        /// downloading, so the list that failed is left empty or partly filled.
        /// </summary>
        void _HighScore_LoadOnlineScores()
        {
            //Get scores from all difficulties
            for (int _iDifficulty = 0; _iDifficulty < 4; _iDifficulty++)
            {
                HighScoreLists _xList;
                string sTemp;
                if (_iDifficulty == 0)
                {
                    _xList = xHighScore.xEasyEntries;
                    sTemp = "easy";
                }
                else if (_iDifficulty == 1)
                {
                    _xList = xHighScore.xNormalEntries;
                    sTemp = "normal";
                }
                else if (_iDifficulty == 2)
                {
                    _xList = xHighScore.xHardEntries;
                    sTemp = "hard";
                }
                else
                {
                    _xList = xHighScore.xHardcoreEntries;
                    sTemp = "tedihard";
                }

                //And for every time setup
                string sTime;
                // The difficulty label and time label built here form the query for one list. The
                // list-to-label pairing is shifted as the comment inside describes.
                for (int _iTimeSetting = 0; _iTimeSetting < 4; _iTimeSetting++)
                {
                    List<HighScoreEntry> _lxListScores;
                    if (_iTimeSetting == 0)
                    {
                        _lxListScores = _xList.lxOnline15mEntries;
                        sTime = "5min"; //Label is off because the fetchscores.php interprets 15 minutes as 5 min and so forth. Technical debt!
                    }
                    else if (_iTimeSetting == 1)
                    {
                        _lxListScores = _xList.lxOnline30mEntries;
                        sTime = "15min";
                    }
                    else if (_iTimeSetting == 2)
                    {
                        _lxListScores = _xList.lxOnline60mEntries;
                        sTime = "30min";
                    }
                    else
                    {
                        _lxListScores = _xList.lxOnline5mEntries;
                        sTime = "60min";
                    }

                    //Attempt highscore collection, or just resort to leaving there an error like omg
                    try
                    {
                        // Both a false result and an exception end the whole load with the same
                        // flag, and the exception is not rethrown.
                        if (FetchOnlineHighscores(_lxListScores, sTemp, sTime) == false)
                        {
                            //There was an error..
                            xHighScore.bScoreLoadFailed = true;
                            return;
                        }
                    }
                    catch
                    {
                        xHighScore.bScoreLoadFailed = true;
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Polled from outside. Once the fetch thread has stopped, its reference is dropped and
        /// bHasLoaded is set. bScoreLoadFailed is not checked here, so bHasLoaded also becomes true
        /// after a failed load.
        /// </summary>
        private void _HighScore_UpdateThreads()
        {
            //Check if the thread is dead.
            if (thrFetchOnlineScores != null)
            {
                if (thrFetchOnlineScores.IsAlive == false)
                {

                    thrFetchOnlineScores = null;

                    xHighScore.bHasLoaded = true;
                }
            }

          
        }




        /// <summary>
        /// FileMode.Create truncates any existing file, so each save rewrites every table. The
        /// layout is two '!' lines, then for each difficulty an #ARCADE_ header followed by four
        /// sections in the order 15MIN, 30MIN, 60MIN, ENDLESS. Each section holds exactly ten
        /// "*name;score" lines. The loader depends on this order and these counts, and each list
        /// must hold at least ten entries or indexing throws.
        /// </summary>
        void _HighScore_SaveScores()
        {
            FileStream _xFileStream = new FileStream(sFilePathHighscores, FileMode.Create, FileAccess.Write);
            StreamWriter xWriter = new StreamWriter(_xFileStream);

            // Neither '!' line contains '#' or '_', so the loader skips them.
            xWriter.WriteLine("!ZOMG don't cheat man that's not cool brah!");
            xWriter.WriteLine("!This is just a temporary solution, of course. If we get onto Steam, leaderboards will be kept in the cloud");

            //==========
            xWriter.WriteLine("#ARCADE_EASY");

            xWriter.WriteLine("#15MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xEasyEntries.lx15mEntries[i].sName + ";" + xHighScore.xEasyEntries.lx15mEntries[i].iScore);

            xWriter.WriteLine("#30MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xEasyEntries.lx30mEntries[i].sName + ";" + xHighScore.xEasyEntries.lx30mEntries[i].iScore);

            xWriter.WriteLine("#60MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xEasyEntries.lx60mEntries[i].sName + ";" + xHighScore.xEasyEntries.lx60mEntries[i].iScore);

            // The ENDLESS section carries lx5mEntries, matching the default list in
            // _HighScore_AddScore.
            xWriter.WriteLine("#ENDLESS");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xEasyEntries.lx5mEntries[i].sName + ";" + xHighScore.xEasyEntries.lx5mEntries[i].iScore);




            //==========
            xWriter.WriteLine("#ARCADE_NORMAL");

            xWriter.WriteLine("#15MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xNormalEntries.lx15mEntries[i].sName + ";" + xHighScore.xNormalEntries.lx15mEntries[i].iScore);

            xWriter.WriteLine("#30MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xNormalEntries.lx30mEntries[i].sName + ";" + xHighScore.xNormalEntries.lx30mEntries[i].iScore);

            xWriter.WriteLine("#60MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xNormalEntries.lx60mEntries[i].sName + ";" + xHighScore.xNormalEntries.lx60mEntries[i].iScore);

            xWriter.WriteLine("#ENDLESS");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xNormalEntries.lx5mEntries[i].sName + ";" + xHighScore.xNormalEntries.lx5mEntries[i].iScore);




            //==========
            xWriter.WriteLine("#ARCADE_HARD");

            xWriter.WriteLine("#15MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardEntries.lx15mEntries[i].sName + ";" + xHighScore.xHardEntries.lx15mEntries[i].iScore);

            xWriter.WriteLine("#30MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardEntries.lx30mEntries[i].sName + ";" + xHighScore.xHardEntries.lx30mEntries[i].iScore);

            xWriter.WriteLine("#60MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardEntries.lx60mEntries[i].sName + ";" + xHighScore.xHardEntries.lx60mEntries[i].iScore);

            xWriter.WriteLine("#ENDLESS");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardEntries.lx5mEntries[i].sName + ";" + xHighScore.xHardEntries.lx5mEntries[i].iScore);




            //==========
            xWriter.WriteLine("#ARCADE_HARDCORE");

            xWriter.WriteLine("#15MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardcoreEntries.lx15mEntries[i].sName + ";" + xHighScore.xHardcoreEntries.lx15mEntries[i].iScore);

            xWriter.WriteLine("#30MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardcoreEntries.lx30mEntries[i].sName + ";" + xHighScore.xHardcoreEntries.lx30mEntries[i].iScore);

            xWriter.WriteLine("#60MIN");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardcoreEntries.lx60mEntries[i].sName + ";" + xHighScore.xHardcoreEntries.lx60mEntries[i].iScore);

            xWriter.WriteLine("#ENDLESS");
            for (int i = 0; i < 10; i++)
                xWriter.WriteLine("*" + xHighScore.xHardcoreEntries.lx5mEntries[i].sName + ";" + xHighScore.xHardcoreEntries.lx5mEntries[i].iScore);


            // The loader checks for end of stream before adding the current line. Without trailing
            // lines after the last entry, the final entry would be dropped, the count would reach
            // 159 instead of 160, and the tables would reset. These lines also contain no '#' or
            // '_', so the loader ignores them.
            for (int i = 0; i < 5; i++)
                xWriter.WriteLine("!LOLOLOLOLOL");

            

            // Closing flushes the StreamWriter's buffer to disk; without it the end of the file
            // could be lost.
            xWriter.Close();
        }

        /// <summary>
        /// Builds a new HighScore and appends ten "-Empty-" entries with score 0 to each of the 16
        /// lists. It then saves, so the next load finds a complete file with 160 entries. The loop
        /// order does not matter because every entry is identical.
        /// </summary>
        private void _HighScore_CreateEmptyScores()
        {
            xHighScore = new HighScore();

            for (int i = 0; i < 10; i++)
            {
                for (int _iDifficulty = 0; _iDifficulty < 4; _iDifficulty++)
                {
                    //Yay super repetitive
                    HighScoreLists _xList;
                    if (_iDifficulty == 0)
                        _xList = xHighScore.xEasyEntries;
                    else if (_iDifficulty == 1)
                        _xList = xHighScore.xNormalEntries;
                    else if (_iDifficulty == 2)
                        _xList = xHighScore.xHardEntries;
                    else
                        _xList = xHighScore.xHardcoreEntries;

                    _xList.lx15mEntries.Add(new HighScoreEntry("-Empty-", 0));
                    _xList.lx30mEntries.Add(new HighScoreEntry("-Empty-", 0));
                    _xList.lx60mEntries.Add(new HighScoreEntry("-Empty-", 0));
                    _xList.lx5mEntries.Add(new HighScoreEntry("-Empty-", 0));
                    
                }
            }

            _HighScore_SaveScores();
        }

        /// <summary>
        /// A missing file, any parse exception, or fewer than 160 parsed entries all lead to
        /// _HighScore_CreateEmptyScores, which also overwrites the file. nIterations counts entries
        /// across all four difficulty blocks.
        /// </summary>
        void _HighScore_LoadScores()
        {
            if (!File.Exists(sFilePathHighscores))
            {
                _HighScore_CreateEmptyScores();
                return;
            }

            xHighScore = new HighScore();


            int nIterations = 0;

            FileStream _xFileStream = new FileStream(sFilePathHighscores, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamReader xReader = new StreamReader(_xFileStream);

            try
            {
                while (!xReader.EndOfStream)
                {
                    string sLine = xReader.ReadLine();
                    // Only lines containing '#' or '_' are examined, and each difficulty header
                    // contains both.
                    if (sLine.Contains("#") || sLine.Contains("_"))
                    {
                        //Firstly, containers
                        if (sLine.Contains("ARCADE_EASY"))
                        {
                            int iEntriesRead = 0;

                            // This read consumes the "#15MIN" line. Inside the part loop, each
                            // read at the top fetches the first entry of the section, because the
                            // section header has already been read: by this line for 15MIN, and by
                            // the previous section's tenth read for the others.
                            sLine = xReader.ReadLine();

                            HighScoreLists _xListSet = xHighScore.xEasyEntries;

                            for (int _iPart = 0; _iPart < 4; _iPart++)
                            {
                                sLine = xReader.ReadLine();
                                iEntriesRead = 0;

                                List<HighScoreEntry> _lxFinalList;


                                if (_iPart == 0)
                                    _lxFinalList = _xListSet.lx15mEntries;
                                else if (_iPart == 1)
                                    _lxFinalList = _xListSet.lx30mEntries;
                                else if (_iPart == 2)
                                    _lxFinalList = _xListSet.lx60mEntries;
                                else
                                    _lxFinalList = _xListSet.lx5mEntries;
                                 
                                 


                                // Reads up to ten entries for the current section. It stops early
                                // at the next '#' header or at end of stream.
                                while (!sLine.Contains("#") && !xReader.EndOfStream && iEntriesRead < 10)
                                {                                    
                                    //Found a highscore?
                                    if (sLine.Contains("*"))
                                    {
                                        // For "*Name;1234", iNameStart is 1 and ';' sits at 5, so
                                        // iScoreStart is 6. The name is then Substring(1, 4) =
                                        // "Name" and the score is "1234". The score is parsed as a
                                        // double and truncated, so "1234.9" becomes 1234.
                                        int iNameStart = sLine.IndexOf("*") + 1;
                                        int iScoreStart = sLine.IndexOf(";") + 1;

                                        string sScore = sLine.Substring(iScoreStart);
                                        string sName = sLine.Substring(iNameStart, iScoreStart - iNameStart - 1);

                                        _lxFinalList.Add(new HighScoreEntry(sName, (long)Convert.ToDouble(sScore)));

                                        nIterations++;

                                        iEntriesRead++;
                                        // After the tenth entry, this read leaves the next header
                                        // in sLine, either the next section or the next #ARCADE_
                                        // block.
                                        sLine = xReader.ReadLine();
                                    }

                                }

                                
                            }
                        }
                        // These are separate ifs rather than else-ifs. The Easy block ends with
                        // "#ARCADE_NORMAL" already in sLine, so this block picks it up in the same
                        // pass without another outer read. The Hard and Hardcore blocks chain the
                        // same way.
                        if (sLine.Contains("ARCADE_NORMAL"))
                        {
                            int iEntriesRead = 0;

                            sLine = xReader.ReadLine();

                            HighScoreLists _xListSet = xHighScore.xNormalEntries;

                            for (int _iPart = 0; _iPart < 4; _iPart++)
                            {
                                sLine = xReader.ReadLine();
                                iEntriesRead = 0;

                                List<HighScoreEntry> _lxFinalList;


                                if (_iPart == 0)
                                    _lxFinalList = _xListSet.lx15mEntries;
                                else if (_iPart == 1)
                                    _lxFinalList = _xListSet.lx30mEntries;
                                else if (_iPart == 2)
                                    _lxFinalList = _xListSet.lx60mEntries;
                                else
                                    _lxFinalList = _xListSet.lx5mEntries;


                                while (!sLine.Contains("#") && !xReader.EndOfStream && iEntriesRead < 10)
                                {
                                    //Found a highscore?
                                    if (sLine.Contains("*"))
                                    {
                                        int iNameStart = sLine.IndexOf("*") + 1;
                                        int iScoreStart = sLine.IndexOf(";") + 1;

                                        string sScore = sLine.Substring(iScoreStart);
                                        string sName = sLine.Substring(iNameStart, iScoreStart - iNameStart - 1);

                                        _lxFinalList.Add(new HighScoreEntry(sName, (long)Convert.ToDouble(sScore)));

                                        nIterations++;

                                        iEntriesRead++;
                                        sLine = xReader.ReadLine();
                                    }

                                }


                            }
                        }
                        // Reached with "#ARCADE_HARD" left over from the Normal block; follows the
                        // same pattern as the blocks above.
                        if (sLine.Contains("ARCADE_HARD"))
                        {
                            int iEntriesRead = 0;

                            sLine = xReader.ReadLine();

                            HighScoreLists _xListSet = xHighScore.xHardEntries;

                            for (int _iPart = 0; _iPart < 4; _iPart++)
                            {
                                sLine = xReader.ReadLine();
                                iEntriesRead = 0;

                                List<HighScoreEntry> _lxFinalList;


                                if (_iPart == 0)
                                    _lxFinalList = _xListSet.lx15mEntries;
                                else if (_iPart == 1)
                                    _lxFinalList = _xListSet.lx30mEntries;
                                else if (_iPart == 2)
                                    _lxFinalList = _xListSet.lx60mEntries;
                                else
                                    _lxFinalList = _xListSet.lx5mEntries;


                                while (!sLine.Contains("#") && !xReader.EndOfStream && iEntriesRead < 10)
                                {
                                    //Found a highscore?
                                    if (sLine.Contains("*"))
                                    {
                                        int iNameStart = sLine.IndexOf("*") + 1;
                                        int iScoreStart = sLine.IndexOf(";") + 1;

                                        string sScore = sLine.Substring(iScoreStart);
                                        string sName = sLine.Substring(iNameStart, iScoreStart - iNameStart - 1);

                                        _lxFinalList.Add(new HighScoreEntry(sName, (long)Convert.ToDouble(sScore)));

                                        nIterations++;

                                        iEntriesRead++;
                                        sLine = xReader.ReadLine();
                                    }

                                }


                            }
                        }
                        // Reached with "#ARCADE_HARDCORE" left over from the Hard block. When this
                        // block finishes, sLine holds the first trailing '!' line.
                        if (sLine.Contains("ARCADE_HARDCORE"))
                        {
                            int iEntriesRead = 0;

                            sLine = xReader.ReadLine();

                            HighScoreLists _xListSet = xHighScore.xHardcoreEntries;

                            for (int _iPart = 0; _iPart < 4; _iPart++)
                            {
                                sLine = xReader.ReadLine();
                                iEntriesRead = 0;

                                List<HighScoreEntry> _lxFinalList;


                                if (_iPart == 0)
                                    _lxFinalList = _xListSet.lx15mEntries;
                                else if (_iPart == 1)
                                    _lxFinalList = _xListSet.lx30mEntries;
                                else if (_iPart == 2)
                                    _lxFinalList = _xListSet.lx60mEntries;
                                else
                                    _lxFinalList = _xListSet.lx5mEntries;




                                while (!sLine.Contains("#") && !xReader.EndOfStream && iEntriesRead < 10)
                                {
                                    //Found a highscore?
                                    if (sLine.Contains("*"))
                                    {
                                        int iNameStart = sLine.IndexOf("*") + 1;
                                        int iScoreStart = sLine.IndexOf(";") + 1;

                                        string sScore = sLine.Substring(iScoreStart);
                                        string sName = sLine.Substring(iNameStart, iScoreStart - iNameStart - 1);

                                        _lxFinalList.Add(new HighScoreEntry(sName, (long)Convert.ToDouble(sScore)));

                                        nIterations++;

                                        iEntriesRead++;
                                        sLine = xReader.ReadLine();
                                    }

                                }


                            }
                        }

                    }


                }
            }
            catch
            {
                // Any exception while parsing, such as a non-numeric score, discards everything
                // read so far and rewrites the default tables.
                xReader.Close();
                
                _HighScore_CreateEmptyScores();
                return;
            }

            //4 difficulties * 4 time setups * 10 entries
            if (nIterations < 160)
            {
                // Four difficulties times four sections times ten entries gives 160. Any shortfall
                // counts as a damaged file.
                xReader.Close();
                _HighScore_CreateEmptyScores();
                return;
            }

            xReader.Close();
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input with MD5. Each of the 16 hash bytes becomes two
        /// lowercase hex digits, so the result is always 32 characters long; a byte of 10 becomes
        /// "0a". Characters outside ASCII are encoded as '?' before hashing.
        /// </summary>
        public string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Clears the target list before anything else, so a failed download leaves it empty. A
        /// network error sets bScoreSaveFailed and returns false. Otherwise the method parses every
        /// {Name_Score_Date} block. It returns true only if at least one block was found, so a page
        /// with no entries also counts as failure for _HighScore_LoadOnlineScores.
        /// </summary>
        public bool FetchOnlineHighscores(List<HighScoreEntry> lxHighScoreList, string p_sDifficulty, string p_sTimeMode)
        {
            //"Collect highscores, and returns true if things went swimmingly"
            lxHighScoreList.Clear();

            //Well first we need to collect the web page
            string httpString = "http://www.scores.example/dwarfs/fetchscores.php?" + "Difficulty=" + p_sDifficulty + "&" + "TimeMode=" + p_sTimeMode;
            string plainTextPage = "";

            try
            {
                using (WebResponse response = WebRequest.Create(httpString).GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        plainTextPage = reader.ReadToEnd();
                    }
                }
            }

            catch
            {
                xHighScore.bScoreSaveFailed = true;
                return false;
            }

            bool loopOn = true;
            bool result = false;    //All right, so the webpage is now loaded into plainTextPage. What comes next even?

            //First, replace all the <br> tags with newlines
            plainTextPage = plainTextPage.Replace("<br>", "\n");


            while (loopOn)
            {
                //Locate entries, finding the { to start and } to end
                int iBraceStart = plainTextPage.IndexOf("{");
                int iBraceEnd = plainTextPage.IndexOf("}");

                List<string> sPlaceList = new List<string>();

                // Parsing ends when either brace is missing or the first '}' comes before the
                // first '{'.
                if ((iBraceStart < 0) || (iBraceEnd < 0) || (iBraceEnd - iBraceStart < 0))
                {
                    //Done!
                    break;
                }
                result = true;  //At least we found something!

                // Takes the text strictly between the first '{' and the first '}'.
                string tempString = plainTextPage.Substring(iBraceStart + 1, iBraceEnd - iBraceStart - 1);

                //Okay, so now we have tempString, which should be pretty much in default form (_User_300000 or whatever)
                //Now we need to extract username and score

                int iPrevSeparatorPos = -1;
                bool bSplitDone = false;
                // Splits the block on '_' into fields. For example, "Bob_300_x" becomes
                // ["Bob","300","x"], and the last field is taken from just after the final '_' to
                // the end of the string.
                while(!bSplitDone)
                {
                    //Find the _
                    int iSeparatorPos = tempString.IndexOf('_', iPrevSeparatorPos + 1);
                    //If no _ is found, we should be at the end. Add the string between the last prev _ + 1 and end
                    if(iSeparatorPos == -1)
                    {
                        bSplitDone = true;
                        //Need to get the date too..!
                        sPlaceList.Add(tempString.Substring(iPrevSeparatorPos + 1));
                    }
                    else
                    {
                        //Add the string between the last two _'s to the list
                        sPlaceList.Add(tempString.Substring(iPrevSeparatorPos + 1, iSeparatorPos - iPrevSeparatorPos - 1));
                    }

                    iPrevSeparatorPos = iSeparatorPos;
                }

                // Fields 0, 1 and 2 become the name, score and date. Fewer than three fields, or a
                // score that is not an integer, throws here, and the caller catches it.
                HighScoreEntry hsTempScore = new HighScoreEntry(sPlaceList[0], long.Parse(sPlaceList[1]));
                hsTempScore.sDate = sPlaceList[2];
                lxHighScoreList.Add(hsTempScore);
                // Removes the block just parsed so the next pass finds the following one. Replace
                // removes every identical occurrence, so exact duplicate blocks yield only one
                // entry.
                string tempMatch = plainTextPage.Substring(iBraceStart, iBraceEnd - iBraceStart + 1);
                plainTextPage = plainTextPage.Replace(tempMatch, "");

            }

            // True when at least one entry was added, regardless of how many blocks were on the
            // page.
            return result;
        }
    }
}
