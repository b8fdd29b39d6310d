/*
 * Builds a line of typed text from keyboard state. Input_Interface is called with each new
 * KeyboardState, compares its pressed keys with those from the previous call, and passes only new
 * keys to AddKey. AddKey handles backspace, space and letter keys, drops any other key, and
 * lowercases unless shift is held. iMaxChars and fMaxWidth limit the text, with the width measured
 * in the supplied font.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class TextInput
    {
        public string sCurrentInput = "";
        public SpriteFont font;
        public float fMaxWidth = 10000;
        public int iMaxChars = 1000;
        /// <summary>
        /// Matches any character outside A to Z, so a key name is rejected if it has even one. For
        /// example, A passes, while D1 and OemComma are rejected.
        /// </summary>
        public Regex regAllowedChars = new Regex("[^A-Z]");
        public Keys enLastKey;
        public Keys[] aenLastKeyState;

        public TextInput(SpriteFont p_font)
        {
            font = p_font;
        }

        public TextInput(SpriteFont p_font, float p_fMaxWidth, int p_iMaxChars)
        {
            font = p_font;
            fMaxWidth = p_fMaxWidth;
            iMaxChars = p_iMaxChars;
        }

        public void AddKey(Keys key, bool bShiftDown)
        {
            // The key's enum name is the text added, so a letter key gives its capital letter.
            string sLetter = key.ToString();

            if (key == Keys.Back) //Backspace.
            {
                sLetter = "";
                // Backspace ignores both limits, and on empty input it does nothing.
                if (sCurrentInput.Length > 0)
                {
                    sCurrentInput = sCurrentInput.Remove(sCurrentInput.Length - 1);
                }
            }
            else if (sCurrentInput.Length < iMaxChars && font.MeasureString(sCurrentInput).X < fMaxWidth)
            {
                if (key == Keys.Space)
                {
                    // A space is dropped while the input is empty, so the text never begins with a
                    // space.
                    if (sCurrentInput != "")
                        sLetter = " ";
                    else
                        sLetter = "";
                }
                else if (regAllowedChars.IsMatch(sLetter) == true)
                {
                    return;
                }
            }
            else
                return;

            // Backspace also reaches this step, but its letter is the empty string, so nothing
            // changes.
            if (bShiftDown == false)
            {
                sLetter = sLetter.ToLower();
            }

            sCurrentInput += sLetter;
        }

        public void Input_Interface(KeyboardState ks)
        {
            bool bShift = ks.IsKeyDown(Keys.LeftShift) || ks.IsKeyDown(Keys.RightShift);

            Keys[] pressedKeys = ks.GetPressedKeys();

            if (pressedKeys == null)
            {
                return;
            }

            // A key is passed on only if it was not down in the previous call, so holding a key
            // types it once, not on every call.
            for (int i = 0; i < pressedKeys.Length; i++)
            {
                //Check so no old keys are repeated.
                bool bIsOldKey = false;
                if (aenLastKeyState != null)
                {
                    for (int iOld = 0; iOld < aenLastKeyState.Length; iOld++)
                    {
                        if (aenLastKeyState[iOld] == pressedKeys[i])
                        {
                            bIsOldKey = true;
                            break;
                        }
                    }
                }

                if (bIsOldKey == false)
                {
                    AddKey(pressedKeys[i], bShift);
                    enLastKey = pressedKeys[i];
                }
            }

            // This call's keys become the old set for the next call, so a key released and pressed
            // again between two calls is not seen.
            aenLastKeyState = pressedKeys;
        }
    }
}
