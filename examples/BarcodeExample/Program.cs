/*
 * Puts the three barcode controls on a form. Each control validates its licence when it is
 * created; a refused licence is reported on the console and the control is left out.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.DataVisualization;

namespace BarcodeExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Form form = new Form { Text = "Barcodes", Width = 900, Height = 360 };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            Add(panel, () => new UltraQRCodeBarcode { Data = "https://example.com" });
            Add(panel, () => new UltraPdf417Barcode { Data = "PDF417 example" });
            Add(panel, () => new UltraMaxiCodeBarcode { Data = "MAXICODE EXAMPLE" });
            if (panel.Controls.Count > 0)
            {
                Application.Run(form);
            }
        }

        private static void Add(Control panel, Func<BarcodeBase> create)
        {
            try
            {
                BarcodeBase barcode = create();
                barcode.Width = 280;
                barcode.Height = 280;
                panel.Controls.Add(barcode);
            }
            catch (LicenseException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
