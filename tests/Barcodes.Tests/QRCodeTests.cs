/*
 * Tests the QR code engine: symbols are drawn through Symbol and decoded by ZXing to compare text,
 * level and GS1 output. The version the encoder picks is derived from the size of the returned
 * matrix, and the same call surfaces ArgumentException for refused data or settings.
 */
using System;
using Infragistics.Controls.Barcodes;
using Xunit;
using ZXing;

namespace Infragistics.Tests
{
    public class QRCodeTests
    {
        private static Result Read(XamQRCodeBarcode barcode)
        {
            return Symbol.Read(barcode, BarcodeFormat.QR_CODE, 400, 400);
        }

        private static int Version(XamQRCodeBarcode barcode)
        {
            // A version-v QR symbol is 17 + 4v modules wide, so a 57-module matrix gives (57 - 17)
            // / 4 = 10. This assumes the matrix holds no quiet zone.
            return (new QRCodeEncoder(barcode, barcode.SRP).Encode().GetLength(0) - 17) / 4;
        }

        [Fact]
        public void DataIsReadBack()
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = "Hello, world! 12345" };
            Assert.Equal("Hello, world! 12345", Read(barcode).Text);
        }

        /// <summary>
        /// The same 29 characters fit version 2 in the automatically chosen mode but need version 3
        /// when Byte is forced. Forty digits fit version 2, and six CJK characters fit version 1.
        /// </summary>
        [Theory]
        [InlineData("0123456789012345678901234567890123456789", EncodingMode.Undefined, 2)]
        [InlineData("HELLO WORLD $%*+-./: ABCDEFGH", EncodingMode.Undefined, 2)]
        [InlineData("HELLO WORLD $%*+-./: ABCDEFGH", EncodingMode.Byte, 3)]
        [InlineData("\u65E5\u672C\u8A9E\u306E\u6587\u5B57", EncodingMode.Undefined, 1)]
        public void ModeIsChosenAndReadBack(string data, EncodingMode mode, int version)
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = data, EncodingMode = mode };
            Assert.Equal(version, Version(barcode));
            Assert.Equal(data, Read(barcode).Text);
        }

        [Fact]
        public void PolynomialAtZeroIsItsConstantTerm()
        {
            // Evaluating at 0 leaves only the constant term, so the array runs from highest degree
            // down and 7 is returned.
            Assert.Equal(7, new Gf256(285).CalculatePolynomialAt(new[] { 3, 5, 7 }, 0));
        }

        [Theory]
        [InlineData(QRCodeErrorCorrectionLevel.Low, "L", 2)]
        [InlineData(QRCodeErrorCorrectionLevel.High, "H", 3)]
        public void LevelSetsCapacity(QRCodeErrorCorrectionLevel level, string letter, int version)
        {
            // The same URL grows from version 2 at level L to version 3 at level H.
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = "https://example.com/a/b", ErrorCorrectionLevel = level };
            Assert.Equal(version, Version(barcode));
            Result result = Read(barcode);
            Assert.Equal(letter, result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL]);
            Assert.Equal("https://example.com/a/b", result.Text);
        }

        [Fact]
        public void FixedVersionIsKeptAndOverflowRefused()
        {
            // A fixed version is kept even when the data would fit a smaller one. Data beyond its
            // capacity is refused rather than moved to a larger version.
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = "12345", SizeVersion = SizeVersion.Version10 };
            Assert.Equal(10, Version(barcode));
            Assert.Equal("12345", Read(barcode).Text);
            barcode.SizeVersion = SizeVersion.Version1;
            barcode.Data = new string('A', 26);
            Assert.Throws<ArgumentException>(() => Version(barcode));
        }

        [Fact]
        public void EciHeaderCarriesUtf8()
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode
            {
                Data = "Gr\u00FC\u00DFe \u20AC \u4E2D",
                EciNumber = 26,
                EciHeaderDisplayMode = HeaderDisplayMode.Show
            };
            Assert.Equal("Gr\u00FC\u00DFe \u20AC \u4E2D", Read(barcode).Text);
        }

        [Fact]
        public void Gs1DataIsReadWithSeparators()
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = "(01)09501101530003(10)ab12(17)270101", Fnc1Mode = Fnc1Mode.Gs1 };
            Result result = Read(barcode);
            // ]Q3 marks FNC1 in first position. The parentheses are dropped, and only the
            // variable-length AI (10) is ended by a GS, since 01 and 17 have fixed lengths.
            Assert.Equal("]Q3", result.ResultMetadata[ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
            Assert.Equal("0109501101530003" + "10ab12\u001D" + "17270101", result.Text);
        }

        /// <summary>
        /// Refused in turn: no parentheses, an (01) value of 10 digits instead of 14, a one-digit
        /// AI, and an unclosed parenthesis.
        /// </summary>
        [Theory]
        [InlineData("0109501101530003")]
        [InlineData("(01)0950110153")]
        [InlineData("(1)09501101530003")]
        [InlineData("(01)09501101530003(10")]
        public void BadGs1DataIsRefused(string data)
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = data, Fnc1Mode = Fnc1Mode.Gs1 };
            Assert.Throws<ArgumentException>(() => Version(barcode));
        }

        /// <summary>
        /// Refused in turn: letters in Numeric mode, lower case in Alphanumeric mode, ECI number
        /// 999, and a three-digit application indicator in industry FNC1 mode.
        /// </summary>
        [Theory]
        [InlineData("ABC", EncodingMode.Numeric, 3, null)]
        [InlineData("abc", EncodingMode.Alphanumeric, 3, null)]
        [InlineData("abc", EncodingMode.Undefined, 999, null)]
        [InlineData("abc", EncodingMode.Undefined, 3, "123")]
        public void BadSettingsAreRefused(string data, EncodingMode mode, int eci, string indicator)
        {
            XamQRCodeBarcode barcode = new XamQRCodeBarcode { Data = data, EncodingMode = mode, EciNumber = eci };
            if (indicator != null)
            {
                barcode.Fnc1Mode = Fnc1Mode.Industry;
                barcode.ApplicationIndicator = indicator;
            }

            Assert.Throws<ArgumentException>(() => Version(barcode));
        }
    }
}
