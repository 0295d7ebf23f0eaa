/*
 * Shared static helpers for barcode encoders: base conversion and long division on digit strings
 * of any length, character and length checks against allowed-character strings, and two tables
 * that turn an ECI number into a code page number or an encoding name. The static constructor
 * fills both tables and AsciiChars once, before any member is used. BaseConvert does the work for
 * both hex/decimal string converters. GetRemainder and GetQuotient handle decimal strings too long
 * for int. BarcodeEncodedAlgorithm adds per-instance state: the barcode, an _sr object and
 * encoding lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Base class representing base functionalities for every barcode. 
    /// </summary>
    internal class BarcodeAlgorithm
    {
        #region private members

        #endregion // private members

        #region public const members

        /// <summary>
        /// Allowed-character sets passed as validChars to AreCharsValid; NumericChars holds only
        /// the ASCII digits 0 to 9.
        /// </summary>
        public const string NumericChars = "0123456789";
        public const string AlphanumericChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public const double MinWidthToHeightRatio = 0.001;
        public const double MaxWidthToHeightRatio = 1000;
        public const double DefaultAspectRatio = 0.5;

        public const double MinXDimension = 0.01;
        public const double MaxXDimension = 100;

        public const double DefaultWidthToHeightRatio = 3.0;
        public const double DefaultXDimension = 0.25;

        #endregion // public const members

        #region public static members

        /// <summary>
        /// Maps an ECI number to a Windows code page, for example 26 to 65001 (UTF-8). Only keys
        /// -1, 0 to 11, 13, 15, 17 and 20 to 30 exist, so the indexer throws KeyNotFoundException
        /// for any other number; use ContainsKey or TryGetValue first.
        /// </summary>
        public static readonly Dictionary<int, int> CodePageByEci;
        /// <summary>
        /// Holds a name for exactly the same keys as CodePageByEci, so one key test covers both
        /// tables.
        /// </summary>
        public static readonly Dictionary<int, string> EncodingNameByEci;

        /// <summary>
        /// Every char from 0 to 255 in order, so the character at index i has code i; usable as a
        /// validChars set for the whole single-byte range.
        /// </summary>
        public static string AsciiChars;
        #endregion // public static members

        #region static public constructor
        static BarcodeAlgorithm()
        {
            CodePageByEci = new Dictionary<int, int>();
            CodePageByEci[-1] = 28591;
            CodePageByEci[0] = 437;
            CodePageByEci[1] = 28591;
            // ECI 2 and 3 copy the values of 0 and 1, so those keys must be assigned first or the
            // indexer throws; the name table below follows the same order rule.
            CodePageByEci[2] = CodePageByEci[0];
            CodePageByEci[3] = CodePageByEci[1];
            CodePageByEci[4] = 28592;
            CodePageByEci[5] = 28593;
            CodePageByEci[6] = 28594;
            CodePageByEci[7] = 28595;
            CodePageByEci[8] = 28596;
            CodePageByEci[9] = 28597;
            CodePageByEci[10] = 28598;
            CodePageByEci[11] = 28599;
            CodePageByEci[13] = 874;
            CodePageByEci[15] = 28603;
            CodePageByEci[17] = 28605;
            CodePageByEci[20] = 932;
            CodePageByEci[21] = 1250;
            CodePageByEci[22] = 1251;
            CodePageByEci[23] = 1252;
            CodePageByEci[24] = 1256;
            CodePageByEci[25] = 1200;
            CodePageByEci[26] = 65001;
            CodePageByEci[27] = 20127;
            CodePageByEci[28] = 950;
            CodePageByEci[29] = 936;
            CodePageByEci[30] = 949;

            EncodingNameByEci = new Dictionary<int, string>();
            EncodingNameByEci[-1] = "iso-8859-1";
            EncodingNameByEci[0] = "Cp437";
            EncodingNameByEci[1] = EncodingNameByEci[-1];
            EncodingNameByEci[2] = "Cp437";
            EncodingNameByEci[3] = EncodingNameByEci[1];
            EncodingNameByEci[4] = "iso-8859-2";
            EncodingNameByEci[5] = "iso-8859-3";
            EncodingNameByEci[6] = "iso-8859-4";
            EncodingNameByEci[7] = "iso-8859-5";
            EncodingNameByEci[8] = "iso-8859-6";
            EncodingNameByEci[9] = "iso-8859-7";
            EncodingNameByEci[10] = "iso-8859-8";
            EncodingNameByEci[11] = "iso-8859-9";
            EncodingNameByEci[13] = "iso-8859-11";
            EncodingNameByEci[15] = "iso-8859-13";
            EncodingNameByEci[17] = "iso-8859-15";
            EncodingNameByEci[20] = "shift_jis";
            EncodingNameByEci[21] = "windows-1250";
            EncodingNameByEci[22] = "windows-1251";
            EncodingNameByEci[23] = "windows-1252";
            EncodingNameByEci[24] = "windows-1256";
            EncodingNameByEci[25] = "ISO-10646-UCS-2";
            EncodingNameByEci[26] = "UTF-8";
            EncodingNameByEci[27] = "ISO646-US";
            EncodingNameByEci[28] = "Big5";
            EncodingNameByEci[29] = "gb2312";
            EncodingNameByEci[30] = "KSC5601";
            int i;
            StringBuilder builder = new StringBuilder();
            for (i = 0; i < 256; i++)
            {
                builder.Append((char)i);
            }
            AsciiChars = builder.ToString();

        }
        #endregion

        #region public static members

        /// <summary>
        /// Converts an input number from "from" to "to" 
        /// </summary>
        /// <param name="to">Radix converting to. </param>
        /// <param name="text">The number we want to convert. </param>
        /// <param name="from">Radix converting from. </param>
        /// <returns>string</returns>
        public static string BaseConvert(int to, string text, int from)
        {
            // Digits map '0'-'9' to 0-9 and 'A' onward to 10 upward, so upper-casing lets
            // lowercase hex through. The input must hold only digits valid in base from; this is
            // not checked.
            text = text.ToUpper();
            int len = text.Length;
            int[] m = new int[len];
            int count = 0;
            for (int i = text.Length - 1; i >= 0; i--)
            {
                // m holds the digits least significant first: "255" becomes [5, 5, 2].
                m[count++] = text[i] <= '9' ? text[i] - '0' : 10 + (text[i] - 'A');
            }

            // l is the result's digit capacity, len times (from/to + 1); the 10 extra cells give
            // carries room past l. For three decimal digits converted to base 16, l is 3.
            int l = len * (from / to + 1);
            int[] x = new int[l + 10];
            int[] res = new int[l + 10];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = 0;
            }

            for (int i = 0; i < x.Length; i++)
            {
                x[i] = 0;
            }

            // x holds from to the power i in base-to digits, least significant first, starting at
            // 1; res accumulates the sum of m[i] times x in the same form.
            x[0] = 1;
            for (int i = 0; i < len; i++)
            {
                // Adds m[i] times each digit of x into res and pushes carries upward at once, so
                // every cell stays below to.
                for (int j = 0; j < l; j++)
                {
                    res[j] += x[j] * m[i];
                    int s = res[j];
                    int k = j;
                    do
                    {
                        int t = s / to;
                        res[k] = s - t * to;
                        k++;
                        res[k] += t;
                        s = res[k];
                    }
                    while (s >= to);
                }

                // Multiplies x by from and renormalises it for the next, more significant digit.
                // Trace for "255" to base 16: res is [5] and x becomes 10; then res[0] is 55,
                // stored as 7 with carry 3, and x is 100, stored as [4, 6]; the last digit adds 2
                // times [4, 6], giving [15, 15], printed "FF".
                for (int tmp = 0; tmp < l; tmp++)
                {
                    x[tmp] = x[tmp] * from;
                }

                for (int tmp = 0; tmp < l; tmp++)
                {
                    int s = x[tmp];
                    int k = tmp;
                    do
                    {
                        int t = s / to;
                        x[k] = s - t * to;
                        k++;
                        x[k] += t;
                        s = x[k];
                    }
                    while (s >= to);
                }
            }

            StringBuilder ret = new StringBuilder();

            bool start = false;
            // Prints from the top cell down, skipping leading zeros; values 10 and up print as 'A'
            // onward.
            for (int i = l; i >= 0; i--)
            {
                if (res[i] != 0)
                {
                    start = true;
                }

                if (start)
                {
                    if (res[i] < 10)
                    {
                        ret.Append((char)(res[i] + '0'));
                    }
                    else
                    {
                        ret.Append((char)(res[i] + 'A' - 10));
                    }
                }
            }

            // A zero input prints nothing, so "0" is returned instead of an empty string.
            if (string.IsNullOrEmpty(ret.ToString()))
            {
                return "0";
            }

            return ret.ToString();
        }

        #endregion // public static members

        #region internal static members

        #region Public internal methods
        /// <summary>
        /// Calculates the power of a number. 
        /// </summary>
        /// <param name="baseValue">Value to power. </param>
        /// <param name="powerValue">The power. </param>
        /// <returns>int</returns>
        internal static int Pow(int baseValue, int powerValue)
        {
            // Multiplies powerValue times, so a zero or negative power gives 1; Pow(2, 10) is
            // 1024.
            int result = 1;
            for (; powerValue > 0; powerValue--)
            {
                result *= baseValue;
            }

            return result;
        }

        /// <summary>
        /// Returns the reversed order of the value's bits. 
        /// </summary>
        /// <param name="value">The value to be reversed. </param>
        /// <returns>int</returns>
        internal static int ReverseInt(int value)
        {
            // Reads only the low 16 bits and writes them in reverse order: 1 becomes 32768, and 6
            // (bits 1 and 2) becomes 24576 (bits 14 and 13).
            int rev = 0;
            for (int i = 0; i < 16; i++)
            {
                rev <<= 1;
                rev |= value & 1;
                value >>= 1;
            }

            return rev;
        }

        /// <summary>
        /// Converts a given hex value to integer. 
        /// </summary>
        /// <param name="value">Hex string. </param>
        /// <returns>int</returns>
        internal static int ConvertHexToIntValue(string value)
        {
            // HexNumber allows no "0x" prefix, and eight-digit values above 7FFFFFFF come back
            // negative ("FFFFFFFF" gives -1); longer strings need ConvertHexToDecimalValue.
            return int.Parse(value, NumberStyles.HexNumber, CultureInfoHelper.CultureToUse);
        }
        #endregion // Public internal methods

        #region Base conversions

        /// <summary>
        /// Converts Decimal to Hex. 
        /// </summary>
        /// <param name="number">The decimal number. </param>
        /// <returns>string</returns>
        internal static string ConvertDecimalToHexValue(string number)
        {
            // Works on strings of any length: "255" gives "FF", and the reverse call accepts "ff".
            return BaseConvert(16, number, 10);
        }

        /// <summary>
        /// Converts Hex to Decimal. 
        /// </summary>
        /// <param name="hex">The hex number. </param>
        /// <returns>string</returns>
        internal static string ConvertHexToDecimalValue(string hex)
        {
            return BaseConvert(10, hex, 16);
        }
        #endregion
        #endregion // internal static members

        #region public static members

        #region Public methods

        /// <summary>
        /// Performs divide operation over number and divider strings.
        /// </summary>
        /// <param name="number">The number string.</param>
        /// <param name="divider">The divider number.</param>
        /// <returns>Returns the remainder of the division as string.</returns>
        public static string GetRemainder(string number, int divider)
        {
            // A zero divider or empty number gives an empty string, not an exception.
            if (divider == 0 || string.IsNullOrEmpty(number))
            {
                return string.Empty;
            }

            int currentLength = divider.ToString().Length;

            // A dividend already below the divider is its own remainder and is returned unchanged,
            // leading zeros included.
            if (number.Length < currentLength || (number.Length == currentLength && int.Parse(number) < divider))
            {
                return number;
            }

            string dividendResult;

            // Long division by hand: take a slice as wide as the divider, widen it by one digit if
            // it is too small, replace it by its remainder and repeat. Trace for "1234" and 7: 12
            // leaves "534", 53 leaves "44", 44 leaves "2", and 2 is returned. Non-digit text makes
            // int.Parse throw.
            do
            {
                int result = int.Parse(number.Substring(0, currentLength));

                if ((result / divider) > 0)
                {
                    dividendResult = number.Substring(currentLength);
                }
                else
                {
                    result = int.Parse(number.Substring(0, currentLength + 1));
                    dividendResult = number.Substring(currentLength + 1);
                }

                number = result % divider + dividendResult;

                if (number.Length <= currentLength && int.Parse(number) < divider)
                {
                    return number;
                }
            }

            while (!string.IsNullOrEmpty(dividendResult));

            return dividendResult;
        }

        /// <summary>
        /// Performs divide operation over number and divider strings.
        /// </summary>
        /// <param name="number">The number string.</param>
        /// <param name="divider">The divider number.</param>
        /// <returns>Returns the quotient of the division as string.</returns>
        public static string GetQuotient(string number, int divider)
        {
            if (divider == 0 || string.IsNullOrEmpty(number))
            {
                return string.Empty;
            }

            int currentLength = divider.ToString().Length;

            // A dividend below the divider gives quotient "0"; empty input and zero divider give
            // an empty string, as in GetRemainder.
            if (number.Length < currentLength || (number.Length == currentLength && int.Parse(number) < divider))
            {
                return "0";
            }

            StringBuilder resultNumber = new StringBuilder();

            string dividendResult;
            // zerosLength counts how many digits the last remainder falls short of the divider's
            // width; those places can owe zeros in the quotient.
            int zerosLength = 0;

            // Same slicing as GetRemainder, but each step appends the slice's quotient. Trace for
            // "1236" and 12: slice 12 appends "1" with remainder 0, so zerosLength is 1 and number
            // is "036"; slice 03 is too small, so "0" is appended, the slice widens to 036, and
            // 36/12 appends "3", giving "103".
            do
            {
                int result = int.Parse(number.Substring(0, currentLength));

                if ((result / divider) > 0)
                {
                    dividendResult = number.Substring(currentLength);

                    if (zerosLength > 1)
                    {
                        for (int i = 1; i < zerosLength; i++)
                        {
                            resultNumber.Append("0");
                        }
                    }
                }

                else if (zerosLength > 0)
                {
                    for (int i = 0; i < zerosLength; i++)
                    {
                        resultNumber.Append("0");
                    }

                    int sameLength = currentLength + zerosLength > number.Length ? number.Length : currentLength + zerosLength;

                    result = int.Parse(number.Substring(0, sameLength));
                    dividendResult = number.Substring(sameLength);
                }
                else
                {
                    result = int.Parse(number.Substring(0, currentLength + 1));
                    dividendResult = number.Substring(currentLength + 1);
                }

                resultNumber.Append((result / divider).ToString());
                int remainder = result % divider;
                zerosLength = remainder.ToString().Length == currentLength ? 0 : currentLength - remainder.ToString().Length;
                number = remainder.ToString() + dividendResult;

                if (number.Length <= currentLength && int.Parse(number) < divider)
                {
                    // dif appends zeros for quotient places still owed by the leftover; in the
                    // "1236" trace it is 1 + 1 - 2 = 0.
                    int dif = number.Length + zerosLength - currentLength;

                    if (dif > 0)
                    {
                        for (int i = 0; i < dif; i++)
                        {
                            resultNumber.Append("0");
                        }
                    }

                    break;
                }
            }
            while (!string.IsNullOrEmpty(dividendResult));

            return (resultNumber.ToString());
        }

        /// <summary>
        /// Validates a code string. 
        /// </summary>
        /// <param name="code">The string value to be validated. </param>
        /// <param name="validChars">The true value for every char in the given string. </param>
        /// <returns>bool</returns>
        public static bool AreCharsValid(string code, string validChars)
        {
            // Null or empty code and an empty allowed set both count as invalid; each character is
            // found by linear search in validChars.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(validChars))
            {
                return false;
            }

            for (int i = 0; i < code.Length; i++)
            {
                bool isValid = false;
                for (int j = 0; j < validChars.Length; j++)
                {
                    if (code[i].Equals(validChars[j]))
                    {
                        isValid = true;
                        break;
                    }
                }

                if (!isValid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the bytes of string. 
        /// </summary>
        /// <returns>bool</returns>
        internal static bool AreCharsValid(byte[] dataBytes, string validString, Encoding encoding)
        {
            // Unlike the string overload, an empty byte array returns true. Each data byte must
            // equal some byte of validString under the given encoding, so a multi-byte character
            // allows each of its bytes singly.
            foreach (byte dataByte in dataBytes)
            {
                bool isValid = false;
                byte[] validBytes = encoding.GetBytes(validString);
                foreach (byte validByte in validBytes)
                {
                    if (dataByte.Equals(validByte))
                    {
                        isValid = true;
                        break;
                    }
                }

                if (!isValid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the length of the numeric code. 
        /// </summary>
        /// <param name="code">The code to be validated. </param>
        /// <param name="length">The length to be valid. </param>
        /// <returns>bool</returns>
        public static bool ValidateNumericCodeLength(string code, int length)
        {
            // Needs the exact length and only ASCII digits 0 to 9; other Unicode digits fail.
            if (string.IsNullOrEmpty(code) || code.Length != length)
            {
                return false;
            }

            return BarcodeAlgorithm.AreCharsValid(code, BarcodeAlgorithm.NumericChars);
        }
        /// <summary>
        /// Count consecutive decimals
        /// </summary>
        /// <param name="msg">The message in which should search for decimal digits.</param>
        /// <param name="startPos">The position in the message at which to start the counting.</param>
        /// <returns>number of consecutive digits starting from input position</returns>
        public static int CountConsecutiveDigits(string msg, int startPos)
        {
            // A startPos at or past the end gives 0. char.IsDigit also accepts non-ASCII digits.
            // The break at the end keeps msg[currPos] in range, since the loop condition reads the
            // character before testing the index.
            int n = 0;
            int currPos = startPos;
            if (startPos < msg.Length)
            {
                while (char.IsDigit(msg[currPos]) && currPos < msg.Length)
                {
                    n++;
                    currPos++;
                    if (currPos == msg.Length)
                    {
                        break;
                    }
                }
            }

            return n;
        }
        #endregion
        #endregion // public static members
    }

    /// <summary>
    /// Supplements base encoding algorithm logic.
    /// </summary>
    internal class BarcodeEncodedAlgorithm : BarcodeAlgorithm
    {
        #region Fields

        /// <summary>
        /// Set by the constructor and exposed to subclasses only through SRP.
        /// </summary>
        private SR _sr;
        #endregion

        #region Properties (Public)
        private XamBarcode Barcode { get; set; }
        protected SR SRP
        {
            get
            {
                return this._sr;
            }
        }
        #endregion

        #region Constructor

        public BarcodeEncodedAlgorithm(XamBarcode barcode, SR sr)
        {
            this._sr = sr;
            this.Barcode = barcode;
        }
        #endregion // Constructor

        #region Methods (Public)
        public Encoding GetEncoding(int codePage)
        {
            return Encoding.GetEncoding(codePage);
        }

        public Encoding GetEncoding(string name)
        {
            // Encoding.GetEncoding throws ArgumentException for an unknown name.
            return Encoding.GetEncoding(name);
        }

        /// <summary>
        /// Reads count fields of width bits each, big-endian, from base64 data.
        /// </summary>
        internal static int[] ReadBitFields(string data, int count, int width)
        {
            byte[] bytes = Convert.FromBase64String(data);
            int[] fields = new int[count];
            int bit = 0;
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < width; j++, bit++)
                {
                    fields[i] = (fields[i] << 1) | ((bytes[bit >> 3] >> (7 - (bit & 7))) & 1);
                }
            }

            return fields;
        }
        #endregion
    } 
}
