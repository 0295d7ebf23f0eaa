/*
 * The PDF417 engine (ISO/IEC 15438). Data is written with text, byte and numeric compaction into
 * codewords led by the symbol length descriptor, given 2^(level+1) Reed-Solomon check codewords over
 * the prime field 929, and laid out in rows of start pattern, left row indicator, data columns,
 * right row indicator and stop pattern, each codeword drawn with the bar pattern of its row's
 * cluster. Rows are three modules high and the symbol has a quiet zone of two modules.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Keeps the PDF417 settings and draws the symbol. Every setter goes through SetValue, so any
    /// change redraws. No setting is checked until Draw runs the encoder, whose ArgumentException
    /// Render shows as text in place of the symbol.
    /// </summary>
    internal class XamPdf417Barcode : XamBarcode
    {
        #region Fields
        /// <summary>
        /// Only read by GetLayout, and only when Rows is null; there a null value falls back to
        /// DefaultAspectRatio.
        /// </summary>
        private double? aspectRatio;
        /// <summary>
        /// Null lets GetLayout try every column count from 1 to 30. A value outside 1 to 30 is kept
        /// here and makes GetLayout throw DataTooLong at draw time.
        /// </summary>
        private int? columns;
        /// <summary>
        /// Null lets GetLayout derive the rows from the columns. A value outside 3 to 90 is kept
        /// here and makes GetLayout throw DataTooLong.
        /// </summary>
        private int? rows;
        /// <summary>
        /// Unspecified makes Compact split the data into numeric, text and byte runs; the other
        /// values force one compaction for all of the data.
        /// </summary>
        private CompactionMode encodingMode = CompactionMode.Unspecified;
        /// <summary>
        /// Level0 on its own gives two check codewords. With the default
        /// useMinimumErrorCorrectionLevel, Encode raises it to at least level 2.
        /// </summary>
        private Pdf417ErrorCorrectionLevel errorCorrectionLevel = Pdf417ErrorCorrectionLevel.Level0;
        /// <summary>
        /// True by default, so the stored level works as a floor: Encode takes the larger of it and
        /// the minimum for the data count.
        /// </summary>
        private bool useMinimumErrorCorrectionLevel = true;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the height to width ratio of the symbol, used when neither Rows nor
        /// Columns is set; null means BarcodeAlgorithm.DefaultAspectRatio.
        /// </summary>
        public double? AspectRatio
        {
            get { return this.aspectRatio; }
            set { this.SetValue(ref this.aspectRatio, value); }
        }

        /// <summary>
        /// Gets or sets the number of data columns, 1 to 30.
        /// </summary>
        public int? Columns
        {
            get { return this.columns; }
            set { this.SetValue(ref this.columns, value); }
        }

        /// <summary>
        /// Gets or sets the number of rows, 3 to 90.
        /// </summary>
        public int? Rows
        {
            get { return this.rows; }
            set { this.SetValue(ref this.rows, value); }
        }

        /// <summary>
        /// Text and Numeric throw InvalidCharacters when any character falls outside them; Byte
        /// fails only for characters the byte encoding can't hold.
        /// </summary>
        public CompactionMode EncodingMode
        {
            get { return this.encodingMode; }
            set { this.SetValue(ref this.encodingMode, value); }
        }

        /// <summary>
        /// Encode casts this to its number, 0 to 8, and level n gives 2^(n+1) check codewords: 2 at
        /// Level0, 512 at Level8. The number is also written into the row indicators.
        /// </summary>
        public Pdf417ErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return this.errorCorrectionLevel; }
            set { this.SetValue(ref this.errorCorrectionLevel, value); }
        }

        /// <summary>
        /// Gets or sets whether a level lower than the recommended minimum for the number of data
        /// codewords is raised to that minimum.
        /// </summary>
        public bool UseMinimumErrorCorrectionLevel
        {
            get { return this.useMinimumErrorCorrectionLevel; }
            set { this.SetValue(ref this.useMinimumErrorCorrectionLevel, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The matrix is rows by data columns plus two, its first and last columns being the row
        /// indicators, so columnCount below counts both indicators.
        /// </summary>
        protected override void Draw(IBarcodeContainer container)
        {
            int[,] matrix = new Pdf417Encoder(this, this.SRP).Encode();
            int rowCount = matrix.GetLength(0);
            int columnCount = matrix.GetLength(1);
            // A row is 17 modules of start pattern, 17 for each codeword and 18 of stop pattern,
            // so 17 × (columnCount + 2) + 1 modules; the two-module quiet zone on each side adds
            // 4. With 3 data columns, columnCount is 5, a row has 120 modules and the width is
            // 124. The height is three per row plus 4.
            container.SetSymbolSize((17 * (columnCount + 2)) + 5, (3 * rowCount) + 4);
            for (int row = 0; row < rowCount; row++)
            {
                // Built afresh for each row; true is a dark module.
                List<bool> modules = new List<bool>();
                AppendPattern(modules, Pdf417Encoder.StartPattern, 17);
                for (int column = 0; column < columnCount; column++)
                {
                    // The row number modulo 3 picks the cluster, and the same 0, 1 or 2 chose
                    // which row indicator values Encode put at the two ends of the row.
                    AppendPattern(modules, Pdf417Encoder.GetPattern(row % 3, matrix[row, column]), 17);
                }

                AppendPattern(modules, Pdf417Encoder.StopPattern, 18);
                // Each dark run becomes one rectangle: the inner loop walks to the first light
                // module, and the outer x++ then steps over that light module. For modules 1,1,0,1
                // this fills width 2 at x 0 and width 1 at x 3, both shifted by 2 for the quiet
                // zone.
                for (int x = 0; x < modules.Count; x++)
                {
                    int start = x;
                    while (x < modules.Count && modules[x])
                    {
                        x++;
                    }

                    if (x > start)
                    {
                        container.FillRectangle(start + 2, (3 * row) + 2, x - start, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the low length bits of pattern from the highest down, so the first module is bit
        /// length - 1; a 17-module pattern uses bits 16 to 0.
        /// </summary>
        private static void AppendPattern(List<bool> modules, int pattern, int length)
        {
            for (int i = length - 1; i >= 0; i--)
            {
                modules.Add(((pattern >> i) & 1) != 0);
            }
        }
        #endregion
    }

    /// <summary>
    /// Turns the settings and data of a XamPdf417Barcode into rows of codewords, row indicators
    /// included.
    /// </summary>
    internal class Pdf417Encoder : BarcodeEncodedAlgorithm
    {
        #region Constants
        /// <summary>
        /// Read by Draw as 17 and 18 modules; the stop pattern is one module longer than every
        /// other part of a row.
        /// </summary>
        internal const int StartPattern = 0x1FEA8;
        internal const int StopPattern = 0x3FA29;
        /// <summary>
        /// Codewords run from 0 to 928. The check codewords are computed modulo this prime, and
        /// each cluster has one bar pattern per value.
        /// </summary>
        private const int Prime = 929;
        /// <summary>
        /// Also used by Encode as the pad codeword that fills the symbol up to its data capacity.
        /// </summary>
        private const int LatchToText = 900;
        private const int LatchToByte = 901;
        /// <summary>
        /// Chosen by CompactBytes when the byte count is a multiple of six, so that every byte lies
        /// in a five-codeword group.
        /// </summary>
        private const int LatchToByteMultipleOfSix = 924;
        private const int LatchToNumeric = 902;
        private const int ShiftToByte = 913;
        /// <summary>
        /// Digit runs this long or longer go to numeric compaction in the default encoding, and
        /// CountText stops in front of them.
        /// </summary>
        private const int MinimumNumericRun = 13;

        // Text compaction sub-modes and the characters of the mixed and punctuation ones, by value.
        private const int Alpha = 0;
        /// <summary>
        /// Together with Alpha, these are the values that AddText's switch compares subMode
        /// against; subMode keeps the one in force between characters and between text runs.
        /// </summary>
        private const int Lower = 1;
        private const int Mixed = 2;
        private const int Punctuation = 3;
        /// <summary>
        /// A character's index here is its value in the mixed sub-mode, 0 to 24. Space is not
        /// listed because AddText writes it as 26 in every sub-mode but punctuation, and value 25
        /// is the latch to punctuation.
        /// </summary>
        private const string MixedChars = "0123456789&\r\t,:#-.$/+%*=^";
        /// <summary>
        /// A character's index here is its value in the punctuation sub-mode, 0 to 28, written
        /// after a shift (29) from another sub-mode or directly once latched.
        /// </summary>
        private const string PunctuationChars = ";<>@[\\]_`~!\r\t,:\n-.$/\"|*()?{}'";

        /// <summary>
        /// The bar patterns of codewords 0 to 928 in clusters 0, 3 and 6, fifteen bits each: the
        /// 17 modules of a pattern without its leading bar module and trailing space module.
        /// </summary>
        private const string PatternData =
            "1cHV49X2pw6nnqfqMGo4qGCggqDCgQrcGt4631Zw1nnWfWMFY4WGC7grvGu+XOFc81z644rjy94r3y88rz6++9fulw6XnpfpMGk4" +
            "6T1Iw0jiQgpDGkOSCFIMSBFNw03nTfTMFM40zyYwpjmmPTDFMOTuFO8076c4pzyccpx6e8p76eeTx9Fg0XHReomGic6J6IgojGiO" +
            "RCFEMRBCIERsFG40byMwozmjPRjFGORhiMGR3FHeRzlHPRxyPeoWGhc6F6EgoTGhOQiFCM0I6EIoQyEEoQaGwobmhvQzFDOQxlDH" +
            "QwyGDod6HHQUFBY0FyCQoJmgnQRFBGQQlBDQQSDYQZiDGQKGgXoE1AjQIOVw5XnlflMGU45T0owyjnKPKEEoYKCEtwy3nLfLMEs4" +
            "yzxYwljhYYLBhdwl3mXfLnEueLjhcOL3kvfLzxff2sHa49r20w7TntPtEG0Y7R1oQ2hnaHtBG0GksGS45L1tgkmGSc5J9sw2znbP" +
            "bEBIQkhmSHbCFsMbBBNgk3GTebsBMwkzmTPbmFuc257cYJhjcMJ3Eneb3BOck57ect57eOJ7zfeJ57fP2WHZc9l9kg2THZOsiGyM" +
            "7I9kI2Q1kEsgUiwyLnIvs2EiYyJzMgIiGzOyI7MQIhEiGZhFmGkQZECI2EjcyN7OwIzEjOZzFnOkY7OMIwxGDI7kjvZ7hHOZ5xHH" +
            "Z47PvsUGxY7F1iQ2JnYnsRGxGsQmxDsQViBIUEhYyFzGgISEhMyE7GQsZmxnYxBCEkIbGEsYbGCIbEhuY7BDMkM7HMsc7HGIYbHD" +
            "Y9zHnsKGws7C9hI2E1hE2EdhCsIJBQkFmQXYaBBIkEzDIsM0gjYYhBCYYRBBINjDsYczDj2C2wTsEMgWIEjBkYMTBhisGK44r0Uw" +
            "xTgogijGKOFCEUMFBAoEFsEW4xbwswizmLPFjEWOFhgsGF3EXeFzkXPFxwveF5+aw5rnmvmkGaY5p00QzRnNHmhGaGmgmaDiWGJc" +
            "4l82wiTGJONkAkQzZ2JHNiE2MiQxsIEghsEE2ETcxN5uwEzGbvNzE3OiY5uMEwxuGE7kTvN7gnON5wnHE95vv3UHdY9126Q7pnun" +
            "3RHdG3QndD3QUygzLHMuu0EyQ7t3MnuyG7M7s92ImQmZDuwm7DmQIigiLGIuM0AiQiJmInd0BmQmZmZndyF3M3c8RDdxBmEmYbuE" +
            "EQIjYiNxnYEZkRnd7BnMmc7vMu84jDM4YjuM9wjnd9xnn3KHcs9y+5I7k25E7ke5C3IMxQzFnMXuaExI7m9zI3M2YjuYkxCuYUxB" +
            "uYIhQiFmIXMaAhIiEznQMZExmiEbnIucwhCc4hjCEIJjBENkQ3Mdghmc9hjmEMbnmMcYh3c++4o7i24k7ie4i3EMwozC1xomEmYT" +
            "uMm4zuMUwhuMIgoiCxhoEEkQTcdBhkmGbjkuOYghccRhhccJh2cezjz7he4RzBcwSmCIgUMGjh0ECJgxhWAUghTAUQhRmFHChEKG" +
            "CgkKDC2ELcwt4WYhZwWMhY4WGCwYXchd4XOC44XvjUGNY410aQxpkaIxo0aExocaCCUEJYwlw2gCSGNuwk42QjZmNnGxASEhIY2E" +
            "jYYSBCbEJuG7ATMhM43Mjc43GCYYTuG9wTnG8+dQ51nnXzpHOmzonOjzoWdBjKGMsnaEZIxk07Izs2MjnYkZCnYUZBnYIRQhFgzQ" +
            "CJGM3O6AzIjM0IjO5E7mCIR3EGYQRBGYIRshG4zsCMx3sGcwRjO8wzjCO4z3O+/eo963ek96fei70Oco5y29o723OT3snez3sWch" +
            "3sMYoxi05ojEmMTvdE5kzmd7k3ucYhvcU5hvcIQohCwxoCEkITOdAxkjGb3oOck5zCEL3kveYxhe8QQ2GOwQzOewxze+xzze+feU" +
            "95feS7yOcU5xe807ze8yziO8xjCmMLnGkYSvOk4yjCN5ynGN5xCCkILGGkYbOOgwyCCLz0OOQwxeeRxxeeIw7effeJ3jW8ZnDV46" +
            "vHIwaOHTx6ePIKgBSEFMBRAKEBQQLYBZgLGBYYLuBc8NQhpGGmhomGjhoUNBBKEEsDaENsgkwbIhswbEhsYbCBIIbBBNkE3DdkN3" +
            "DcwJjDcYJ3De+Oox0mOix0MMojtGO2wycdkx2cdihkMdhBFAZoBEkETHdAZkBEQ7kDMQIhHcQZhBGwZ2BGY72DOY7z56nPS56OOU" +
            "z2nPbz2WORz2MMUwxcc0xzc90jmUMRnuUcxnuIIUghYY0hjY50DGQIRPeg5yDGJ7yHOIIbDHY57Pffvq99PPK77XPJ77OOKzzWOJ" +
            "33WeZ33MMKjjUMJnnUcZvvXqw+rnUg9TH1O6iHqM+o/UI9Q3UE9QfUC62Hrc+t+sg6zHrO1iHWM9Y+sI6w2sE6wesC12HXc9d9cg" +
            "1zHXOriGuM649cI1w1cE1wdcCr2Gvc6968grzGvOXiFeM1468Irwy8Erwa+wr7mvvXzFfOXxlfHXwy/cr96/OX4/Sg9LH0u6SHpM" +
            "+k/SI9I3SE9IfSC6QOmg6bHpu0yHTM9M+mI6Y2mE6YemC0wNOg07HTupyGnM6c9OI041OE04dOCpwKegp7GnuTyFPM086eIp4yeE" +
            "p4aeCT7FPuT5lPnT4yfDT9yfn6KHos+i/RI9E3RE9EfRC6IOjQ6Nno30ZHRm0YnRj0YWjBo6Gjs6O9HI0c1HE0cdHCo4KPQo9mj3" +
            "R5FHmR4lHjR4SPBR9lH3R8yPjR+/Qo9C3Qk9CfQi6EOho6G2hk6Gehi0MNDo0O1Dk0OdDiocKHooeyHkoeaHiQ8KH2Q+fQU9BfQS" +
            "6COg06Degy0GNB00HdByoOKD0oPaDyQePQK6BOga0DNA6oHPKg8rHyu5SHlM+U/KI8o3KE8ofKC5QOWg5bHluyyHLM8s+WI5Y2WE" +
            "5YeWCywMugy7HLulyGXM5c8uIy40uEy4cuClwJegl7GXuLyEvMy85eIl4xeEl4ZeCL7EvuL5kvnL4xfDL9xfn9qH2sa/HtI+0zT8" +
            "9on2jaP3tC9oPJQ8lnyX7aHJI+2/bI9s3kj7YnJC7YXJB7YOTQ5Nnk326GTI5M23I7c3Jj24mTC24WTB24MnQydnJ3t6EnIyc1vI" +
            "282Tjt4knCt4UnBt4JPQk9mT3b6BPIk8zfIt80njb4hPCb4RPBJ9kn3b9hPmb8xPjb8ZP39lH2WZfnsk+ybJ+9kTI/9kPIo8i3Zo" +
            "5EnkT7Mnsz7MXIh7MORo5G2zoyMnIz2cnZz2cWRh2cMjoyO1nokcmRzs8mzzs8Ujhs8JHokezPoI8kjzZ8lnzZ8RHhZ8JH2Z+xHz" +
            "Z+fsU+xbF+9iTE/9iPIU8hfY09jfYy5CPYxyGnIb2OmQy2OWQx2OMh0yHdj02PdjykONjxIekh7Y+hDyY+RDxY+JD7Y/fsKYX/sJ" +
            "5BXYa5BPYZyDWw6yDOw5kHVh6kHNh5IPTD6IPLD59gvIF7BuQN2DsgdsHvFQ8VnxX4pHim4onij4oXFBxaHFs8W+LI4s2LE4seLC" +
            "xYMXQxdnF3i5GLmi4mLji4UXBF6EXsxe4vIi8wvEi8YvCF4Ivsi+4vmF8Yv381HzWNfnmk+aZp+80Ro/80PEo8S3No4kniT5snmz" +
            "5sXEh5sOJo4m2boxMnEzzcnNzzcWJhzcMToxO03oicmJzm8mbzm8UThm8InoiexvoE8kTzN8k3zN8QnhN8In2N+wnzN+f3UdfF1+" +
            "+6Tp8un/3RdHzof8ynzLMv3u0+7bt+Mn/uy8yLs/92PEU8RfM04iXd093fER7uXMx7uOI04jeZ0xGW70zOWIx3eWZx3eMR0xHcz0" +
            "iOV30meURxu+Uzxu+Ij0iPZn0EeTv0M+Qjxd+Rnxd+Ij7M/f3Kcvly/+5Lk+cj/mKMX/ua8xLm/9zPEK5jXEJ7nXMZ7nOIazHWIZ" +
            "3PWY53PMQ6mPUQ5ufUx5ufIh6MfQh5c/Rj5c/P3FcXzif8wvuN4gvMN7juINzDu49iDsw9uPog9MPrj9cL/Co8K3Ck8KfCi4UOFo" +
            "4W2Fk4WeFiwsMLowu0LkwucLihcIXohewXkheYXiC8IX2C+fjU+NY1+8aQ0/8aPCU8JfG04SXGy4SPGxwmnCbxumEyxuWExxuMJ0" +
            "wncb0hOUbyhOMbxCekJ7G+gTyG+QTxG+IT7G/fzqOvk6/+dJ0+Oj/jKGX/na8ZJ2/87PCK4zXCJ53XGZ53OEaxnWEZzvWM5zvMI6" +
            "jPUI5nfUZ5nfIR6GfQR5O/Qz5O/L14vXz08vT70eeh/zlOX33te3xyfez/jF85vvd4QvGN5zve9whuMdznu99hDsY9nPt79CHox9" +
            "Ofry8vL7yeeR5xfeb7xeeJ7wv4KnBS4KOC04LeCywWMF0wXcFyguIL0gvYLyBeIL78NQa/8NPBK4bXBJ4bOCaw3WCZw3ME6hvUE5" +
            "hvIJ6DfQJ5DfPx1HXw6f8Mvjt4IvDN47uCNwzuO9gjsM9jvoI9DPo79PXk9fPTx6PHL57ffXF9efTl9PfRz6HPLz7ePJ77PfLl8v" +
            "fJz5HPF75vfFz4nfC+BawLMC6gXIF6AvPBtwJuDdgTsG9AnoN9Dr49eHp59cn159OPo48vPt79Yv1z9Mv079GfoZ8uftx8nfs78s" +
            "vy78mfkZ8Xfm78WfiYevH1w+nP1k/XP0x+jHy5+3Pyx+Tq+Gr8U8FT41PyjwqPmo/UPFQ+UHn1oW+Fb8+siz4rP31iWPlY/+sKw+" +
            "9dH12Xfnrk+ua5+9cS4/9cPXo9e3Xk9efXi68Ovo6+2vk6+evi18Nfo1+1fk1+dfiS8FL40vyTwpPmk/SPFI+SHlIfSD300TfFN+" +
            "+mSZ8pn/0xTHyYf9On07Tv3pyTn/px6enp76eXTx0+nT70+Wnxp+mn7p+VPxReFF80X6J4onyI8oj6IeRB/0aRvlG/+jKM+Rj/o6" +
            "R3/o56PXR50fWj5o/VH5QvFC+QnlCfQjyEP+hqG+Qz/od6Huh9QXlBfQTyCPQb6BeQJ5XglfGV+KeEp8yn5R4lHxQ8lD5Qe+Whb4" +
            "lv3yyLPks/+WJY+LD/l0+XZd+8uRc/8uPL08vfLy5eOX05feXyy+Mv0y/cvyl+Nrw2vna/acFp42nzRwtHm0faHFoeaDloPaBxLw" +
            "kvmS/beBJ4knzZ4tn0kfbHhIebDxIPbB/yaJvkm/+3XyZbvhM++3Lc+Jj7cf8nRO/9vXk5b3/t55PXb65PPb5yfW36yfO35k/Un5" +
            "ZcFl42XzJwsnmyfZHFkeZDlkPZBzIHIvEi+ZvBE8kT7M8sz7MeIh7MP+RpG++zrO+Iz7Of8jvs95HvZ9yPuz9kfrFwsXmxfYnFie" +
            "YjliPYhzEHIXkhfY3hCeYzxCPYx5DfY77C4sLzCcsJ7COYQ5BeYbxBPYZ7BcsF7BOYI5AvYN7AuYE4rwivmK/FPEU+FHkUfFDwoP" +
            "+LQt8i3/xZFnwsf8XQu/8XPF64vOL6xfMX6i/JrgmvGa+NOE08zT5o4mjxocmh5oONA4l4iXxt4EnkSfNnk2fNjwkPNh/xNE33zd" +
            "N3wmfNz/id83vE95vuJ9zfsT9uuG687r7pgunG6edGF0c3R7oYuhzoMug7oGMuEy8zL7twMnEyednF2emR7scMhzsOMg7sHEXkRf" +
            "M3gied3hmeER7ueMx7uPEb5nfd77lguXG5ecmFyc3J7kYuRzkMuQ7kGcgZi4mLzm4MTkxPczlzPcxxiHcw4heMbwhPc7xjPc57iw" +
            "uLm4vcTFxOcRlxHcQziDMLkwvcbhhOcZxhHcY4gvMN7jvcLFwucJlwncIzhDMFzhuME7hncFlwXcEzgjMC7g3cCzgTCvEK+CnkKf" +
            "CjwUPC3wWf8LvC9wvsL9GuEa8xr404jTw0cjR40OGg4S8hL428CTw2eCR42PCb43fOsE64zrx0wnTmdPOjE6OOhk6HOgx0DGXEZe" +
            "O3AycjJ52cGRx2OGQ52HCLwzeCJ53eGZ53PvWG9c7170gvTG9OeiF6M3o70IvQz0EvQb0COWE5czl72wOTE5OezF7OnI72MOQz2G" +
            "OQb2DGLkYvObgxOe7hzOGI73OOY73HCF4xvOd73veUF5Y3lzyQvJm8neRF5GeQl5DeQTyBOLE4uebBxMnE7zMvM7zGOIbzDGFxxu" +
            "GE7zuOM7zneKF4s3i7xIvEzxEvEbxCeIJwsnC7xsOEzxmOEbxjGC5w3eO7wovCzwkvCbwieEJwWeGxwTeGbwUvBbwSeCJwLeDYK8" +
            "gr4KeBR4LfDXENeDTkNPDRwaHBLwbeBJ4bPHWEdcx146Yjpw6Mjo46GHQYZchl47cDJw7ODI47HBF4ZvHd56gnrGeuPSE9Mz056I" +
            "nox6EnoZ6CPQI5Yjlx7YHJkcnPZk9nPYw5DPYYYuHNwYnPdw5nPc99Q31nfXvpG+mvom+jvoV9BPKE8szy77QPJE8mfZF9mnkb7E" +
            "PIT7CPIL7BHFkcXPNg4mfdh5mHEb7mPMb7jDC443PO773vlG+Wvkm+TvkV8hPFE8WfNB4knib5kvmb5iPEL5hHCx42HCb52PGb5z" +
            "vim+LviV8RPCk8LfGh4SfGR4RfGI4LPDb47vhV8JPBT4aPBL4ZArwFPBrkGvBpwNHAl4NvDrEOuDpkOnDowdDBlwduBk4dnHqEes" +
            "x649Ij0w9Ej0Y9CHoIcshy49sj249mDkY9jBi4c3Hu8+oz60+kz6c+in0I8ojyx9on20eTPsg8iPsQ8hPsIcWHmwcTPuw8zPue/U" +
            "79e/S36M+Uz5d+0nyV+ynyN+xHikeLPmg8Sfuh8yHiL9yPmL9xDhY8bPnb9735W/JnxV+anxN+ZHhR8aHhL86PjL8534s+Fvxo8F" +
            "Phr8dA1wGnB1kHXB0wOjAy4O3D1EPWD0kPTD0QehBywe2ByYezj6mPrj6UfRDykPLH2kfbH2QeRH2IOLDzY+7z9Wfpj5U/aj5M/Z" +
            "DxQ+aDxJ+6HzJ+5z8sfFn5oeFHxp+dA6wHTB6kHrB6QPRA5YPbh9UPpB5QfaB5IfZx+o";
        #endregion

        #region Fields
        /// <summary>
        /// Built on the first GetPattern call and then shared by all encoders: one array of 929
        /// patterns per cluster.
        /// </summary>
        private static int[][] patterns;
        private readonly XamPdf417Barcode barcode;
        /// <summary>
        /// Filled by Compact with data codewords; Encode then puts the length descriptor in front,
        /// pads and adds the checks. An encoder therefore serves one Encode only, and Draw builds a
        /// new one each time.
        /// </summary>
        private readonly List<int> codewords = new List<int>();
        /// <summary>
        /// Compact resets it to Alpha at the start and at each text latch; a one-byte shift leaves
        /// it as it was.
        /// </summary>
        private int subMode;
        #endregion

        public Pdf417Encoder(XamPdf417Barcode barcode, SR sr)
            : base(barcode, sr)
        {
            this.barcode = barcode;
        }

        /// <summary>
        /// Returns the 17-module bar pattern of a codeword in the cluster of a row (0, 1 or 2).
        /// </summary>
        internal static int GetPattern(int cluster, int codeword)
        {
            if (patterns == null)
            {
                // Each of the 3 × 929 fields holds 15 bits, laid out cluster by cluster.
                int[] fields = ReadBitFields(PatternData, 3 * Prime, 15);
                int[][] table = new int[3][];
                for (int c = 0; c < 3; c++)
                {
                    table[c] = new int[Prime];
                    for (int i = 0; i < Prime; i++)
                    {
                        // Setting bit 15 and shifting left by one makes a 17-bit pattern whose
                        // first module is dark and whose last is light: a field f becomes (0x8000
                        // | f) << 1.
                        table[c][i] = ((1 << 15) | fields[(c * Prime) + i]) << 1;
                    }
                }

                patterns = table;
            }

            // cluster must be 0 to 2 and codeword 0 to 928; anything else indexes outside the
            // table.
            return patterns[cluster][codeword];
        }

        #region Encoding
        /// <summary>
        /// Returns the codewords of each row, [row, column]: left row indicator, data columns and
        /// right row indicator.
        /// </summary>
        public int[,] Encode()
        {
            // Fills codewords. In the forced modes it throws before any layout is chosen when the
            // data doesn't fit.
            this.Compact(this.barcode.Data);
            // One more for the length descriptor, which is inserted once the layout is known.
            int dataCount = this.codewords.Count + 1;
            int level = (int)this.barcode.ErrorCorrectionLevel;
            if (this.barcode.UseMinimumErrorCorrectionLevel)
            {
                // Minimum levels by data count: up to 40 gives 2, up to 160 gives 3, up to 320
                // gives 4, and more gives 5. A dataCount of 50 with Level1 becomes level 3, which
                // has 16 check codewords.
                level = Math.Max(level, dataCount <= 40 ? 2 : dataCount <= 160 ? 3 : dataCount <= 320 ? 4 : 5);
            }

            int checkCount = 1 << (level + 1);
            int rowCount;
            int columnCount;
            // The layout must hold data and checks together; GetLayout throws DataTooLong when no
            // allowed layout does.
            this.GetLayout(dataCount + checkCount, out rowCount, out columnCount);

            int total = rowCount * columnCount;
            // The length descriptor counts itself, the data and the padding, but not the checks.
            // With Columns = 3, 10 data codewords and level 2, count is 19 and GetLayout gives 7
            // rows. The total is then 21, the descriptor is 13, and two pad codewords follow the
            // data.
            this.codewords.Insert(0, total - checkCount);
            while (this.codewords.Count < total - checkCount)
            {
                this.codewords.Add(LatchToText);
            }

            // The checks cover every codeword before them, descriptor and padding included.
            this.codewords.AddRange(GetCheckCodewords(this.codewords, checkCount));
            int[,] matrix = new int[rowCount, columnCount + 2];
            for (int row = 0; row < rowCount; row++)
            {
                // Every three rows the indicator values step up by 30.
                int group = 30 * (row / 3);
                // The three values are rows (rowCount - 1) / 3, level × 3 + (rowCount - 1) % 3,
                // and columns columnCount - 1. Cluster 0 puts rows left and columns right, cluster
                // 1 level and rows, cluster 2 columns and level. With 7 rows, 3 columns and level
                // 2, row 4 (cluster 1) gets 36 on the left and 32 on the right.
                int rowsValue = group + ((rowCount - 1) / 3);
                int levelValue = group + (level * 3) + ((rowCount - 1) % 3);
                int columnsValue = group + (columnCount - 1);
                int cluster = row % 3;
                matrix[row, 0] = cluster == 0 ? rowsValue : cluster == 1 ? levelValue : columnsValue;
                matrix[row, columnCount + 1] = cluster == 0 ? columnsValue : cluster == 1 ? rowsValue : levelValue;
                for (int column = 0; column < columnCount; column++)
                {
                    // Codewords fill the data columns row by row, left to right.
                    matrix[row, column + 1] = this.codewords[(row * columnCount) + column];
                }
            }

            return matrix;
        }

        /// <summary>
        /// Chooses rows and data columns that hold count codewords: the forced ones, one worked
        /// out from the other, or the pair whose height to width is nearest the aspect ratio.
        /// </summary>
        private void GetLayout(int count, out int rowCount, out int columnCount)
        {
            int? forcedRows = this.barcode.Rows;
            int? forcedColumns = this.barcode.Columns;
            // More than 928 codewords fit no layout; the loop below also caps r × c at 928.
            if (count > 928 || (forcedRows.HasValue && (forcedRows < 3 || forcedRows > 90)) ||
                (forcedColumns.HasValue && (forcedColumns < 1 || forcedColumns > 30)))
            {
                throw this.barcode.Error("DataTooLong");
            }

            rowCount = 0;
            columnCount = 0;
            double aspectRatio = this.barcode.AspectRatio ?? DefaultAspectRatio;
            double bestDifference = double.MaxValue;
            for (int c = 1; c <= 30; c++)
            {
                // The rows are the fewest that hold count in c columns, never below 3, unless rows
                // are forced. For count 19 and c = 3, r is 7.
                int r = forcedRows ?? Math.Max(3, (count + c - 1) / c);
                // Skips pairs that break a forced column count, exceed 90 rows, can't hold count,
                // or hold more than 928.
                if ((forcedColumns.HasValue && c != forcedColumns) || r > 90 || r * c < count || r * c > 928)
                {
                    continue;
                }

                // A forced row count takes the fewest columns that hold the data.
                double difference = forcedRows.HasValue ? c : Math.Abs((3.0 * r / ((17 * (c + 4)) + 1)) - aspectRatio);
                if (difference < bestDifference)
                {
                    bestDifference = difference;
                    rowCount = r;
                    columnCount = c;
                }
            }

            // Left at 0 when no pair passed, as with Rows = 3 and Columns = 1 for 5 codewords.
            if (rowCount == 0)
            {
                throw this.barcode.Error("DataTooLong");
            }
        }

        /// <summary>
        /// Returns the check codewords of data: the remainder of data times x^count divided by the
        /// product of (x - 3^i) for i from 1 to count, negated, highest degree first.
        /// </summary>
        private static int[] GetCheckCodewords(List<int> data, int count)
        {
            // generator[j] is the coefficient of x^j.
            int[] generator = new int[count + 1];
            // Starts from the polynomial 1 and multiplies in one (x - 3^i) per pass. Coefficients
            // are kept in 0 to 928, with -p written as Prime - p.
            generator[0] = 1;
            for (int i = 1, power = 3; i <= count; i++, power = (power * 3) % Prime)
            {
                // Counting down from j = i reads generator[j - 1] before this pass changes it.
                // generator[i] was still 0, so it takes the old leading 1 and the product stays
                // monic. For count 2 this gives 27, 917, 1, that is x^2 - 12x + 27 = (x - 3)(x -
                // 9).
                for (int j = i; j >= 1; j--)
                {
                    generator[j] = (generator[j - 1] + ((Prime - power) * generator[j] % Prime)) % Prime;
                }

                generator[0] = (Prime - power) * generator[0] % Prime;
            }

            int[] remainder = new int[count];
            foreach (int codeword in data)
            {
                // A shift-register division in which remainder[count - 1] is the highest-degree
                // term; the generator's leading 1 is never read because the feedback cancels it.
                int feedback = (codeword + remainder[count - 1]) % Prime;
                for (int j = count - 1; j >= 1; j--)
                {
                    // Products stay below 929 × 929, well inside int. Adding Prime before
                    // subtracting keeps the sum from going negative.
                    remainder[j] = (remainder[j - 1] + Prime - (feedback * generator[j] % Prime)) % Prime;
                }

                remainder[0] = (Prime - (feedback * generator[0] % Prime)) % Prime;
            }

            int[] result = new int[count];
            for (int j = 0; j < count; j++)
            {
                // Negated so that the data followed by the checks is a multiple of the generator,
                // and reversed so the highest degree comes first.
                result[j] = (Prime - remainder[count - 1 - j]) % Prime;
            }

            return result;
        }
        #endregion

        #region Compaction
        /// <summary>
        /// Writes the data codewords in the forced compaction, or run by run as the default
        /// encoding does: numeric for 13 or more digits, text for five or more text characters
        /// or a text tail, byte for the rest.
        /// </summary>
        private void Compact(string data)
        {
            // Every compaction starts from the Alpha sub-mode.
            this.subMode = Alpha;
            switch (this.barcode.EncodingMode)
            {
                case CompactionMode.Text:
                    // stopAtNumbers is false, so digit runs count as text here; one character
                    // outside IsText makes the count fall short.
                    if (CountText(data, 0, false) < data.Length)
                    {
                        throw this.barcode.Error("InvalidCharacters");
                    }

                    this.CompactText(data);
                    return;
                case CompactionMode.Byte:
                    // Passing false always writes a byte latch, even for a single byte.
                    this.CompactBytes(this.GetBytes(data), false);
                    return;
                case CompactionMode.Numeric:
                    if (!AreCharsValid(data, NumericChars))
                    {
                        throw this.barcode.Error("InvalidCharacters");
                    }

                    this.CompactNumbers(data);
                    return;
            }

            // The codeword stream is taken to start in text compaction, so the first text run
            // writes no latch.
            bool inText = true;
            int position = 0;
            while (position < data.Length)
            {
                int digits = CountDigits(data, position);
                int text = CountText(data, position, true);
                // Numeric is tested first, so in this mode a run of 13 or more digits is never
                // written as text.
                if (digits >= MinimumNumericRun)
                {
                    this.CompactNumbers(data.Substring(position, digits));
                    inText = false;
                    position += digits;
                }
                else if (text >= 5 || (text > 0 && position + text == data.Length))
                {
                    if (!inText)
                    {
                        // Written after a numeric run or a byte latch, the only ways inText
                        // becomes false.
                        this.codewords.Add(LatchToText);
                        this.subMode = Alpha;
                        inText = true;
                    }

                    this.CompactText(data.Substring(position, text));
                    position += text;
                }
                else
                {
                    int end = position + 1;
                    // A byte run grows until a position where a 13-digit run or five text
                    // characters begin. For "ABC" followed by 13 digits it stops at 3, so ABC
                    // becomes a byte latch and three byte codewords.
                    while (end < data.Length && CountDigits(data, end) < MinimumNumericRun && CountText(data, end, true) < 5)
                    {
                        end++;
                    }

                    byte[] bytes = this.GetBytes(data.Substring(position, end - position));
                    // A single byte while still in text uses the shift and stays in text. A longer
                    // run, or any run once text was left, latches to byte, and &= keeps inText
                    // false until the next text latch.
                    inText &= bytes.Length == 1;
                    this.CompactBytes(bytes, inText);
                    position = end;
                }
            }
        }

        private static int CountDigits(string data, int position)
        {
            int count = 0;
            // Counts the characters found in NumericChars from position on; the count is 0 when
            // data[position] isn't one of them.
            while (position + count < data.Length && NumericChars.IndexOf(data[position + count]) >= 0)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Counts the text compaction characters from position, stopping before a numeric run
        /// when stopAtNumbers is set.
        /// </summary>
        private static int CountText(string data, int position, bool stopAtNumbers)
        {
            int count = 0;
            // The digit test is repeated at every position, so a text run ends exactly where a
            // numeric run of 13 or more would begin.
            while (position + count < data.Length && IsText(data[position + count]) &&
                !(stopAtNumbers && CountDigits(data, position + count) >= MinimumNumericRun))
            {
                count++;
            }

            return count;
        }

        private static bool IsText(char c)
        {
            // Printable ASCII from space to tilde, plus CR, tab and LF; each of these has a value
            // in at least one sub-mode of AddText.
            return (c >= ' ' && c <= '~') || c == '\r' || c == '\t' || c == '\n';
        }

        private byte[] GetBytes(string data)
        {
            // The encoding stored under 3 in CodePageByEci.
            Encoding encoding = this.GetEncoding(CodePageByEci[3]);
            byte[] bytes = encoding.GetBytes(data);
            // If the round trip changes the string, some character had no byte in this encoding,
            // so the data throws InvalidCharacters.
            if (encoding.GetString(bytes) != data)
            {
                throw this.barcode.Error("InvalidCharacters");
            }

            return bytes;
        }

        /// <summary>
        /// Writes text as pairs of sub-mode values; an odd value count ends with a punctuation
        /// shift.
        /// </summary>
        private void CompactText(string text)
        {
            List<int> values = new List<int>();
            for (int i = 0; i < text.Length; i++)
            {
                // The next character decides, in Mixed, whether to latch or shift to punctuation.
                // '\0' at the end is in no table, so the last character never latches there.
                char next = i + 1 < text.Length ? text[i + 1] : '\0';
                // AddText returns false after writing only a latch, so it is called again for the
                // same character in the new sub-mode; a character is written after at most two
                // latches.
                while (!this.AddText(values, text[i], next))
                {
                }
            }

            // Two values share a codeword, so an odd count is padded with 29, a punctuation shift
            // with nothing after it.
            if (values.Count % 2 != 0)
            {
                values.Add(29);
            }

            for (int i = 0; i < values.Count; i += 2)
            {
                // For "Ab" the values are 0, 27, 1 and the pad 29, giving codewords 27 and 59.
                this.codewords.Add((values[i] * 30) + values[i + 1]);
            }
        }

        /// <summary>
        /// Adds the values of c in the current sub-mode, or of a shift and c; returns false when
        /// it only latched to another sub-mode, from which c is to be written.
        /// </summary>
        private bool AddText(List<int> values, char c, char next)
        {
            // Space counts as upper, lower and mixed, so it is written as 26 in whichever of those
            // sub-modes is in force, without a switch.
            bool upper = (c >= 'A' && c <= 'Z') || c == ' ';
            bool lower = (c >= 'a' && c <= 'z') || c == ' ';
            bool mixed = MixedChars.IndexOf(c) >= 0 || c == ' ';
            switch (this.subMode)
            {
                case Alpha:
                    if (upper)
                    {
                        // Letters A to Z are 0 to 25.
                        values.Add(c == ' ' ? 26 : c - 'A');
                        return true;
                    }

                    if (lower || mixed)
                    {
                        // 27 latches to Lower and 28 to Mixed.
                        values.Add(lower ? 27 : 28);
                        this.subMode = lower ? Lower : Mixed;
                        return false;
                    }

                    break;
                case Lower:
                    if (lower)
                    {
                        values.Add(c == ' ' ? 26 : c - 'a');
                        return true;
                    }

                    if (upper)
                    {
                        // In Lower, 27 shifts to Alpha for one letter; the sub-mode stays Lower.
                        values.Add(27);
                        values.Add(c - 'A');
                        return true;
                    }

                    if (mixed)
                    {
                        values.Add(28);
                        this.subMode = Mixed;
                        return false;
                    }

                    break;
                case Mixed:
                    if (mixed)
                    {
                        values.Add(c == ' ' ? 26 : MixedChars.IndexOf(c));
                        return true;
                    }

                    if (upper || lower)
                    {
                        // In Mixed, 27 latches to Lower and 28 to Alpha.
                        values.Add(lower ? 27 : 28);
                        this.subMode = lower ? Lower : Alpha;
                        return false;
                    }

                    // A punctuation-only character latches to Punctuation when the next one is
                    // punctuation too; otherwise the shift at the end writes it.
                    if (PunctuationChars.IndexOf(next) >= 0)
                    {
                        values.Add(25);
                        this.subMode = Punctuation;
                        return false;
                    }

                    break;
                default:
                    // A character that is in both Mixed and Punctuation, such as ',', stays in
                    // Punctuation once latched.
                    if (PunctuationChars.IndexOf(c) >= 0)
                    {
                        values.Add(PunctuationChars.IndexOf(c));
                        return true;
                    }

                    // 29 latches back to Alpha, from where the character is written.
                    values.Add(29);
                    this.subMode = Alpha;
                    return false;
            }

            // The punctuation shift for one character. It is reached for punctuation-only
            // characters from Alpha and Lower, and from Mixed when no latch is taken.
            values.Add(29);
            values.Add(PunctuationChars.IndexOf(c));
            return true;
        }

        /// <summary>
        /// Writes bytes: one byte from text with a shift, otherwise a latch and groups of six
        /// bytes as five base 900 codewords, the last bytes one codeword each.
        /// </summary>
        private void CompactBytes(byte[] bytes, bool shift)
        {
            if (shift)
            {
                // ShiftToByte followed by the single byte value; the caller passes shift only for
                // a one-byte run while in text.
                this.codewords.Add(ShiftToByte);
                this.codewords.Add(bytes[0]);
                return;
            }

            // With 7 bytes this writes 901, one group of five codewords for the first six bytes,
            // and one codeword for the seventh.
            this.codewords.Add(bytes.Length % 6 == 0 ? LatchToByteMultipleOfSix : LatchToByte);
            int i = 0;
            for (; i + 6 <= bytes.Length; i += 6)
            {
                long value = 0;
                for (int j = 0; j < 6; j++)
                {
                    // Six bytes make a 48-bit big-endian number, which fits a long.
                    value = (value << 8) | bytes[i + j];
                }

                int[] group = new int[5];
                // 2^48 is below 900^5, so five base-900 digits always suffice; they are stored
                // most significant first.
                for (int j = 4; j >= 0; j--, value /= 900)
                {
                    group[j] = (int)(value % 900);
                }

                this.codewords.AddRange(group);
            }

            for (; i < bytes.Length; i++)
            {
                // Left-over bytes, up to five, each become a codeword with the byte's value, 0 to
                // 255.
                this.codewords.Add(bytes[i]);
            }
        }

        /// <summary>
        /// Writes digits after a numeric latch in groups of up to 44: each group with a leading 1
        /// is converted to base 900, whose digits BaseConvert writes as '0'-'9' and 'A' onward.
        /// </summary>
        private void CompactNumbers(string digits)
        {
            // One latch for the whole string, however many groups follow.
            this.codewords.Add(LatchToNumeric);
            for (int i = 0; i < digits.Length; i += 44)
            {
                // The leading 1 keeps a group's leading zeros. Forced numeric "000" becomes 1000,
                // which is 1 × 900 + 100, so the codewords are 1 and 100. Thirteen digits give a
                // 14-digit number between 900^4 and 900^5, so five codewords.
                string group = BaseConvert(900, "1" + digits.Substring(i, Math.Min(44, digits.Length - i)), 10);
                foreach (char c in group)
                {
                    // Turns each base-900 digit character back into its value.
                    this.codewords.Add(c <= '9' ? c - '0' : c - 'A' + 10);
                }
            }
        }
        #endregion
    }
}
