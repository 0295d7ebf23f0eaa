/*
 * Converts between millimetres and pixels at a fixed 96 dots per inch on both axes, through inches
 * at 25.4 millimetres each.
 */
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

        public static double GetXPixels(double millimeters)
        {
            // Dividing mm times dpi by 25.4 gives pixels: 25.4 mm is 96 pixels, 0.25 mm about
            // 0.945.
            return MeasureHelper.ConvertToInch(millimeters * MeasureHelper.XDpi);
        }

        public static double GetYPixels(double millimeters)
        {
            return MeasureHelper.ConvertToInch(millimeters * MeasureHelper.YDpi);
        }

        public static double GetXMillimeters(double pixels)
        {
            // Pixels over dpi give inches, then millimetres: 96 pixels is 25.4 mm.
            return MeasureHelper.ConvertToMillimeters(pixels / MeasureHelper.XDpi);
        }

        public static double GetYMillimeters(double pixels)
        {
            return MeasureHelper.ConvertToMillimeters(pixels / MeasureHelper.YDpi);
        }

        public static double ConvertToInch(double millimeters)
        {
            return millimeters / 25.4;
        }

        public static double ConvertToMillimeters(double inches)
        {
            return inches * 25.4;
        }         
    }
}
