/*
 * Draws an engine's barcode with GDI+ for a host control. The symbol is scaled to fit the host's
 * area, by whole pixels a module when there is room, and centred; modules are drawn in the host's
 * ForeColor on its BackColor. Paint works on any Graphics, so a bitmap can be drawn as well.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Controls;
using Infragistics.Controls.Barcodes;

namespace Infragistics.Win.DataVisualization
{
    internal class GDIComponentProxy : IBarcodeContainer
    {
        private readonly Control host;
        private Graphics graphics;
        private Brush brush;
        private double scale = 1;
        private double offsetX;
        private double offsetY;

        public GDIComponentProxy(Control host)
        {
            this.host = host;
        }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public void OnResize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Clears graphics with the host's BackColor and draws the engine's barcode on it.
        /// </summary>
        public void Paint(Graphics graphics, XamBarcode barcode)
        {
            graphics.Clear(this.host.BackColor);
            using (Brush foreBrush = new SolidBrush(this.host.ForeColor))
            {
                this.graphics = graphics;
                this.brush = foreBrush;
                try
                {
                    barcode.Render();
                }
                finally
                {
                    this.graphics = null;
                    this.brush = null;
                }
            }
        }

        public void Invalidate()
        {
            this.host.Invalidate();
        }

        public void SetSymbolSize(double width, double height)
        {
            this.scale = Math.Min(this.Width / width, this.Height / height);
            if (this.scale >= 1)
            {
                this.scale = Math.Floor(this.scale);
            }

            this.offsetX = Math.Floor((this.Width - (width * this.scale)) / 2);
            this.offsetY = Math.Floor((this.Height - (height * this.scale)) / 2);
        }

        public void FillRectangle(double x, double y, double width, double height)
        {
            this.graphics.FillRectangle(this.brush, this.X(x), this.Y(y), (float)(width * this.scale), (float)(height * this.scale));
        }

        public void FillPolygon(PointF[] points)
        {
            PointF[] scaled = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                scaled[i] = new PointF(this.X(points[i].X), this.Y(points[i].Y));
            }

            this.graphics.FillPolygon(this.brush, scaled);
        }

        public void FillRing(double centerX, double centerY, double outerRadius, double innerRadius)
        {
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            {
                this.AddCircle(path, centerX, centerY, outerRadius);
                if (innerRadius > 0)
                {
                    this.AddCircle(path, centerX, centerY, innerRadius);
                }

                this.graphics.FillPath(this.brush, path);
            }
        }

        public void DrawText(string text, string fontFamily, double fontSize, FontStyle fontStyle, Brush brush)
        {
            Font font;
            try
            {
                font = new Font(fontFamily, (float)fontSize, fontStyle);
            }
            catch (ArgumentException)
            {
                font = new Font(SystemFonts.DefaultFont.FontFamily, (float)fontSize, fontStyle);
            }

            using (font)
            {
                RectangleF area = new RectangleF(0, 0, (float)this.Width, (float)this.Height);
                this.graphics.DrawString(text, font, brush, area);
            }
        }

        private void AddCircle(GraphicsPath path, double centerX, double centerY, double radius)
        {
            float size = (float)(2 * radius * this.scale);
            path.AddEllipse(this.X(centerX - radius), this.Y(centerY - radius), size, size);
        }

        private float X(double x)
        {
            return (float)(this.offsetX + (x * this.scale));
        }

        private float Y(double y)
        {
            return (float)(this.offsetY + (y * this.scale));
        }
    }
}
