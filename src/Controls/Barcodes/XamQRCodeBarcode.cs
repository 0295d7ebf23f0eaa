/*
 * The QR code engine (ISO/IEC 18004, model 2). Data is written in one segment of numeric,
 * alphanumeric, byte or Kanji mode, after an optional ECI header and FNC1 indicator, into the
 * smallest version that holds it at the chosen error correction level, or into the forced one.
 * The codewords are split into blocks, given Reed-Solomon check words over GF(256) and interleaved,
 * then placed with the function patterns; of the eight masks the one with the lowest penalty is
 * kept. The symbol is drawn with a quiet zone of four modules.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Holds the QR settings of a barcode and draws it. Draw gets the module matrix from a new
    /// QRCodeEncoder, which reads these properties while it encodes, so each setting takes effect
    /// on the next draw.
    /// </summary>
    internal class XamQRCodeBarcode : XamBarcode
    {
        #region Fields
        /// <summary>
        /// Read only when Fnc1Mode is Industry. GetBits writes two digits as their number (for
        /// example "37" as 37) and one letter as its character code plus 100; anything else throws
        /// InvalidApplicationIndicator.
        /// </summary>
        private string applicationIndicator = string.Empty;
        /// <summary>
        /// Only Show writes the ECI header bits. The code page that turns Byte data into bytes
        /// comes from EciNumber whether the header is shown or not.
        /// </summary>
        private HeaderDisplayMode eciHeaderDisplayMode = HeaderDisplayMode.Hide;
        /// <summary>
        /// Must be a key of CodePageByEci, or Encode throws InvalidEciNumber before any other work.
        /// </summary>
        private int eciNumber = 3;
        /// <summary>
        /// Undefined lets the encoder pick the first of Numeric, Alphanumeric, Kanji and Byte that
        /// can hold the text. A forced mode that can't hold the text throws InvalidCharacters.
        /// </summary>
        private EncodingMode encodingMode = EncodingMode.Undefined;
        /// <summary>
        /// Cast to int, this indexes the rows of the encoder's tables and LevelFormatBits, so its
        /// values must run 0 to 3 in the order L, M, Q, H.
        /// </summary>
        private QRCodeErrorCorrectionLevel errorCorrectionLevel = QRCodeErrorCorrectionLevel.Medium;
        /// <summary>
        /// Gs1 passes Data through Gs1Helper and writes FNC1 indicator 5; Industry writes indicator
        /// 9 and ApplicationIndicator; None adds nothing.
        /// </summary>
        private Fnc1Mode fnc1Mode = Fnc1Mode.None;
        /// <summary>
        /// Undefined makes Encode try versions 1 to 40 and keep the first that fits. Any other
        /// value, cast to int, is the only version tried.
        /// </summary>
        private SizeVersion sizeVersion = SizeVersion.Undefined;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the application indicator that follows FNC1 in the industry mode: one
        /// letter or two digits.
        /// </summary>
        public string ApplicationIndicator
        {
            get { return this.applicationIndicator; }
            set { this.SetValue(ref this.applicationIndicator, value); }
        }

        public HeaderDisplayMode EciHeaderDisplayMode
        {
            get { return this.eciHeaderDisplayMode; }
            set { this.SetValue(ref this.eciHeaderDisplayMode, value); }
        }

        /// <summary>
        /// Gets or sets the ECI whose code page encodes byte data.
        /// </summary>
        public int EciNumber
        {
            get { return this.eciNumber; }
            set { this.SetValue(ref this.eciNumber, value); }
        }

        public EncodingMode EncodingMode
        {
            get { return this.encodingMode; }
            set { this.SetValue(ref this.encodingMode, value); }
        }

        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return this.errorCorrectionLevel; }
            set { this.SetValue(ref this.errorCorrectionLevel, value); }
        }

        public Fnc1Mode Fnc1Mode
        {
            get { return this.fnc1Mode; }
            set { this.SetValue(ref this.fnc1Mode, value); }
        }

        public SizeVersion SizeVersion
        {
            get { return this.sizeVersion; }
            set { this.SetValue(ref this.sizeVersion, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each row is scanned left to right, and every run of adjacent dark modules is filled as
        /// one rectangle one module high. For example, a row starting dark, dark, light, dark gives
        /// a rectangle of width 2 at column 0 and one of width 1 at column 3.
        /// </summary>
        protected override void Draw(IBarcodeContainer container)
        {
            bool[,] modules = new QRCodeEncoder(this, this.SRP).Encode();
            int size = modules.GetLength(0);
            // Four light modules of quiet zone on each side: a version 1 matrix of 21 modules
            // gives a 29 by 29 symbol.
            container.SetSymbolSize(size + 8, size + 8);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    int start = x;
                    // Extends the run while modules stay dark. When it stops on a light module,
                    // the for loop's own increment steps past that module.
                    while (x < size && modules[y, x])
                    {
                        x++;
                    }

                    if (x > start)
                    {
                        // The offset of 4 moves the run past the quiet zone.
                        container.FillRectangle(start + 4, y + 4, x - start, 1);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Turns the settings and data of a XamQRCodeBarcode into the module matrix.
    /// </summary>
    internal class QRCodeEncoder : BarcodeEncodedAlgorithm
    {
        #region Tables
        /// <summary>
        /// The position of a character in this string is the value Alphanumeric mode writes.
        /// GetBits packs pairs in base 45, so the order of the characters is part of the encoding.
        /// </summary>
        internal const string QRAlphanumericChars = AlphanumericChars + " $%*+-./:";

        // Check words per block and number of blocks, by error correction level (L, M, Q, H) and version.
        private static readonly int[][] CheckwordsPerBlock =
        {
            new[] { 0, 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { 0, 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
            new[] { 0, 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { 0, 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 }
        };

        /// <summary>
        /// Both tables are indexed as [level][version]. Column 0 is unused, since versions start at
        /// 1. For example, version 5 at level Q has 4 blocks of 18 check words each.
        /// </summary>
        private static readonly int[][] BlockCount =
        {
            new[] { 0, 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
            new[] { 0, 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
            new[] { 0, 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
            new[] { 0, 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 }
        };

        // Mode indicators and character count lengths for versions 1-9, 10-26 and 27-40, by EncodingMode.
        private static readonly int[] ModeIndicators = { 0, 1, 2, 4, 8 };
        /// <summary>
        /// Indexed by (int)EncodingMode: row 0 (Undefined) is null because GetText always replaces
        /// Undefined before these are read. The columns give the count width for versions 1-9,
        /// 10-26 and 27-40.
        /// </summary>
        private static readonly int[][] CountBits =
        {
            null,
            new[] { 10, 12, 14 },
            new[] { 9, 11, 13 },
            new[] { 8, 16, 16 },
            new[] { 8, 10, 12 }
        };

        // The format bits of levels L, M, Q, H.
        private static readonly int[] LevelFormatBits = { 1, 0, 3, 2 };
        #endregion

        #region Fields
        private readonly XamQRCodeBarcode barcode;
        /// <summary>
        /// One field instance serves GetGenerator and the Reed-Solomon division, so the generator
        /// and the check words come from the same arithmetic.
        /// </summary>
        private readonly Gf256 gf = new Gf256(285);
        /// <summary>
        /// The matrix state below is set up by Build for one version and reused by every drawing,
        /// masking and scoring step after it.
        /// </summary>
        private int size;
        private bool[,] modules;
        /// <summary>
        /// Marks function modules. PlaceCodewords and ApplyMask skip every module marked here; only
        /// Set marks them.
        /// </summary>
        private bool[,] isFunction;
        #endregion

        public QRCodeEncoder(XamQRCodeBarcode barcode, SR sr)
            : base(barcode, sr)
        {
            this.barcode = barcode;
        }

        #region Encoding
        /// <summary>
        /// Returns the dark modules of the symbol, [row, column], without the quiet zone.
        /// </summary>
        public bool[,] Encode()
        {
            // The ECI is checked before Data is read, even when the header is hidden, because its
            // code page is needed for Byte mode.
            if (!CodePageByEci.ContainsKey(this.barcode.EciNumber))
            {
                throw this.barcode.Error("InvalidEciNumber");
            }

            Encoding encoding = this.GetEncoding(CodePageByEci[this.barcode.EciNumber]);
            EncodingMode mode;
            string text = this.GetText(encoding, out mode);
            int[] values = this.GetValues(text, mode, encoding);

            int level = (int)this.barcode.ErrorCorrectionLevel;
            // Example: with SizeVersion Undefined the loop runs from version 1 to 40 and returns
            // the smallest version that fits; with a forced version, first equals last and a
            // too-long text throws DataTooLong at once.
            int first = this.barcode.SizeVersion == SizeVersion.Undefined ? 1 : (int)this.barcode.SizeVersion;
            int last = this.barcode.SizeVersion == SizeVersion.Undefined ? 40 : first;
            for (int version = first; version <= last; version++)
            {
                // The bits are rebuilt for each version because the character count field grows at
                // versions 10 and 27.
                List<bool> bits = this.GetBits(values, mode, version);
                int dataCodewords = GetDataCodewords(version, level);
                // The segment only has to fit the data capacity; GetCodewords shortens the
                // terminator if fewer than four bits are left.
                if (bits.Count <= dataCodewords * 8)
                {
                    return this.Build(version, level, this.GetCodewords(bits, dataCodewords, version, level));
                }
            }

            throw this.barcode.Error("DataTooLong");
        }

        /// <summary>
        /// Applies the FNC1 mode to Data and chooses the encoding mode that writes it.
        /// </summary>
        private string GetText(Encoding encoding, out EncodingMode mode)
        {
            string text = this.barcode.Data;
            mode = this.barcode.EncodingMode;
            if (this.barcode.Fnc1Mode == Fnc1Mode.Gs1)
            {
                // Gs1Helper is called first with '%' as the separator. If the text will end up as
                // bytes (Byte forced, or Undefined with characters outside the alphanumeric set),
                // it is called again on the raw Data with the group separator 0x1D instead.
                text = Gs1Helper.VerifyApplicationIdentifier(this.barcode.Data, '%');
                if (mode == EncodingMode.Byte || (mode == EncodingMode.Undefined && !AreCharsValid(text, QRAlphanumericChars)))
                {
                    text = Gs1Helper.VerifyApplicationIdentifier(this.barcode.Data, (char)0x1D);
                }

                // An empty result from Gs1Helper means the GS1 data was not accepted.
                if (text.Length == 0)
                {
                    throw this.barcode.Error("InvalidGs1Data");
                }
            }

            // The checks go from the most compact mode to the least: "12345" becomes Numeric,
            // "AB-12" Alphanumeric, and text with lowercase letters goes on to the Kanji test and
            // then Byte.
            if (mode == EncodingMode.Undefined)
            {
                if (AreCharsValid(text, NumericChars))
                {
                    mode = EncodingMode.Numeric;
                }
                else if (AreCharsValid(text, QRAlphanumericChars))
                {
                    mode = EncodingMode.Alphanumeric;
                }
                else if (this.IsKanji(text))
                {
                    mode = EncodingMode.Kanji;
                }
                else
                {
                    mode = EncodingMode.Byte;
                }
            }

            return text;
        }

        /// <summary>
        /// Every character must map, under code page 932, to exactly two bytes that decode back to
        /// the same character. The pair must fall in 0x8140-0x9FFC or 0xE040-0xEBBF, the two ranges
        /// Kanji mode can compress. An empty string passes, since the loop never runs.
        /// </summary>
        private bool IsKanji(string text)
        {
            Encoding shiftJis = this.GetEncoding(932);
            foreach (char c in text)
            {
                byte[] bytes = shiftJis.GetBytes(c.ToString());
                if (bytes.Length != 2 || shiftJis.GetString(bytes) != c.ToString())
                {
                    return false;
                }

                int value = (bytes[0] << 8) | bytes[1];
                if (!((value >= 0x8140 && value <= 0x9FFC) || (value >= 0xE040 && value <= 0xEBBF)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the values the mode writes: digits, alphanumeric indexes, bytes or Kanji
        /// values; throws when the mode can't hold the text.
        /// </summary>
        private int[] GetValues(string text, EncodingMode mode, Encoding encoding)
        {
            // Byte mode can't throw on characters. Numeric and Alphanumeric recheck the set
            // because the mode may be forced, and Kanji rechecks for the same reason.
            List<int> values = new List<int>();
            if (mode == EncodingMode.Numeric || mode == EncodingMode.Alphanumeric)
            {
                string chars = mode == EncodingMode.Numeric ? NumericChars : QRAlphanumericChars;
                if (!AreCharsValid(text, chars))
                {
                    throw this.barcode.Error("InvalidCharacters");
                }

                foreach (char c in text)
                {
                    values.Add(chars.IndexOf(c));
                }
            }
            else if (mode == EncodingMode.Kanji)
            {
                if (!this.IsKanji(text))
                {
                    throw this.barcode.Error("InvalidCharacters");
                }

                // IsKanji has just shown that every character gives two bytes, so the byte count
                // is even and bytes[i + 1] always exists.
                byte[] bytes = this.GetEncoding(932).GetBytes(text);
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    int value = (bytes[i] << 8) | bytes[i + 1];
                    // Subtracts the range base and folds the two bytes into 13 bits. For example,
                    // 0x935F minus 0x8140 gives 0x121F, and 0x12 * 0xC0 + 0x1F = 3487. Likewise
                    // 0xE4AA minus 0xC140 gives 0x236A, which becomes 35 * 192 + 106 = 6826.
                    value -= value <= 0x9FFC ? 0x8140 : 0xC140;
                    values.Add(((value >> 8) * 0xC0) + (value & 0xFF));
                }
            }
            else
            {
                byte[] bytes = encoding.GetBytes(text);
                // Characters the code page can't represent come back changed after the round trip,
                // so a mismatch means the text doesn't fit the chosen ECI's encoding.
                if (encoding.GetString(bytes) != text)
                {
                    throw this.barcode.Error("InvalidCharacters");
                }

                foreach (byte b in bytes)
                {
                    values.Add(b);
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Writes the ECI header, the FNC1 indicator and the data segment for a version.
        /// </summary>
        private List<bool> GetBits(int[] values, EncodingMode mode, int version)
        {
            List<bool> bits = new List<bool>();
            // The ECI header is the mode indicator 0111 followed by the ECI number in 8, 16 or 24
            // bits. The leading bits 0, 10 and 110 tell a reader which length is used. For
            // example, 26 is written in 8 bits and 200 as 0x8000 | 200 in 16 bits.
            if (this.barcode.EciHeaderDisplayMode == HeaderDisplayMode.Show)
            {
                int eci = this.barcode.EciNumber;
                Append(bits, 7, 4);
                if (eci < 128)
                {
                    Append(bits, eci, 8);
                }
                else if (eci < 16384)
                {
                    Append(bits, 0x8000 | eci, 16);
                }
                else
                {
                    Append(bits, 0xC00000 | eci, 24);
                }
            }

            if (this.barcode.Fnc1Mode == Fnc1Mode.Gs1)
            {
                // Written after the ECI header and before the mode indicator of the data segment.
                Append(bits, 5, 4);
            }
            else if (this.barcode.Fnc1Mode == Fnc1Mode.Industry)
            {
                string indicator = this.barcode.ApplicationIndicator ?? string.Empty;
                Append(bits, 9, 4);
                if (indicator.Length == 2 && AreCharsValid(indicator, NumericChars))
                {
                    Append(bits, int.Parse(indicator, CultureInfoHelper.CultureToUse), 8);
                }
                else if (indicator.Length == 1 && ((indicator[0] >= 'a' && indicator[0] <= 'z') || (indicator[0] >= 'A' && indicator[0] <= 'Z')))
                {
                    Append(bits, indicator[0] + 100, 8);
                }
                else
                {
                    throw this.barcode.Error("InvalidApplicationIndicator");
                }
            }

            Append(bits, ModeIndicators[(int)mode], 4);
            // The count is the number of values: digits, characters, bytes or Kanji. Example: a
            // Numeric count takes 10 bits at version 9 and 12 bits at version 10, and a Byte count
            // grows from 8 to 16.
            Append(bits, values.Length, CountBits[(int)mode][version < 10 ? 0 : version < 27 ? 1 : 2]);
            if (mode == EncodingMode.Numeric)
            {
                // Digits go in groups of three as 10 bits, with a last group of two as 7 bits or
                // one as 4 bits. So "12345" becomes 123 in 10 bits and 45 in 7 bits.
                for (int i = 0; i < values.Length; i += 3)
                {
                    int n = Math.Min(3, values.Length - i);
                    int group = 0;
                    for (int j = 0; j < n; j++)
                    {
                        group = (group * 10) + values[i + j];
                    }

                    Append(bits, group, (n * 3) + 1);
                }
            }
            else if (mode == EncodingMode.Alphanumeric)
            {
                for (int i = 0; i < values.Length; i += 2)
                {
                    if (i + 1 < values.Length)
                    {
                        // A pair is written as first * 45 + second. The largest, 44 * 45 + 44 =
                        // 2024, fits in 11 bits. An odd last character takes 6 bits.
                        Append(bits, (values[i] * 45) + values[i + 1], 11);
                    }
                    else
                    {
                        Append(bits, values[i], 6);
                    }
                }
            }
            else
            {
                foreach (int value in values)
                {
                    Append(bits, value, mode == EncodingMode.Kanji ? 13 : 8);
                }
            }

            return bits;
        }

        /// <summary>
        /// Writes the low count bits of value, most significant first. Higher bits are ignored, and
        /// a count of 0 writes nothing, which happens to the terminator when the data exactly fills
        /// the capacity.
        /// </summary>
        private static void Append(List<bool> bits, int value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bits.Add(((value >> i) & 1) != 0);
            }
        }

        /// <summary>
        /// Example: version 5 at level Q has 134 codewords in all, minus 4 blocks of 18 check
        /// words, which leaves 62 data codewords.
        /// </summary>
        private static int GetDataCodewords(int version, int level)
        {
            return GetTotalCodewords(version) - (CheckwordsPerBlock[level][version] * BlockCount[level][version]);
        }

        /// <summary>
        /// Counts the codewords of a version: the modules left after the function patterns,
        /// format and version information, over eight.
        /// </summary>
        private static int GetTotalCodewords(int version)
        {
            // Counts the modules of the (4v + 17)-square, less the finder, separator, timing,
            // format and alignment areas, less version information from version 7 on. Example:
            // version 1 gives 208 modules and 26 codewords; version 7 gives 1744 - 140 - 36 = 1568
            // modules and 196 codewords. Leftover bits, 7 for version 5, are lost in the division.
            int result = (((16 * version) + 128) * version) + 64;
            if (version >= 2)
            {
                int alignments = (version / 7) + 2;
                result -= (((25 * alignments) - 10) * alignments) - 55;
                if (version >= 7)
                {
                    result -= 36;
                }
            }

            return result / 8;
        }

        /// <summary>
        /// Ends the bits with the terminator and pad codewords, splits them into blocks, adds each
        /// block's check words and interleaves the blocks.
        /// </summary>
        private int[] GetCodewords(List<bool> bits, int dataCodewords, int version, int level)
        {
            // Up to four zero bits; fewer when the capacity runs out first.
            int terminator = Math.Min(4, (dataCodewords * 8) - bits.Count);
            Append(bits, 0, terminator);
            // Zero bits up to the next byte boundary, so the pad codewords start whole.
            Append(bits, 0, (8 - (bits.Count % 8)) % 8);
            // The XOR with 0xEC ^ 0x11 swaps pad between 0xEC and 0x11 on each pass, giving 0xEC,
            // 0x11, 0xEC and so on until the capacity is full.
            for (int pad = 0xEC; bits.Count < dataCodewords * 8; pad ^= 0xEC ^ 0x11)
            {
                Append(bits, pad, 8);
            }

            int blocks = BlockCount[level][version];
            int checkwords = CheckwordsPerBlock[level][version];
            int shortLength = dataCodewords / blocks;
            int longBlocks = dataCodewords % blocks;
            int[] generator = this.GetGenerator(checkwords);
            ReedSolomon reedSolomon = new ReedSolomon(this.SRP);
            int[][] blockWords = new int[blocks][];
            int position = 0;
            for (int b = 0; b < blocks; b++)
            {
                // Short blocks come first, and the last longBlocks blocks hold one extra data
                // word. Example: 62 data codewords in 4 blocks give lengths 15, 15, 16 and 16.
                int length = shortLength + (b >= blocks - longBlocks ? 1 : 0);
                blockWords[b] = new int[length + checkwords];
                for (int i = 0; i < length; i++, position++)
                {
                    int value = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        // Rebuilds codeword number position from its eight bits, most significant
                        // first.
                        value = (value << 1) | (bits[(position * 8) + j] ? 1 : 0);
                    }

                    blockWords[b][i] = value;
                }

                // Each block array has room for checkwords words after its length data words. That
                // tail is where the check words are read from below.
                reedSolomon.CalculateCheckwords(blockWords[b], length, checkwords, generator, this.gf);
            }

            List<int> result = new List<int>();
            // Interleaves the data words column by column across the blocks. The extra column i ==
            // shortLength exists only in the long blocks. In the 15, 15, 16, 16 example this is 15
            // rounds of four words plus 2 words from the last two blocks, which gives 62.
            for (int i = 0; i <= shortLength; i++)
            {
                for (int b = 0; b < blocks; b++)
                {
                    if (i < shortLength || b >= blocks - longBlocks)
                    {
                        result.Add(blockWords[b][i]);
                    }
                }
            }

            // Every block has the same number of check words, so they interleave without gaps
            // after all the data words.
            for (int i = 0; i < checkwords; i++)
            {
                for (int b = 0; b < blocks; b++)
                {
                    result.Add(blockWords[b][blockWords[b].Length - checkwords + i]);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns the coefficients, below the leading 1, of the product of (x - a^i) for i from
        /// 0 to degree - 1.
        /// </summary>
        private int[] GetGenerator(int degree)
        {
            // Each pass multiplies by (x + a^i), computed as generator * x plus generator * a^i.
            // In GF(256) adding and subtracting are the same XOR, so this is the product the
            // summary gives. For degree 2 the result is x^2 + 3x + 2.
            int[] generator = Gf256.GetMonomialCoefficients(0, 1);
            for (int i = 0; i < degree; i++)
            {
                generator = GfArithmetics.Sum(
                    this.gf.MultiplyByMonomial(generator, 1, 1),
                    this.gf.MultiplyByMonomial(generator, 0, this.gf.GetALog(i)));
            }

            int[] coefficients = new int[degree];
            // Skips the leading coefficient, which is always 1, so the coefficients are stored
            // highest degree first.
            Array.Copy(generator, 1, coefficients, 0, degree);
            return coefficients;
        }
        #endregion

        #region Matrix
        private bool[,] Build(int version, int level, int[] codewords)
        {
            // Version 1 is 21 modules wide and version 40 is 177.
            this.size = (version * 4) + 17;
            this.modules = new bool[this.size, this.size];
            this.isFunction = new bool[this.size, this.size];
            // The function patterns must be in place before the codewords, because placement goes
            // only to modules not marked in isFunction.
            this.DrawFunctionPatterns(version);
            this.PlaceCodewords(codewords);

            int bestMask = 0;
            int bestPenalty = int.MaxValue;
            for (int mask = 0; mask < 8; mask++)
            {
                // Masking is an XOR, so applying the same mask a second time below restores the
                // unmasked data before the next mask is tried. The format bits are redrawn for
                // each mask because the penalty counts them too.
                this.ApplyMask(mask);
                this.DrawFormatBits(level, mask);
                int penalty = this.GetPenalty();
                if (penalty < bestPenalty)
                {
                    bestPenalty = penalty;
                    bestMask = mask;
                }

                this.ApplyMask(mask);
            }

            // On a tie the lower mask number is kept, since only a strictly lower penalty replaces
            // the best.
            this.ApplyMask(bestMask);
            this.DrawFormatBits(level, bestMask);
            return this.modules;
        }

        /// <summary>
        /// x is the column and y is the row. Every module set here counts as a function module from
        /// then on.
        /// </summary>
        private void Set(int x, int y, bool dark)
        {
            this.modules[y, x] = dark;
            this.isFunction[y, x] = true;
        }

        private void DrawFunctionPatterns(int version)
        {
            // Timing patterns along row 6 and column 6, dark on even indexes. They are drawn first
            // so the finder patterns drawn next overwrite the parts they cover.
            for (int i = 0; i < this.size; i++)
            {
                this.Set(6, i, i % 2 == 0);
                this.Set(i, 6, i % 2 == 0);
            }

            // Finder centres sit three modules in from the corners. The radius-4 square takes in
            // the separator, and DrawSquare clips whatever falls outside the matrix.
            this.DrawSquare(3, 3, 4);
            this.DrawSquare(this.size - 4, 3, 4);
            this.DrawSquare(3, this.size - 4, 4);

            int[] positions = GetAlignmentPositions(version, this.size);
            int count = positions.Length;
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    // Skips the three centre pairs that would land on a finder. Example: version 2
                    // has positions 6 and 18, so only the pattern at (18, 18) is drawn.
                    if (!((i == 0 && j == 0) || (i == 0 && j == count - 1) || (i == count - 1 && j == 0)))
                    {
                        this.DrawSquare(positions[i], positions[j], 2);
                    }
                }
            }

            // Reserves the format areas and the dark module.
            this.DrawFormatBits(0, 0);
            if (version >= 7)
            {
                // A BCH remainder of the 6-bit version over the generator 0x1F25, giving 12 check
                // bits. Version 7 gives the 18-bit word 0x07C94.
                int remainder = version;
                for (int i = 0; i < 12; i++)
                {
                    remainder = (remainder << 1) ^ ((remainder >> 11) * 0x1F25);
                }

                int bits = (version << 12) | remainder;
                for (int i = 0; i < 18; i++)
                {
                    bool dark = ((bits >> i) & 1) != 0;
                    // Bit i lands at column size - 11 + i % 3 and row i / 3, a 3-wide, 6-high
                    // block left of the top-right finder. The mirrored call puts the same bits in
                    // a 6-wide, 3-high block above the bottom-left finder.
                    int a = this.size - 11 + (i % 3);
                    int b = i / 3;
                    this.Set(a, b, dark);
                    this.Set(b, a, dark);
                }
            }
        }

        /// <summary>
        /// Draws a finder pattern with its separator (radius 4) or an alignment pattern (radius
        /// 2) around a centre: rings alternate dark and light from the dark centre out.
        /// </summary>
        private void DrawSquare(int centerX, int centerY, int radius)
        {
            for (int dy = -radius; dy <= radius; dy++)
            {
                for (int dx = -radius; dx <= radius; dx++)
                {
                    int x = centerX + dx;
                    int y = centerY + dy;
                    if (x >= 0 && x < this.size && y >= 0 && y < this.size)
                    {
                        int distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
                        // Distance is the Chebyshev ring number. A finder is dark in rings 0, 1
                        // and 3 and light in rings 2 and 4, the outer one being the separator; an
                        // alignment pattern is dark in rings 0 and 2.
                        this.Set(x, y, radius == 4 ? distance != 2 && distance != 4 : distance != 1);
                    }
                }
            }
        }

        private static int[] GetAlignmentPositions(int version, int size)
        {
            if (version == 1)
            {
                return new int[0];
            }

            // The last position is always size - 7 and the first always 6. The ones between are
            // step apart, with step rounded to an even number. Example: version 7 (size 45) gives
            // a step of 16 and positions 6, 22 and 38. Version 32 is set to 26, where the formula
            // doesn't give the standard spacing.
            int count = (version / 7) + 2;
            int step = version == 32 ? 26 : ((version * 4) + (count * 2) + 1) / ((count * 2) - 2) * 2;
            int[] positions = new int[count];
            positions[0] = 6;
            for (int i = count - 1, position = size - 7; i >= 1; i--, position -= step)
            {
                positions[i] = position;
            }

            return positions;
        }

        private void DrawFormatBits(int level, int mask)
        {
            // Five data bits: two for the level and three for the mask. A BCH remainder over 0x537
            // adds 10 bits, and the XOR with 0x5412 is applied to all 15. Example: level M with
            // mask 0 is data 0, so the bits are 0x5412.
            int data = (LevelFormatBits[level] << 3) | mask;
            int remainder = data;
            for (int i = 0; i < 10; i++)
            {
                remainder = (remainder << 1) ^ ((remainder >> 9) * 0x537);
            }

            int bits = ((data << 10) | remainder) ^ 0x5412;
            // The first copy runs down column 8 and then left along row 8 around the top-left
            // finder, skipping row 6 and column 6, which hold timing modules.
            for (int i = 0; i <= 5; i++)
            {
                this.Set(8, i, GetBit(bits, i));
            }

            this.Set(8, 7, GetBit(bits, 6));
            this.Set(8, 8, GetBit(bits, 7));
            this.Set(7, 8, GetBit(bits, 8));
            for (int i = 9; i < 15; i++)
            {
                this.Set(14 - i, 8, GetBit(bits, i));
            }

            // The second copy has bits 0-7 along row 8 at the top right and bits 8-14 down column
            // 8 at the bottom left.
            for (int i = 0; i < 8; i++)
            {
                this.Set(this.size - 1 - i, 8, GetBit(bits, i));
            }

            for (int i = 8; i < 15; i++)
            {
                this.Set(8, this.size - 15 + i, GetBit(bits, i));
            }

            // This module is always dark, whatever the level or mask.
            this.Set(8, this.size - 8, true);
        }

        private static bool GetBit(int value, int index)
        {
            return ((value >> index) & 1) != 0;
        }

        /// <summary>
        /// Places the codeword bits in two-module columns from the bottom right, zigzagging up
        /// and down and skipping the function patterns; left-over modules stay light.
        /// </summary>
        private void PlaceCodewords(int[] codewords)
        {
            int i = 0;
            for (int right = this.size - 1; right >= 1; right -= 2)
            {
                // Column 6 holds the timing pattern, so the pair at 6 and 5 moves to 5 and 4. The
                // pairs after it are 3/2 and 1/0.
                if (right == 6)
                {
                    right = 5;
                }

                for (int vertical = 0; vertical < this.size; vertical++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int x = right - j;
                        // The +1 keeps the direction alternating across the skip. With size 21,
                        // column pairs starting at 20, 16, 12 and 8 go upward, those at 18, 14 and
                        // 10 downward, and the pair at 5 goes downward after the upward pair at 8.
                        bool upward = ((right + 1) & 2) == 0;
                        int y = upward ? this.size - 1 - vertical : vertical;
                        if (!this.isFunction[y, x] && i < codewords.Length * 8)
                        {
                            // Bit i is bit 7 - (i % 8) of codeword i / 8, so each codeword goes in
                            // most significant bit first.
                            this.modules[y, x] = GetBit(codewords[i >> 3], 7 - (i & 7));
                            i++;
                        }
                    }
                }
            }
        }

        private void ApplyMask(int mask)
        {
            for (int y = 0; y < this.size; y++)
            {
                for (int x = 0; x < this.size; x++)
                {
                    bool invert;
                    switch (mask)
                    {
                        // x is the column and y the row. Each case is one of the eight mask
                        // conditions, and mask 7 is taken by default.
                        case 0: invert = (x + y) % 2 == 0; break;
                        case 1: invert = y % 2 == 0; break;
                        case 2: invert = x % 3 == 0; break;
                        case 3: invert = (x + y) % 3 == 0; break;
                        case 4: invert = ((x / 3) + (y / 2)) % 2 == 0; break;
                        case 5: invert = ((x * y) % 2) + ((x * y) % 3) == 0; break;
                        case 6: invert = (((x * y) % 2) + ((x * y) % 3)) % 2 == 0; break;
                        default: invert = (((x + y) % 2) + ((x * y) % 3)) % 2 == 0; break;
                    }

                    // Only data modules flip, so applying a mask twice restores the matrix
                    // exactly.
                    if (invert && !this.isFunction[y, x])
                    {
                        this.modules[y, x] = !this.modules[y, x];
                    }
                }
            }
        }

        /// <summary>
        /// Scores the matrix by the four penalty rules: runs of five or more, 2x2 blocks, finder-like
        /// 1:1:3:1:1 patterns beside four light modules, and the dark share away from half.
        /// </summary>
        private int GetPenalty()
        {
            int penalty = 0;
            int dark = 0;
            // Pass 0 scans rows and pass 1 scans columns with the same code.
            for (int pass = 0; pass < 2; pass++)
            {
                for (int a = 0; a < this.size; a++)
                {
                    int run = 0;
                    int pattern = 0;
                    for (int b = 0; b < this.size; b++)
                    {
                        bool module = pass == 0 ? this.modules[a, b] : this.modules[b, a];
                        bool previous = b > 0 && (pass == 0 ? this.modules[a, b - 1] : this.modules[b - 1, a]);
                        run = b > 0 && module == previous ? run + 1 : 1;
                        // A run of five adds 3, and each module beyond five adds 1 more. So a run
                        // of seven costs 5.
                        if (run == 5)
                        {
                            penalty += 3;
                        }
                        else if (run > 5)
                        {
                            penalty++;
                        }

                        // Keeps the last 11 modules as bits. The two patterns are
                        // dark-light-dark-dark-dark-light-dark with four light modules after or
                        // before it. The b >= 10 test waits until the window is full.
                        pattern = ((pattern << 1) & 0x7FF) | (module ? 1 : 0);
                        if (b >= 10 && (pattern == 0x5D0 || pattern == 0x05D))
                        {
                            penalty += 40;
                        }
                    }
                }
            }

            for (int y = 0; y < this.size; y++)
            {
                for (int x = 0; x < this.size; x++)
                {
                    if (this.modules[y, x])
                    {
                        dark++;
                    }

                    // Every 2x2 square of one colour adds 3. Squares overlap, so a 3x3 dark area
                    // counts four times.
                    if (x > 0 && y > 0 && this.modules[y, x] == this.modules[y - 1, x] &&
                        this.modules[y, x] == this.modules[y, x - 1] && this.modules[y, x] == this.modules[y - 1, x - 1])
                    {
                        penalty += 3;
                    }
                }
            }

            int total = this.size * this.size;
            // Integer division counts the whole 5% steps between the dark share and 50%, at 10
            // points each. Example: 256 dark modules out of 441 give |5120 - 4410| / 441 = 1,
            // which adds 10.
            penalty += Math.Abs((dark * 20) - (total * 10)) / total * 10;
            return penalty;
        }
        #endregion
    }
}
