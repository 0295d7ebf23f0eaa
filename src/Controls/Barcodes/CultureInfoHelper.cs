/*
 * The culture the barcode engines use to parse and format numbers.
 */
using System.Globalization;

namespace Infragistics.Controls.Barcodes
{
    internal static class CultureInfoHelper
    {
        public static CultureInfo CultureToUse
        {
            get
            {
                return CultureInfo.CurrentCulture;
            }
        }
    }
}
