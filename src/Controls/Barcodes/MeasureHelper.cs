/*
 * Converts between millimetres and pixels at a fixed 96 dots per inch on both axes, through inches
 * at 25.4 millimetres each.
 */
using System.Windows;

namespace Infragistics.Controls.Barcodes
{
    internal static class MeasureHelper
    {
        public static double XDpi
        {
            get 
            {
                return 96;
            }
        }
        
        public static double YDpi
        {
            get
            {
                return 96;
            }
        }

        public static double GetXPixels(double milimeters)
        {
            double dpix = MeasureHelper.XDpi;
            // Dividing mm times dpi by 25.4 gives pixels: 25.4 mm is 96 pixels, 0.25 mm about
            // 0.945.
            return MeasureHelper.ConvertToInch(milimeters * dpix);
        }

        public static double GetYPixels(double milimeters)
        {
            double dpiy = MeasureHelper.YDpi;
            return MeasureHelper.ConvertToInch(milimeters * dpiy);
        }

        public static double GetXMilimeters(double pixels)
        {
            // Pixels over dpi give inches, then millimetres: 96 pixels is 25.4 mm.
            return MeasureHelper.ConvertToMilimeters(pixels / MeasureHelper.XDpi);
        }

        public static double GetYMilimenters(double pixels)
        {
            return MeasureHelper.ConvertToMilimeters(pixels / MeasureHelper.YDpi);
        }

        public static double ConvertToInch(double milimeters)
        {
            return milimeters / 25.4;
        }

        public static double ConvertToMilimeters(double inches)
        {
            return inches * 25.4;
        }         
    }
}
