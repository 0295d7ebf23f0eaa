/*
 * What a barcode engine draws on. The engine gives the symbol's size in its own units (modules)
 * first; the container fits and centres that size in its area and draws the dark parts it is
 * asked for. Text is placed by the container.
 */
using System.Drawing;

namespace Infragistics.Controls
{
    public interface IBarcodeContainer
    {
        /// <summary>Gets the width of the drawing area in pixels.</summary>
        double Width { get; }

        /// <summary>Gets the height of the drawing area in pixels.</summary>
        double Height { get; }

        /// <summary>Asks for the barcode to be drawn again.</summary>
        void Invalidate();

        /// <summary>Sets the size, in symbol units, of what the following calls draw.</summary>
        void SetSymbolSize(double width, double height);

        void FillRectangle(double x, double y, double width, double height);

        void FillPolygon(PointF[] points);

        /// <summary>Fills the ring between two circles around one centre; an inner radius of 0 fills a disc.</summary>
        void FillRing(double centerX, double centerY, double outerRadius, double innerRadius);

        void DrawText(string text, string fontFamily, double fontSize, FontStyle fontStyle, Brush brush);
    }
}
