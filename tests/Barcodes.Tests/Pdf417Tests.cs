/*
 * Tests the PDF417 engine by drawing each symbol, decoding it with ZXing and comparing text and
 * error correction level, and checks row counts and refusals on the matrix the encoder returns.
 */
using System;
using Infragistics.Controls.Barcodes;
using Xunit;
using ZXing;

namespace Infragistics.Tests
{
    public class Pdf417Tests
    {
        private static Result Read(XamPdf417Barcode barcode)
        {
            return Symbol.Read(barcode, BarcodeFormat.PDF_417, 1200, 600);
        }

        private static int[,] Encode(XamPdf417Barcode barcode)
        {
            return new Pdf417Encoder(barcode, barcode.SRP).Encode();
        }

        [Fact]
        public void DataIsReadBack()
        {
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = "Hello, PDF417!" };
            Assert.Equal("Hello, PDF417!", Read(barcode).Text);
        }

        /// <summary>
        /// Each forced compaction mode gets data it can hold, while Unspecified leaves the choice
        /// to the encoder on data mixing a long digit run, text and non-ASCII characters.
        /// </summary>
        [Theory]
        [InlineData("Mixed Case text; with #punctuation! & more\r\n", CompactionMode.Text)]
        [InlineData("Caf\u00E9 cr\u00E8me \u00FC\u00DF\u00A9 bytes", CompactionMode.Byte)]
        [InlineData("Seven\u00E9", CompactionMode.Byte)]
        [InlineData("1234567890123456789012345678901234567890123", CompactionMode.Numeric)]
        [InlineData("Order 12345678901234567 for caf\u00E9 \u00E0 12:30, ok", CompactionMode.Unspecified)]
        public void CompactionIsReadBack(string data, CompactionMode mode)
        {
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = data, EncodingMode = mode };
            Assert.Equal(data, Read(barcode).Text);
        }

        [Fact]
        public void ForcedRowsAndColumnsAreKept()
        {
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = "Rows and columns", Rows = 12, Columns = 5 };
            // The matrix is indexed [row, column] and has two more columns than the data columns
            // requested: 5 gives 7.
            int[,] matrix = Encode(barcode);
            Assert.Equal(12, matrix.GetLength(0));
            Assert.Equal(7, matrix.GetLength(1));
            Assert.Equal("Rows and columns", Read(barcode).Text);
            // With only Rows set, the row count is still kept. A PDF417 symbol needs at least 3
            // rows, so 2 is refused.
            barcode.Columns = null;
            Assert.Equal(12, Encode(barcode).GetLength(0));
            barcode.Rows = 2;
            Assert.Throws<ArgumentException>(() => Encode(barcode));
        }

        /// <summary>
        /// With the minimum level on, the short text is raised from level 0 to level 2, and a
        /// requested level 5 is kept. With it off, level 0 is used as asked.
        /// </summary>
        [Theory]
        [InlineData(true, Pdf417ErrorCorrectionLevel.Level0, "2")]
        [InlineData(false, Pdf417ErrorCorrectionLevel.Level0, "0")]
        [InlineData(true, Pdf417ErrorCorrectionLevel.Level5, "5")]
        public void MinimumLevelIsApplied(bool minimum, Pdf417ErrorCorrectionLevel level, string read)
        {
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = "Level", UseMinimumErrorCorrectionLevel = minimum, ErrorCorrectionLevel = level };
            Result result = Read(barcode);
            Assert.Equal(read, result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL]);
            Assert.Equal("Level", result.Text);
        }

        /// <summary>
        /// Each mode is given a character it cannot hold: a letter in Numeric, an accented letter
        /// in Text, and a CJK character in Byte.
        /// </summary>
        [Theory]
        [InlineData("12a", CompactionMode.Numeric)]
        [InlineData("caf\u00E9", CompactionMode.Text)]
        [InlineData("\u4E2D", CompactionMode.Byte)]
        public void BadDataIsRefused(string data, CompactionMode mode)
        {
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = data, EncodingMode = mode };
            Assert.Throws<ArgumentException>(() => Encode(barcode));
        }

        [Fact]
        public void TooMuchDataIsRefused()
        {
            // 2000 bytes in Byte compaction exceed what one symbol can hold.
            XamPdf417Barcode barcode = new XamPdf417Barcode { Data = new string('x', 2000), EncodingMode = CompactionMode.Byte };
            Assert.Throws<ArgumentException>(() => Encode(barcode));
        }
    }
}
