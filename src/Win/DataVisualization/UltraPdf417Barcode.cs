/*
 * Wraps a PDF417 barcode engine in a Windows Forms control derived from GridBarcodeBase. The
 * public constructor creates the engine. The internal constructor validates the licence through
 * LicenseManager, then builds a GDIComponentProxy around this control and hands it to the engine
 * as its container. Every PDF417 setting is a pass-through to the engine with a ShouldSerialize
 * and Reset pair. Layout settings use nullable values, where null means unset; the remaining
 * settings use an enum or boolean default. Reset restores all of them before the base class resets
 * its own state, and the inherited font members are re-declared only to hide them from the
 * property grid and code editors.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Infragistics.Controls;
using Infragistics.Controls.Barcodes;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// LicenseManager.Validate in the constructor reads the provider and licence name given here.
    /// The designer type is referenced by string, so the control needs no compile-time reference to
    /// the design assembly.
    /// </summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraPdf417Barcode")]
    [ToolboxBitmap(typeof(UltraPdf417Barcode), "ToolboxBitmaps.CLR4.UltraPdf417Barcode.png")]
    [Designer("Infragistics.Win.DataVisualization.Design.DVBaseControlDesigner, Fensarix.Win.v25.2.Design, Version=25.2.20252.41, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(IDesigner))]
    [ToolboxItem(true)]
    public class UltraPdf417Barcode : Infragistics.Win.DataVisualization.GridBarcodeBase, IUltraLicensedComponent
    {
        // Fields
        UltraLicense license;

        //===================================CONSTRUCTORS======================================
        /// <summary>
        /// Initializes a new instance of the <see cref="UltraPdf417Barcode"/> class.
        /// </summary>
        public UltraPdf417Barcode() : this(new XamPdf417Barcode())
        {
        }

        /// <summary>
        /// Order matters here. base(impl) receives the engine first, then the licence is validated,
        /// then OnCreateImplementation wires the proxy through Implementation. Only a
        /// FileNotFoundException is caught, leaving license null; anything else, such as the
        /// LicenseException raised when no licence is granted, propagates out of the constructor.
        /// </summary>
        internal UltraPdf417Barcode(XamPdf417Barcode impl) : base(impl)
        {
            try
            {
                // With 'as', a License of another type becomes null instead of causing an
                // InvalidCastException.
                this.license = LicenseManager.Validate(typeof(UltraPdf417Barcode), this) as UltraLicense;
            }
            catch (FileNotFoundException)
            {
            }
            // Wiring happens only after construction has got past licensing.
            this.OnCreateImplementation();
        }

        /// <summary>
        /// Gets or sets the AspectRatio.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_AspectRatio")]
        public double? AspectRatio
        {
            get
            {
                // The nullable value comes straight from the engine; this class stores no copy of
                // its own.
                return this.Implementation.AspectRatio;
            }
            set
            {
                this.Implementation.AspectRatio = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="AspectRatio"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeAspectRatio()
        {
            // Null is the unset default, so any value, for example 2.5, is written by the
            // designer, and ResetAspectRatio writes null back.
            return this.AspectRatio.HasValue;
        }

        /// <summary>
        /// Resets <see cref="AspectRatio"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAspectRatio()
        {
            // new double?() is the null value, which matches the HasValue test above.
            this.AspectRatio = new double?();
        }

        /// <summary>
        /// Gets or sets the Columns.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_Columns")]
        public int? Columns
        {
            get
            {
                // This reads the engine's value directly, and null means no column count has been
                // set.
                return this.Implementation.Columns;
            }
            set
            {
                this.Implementation.Columns = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="Columns"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeColumns()
        {
            // Only a non-null count is serialized. For example, Columns = 4 is written, while
            // after ResetColumns it is null and omitted.
            return this.Columns.HasValue;
        }

        /// <summary>
        /// Resets <see cref="Columns"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetColumns()
        {
            this.Columns = new int?();
        }

        /// <summary>
        /// Gets or sets the EncodingMode.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_EncodingMode")]
        public CompactionMode EncodingMode
        {
            get
            {
                // Reads the compaction mode from the engine on every get.
                return this.Implementation.EncodingMode;
            }
            set
            {
                this.Implementation.EncodingMode = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="EncodingMode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeEncodingMode()
        {
            // Unspecified is the default, so only an explicitly chosen mode is written into
            // generated code.
            return (this.EncodingMode != CompactionMode.Unspecified);
        }

        /// <summary>
        /// Resets <see cref="EncodingMode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetEncodingMode()
        {
            // This writes back the same Unspecified value that ShouldSerializeEncodingMode
            // compares against, so the pair stays consistent.
            this.EncodingMode = CompactionMode.Unspecified;
        }

        /// <summary>
        /// Gets or sets the ErrorCorrectionLevel.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_ErrorCorrectionLevel")]
        public Pdf417ErrorCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                // Reads the level from the engine on every get.
                return this.Implementation.ErrorCorrectionLevel;
            }
            set
            {
                this.Implementation.ErrorCorrectionLevel = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="ErrorCorrectionLevel"/> 
        ///  should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeErrorCorrectionLevel()
        {
            // Level0 is the default. Any other level makes the designer emit an assignment for
            // this property.
            return (this.ErrorCorrectionLevel != Pdf417ErrorCorrectionLevel.Level0);
        }

        /// <summary>
        /// Resets <see cref="ErrorCorrectionLevel"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetErrorCorrectionLevel()
        {
            // This must stay equal to the Level0 value tested in
            // ShouldSerializeErrorCorrectionLevel.
            this.ErrorCorrectionLevel = Pdf417ErrorCorrectionLevel.Level0;
        }

        // Properties
        internal XamPdf417Barcode Implementation
        {
            // Casts the base class's engine to the PDF417 type. Any other type in _implementation
            // throws InvalidCastException, and null passes through unchanged.
            get { return (XamPdf417Barcode)this._implementation; }
        }

        /// <summary>
        /// Gets or sets the Rows.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_Rows")]
        public int? Rows
        {
            get
            {
                // Reads the engine's row count directly, where null means unset.
                return this.Implementation.Rows;
            }
            set
            {
                this.Implementation.Rows = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="Rows"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
        protected bool ShouldSerializeRows()
        {
            // This works like Columns: Rows = 10 is serialized, while null is not.
            return this.Rows.HasValue;
        }

        /// <summary>
        /// Resets <see cref="Rows"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetRows()
        {
            // Stores null, the value ShouldSerializeRows treats as default.
            this.Rows = new int?();
        }

        /// <summary>
        /// Gets or sets the UseMinimumErrorCorrectionLevel.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_UseMinimumErrorCorrectionLevel")]
        public bool UseMinimumErrorCorrectionLevel
        {
            get
            {
                // Reads the flag from the engine on every get.
                return this.Implementation.UseMinimumErrorCorrectionLevel;
            }
            set
            {
                this.Implementation.UseMinimumErrorCorrectionLevel = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="UseMinimumErrorCorrectionLevel"/> 
        /// should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeUseMinimumErrorCorrectionLevel()
        {
            // The default here is true, so the test is inverted: the property is serialized only
            // when the flag is false. For example, setting it to false makes this return true.
            return !this.UseMinimumErrorCorrectionLevel;
        }

        /// <summary>
        /// Resets <see cref="UseMinimumErrorCorrectionLevel"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetUseMinimumErrorCorrectionLevel()
        {
            // This writes true, the default that the negated check above expects.
            this.UseMinimumErrorCorrectionLevel = true;
        }
        private void OnCreateImplementation()
        {
            // The proxy must be assigned before the next two calls, since both read this.Proxy.
            this.Proxy = new GDIComponentProxy(this);
            // Sends the size the control has during construction. OnHandleCreated sends it again
            // once a handle exists.
            this.Proxy.OnResize(base.Width, base.Height);
            // Hands the proxy to the engine only after it has been sized.
            this.Implementation.ProvideContainer(this.Proxy);
        }

        /// <summary>
        /// Restores the six PDF417 settings to the values their ShouldSerialize methods treat as
        /// default, so they leave generated code, then calls base.Reset for the inherited state.
        /// </summary>
        public override void Reset()
        {
            this.ResetAspectRatio();
            this.ResetColumns();
            this.ResetEncodingMode();
            this.ResetErrorCorrectionLevel();
            this.ResetRows();
            this.ResetUseMinimumErrorCorrectionLevel();
            base.Reset();
        }

        //=============================DESIGN-TIME-SUPPORT=====================================

        //throwaway properties...
        [DesignOnly(true)]
        [LocalizedCategory("LC_Design")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [LocalizedDescription("LD_UltraPdf417Barcode_P_About")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(AboutDialogEditor), typeof(UITypeEditor))]
        [ParenthesizePropertyName(true)]
        public object About
        {
            get
            {
                // Always null. The entry exists so the property grid can open AboutDialogEditor,
                // and DesignOnly with Hidden serialization keeps it out of generated code.
                return null;
            }
        }

        /// <summary>
        /// Returns the licence stored during construction. It is null if validation threw
        /// FileNotFoundException or produced a License that is not an UltraLicense.
        /// </summary>
        UltraLicense IUltraLicensedComponent.License
        {
            get
            {
                return this.license;
            }
        }

        /// <summary>
        /// The control's size can change between construction and handle creation, so the proxy is
        /// sent the current Width and Height again. A null Proxy skips the call.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.Proxy != null)
            {
                this.Proxy.OnResize(base.Width, base.Height);
            }
        }

        //Text property events...
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        /// <summary>
        /// Called when Text have been changed.
        /// </summary>
		/// <param name="e">Event arguments</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Gets or sets the FontBrush.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Brush FontBrush
        {
            // Passes straight through to the base property. The re-declaration only adds
            // attributes that hide FontBrush from the property grid and IntelliSense.
            get { return base.FontBrush; }
            set { base.FontBrush = value; }
        }

        /// <summary>
        /// Returns true if FontBrush is not at its default value.
        /// Primarily used by the Visual Studio Designer.
        /// </summary>
		/// <returns>True if FontBrush is not at its default value; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected new bool ShouldSerializeFontBrush()
        {
            // The designer looks up ShouldSerialize and Reset methods by name on the component
            // type, so they are hidden too and still use the base logic.
            return base.ShouldSerializeFontBrush();
        }

        /// <summary>
        /// FontBrush to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new void ResetFontBrush()
        {
            base.ResetFontBrush();
        }

        /// <summary>
        /// Gets or sets the FontFamily.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new string FontFamily
        {
            // Uses the same hiding pattern, with no change in behaviour.
            get { return base.FontFamily; }
            set { base.FontFamily = value; }
        }

        /// <summary>
        /// Returns true if FontFamily is not at its default value.
        /// Primarily used by the Visual Studio Designer.
        /// </summary>
		/// <returns>True if FontFamily is not at its default value; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected new bool ShouldSerializeFontFamily()
        {
            return base.ShouldSerializeFontFamily();
        }

        /// <summary>
        /// FontFamily to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new void ResetFontFamily()
        {
            base.ResetFontFamily();
        }

        /// <summary>
        /// Gets or sets the FontSize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double FontSize
        {
            // Uses the same hiding pattern, forwarding get and set to the base FontSize.
            get { return base.FontSize; }
            set { base.FontSize = value; }
        }

        /// <summary>
        /// Returns true if FontSize is not at its default value.
        /// Primarily used by the Visual Studio Designer.
        /// </summary>
		/// <returns>True if FontSize is not at its default value; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected new bool ShouldSerializeFontSize()
        {
            return base.ShouldSerializeFontSize();
        }

        /// <summary>
        /// FontSize to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new void ResetFontSize()
        {
            base.ResetFontSize();
        }

        /// <summary>
        /// Gets or sets the FontStyle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new System.Drawing.FontStyle FontStyle
        {
            // Uses the same hiding pattern, forwarding FontStyle to the base member.
            get { return base.FontStyle; }
            set { base.FontStyle = value; }
        }

        /// <summary>
        /// Returns true if FontStyle is not at its default value.
        /// Primarily used by the Visual Studio Designer.
        /// </summary>
		/// <returns>True if FontStyle is not at its default value; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected new bool ShouldSerializeFontStyle()
        {
            return base.ShouldSerializeFontStyle();
        }

        /// <summary>
        /// FontStyle to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new void ResetFontStyle()
        {
            base.ResetFontStyle();
        }
    }


}
