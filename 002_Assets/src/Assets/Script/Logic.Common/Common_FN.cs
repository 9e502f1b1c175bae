/*
 * Rewrites a string into display characters. Each character found in the lookup table becomes one
 * of four forms, picked by a state machine that tracks whether neighbouring letters join it. Each
 * output character is inserted at a moving index near the front of a StringBuilder, so the text
 * comes out in reverse order. Fix runs that loop, and Init builds the lookup dictionary from the
 * static table on first use. PatchLastChar handles each character outside the table: it closes the
 * previous letter's form, swaps bracket pairs and places spaces, newlines and symbol runs, keeping
 * its run offset and newline flag in static fields that persist between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Eldeto.Common;

namespace Eldeto.Common
{
    /// <summary>
    /// 调整文字顺序
    /// </summary>
    public class UyghurString
    {
        private const ushort HAMZA = 0x626;
        private const ushort CHEE = 0x686;
        private const ushort SZEE = 0x698;
        private const ushort SHEE = 0x634;
        private const ushort GHEE = 0x63A;
        private const ushort NGEE = 0x6AD;

        /// <summary>
        /// When a SPECIAL_KEY character is directly followed by SPECIAL_KEY_1, Fix overwrites the
        /// output of the first and inserts nothing for the second, so the pair shrinks to a single
        /// character.
        /// </summary>
        private const ushort SPECIAL_KEY = 0x644;
        private const ushort SPECIAL_KEY_1 = 0x627;

        /// <summary>
        /// SPECIAL_VALUE_1 is chosen when the SPECIAL_KEY letter was shaped in BODY state,
        /// SPECIAL_VALUE_0 in any other state.
        /// </summary>
        private const ushort SPECIAL_VALUE_0 = 0xFEFB;
        private const ushort SPECIAL_VALUE_1 = 0xFEFC;

        /// <summary>
        /// One table row: asKey is the input character, the next four are the replacement
        /// characters Fix picks by the letter's state, and beginType decides which state the
        /// following letter gets.
        /// </summary>
        private struct UyghurLetterEncoding
        {
            public ushort asKey;

            public ushort asAlone;
            public ushort asHead;
            public ushort asBody;
            public ushort asTail;
            
            /// <summary>
            /// NOBEG sends the next letter into BODY; WDBEG and INBEG send it back to HEAD, and an
            /// INBEG letter that starts a word takes its asAlone form.
            /// </summary>
            public BEGTYPE beginType;

            public UyghurLetterEncoding(ushort encodeAsKey, ushort encodeAsAlone, ushort encodeAsHead, ushort encodeAsBody, ushort encodeAsTail, BEGTYPE encodeBeginType)
            {
                asKey = encodeAsKey;
                asAlone = encodeAsAlone;
                asHead = encodeAsHead;
                asBody = encodeAsBody;
                asTail = encodeAsTail;
                beginType = encodeBeginType;
            }

            public override string ToString()
            {
                return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}", base.ToString(), (char)asKey, (char)asAlone, (char)asHead, (char)asBody, (char)asTail, beginType);
            }
        }

        private enum STATE
        {
            HEAD,
            BODY,
            TAIL,
            ALONE
        };

        private enum BEGTYPE
        {
            WDBEG,
            INBEG,
            NOBEG
        }

        /// <summary>
        /// Init copies these rows into a dictionary with Dictionary.Add, so every asKey must be
        /// unique or the first Fix call throws ArgumentException.
        /// </summary>
        private static UyghurLetterEncoding[] UyghurLetters = new UyghurLetterEncoding[] {
            new UyghurLetterEncoding(0x627, 0xFE8D, 0xFE8D, 0xFE8D, 0xFE8E, BEGTYPE.WDBEG),
            new UyghurLetterEncoding(0x6D5, 0xFEE9, 0xFEE9, 0xFEE9, 0xFEEA, BEGTYPE.WDBEG),
            new UyghurLetterEncoding(0x628, 0xFE8F, 0xFE91, 0xFE92, 0xFE90, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x67E, 0xFB56, 0xFB58, 0xFB59, 0xFB57, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x62A, 0xFE95, 0xFE97, 0xFE98, 0xFE96, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x62C, 0xFE9D, 0xFE9F, 0xFEA0, 0xFE9E, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x686, 0xFB7A, 0xFB7C, 0xFB7D, 0xFB7B, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x62E, 0xFEA5, 0xFEA7, 0xFEA8, 0xFEA6, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x62F, 0xFEA9, 0xFEA9, 0xFEAA, 0xFEAA, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x631, 0xFEAD, 0xFEAD, 0xFEAE, 0xFEAE, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x632, 0xFEAF, 0xFEAF, 0xFEB0, 0xFEB0, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x698, 0xFB8A, 0xFB8A, 0xFB8B, 0xFB8B, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x633, 0xFEB1, 0xFEB3, 0xFEB4, 0xFEB2, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x634, 0xFEB5, 0xFEB7, 0xFEB8, 0xFEB6, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x63A, 0xFECD, 0xFECF, 0xFED0, 0xFECE, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x641, 0xFED1, 0xFED3, 0xFED4, 0xFED2, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x642, 0xFED5, 0xFED7, 0xFED8, 0xFED6, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x643, 0xFED9, 0xFEDB, 0xFEDC, 0xFEDA, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x6AF, 0xFB92, 0xFB94, 0xFB95, 0xFB93, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x6AD, 0xFBD3, 0xFBD5, 0xFBD6, 0xFBD4, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x644, 0xFEDD, 0xFEDF, 0xFEE0, 0xFEDE, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x645, 0xFEE1, 0xFEE3, 0xFEE4, 0xFEE2, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x646, 0xFEE5, 0xFEE7, 0xFEE8, 0xFEE6, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x6BE, 0xFBAA, 0xFBAA, 0xFBAD, 0xFBAD, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x648, 0xFEED, 0xFEED, 0xFEEE, 0xFEEE, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x6C7, 0xFBD7, 0xFBD7, 0xFBD8, 0xFBD8, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x6CB, 0xFBDE, 0xFBDE, 0xFBDF, 0xFBDF, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x649, 0xFEEF, 0xFBE8, 0xFBE9, 0xFEF0, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x64A, 0xFEF1, 0xFEF3, 0xFEF4, 0xFEF2, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x626, 0xFE8B, 0xFE8B, 0xFE8C, 0xFB8C, BEGTYPE.NOBEG),
            new UyghurLetterEncoding(0x6C6, 0xFBD9, 0xFBD9, 0xFBDA, 0xFBDA, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x6C8, 0xFBDB, 0xFBDB, 0xFBDC, 0xFBDC, BEGTYPE.INBEG),
            new UyghurLetterEncoding(0x6D0, 0xFBE4, 0xFBE6, 0xFBE7, 0xFBE5, BEGTYPE.NOBEG)
        };

        /// <summary>
        /// Stays null until the first Fix call on a string of two or more characters; after that it
        /// is reused by every call.
        /// </summary>
        private static Dictionary<ushort, UyghurLetterEncoding> mDictOfEncoding = null;

        /// <summary>
        /// Builds the dictionary once; later calls return at the null check.
        /// </summary>
        private static void Init()
        {
            if (mDictOfEncoding != null)
            {
                return;
            }

            mDictOfEncoding = new Dictionary<ushort, UyghurLetterEncoding>();
            foreach (UyghurLetterEncoding item in UyghurLetters)
            {
                mDictOfEncoding.Add(item.asKey, item);
            }
        }

        private static string RevertString(string strOld)
        {
            char[] strTmp = strOld.ToCharArray();
            System.Array.Reverse(strTmp);
            return new string(strTmp);
        }

        public static string Fix(string strOld)
        {
            Debugger.Log(strOld);
            // Null and one-character strings come back unchanged, so a single letter never gets a
            // contextual form.
            if (strOld == null || strOld.Length <= 1  )
            {
                return strOld;
            }

            Init();

            ushort key = 0x20;

            // state is the position applied to the current letter and stateNext the one the next
            // letter will get. statePre is the state actually used for the previous character,
            // which both the pair merge and PatchLastChar need.
            STATE state = STATE.HEAD;
            STATE stateNext = STATE.ALONE;

            STATE statePre = STATE.ALONE;

            UyghurLetterEncoding letterEncoding;
            ushort lastKey = 0;
            // Stays 0 until a newline moves it, so output characters are normally inserted at the
            // very front.
            int indexInsert = 0;  // first char to insert 

            // The loop skips the appended space; afterwards it is fed to PatchLastChar to close
            // the last letter. The builder's starting space keeps strBuilder[indexInsert] valid
            // for overwriting before anything has been inserted.
            strOld = strOld.Trim() + " ";
            StringBuilder strBuilder = new StringBuilder(" ");
            for (int i = 0; i < strOld.Length - 1; i++)
            {
                key = (ushort)strOld[i];
                Debugger.Log(string.Format("{0} - {1:X4}", (char)key, key));
                if (mDictOfEncoding.ContainsKey(key))
                {
                    letterEncoding = mDictOfEncoding[key];
                    Debugger.Log(string.Format("state={0}, letterEncoding={1}", state, letterEncoding));
                    // Example with three NOBEG letters A, B, C: A is in HEAD and sets stateNext to
                    // BODY, while B and C are in BODY and keep it. After the loop PatchLastChar
                    // turns C's body form into its tail form, giving C-tail, B-body, A-head.
                    switch (state)
                    {
                        // At a word start, INBEG letters use the alone form and leave the next
                        // letter in HEAD. WDBEG letters use the head form and also leave it in
                        // HEAD. NOBEG letters use the head form and join the next letter as BODY.
                        case STATE.HEAD:
                            if (letterEncoding.beginType == BEGTYPE.INBEG)
                            {
                                state = STATE.ALONE;
                                stateNext = STATE.HEAD;
                            }
                            else if (letterEncoding.beginType == BEGTYPE.WDBEG)
                            {
                                state = STATE.HEAD;
                                stateNext = STATE.HEAD;
                            }
                            else
                            {
                                state = STATE.HEAD;
                                stateNext = STATE.BODY;
                            }
                            break;

                        // After a joining letter, WDBEG and INBEG letters take the tail form and
                        // end the join, while NOBEG letters take the body form and keep joining.
                        case STATE.BODY:
                            if (letterEncoding.beginType == BEGTYPE.WDBEG)
                            {
                                state = STATE.TAIL;
                                stateNext = STATE.HEAD;
                            }
                            else if (letterEncoding.beginType == BEGTYPE.INBEG)
                            {
                                state = STATE.TAIL;
                                stateNext = STATE.HEAD;
                            }
                            else
                            {
                                state = STATE.BODY;
                                stateNext = STATE.BODY;
                            }
                            break;

                        case STATE.TAIL:
                            state = STATE.TAIL;
                            stateNext = STATE.HEAD;
                            break;
                        case STATE.ALONE:
                            state = STATE.ALONE;
                            stateNext = STATE.HEAD;
                            break;
                    }
                    Debugger.Log(string.Format("lastKey= {0:X4}, aChar = {1:X4}", lastKey, key));


                    // The pair test uses lastKey, the raw previous character, and overwrites the
                    // character that letter already inserted at indexInsert instead of adding a
                    // new one.
                    if (lastKey == SPECIAL_KEY && key == SPECIAL_KEY_1)   // among  LA  pattern
                    {
                        key = (statePre == STATE.BODY) ? SPECIAL_VALUE_1 : SPECIAL_VALUE_0;
                        strBuilder[indexInsert] = (char)key;
                    }
                    else
                    {
                        // Otherwise the form matching the state is read from the row. Inserting it
                        // at indexInsert puts it in front of the previous output, so input letters
                        // A then B yield "BA".
                        switch (state)
                        {
                            case STATE.HEAD:
                                key = letterEncoding.asHead;
                                break;
                            case STATE.BODY:
                                key = letterEncoding.asBody;
                                break;
                            case STATE.TAIL:
                                key = letterEncoding.asTail;
                                break;
                            case STATE.ALONE:
                                key = letterEncoding.asAlone;
                                break;
                        }
                        strBuilder.Insert(indexInsert, (char)key);
                    }


                    Debugger.Log(string.Format("{0:X4} - {1:X4}, state={2}, stateNext={3}", strOld[i], key, state, stateNext));

                    // Stores the raw input character rather than the inserted form, because the
                    // pair test and PatchLastChar look it up in the dictionary.
                    lastKey = strOld[i];
                }
                else
                {
                    // Any character outside the table, such as a space, digit or punctuation mark,
                    // breaks the join: the previous letter is closed off and the next letter
                    // starts again in HEAD.
                    PatchLastChar(strBuilder, ref indexInsert, lastKey, statePre, strOld[i]);
                    Debugger.Log(string.Format("==indexInsert== {0}", indexInsert));
                    stateNext = STATE.HEAD;

                    // Zero tells the next PatchLastChar call and the pair test that no letter
                    // precedes.
                    lastKey = 0;
                }
                // Shifts states so the next iteration sees this character's state as statePre.
                statePre = state;
                state = stateNext;
            }

            int lastCharIndex = strOld.Length - 1;
            key = strBuilder[indexInsert];
            if (mDictOfEncoding.ContainsKey(key))
            {
                if (stateNext == STATE.HEAD || stateNext == STATE.ALONE)
                {
                    strBuilder[lastCharIndex] = (char)mDictOfEncoding[key].asAlone;
                }
                else
                {
                    strBuilder[lastCharIndex] = (char)mDictOfEncoding[key].asTail;
                }
            }
            else
            {
                // Passes the appended trailing space, so the last letter's form is closed (HEAD to
                // alone, BODY to tail) and one more space is inserted before Trim.
                PatchLastChar(strBuilder, ref indexInsert, lastKey, statePre, strOld[lastCharIndex]);
            }

            Debugger.Log(strBuilder);

            // Trim drops the builder's starting space and the spaces inserted at either end.
            return strBuilder.ToString().Trim();
        }

        /// <summary>
        /// Both are static. _offsetTmp counts how far into a run of consecutive non-letter symbols
        /// the next one goes, and _newLine marks that a newline was just placed.
        /// </summary>
        private static int _offsetTmp = 0;
        private static bool _newLine = false;
        private static void PatchLastChar(StringBuilder strBuilder, ref int index, ushort lastKey, STATE stateLast, char symbol)
        {
            // A letter still in HEAD expected a follower that never came, so its character is
            // replaced by asAlone; one in BODY becomes asTail; letters in any other state keep
            // their form.
            if (lastKey != 0)
            {
                if (stateLast == STATE.HEAD)
                {
                    strBuilder[index] = (char)mDictOfEncoding[lastKey].asAlone;
                }
                else if (stateLast == STATE.BODY)
                {
                    strBuilder[index] = (char)mDictOfEncoding[lastKey].asTail;
                }
            }

            // The surrounding text is built reversed, so each bracket or guillemet is swapped for
            // its partner to keep the pairs balanced in the output.
            switch (symbol)
            {
                case '(':
                    symbol = ')';
                    break;
                case ')':
                    symbol = '(';
                    break;
                case '[':
                    symbol = ']';
                    break;
                case ']':
                    symbol = '[';
                    break;
                case '{':
                    symbol = '}';
                    break;
                case '}':
                    symbol = '{';
                    break;
                case '»':
                    symbol = '«';
                    break;
                case '«':
                    symbol = '»';
                    break;
                default:
                    break;
            }

            // A space ends any symbol run and is inserted at index just like a letter.
            if (symbol == 0x20)
            {
                _offsetTmp = 0;
                strBuilder.Insert(index, symbol);
            }
            else if (symbol == '\n')
            {
                // The newline overwrites the builder's last character, the trailing space; a fresh
                // space is appended and index moves onto it. Later text is then inserted after the
                // newline, so each line is reversed on its own. Example: "CBA " with index 0
                // becomes "CBA\n " with index 4.
                index = strBuilder.Length - 1;
                strBuilder[index] = symbol;
                strBuilder.Append(' ');

                index++;
                _offsetTmp = 0;
                _newLine = true;
            }
            else
            {
                // Consecutive symbols keep their input order. After a letter X, "1" goes in at
                // index, giving "1X ". Fix then sets lastKey to 0, so _offsetTmp becomes 1 and "2"
                // goes in at index+1, giving "12X ".
                if (lastKey != 0 || _newLine)
                {
                    _offsetTmp = 0;
                }
                else
                {
                    _offsetTmp++;
                }
                strBuilder.Insert(index + _offsetTmp, symbol);
                _newLine = false;
            }
            Debugger.Log(string.Format("index= {0}, symbol={1:X4}", index, symbol));
        }
    }
}
