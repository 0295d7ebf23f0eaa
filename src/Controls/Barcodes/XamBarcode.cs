/*
 * Base of the barcode engines. It holds the data and the fonts used for text, keeps the container
 * it draws on, asks that container to redraw whenever a setting changes, and draws through it the
 * symbol or, when the data can't be encoded with the current settings, the error message.
 */
using System;
using System.Drawing;

namespace Infragistics.Controls.Barcodes
{
    internal abstract class XamBarcode
    {
        #region Fields
        internal const string DefaultFontFamily = "Arial";
        internal const double DefaultFontSize = 10;
        internal const FontStyle DefaultFontStyle = System.Drawing.FontStyle.Regular;
        internal static readonly Brush DefaultFontBrush = Brushes.Black;

        private readonly SR _sr = new SR();
        private IBarcodeContainer container;
        private string data = string.Empty;
        private string fontFamily = DefaultFontFamily;
        private double fontSize = DefaultFontSize;
        private FontStyle fontStyle = DefaultFontStyle;
        private Brush fontBrush = DefaultFontBrush;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the text to encode.
        /// </summary>
        public string Data
        {
            get { return this.data; }
            set { this.SetValue(ref this.data, value); }
        }

        public string FontFamily
        {
            get { return this.fontFamily; }
            set { this.SetValue(ref this.fontFamily, value); }
        }

        public double FontSize
        {
            get { return this.fontSize; }
            set { this.SetValue(ref this.fontSize, value); }
        }

        public FontStyle FontStyle
        {
            get { return this.fontStyle; }
            set { this.SetValue(ref this.fontStyle, value); }
        }

        public Brush FontBrush
        {
            get { return this.fontBrush; }
            set { this.SetValue(ref this.fontBrush, value); }
        }

        internal SR SRP
        {
            get { return this._sr; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps the container that the barcode is drawn on and asks it to draw.
        /// </summary>
        public void ProvideContainer(IBarcodeContainer container)
        {
            this.container = container;
            this.Invalidate();
        }

        /// <summary>
        /// Draws the symbol through the container, or the error message when Data can't be
        /// encoded; empty Data draws nothing.
        /// </summary>
        public void Render()
        {
            if (this.container == null || string.IsNullOrEmpty(this.Data))
            {
                return;
            }

            try
            {
                this.Draw(this.container);
            }
            catch (ArgumentException ex)
            {
                this.container.DrawText(ex.Message, this.FontFamily, this.FontSize, this.FontStyle, this.FontBrush);
            }
        }

        /// <summary>
        /// Encodes Data and draws the symbol; throws ArgumentException, with a message from SR,
        /// before drawing anything when Data can't be encoded.
        /// </summary>
        protected abstract void Draw(IBarcodeContainer container);

        protected void SetValue<T>(ref T field, T value)
        {
            field = value;
            this.Invalidate();
        }

        /// <summary>
        /// Builds the exception that Draw throws for the message stored under name.
        /// </summary>
        internal ArgumentException Error(string name)
        {
            return new ArgumentException(this._sr.GetString(name));
        }

        private void Invalidate()
        {
            if (this.container != null)
            {
                this.container.Invalidate();
            }
        }
        #endregion
    }
}
