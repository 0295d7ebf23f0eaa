/*
 * Draws an engine's symbol the way the controls do, through a GDIComponentProxy around a plain
 * white control, and reads it back with ZXing.Net.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Controls.Barcodes;
using Infragistics.Win.DataVisualization;
using ZXing;

namespace Infragistics.Tests
{
    /// <summary>
    /// Used by the MaxiCode, PDF417 and QR code tests to render symbols and decode them.
    /// </summary>
    internal static class Symbol
    {
        /// <summary>
        /// Returns a bitmap that the caller must dispose. The host control is disposed once
        /// painting is done.
        /// </summary>
        public static Bitmap Draw(XamBarcode barcode, int width, int height)
        {
            using (Control host = new Control())
            {
                host.BackColor = Color.White;
                host.ForeColor = Color.Black;
                GDIComponentProxy proxy = new GDIComponentProxy(host);
                proxy.OnResize(width, height);
                barcode.ProvideContainer(proxy);
                Bitmap bitmap = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    proxy.Paint(graphics, barcode);
                }

                return bitmap;
            }
        }

        /// <summary>
        /// ZXing's Decode returns null when it finds no symbol in the image.
        /// </summary>
        public static Result Read(XamBarcode barcode, BarcodeFormat format, int width, int height)
        {
            BarcodeReader reader = new BarcodeReader();
            // Limiting the reader to the expected format keeps it from reporting another
            // symbology.
            reader.Options.PossibleFormats = new List<BarcodeFormat> { format };
            // PureBarcode tells ZXing that the image holds just the symbol, unrotated. Only
            // MaxiCode gets this hint.
            reader.Options.PureBarcode = format == BarcodeFormat.MAXICODE;
            // TryHarder makes ZXing spend more time searching the image for a symbol.
            reader.Options.TryHarder = true;
            using (Bitmap bitmap = Draw(barcode, width, height))
            {
                return reader.Decode(bitmap);
            }
        }
    }
}
