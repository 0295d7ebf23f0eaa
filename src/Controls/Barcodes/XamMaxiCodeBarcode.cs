/*
 * The MaxiCode engine (ISO/IEC 16023). Data is written with code sets A to E and numeric shifts
 * into 144 six-bit codewords: modes 2 and 3 carry the postal code, country and service class in the
 * primary message, modes 4 to 6 start the data there. The primary message gets 10 Reed-Solomon check
 * words over GF(64), the secondary one two interleaved blocks of 20 (28 in mode 5). The 33 rows of
 * hexagonal modules, odd rows shifted half a module right, surround a bullseye of three dark rings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Controls.Barcodes
{
    internal class XamMaxiCodeBarcode : XamBarcode
    {
        #region Fields
        private int country;
        private ModeIndicator mode = ModeIndicator.Auto;
        private string postalCode;
        private int serviceClass;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the country code, 0 to 999, of the structured carrier message (modes 2 and 3).
        /// </summary>
        public int Country
        {
            get { return this.country; }
            set { this.SetValue(ref this.country, value); }
        }

        /// <summary>
        /// Gets or sets the mode; Auto picks mode 4 without a postal code, else mode 2 for digits
        /// and mode 3 for other postal codes.
        /// </summary>
        public ModeIndicator Mode
        {
            get { return this.mode; }
            set { this.SetValue(ref this.mode, value); }
        }

        public string PostalCode
        {
            get { return this.postalCode; }
            set { this.SetValue(ref this.postalCode, value); }
        }

        public int ServiceClass
        {
            get { return this.serviceClass; }
            set { this.SetValue(ref this.serviceClass, value); }
        }
        #endregion

        #region Methods
        protected override void Draw(IBarcodeContainer container)
        {
            int[] codewords = new MaxiCodeEncoder(this, this.SRP).Encode();
            double pitch = Math.Sqrt(3) / 2;
            double radius = 1 / Math.Sqrt(3);
            container.SetSymbolSize(32, (32 * pitch) + (2 * radius) + 2);
            for (int y = 0; y < MaxiCodeEncoder.RowCount; y++)
            {
                for (int x = 0; x < MaxiCodeEncoder.ColumnCount; x++)
                {
                    int bit = MaxiCodeEncoder.GetModule(y, x);
                    if (bit == -2 || (bit >= 0 && ((codewords[bit / 6] >> (5 - (bit % 6))) & 1) != 0))
                    {
                        float cx = (float)(x + 1.5 + (y % 2) * 0.5);
                        float cy = (float)(1 + radius + (y * pitch));
                        float r = (float)radius;
                        container.FillPolygon(new PointF[]
                        {
                            new PointF(cx, cy - r), new PointF(cx + 0.5f, cy - (r / 2)), new PointF(cx + 0.5f, cy + (r / 2)),
                            new PointF(cx, cy + r), new PointF(cx - 0.5f, cy + (r / 2)), new PointF(cx - 0.5f, cy - (r / 2))
                        });
                    }
                }
            }

            // The bullseye centre lies in the middle of the module map's gap, half a module left
            // of the symbol's middle on row 16.
            double centerY = 1 + radius + (16 * pitch);
            for (int ring = 0; ring < 3; ring++)
            {
                container.FillRing(15.5, centerY, 4.2 - (1.4 * ring), 3.5 - (1.4 * ring));
            }
        }
        #endregion
    }

    /// <summary>
    /// Turns the settings and data of a XamMaxiCodeBarcode into its 144 codewords.
    /// </summary>
    internal class MaxiCodeEncoder : BarcodeEncodedAlgorithm
    {
        #region Constants
        internal const int RowCount = 33;
        internal const int ColumnCount = 30;
        private const char None = '\uFFFF';
        private const int Pad = 33;
        private const int NumericShift = 31;

        /// <summary>
        /// The characters of code sets A to E at their values; None marks the shift, latch, pad,
        /// ECI and numeric shift values.
        /// </summary>
        private static readonly string[] Sets =
        {
            "\rABCDEFGHIJKLMNOPQRSTUVWXYZ\uFFFF\u001C\u001D\u001E\uFFFF \uFFFF\"#$%&'()*+,-./0123456789:\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF",
            "`abcdefghijklmnopqrstuvwxyz\uFFFF\u001C\u001D\u001E\uFFFF{\uFFFF}~\u007F;<=>?[\\]^_ ,./:@!|\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF\uFFFF",
            "\u00C0\u00C1\u00C2\u00C3\u00C4\u00C5\u00C6\u00C7\u00C8\u00C9\u00CA\u00CB\u00CC\u00CD\u00CE\u00CF\u00D0\u00D1\u00D2\u00D3\u00D4\u00D5\u00D6\u00D7\u00D8\u00D9\u00DA\uFFFF\u001C\u001D\u001E\uFFFF" +
            "\u00DB\u00DC\u00DD\u00DE\u00DF\u00AA\u00AC\u00B1\u00B2\u00B3\u00B5\u00B9\u00BA\u00BC\u00BD\u00BE\u0080\u0081\u0082\u0083\u0084\u0085\u0086\u0087\u0088\u0089\uFFFF \uFFFF\uFFFF\uFFFF\uFFFF",
            "\u00E0\u00E1\u00E2\u00E3\u00E4\u00E5\u00E6\u00E7\u00E8\u00E9\u00EA\u00EB\u00EC\u00ED\u00EE\u00EF\u00F0\u00F1\u00F2\u00F3\u00F4\u00F5\u00F6\u00F7\u00F8\u00F9\u00FA\uFFFF\u001C\u001D\u001E\uFFFF" +
            "\u00FB\u00FC\u00FD\u00FE\u00FF\u00A1\u00A8\u00AB\u00AF\u00B0\u00B4\u00B7\u00B8\u00BB\u00BF\u008A\u008B\u008C\u008D\u008E\u008F\u0090\u0091\u0092\u0093\u0094\uFFFF \uFFFF\uFFFF\uFFFF\uFFFF",
            "\u0000\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\u0009\u000A\u000B\u000C\u000D\u000E\u000F\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\uFFFF\uFFFF\uFFFF\u001B\uFFFF" +
            "\u001C\u001D\u001E\u001F\u009F\u00A0\u00A2\u00A3\u00A4\u00A5\u00A6\u00A7\u00A9\u00AD\u00AE\u00B6\u0095\u0096\u0097\u0098\u0099\u009A\u009B\u009C\u009D\u009E\uFFFF \uFFFF\uFFFF\uFFFF\uFFFF"
        };

        /// <summary>
        /// The module map, ten bits a module of value + 3, row by row: a bit number n (bit 5 - n % 6
        /// of codeword n / 6), -2 for a dark and -1 for a light orientation module, -3 for no module.
        /// </summary>
        private const string ModuleData =
            "HweyCIEiCHI4jSUJMmiZKAnymKUrCrLIsS4Lcvi9MQwzKMkAQBH4fSEIMiiJJAjyWJUnCbKIoSoKcritLQsy6LkwC/MYxTMMvMwA" +
            "IAfyGIUjCLJIkSYJcnidKQoyqKksCvLYtS8LswjBMgxzOM3Nc0R5HUYRdEkRQxC0GQVAD/Po+T0PM7jtOg5ziOE3DbNY1TQM/NgA" +
            "SBH0aRlFETQ5DUIQdAkBPw+z2PU8DvOo6TkOM3jdNg1zSNHOM3SJIUcRtFkVRBD0KQlBEDP4/T4Pc8jxOw6zmOU4DfNo2TUNPOQA" +
            "SRI0qSlMEvTZNU8TtQlBUhR1OU1VFTVpWVgV9ZllWxa1yXHO86SZJUsStMkxThN0+T1RFDUpSVQU9VlVVxW1iWFaFnW5bV0XPPAA" +
            "ShJ0uS1NEzTpOVAT9RlFUxS1SVFWFXV5XVkWNalpXBb12XXPs9Zxm2WZVkGPYpiRSFEAQBBADwoCcBQCC8LhwG9hGDX5fV4XfPwA" +
            "Z5nWYZdkmRYxixUFMKwBBIEQqCkBgCAIMByHFhmFYBf16XnQdAaBn2aZllGTY5jRWFULAAAAAAAAACAHDIMR0HNiGHYJgV8XvQgA" +
            "aJoWoadrmtGoaQ6DkEwAAAAAAAAAAABcFhYFdtGzbpuXAb/RNDaRo2qalsGvGwaw8DsAAAAAAAAAAAAABkGBaFltm1bxu3CcHRQA" +
            "aZpWsatsmxG4bQ+D0AAAAAAAAAAAAAAAGhcFtuG3b5vXEcPR9GeR43ed12HXDMAQhAAAAAAAAAAAAAAAAAAw4Dd0nRcxy3GcXSAA" +
            "eZ5Xgd92nZDQAgBAAAAAAAAAAAAAAAAAAABAJ1HTc5zXIcfStJeh53ieF3HbDYNQiAAAAAAAAAAAAAAAAABABC11nVdBz3KcnSwA" +
            "ep6Xwe99n1GQYxAD8AAAAAAAAAAAAAAAHReF1/H7gKAYIgfTdMex63yfF+H3GYZRCEEAAAAAAAAAAAAAB8HhgF9/n9gSA4KgnTgA" +
            "e57X0fN+n5GgZxEEMFAAAAAAAAAAAABUIBiGGAH/gaBYMgvUNPjKMYsiuJoliCHxMEsIwAAAAAAAAAANEYRR2HWGoZhSE4Og3UQA" +
            "jSM4ui2KIniKIROE0AQCAoCQmCUDgBEgRx4HeHIbhaFYQg/U9SjaNYwi+KopiSIxQE8AQkAwCwcBsAgBEoSR6HmHodhiF4ShHVAA" +
            "jiN4+j2RJDkqSZQk+VpVlyW5imGaJnm6bZ0nOep5oCf6GoXVtVjqOZAj+RpFkyS5SlGWJXl6XZkmOappnCb52nWfJ7oKgaIofVwA" +
            "jyO5CkGSJHk6TZUlOWpZmCX5mmWbJrnKcZ4nefp9oSg6KonWdYtq2bUtOzrNsix7CsGvK7ratawq+qqpqSo6ep2mKXpKkaMovWgA" +
            "ty27WtW0LPsqybEsOvq9rit6yrGrKrqapagp+mqZpSk6Oo3XNbt63bYte0rRsyy7GsWwK/rqua0rOrqtqip6iqGnKbpalaQo/XQA" +
            "uC37muW7LrvK8b4ve/r9wTA8KwnEMPxbFccxvIshyjJ8uy3X9euK4boue7rtvS876vnAL/wbBcMwvEsRxjF8ex3JMjyrKcwy/YAA" +
            "uS47qum8Lvva9b8vvAsBwjB8Ow3FMTxrGcgx/JslyzK8yzHYthA=";
        #endregion

        #region Fields
        private static int[] modules;
        private readonly XamMaxiCodeBarcode barcode;
        #endregion

        public MaxiCodeEncoder(XamMaxiCodeBarcode barcode, SR sr)
            : base(barcode, sr)
        {
            this.barcode = barcode;
        }

        internal static int GetModule(int row, int column)
        {
            if (modules == null)
            {
                int[] table = ReadBitFields(ModuleData, RowCount * ColumnCount, 10);
                for (int i = 0; i < table.Length; i++)
                {
                    table[i] -= 3;
                }

                modules = table;
            }

            return modules[(row * ColumnCount) + column];
        }

        /// <summary>
        /// Returns the 144 codewords of the symbol.
        /// </summary>
        public int[] Encode()
        {
            ModeIndicator mode = this.barcode.Mode;
            string postal = this.barcode.PostalCode;
            if (mode == ModeIndicator.Auto)
            {
                mode = string.IsNullOrEmpty(postal) ? ModeIndicator.Mode4
                    : (postal.Length <= 9 && AreCharsValid(postal, NumericChars) ? ModeIndicator.Mode2 : ModeIndicator.Mode3);
            }

            bool carrier = mode == ModeIndicator.Mode2 || mode == ModeIndicator.Mode3;
            int secondary = mode == ModeIndicator.Mode5 ? 68 : 84;
            List<int> message = this.Compact(this.barcode.Data ?? string.Empty);
            int capacity = secondary + (carrier ? 0 : 9);
            if (message.Count > capacity)
            {
                throw this.barcode.Error("DataTooLong");
            }

            while (message.Count < capacity)
            {
                message.Add(Pad);
            }

            int[] symbol = new int[144];
            if (carrier)
            {
                long value = this.GetCarrier(mode, postal);
                symbol[0] = (int)((value & 3) << 4) | (int)mode;
                for (int k = 1; k < 10; k++)
                {
                    symbol[k] = (int)((value >> ((6 * k) - 4)) & 63);
                }
            }
            else
            {
                symbol[0] = (int)mode;
                message.CopyTo(0, symbol, 1, 9);
                message.RemoveRange(0, 9);
            }

            message.CopyTo(symbol, 20);
            GfArithmetics gf = new GfArithmetics(64);
            gf.CreateLogArrays(0x43);
            ReedSolomon reedSolomon = new ReedSolomon(this.SRP);
            int[] primary = new int[20];
            Array.Copy(symbol, primary, 10);
            reedSolomon.CalculateCheckwords(primary, 10, 10, GetGenerator(gf, 10), gf);
            Array.Copy(primary, 10, symbol, 10, 10);
            int checkwords = (144 - 20 - secondary) / 2;
            int[] generator = GetGenerator(gf, checkwords);
            for (int parity = 0; parity < 2; parity++)
            {
                int[] block = new int[(secondary / 2) + checkwords];
                for (int i = 0; i < secondary / 2; i++)
                {
                    block[i] = symbol[20 + parity + (2 * i)];
                }

                reedSolomon.CalculateCheckwords(block, secondary / 2, checkwords, generator, gf);
                for (int i = 0; i < checkwords; i++)
                {
                    symbol[20 + secondary + parity + (2 * i)] = block[(secondary / 2) + i];
                }
            }

            return symbol;
        }

        /// <summary>
        /// Returns the coefficients below the leading one of the product of (x - a^i), i = 1 to degree.
        /// </summary>
        private static int[] GetGenerator(GfArithmetics gf, int degree)
        {
            int[] generator = new int[] { 1 };
            for (int i = 1; i <= degree; i++)
            {
                generator = gf.Product(generator, new int[] { 1, gf.GetALog(i) });
            }

            int[] coefficients = new int[degree];
            Array.Copy(generator, 1, coefficients, 0, degree);
            return coefficients;
        }

        /// <summary>
        /// Returns the 60 bits of the structured carrier message: postal code, country, service class.
        /// </summary>
        private long GetCarrier(ModeIndicator mode, string postal)
        {
            if (this.barcode.Country < 0 || this.barcode.Country > 999)
            {
                throw this.barcode.Error("InvalidCountry");
            }

            if (this.barcode.ServiceClass < 0 || this.barcode.ServiceClass > 999)
            {
                throw this.barcode.Error("InvalidServiceClass");
            }

            long value = 0;
            if (mode == ModeIndicator.Mode2)
            {
                if (string.IsNullOrEmpty(postal) || postal.Length > 9 || !AreCharsValid(postal, NumericChars))
                {
                    throw this.barcode.Error("InvalidPostalCode");
                }

                value = ((long)postal.Length << 30) | long.Parse(postal);
            }
            else
            {
                if (string.IsNullOrEmpty(postal) || postal.Length > 6)
                {
                    throw this.barcode.Error("InvalidPostalCode");
                }

                string padded = postal.PadRight(6);
                for (int i = 0; i < 6; i++)
                {
                    int code = padded[i] == None ? -1 : Sets[0].IndexOf(padded[i]);
                    if (code < 0)
                    {
                        throw this.barcode.Error("InvalidPostalCode");
                    }

                    value = (value << 6) | (long)code;
                }
            }

            return value | ((long)this.barcode.Country << 36) | ((long)this.barcode.ServiceClass << 46);
        }

        /// <summary>
        /// Writes the data as code set values, latched in set A or B, shifting to the others for
        /// one character and writing runs of nine digits with a numeric shift.
        /// </summary>
        private List<int> Compact(string data)
        {
            List<int> values = new List<int>();
            int set = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (CountConsecutiveDigits(data, i) >= 9 && AreCharsValid(data.Substring(i, 9), NumericChars))
                {
                    int number = int.Parse(data.Substring(i, 9));
                    values.Add(NumericShift);
                    for (int k = 24; k >= 0; k -= 6)
                    {
                        values.Add((number >> k) & 63);
                    }

                    i += 8;
                    continue;
                }

                char c = data[i];
                int target = c == None ? -1 : Array.FindIndex(Sets, s => s.IndexOf(c) >= 0);
                if (target < 0)
                {
                    throw this.barcode.Error("InvalidCharacters");
                }

                if (Sets[set].IndexOf(c) >= 0)
                {
                    target = set;
                }
                else if (target < 2)
                {
                    // Latch when the next character stays in the other set, else shift for one.
                    bool latch = i + 1 < data.Length && Sets[target].IndexOf(data[i + 1]) >= 0 && data[i + 1] != None;
                    values.Add(latch ? 63 : 59);
                    if (latch)
                    {
                        set = target;
                    }
                }
                else
                {
                    values.Add(58 + target);
                }

                values.Add(Sets[target].IndexOf(c));
            }

            return values;
        }
    }
}
