/*
 * Checks GS1 element strings written with application identifiers in parentheses, and computes the
 * GS1 modulo-10 check digit. The static constructor fills a table once, giving each known
 * identifier either the fixed total length of identifier plus value or Fnc1Number for variable
 * length. VerifyApplicationIdentifier walks the text, checks each identifier against that table
 * and builds the bare data string. It inserts the caller's FNC1 character after a variable-length
 * field followed by another field. GenerateCheckDigit does not use the table.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Supplements GS1 logic for barcodes.
    /// </summary>
    public class Gs1Helper
    {
        #region Constants
        /// <summary>
        /// Keys are numbers, so "00" and "01" are stored as 0 and 1; values count identifier plus
        /// value digits, so 01 maps to 16: two identifier digits and fourteen value digits.
        /// </summary>
        public static readonly Dictionary<int, int> AIs;
        /// <summary>
        /// Marks a variable-length field, ended by the FNC1 character when another field follows.
        /// </summary>
        internal const int Fnc1Number = -1;
        #endregion

        #region Constructors
        static Gs1Helper()
        {
            AIs = new Dictionary<int, int>();
            // {ai} = {length of ai and value}
            AIs[00] = 20;
            AIs[01] = 16;
            AIs[02] = 16;
            AIs[10] = Fnc1Number;
            AIs[11] = 8;
            AIs[12] = 8;
            AIs[13] = 8;
            AIs[15] = 8;
            AIs[17] = 8;
            AIs[20] = 4;
            AIs[21] = Fnc1Number;
            AIs[22] = Fnc1Number;
            AIs[240] = Fnc1Number;
            AIs[241] = Fnc1Number;
            AIs[242] = Fnc1Number;
            AIs[250] = Fnc1Number;
            AIs[251] = Fnc1Number;
            AIs[253] = Fnc1Number;
            AIs[254] = Fnc1Number;
            AIs[30] = Fnc1Number;

            // Identifiers 3100 to 3169 total 10 characters: four identifier digits and six value
            // digits.
            for (int i = 3100; i < 3170; i++)
            {
                AIs[i] = 10;
            }

            for (int i = 3200; i < 3380; i++)
            {
                AIs[i] = 10;
            }

            for (int i = 3400; i < 3580; i++)
            {
                AIs[i] = 10;
            }

            for (int i = 3600; i < 3700; i++)
            {
                AIs[i] = 10;
            }

            AIs[37] = Fnc1Number;

            for (int i = 3900; i < 3940; i++)
            {
                AIs[i] = Fnc1Number;
            }

            AIs[400] = Fnc1Number;
            AIs[401] = Fnc1Number;
            AIs[402] = Fnc1Number;
            AIs[403] = Fnc1Number;

            // Identifiers 410 to 415 total 16: three identifier digits and thirteen value digits.
            for (int i = 410; i < 416; i++)
            {
                AIs[i] = 16;
            }

            for (int i = 420; i < 427; i++)
            {
                AIs[i] = Fnc1Number;
            }

            AIs[7001] = Fnc1Number;
            AIs[7002] = Fnc1Number;
            AIs[7003] = Fnc1Number;

            for (int i = 7030; i < 7040; i++)
            {
                AIs[i] = Fnc1Number;
            }

            for (int i = 8001; i < 8009; i++)
            {
                AIs[i] = Fnc1Number;
            }

            AIs[8018] = Fnc1Number;
            AIs[8020] = Fnc1Number;
            AIs[8100] = Fnc1Number;
            AIs[8101] = Fnc1Number;
            AIs[8102] = Fnc1Number;

            for (int i = 90; i < 100; i++)
            {
                AIs[i] = Fnc1Number;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Verifies the application identifier.
        /// </summary>
        /// <param name="code">The string to be verified.</param>
        /// <param name="fnc1">The FNC1 separator character.</param>
        /// <returns>Returns the identifiers and values joined by the separator if the string is valid, otherwise an empty string.</returns>
        public static string VerifyApplicationIdentifier(string code, char fnc1)
        {
            // Text must look like (ai)value(ai)value; empty text or text not starting with "("
            // gives an empty string, the only failure result.
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            if (code.StartsWith("("))
            {
                int p = 0;
                string result = "";
                // p is the index of the current "(" and becomes -1 after the last field, ending
                // the loop.
                while (p >= 0)
                {
                    int n = code.IndexOf(')', p);
                    if (n < 0)
                    {
                        return string.Empty;
                    }

                    string ai = code.Substring(p + 1, n - (p + 1));
                    // Identifiers need two or more digits; int.Parse drops leading zeros, so "01"
                    // finds key 1.
                    if (ai.Length < 2 || !AreDigits(ai))
                    {
                        return string.Empty;
                    }

                    int aiNumber = int.Parse(ai);
                    if (!AIs.ContainsKey(aiNumber))
                    {
                        return string.Empty;
                    }

                    int fieldLength = AIs[aiNumber];
                    if (fieldLength == 0)
                    {
                        return string.Empty;
                    }

                    // A value runs from after ")" to valueEnd: the next "(" or the end of the text.
                    p = code.IndexOf('(', n);
                    int valueEnd = p < 0 ? code.Length : p;
                    // Trace for "(01)12345678901231(10)ABC" with '#': the first field adds "01"
                    // and 14 digits, and 2 + 14 matches 16; "10" is variable length and last, so
                    // the result is "011234567890123110ABC" with no '#'.
                    result = result + ai + code.Substring(n + 1, valueEnd - (n + 1));
                    if (fieldLength < 0)
                    {
                        if (p >= 0)
                        {
                            result += fnc1;
                        }
                    }
                    else if ((valueEnd - n) - 1 + ai.Length != fieldLength)
                    {
                        return string.Empty;
                    }
                }

                return result;
            }

            return string.Empty;
        }
        #endregion

        #region Private methods
        private static bool AreDigits(string aiText)
        {
            for (int i = 0; i < aiText.Length; i++)
            {
                if (!char.IsDigit(aiText[i]))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Generates the check digit for a string.
        /// </summary>
        /// <param name="code">The value that should be validated.</param>
        /// <returns>Returns the check digit for a string.</returns>
        public static string GenerateCheckDigit(string code)
        {
            // Empty input gives an empty string; characters are not checked, each adds its offset
            // from '0'.
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            int sum = 0;
            int c1;
            int c2;
            // Weights alternate so that the rightmost character always gets 3: odd lengths start
            // with 3, even lengths with 1.
            if ((code.Length % 2) != 0)
            {
                c1 = 3;
                c2 = 1;
            }
            else
            {
                c1 = 1;
                c2 = 3;
            }

            for (int i = 0; i < code.Length; i++)
            {
                int val = code[i] - '0';
                if ((i % 2) == 0)
                {
                    sum += c1 * val;
                }
                else
                {
                    sum += c2 * val;
                }
            }

            int add;
            // Finds the smallest add from 0 to 9 that makes the sum a multiple of 10. Example:
            // "629104150021" has digits at even indexes summing to 18 (weight 1) and at odd
            // indexes to 13 (weight 3), total 57, so the result is "3".
            for (add = 0; ((sum + add) % 10) != 0; add++)
            {
                ;
            }

            return add.ToString();
        }
        #endregion
    }
}
