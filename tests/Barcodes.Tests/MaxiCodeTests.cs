/*
 * Tests the MaxiCode engine in two ways: symbols are drawn through Symbol and decoded by ZXing to
 * compare text and mode, and invalid carrier fields and data are passed straight to the encoder,
 * which must throw ArgumentException.
 */
using System;
using Infragistics.Controls.Barcodes;
using Xunit;
using ZXing;

namespace Infragistics.Tests
{
    public class MaxiCodeTests
    {
        private static Result Read(XamMaxiCodeBarcode barcode)
        {
            // ZXing reports the MaxiCode mode number under ERROR_CORRECTION_LEVEL, and the tests
            // below compare it as a string.
            return Symbol.Read(barcode, BarcodeFormat.MAXICODE, 300, 290);
        }

        private static int[] Encode(XamMaxiCodeBarcode barcode)
        {
            // Encoding without drawing lets a refusal be asserted as the ArgumentException the
            // encoder itself throws.
            return new MaxiCodeEncoder(barcode, barcode.SRP).Encode();
        }

        [Fact]
        public void DataIsReadBack()
        {
            XamMaxiCodeBarcode barcode = new XamMaxiCodeBarcode { Data = "HELLO MAXICODE 2026" };
            Result result = Read(barcode);
            Assert.Equal("HELLO MAXICODE 2026", result.Text);
            // Plain data with no postal code, country or service class comes out in mode 4.
            Assert.Equal("4", result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL]);
        }

        [Theory]
        [InlineData("152382802", 840, 1, ModeIndicator.Auto, "152382802\u001D840\u001D001\u001DPARCEL", "2")]
        [InlineData("B1050", 56, 999, ModeIndicator.Auto, "B1050 \u001D056\u001D999\u001DPARCEL", "3")]
        [InlineData("12345", 250, 20, ModeIndicator.Mode3, "12345 \u001D250\u001D020\u001DPARCEL", "3")]
        public void CarrierMessageIsReadBack(string postal, int country, int service, ModeIndicator mode, string text, string read)
        {
            XamMaxiCodeBarcode barcode = new XamMaxiCodeBarcode { Data = "PARCEL", PostalCode = postal, Country = country, ServiceClass = service, Mode = mode };
            Result result = Read(barcode);
            Assert.Equal(text, result.Text);
            Assert.Equal(read, result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL]);
        }

        [Theory]
        [InlineData("Mixed case, lower and UPPER: 123456789 and 42!", ModeIndicator.Mode4)]
        [InlineData("Accents \u00C0\u00C9 \u00E0\u00E9\u00FF and \u00A9\u00AE symbols {|}~", ModeIndicator.Mode4)]
        [InlineData("ENHANCED ERROR CORRECTION", ModeIndicator.Mode5)]
        public void CodeSetsAreReadBack(string data, ModeIndicator mode)
        {
            XamMaxiCodeBarcode barcode = new XamMaxiCodeBarcode { Data = data, Mode = mode };
            Assert.Equal(data, Read(barcode).Text);
        }

        /// <summary>
        /// Each row breaks one rule: a four-digit country, a negative service class, an
        /// eleven-digit mode 2 postal code, or lower-case letters in a mode 3 postal code.
        /// </summary>
        [Theory]
        [InlineData("1234", 1000, 1, ModeIndicator.Mode2)]
        [InlineData("1234", 840, -1, ModeIndicator.Mode2)]
        [InlineData("12345678901", 840, 1, ModeIndicator.Mode2)]
        [InlineData("ab12", 840, 1, ModeIndicator.Mode3)]
        public void BadCarrierIsRefused(string postal, int country, int service, ModeIndicator mode)
        {
            XamMaxiCodeBarcode barcode = new XamMaxiCodeBarcode { Data = "X", PostalCode = postal, Country = country, ServiceClass = service, Mode = mode };
            Assert.Throws<ArgumentException>(() => Encode(barcode));
        }

        [Theory]
        [InlineData("\u4E2D")]
        [InlineData("lower case text is longer in code set B, so ninety three of them won't fit at all")]
        public void BadDataIsRefused(string data)
        {
            // Doubling the input pushes the long lower-case line past the symbol's capacity, while
            // the CJK character is refused either way.
            XamMaxiCodeBarcode barcode = new XamMaxiCodeBarcode { Data = data + data };
            Assert.Throws<ArgumentException>(() => Encode(barcode));
        }
    }
}
