/*
 * Wraps a QR code barcode engine in a Windows Forms control derived from GridBarcodeBase. The
 * public constructor creates the engine. The internal constructor validates the licence through
 * LicenseManager, then builds a GDIComponentProxy around this control and gives it to the engine
 * as its container. Each QR setting is a pass-through to the engine with a ShouldSerialize and
 * Reset pair defining its designer default. Most of them convert between this namespace's enums
 * and the engine's enums by numeric cast. Reset restores every setting before the base class
 * resets its own state, and the inherited font members are re-declared only to hide them from
 * design-time and code-editor browsing.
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
    /// LicenseManager.Validate in the constructor uses the provider and licence name declared here.
    /// The designer is named by an assembly-qualified string, so the design assembly is not a
    /// compile-time reference of this control.
    /// </summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraQRCodeBarcode")]
    [ToolboxBitmap(typeof(UltraQRCodeBarcode), "ToolboxBitmaps.CLR4.UltraQRCodeBarcode.png")]
    [Designer("Infragistics.Win.DataVisualization.Design.DVBaseControlDesigner, Fensarix.Win.v25.2.Design, Version=25.2.20252.41, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(IDesigner))]
    [ToolboxItem(true)]
    public class UltraQRCodeBarcode : Infragistics.Win.DataVisualization.GridBarcodeBase, IUltraLicensedComponent
    {
        // Fields
        UltraLicense license;

        //===================================CONSTRUCTORS======================================
        /// <summary>
        /// Initializes a new instance of the <see cref="UltraQRCodeBarcode"/> class.
        /// </summary>
        public UltraQRCodeBarcode() : this(new XamQRCodeBarcode())
        {
        }

        /// <summary>
        /// base(impl) takes the engine first; licence validation and then OnCreateImplementation
        /// follow in that order. A FileNotFoundException from validation is swallowed and leaves
        /// license null. Other exceptions, including the LicenseException from a refused licence,
        /// abort construction.
        /// </summary>
        internal UltraQRCodeBarcode(XamQRCodeBarcode impl) : base(impl)
        {
            try
            {
                // The 'as' cast yields null for a License that is not an UltraLicense instead of
                // throwing.
                this.license = LicenseManager.Validate(typeof(UltraQRCodeBarcode), this) as UltraLicense;
            }
            catch (FileNotFoundException)
            {
            }
            // Proxy wiring runs only once licensing has not thrown.
            this.OnCreateImplementation();
        }

        /// <summary>
        /// Gets or sets the ApplicationIndicator.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_ApplicationIndicator")]
        public string ApplicationIndicator
        {
            get
            {
                // The string is read from the engine on every get; this class stores no copy.
                return this.Implementation.ApplicationIndicator;
            }
            set
            {
                this.Implementation.ApplicationIndicator = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="ApplicationIndicator"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeApplicationIndicator()
        {
            // The empty string is the default. String != compares by value, so any other string,
            // and also null, is serialized.
            return this.ApplicationIndicator != "";
        }

        /// <summary>
        /// Resets <see cref="ApplicationIndicator"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetApplicationIndicator()
        {
            // This writes back the same empty string that the check above compares against.
            this.ApplicationIndicator = "";
        }

        /// <summary>
        /// Gets or sets the EciHeaderDisplayMode.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_EciHeaderDisplayMode")]
        public HeaderDisplayMode EciHeaderDisplayMode
        {
            get
            {
                // Casting between the two enum types converts by underlying integer, not by member
                // name. Both enums therefore need matching numeric values for the meanings to line
                // up, and an engine value with no matching local member still comes through as a
                // bare number.
                return (HeaderDisplayMode)this.Implementation.EciHeaderDisplayMode;
            }
            set
            {
                // Performs the reverse cast, so the local value's integer is passed to the engine
                // unchanged.
                this.Implementation.EciHeaderDisplayMode = (Infragistics.Controls.Barcodes.HeaderDisplayMode)value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="EciHeaderDisplayMode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeEciHeaderDisplayMode()
        {
            // Hide is the default, so only other display modes are written.
            return (this.EciHeaderDisplayMode != HeaderDisplayMode.Hide);
        }

        /// <summary>
        /// Resets <see cref="EciHeaderDisplayMode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetEciHeaderDisplayMode()
        {
            this.EciHeaderDisplayMode = HeaderDisplayMode.Hide;
        }

        /// <summary>
        /// Gets or sets the EciNumber.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_EciNumber")]
        public int EciNumber
        {
            get
            {
                // Reads the number straight from the engine.
                return this.Implementation.EciNumber;
            }
            set
            {
                this.Implementation.EciNumber = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="EciNumber"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeEciNumber()
        {
            // 3 is the default. For example, EciNumber = 5 is serialized, and after ResetEciNumber
            // the value is 3 again and nothing is written.
            return (this.EciNumber != 3);
        }

        /// <summary>
        /// Resets <see cref="EciNumber"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetEciNumber()
        {
            // Must stay the same constant that ShouldSerializeEciNumber compares with.
            this.EciNumber = 3;
        }

        /// <summary>
        /// Gets or sets the EncodingMode.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_EncodingMode")]
        public EncodingMode EncodingMode
        {
            get
            {
                // The property shares its name with the enum type. The getter converts the
                // engine's enum to the local one by numeric cast.
                return (EncodingMode)this.Implementation.EncodingMode;
            }
            set
            {
                // Converts the local value to the engine's EncodingMode by its underlying integer.
                this.Implementation.EncodingMode = (Infragistics.Controls.Barcodes.EncodingMode)value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="EncodingMode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeEncodingMode()
        {
            // The type is written fully qualified so the local enum is named explicitly rather
            // than the same-named property. Undefined is the unserialized default.
            return (this.EncodingMode != Win.DataVisualization.EncodingMode.Undefined);
        }

        /// <summary>
        /// Resets <see cref="EncodingMode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetEncodingMode()
        {
            // This writes Undefined, the same default tested by ShouldSerializeEncodingMode.
            this.EncodingMode = Win.DataVisualization.EncodingMode.Undefined;
        }

        /// <summary>
        /// Gets or sets the ErrorCorrectionLevel.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_ErrorCorrectionLevel")]
        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                // Casts the engine level to the local enum by underlying integer.
                return (QRCodeErrorCorrectionLevel)this.Implementation.ErrorCorrectionLevel;
            }
            set
            {
                // Casts the local level back to the engine enum by underlying integer.
                this.Implementation.ErrorCorrectionLevel = (Infragistics.Controls.Barcodes.QRCodeErrorCorrectionLevel)value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="ErrorCorrectionLevel"/>
        ///  should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeErrorCorrectionLevel()
        {
            // Medium is the default here. Any other level is written by the designer.
            return (this.ErrorCorrectionLevel != QRCodeErrorCorrectionLevel.Medium);
        }

        /// <summary>
        /// Resets <see cref="ErrorCorrectionLevel"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetErrorCorrectionLevel()
        {
            // This must match the Medium value that ShouldSerializeErrorCorrectionLevel compares
            // against.
            this.ErrorCorrectionLevel = QRCodeErrorCorrectionLevel.Medium;
        }

        /// <summary>
        /// Gets or sets the Fnc1Mode.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_Fnc1Mode")]
        public Fnc1Mode Fnc1Mode
        {
            get
            {
                // Converts between the engine's Fnc1Mode and the local one by numeric cast.
                return (Fnc1Mode)this.Implementation.Fnc1Mode;
            }
            set
            {
                // The reverse numeric cast, from the local Fnc1Mode to the engine's.
                this.Implementation.Fnc1Mode = (Infragistics.Controls.Barcodes.Fnc1Mode)value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="Fnc1Mode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeFnc1Mode()
        {
            // None is the default, and the qualified name selects the local enum rather than the
            // same-named property.
            return (this.Fnc1Mode != Win.DataVisualization.Fnc1Mode.None);
        }

        /// <summary>
        /// Resets <see cref="Fnc1Mode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFnc1Mode()
        {
            // This restores None, so the property drops out of generated code.
            this.Fnc1Mode = Win.DataVisualization.Fnc1Mode.None;
        }

        // Properties
        internal XamQRCodeBarcode Implementation
        {
            // Casts the base class's engine to the QR type. Another type in _implementation throws
            // InvalidCastException, and null passes through as null.
            get { return (XamQRCodeBarcode)this._implementation; }
        }

        /// <summary>
        /// Gets or sets the SizeVersion.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_SizeVersion")]
        public SizeVersion SizeVersion
        {
            get
            {
                // Casts the engine's size version to the local enum by underlying integer.
                return (SizeVersion)this.Implementation.SizeVersion;
            }
            set
            {
                // Casts the local size version to the engine's enum by underlying integer.
                this.Implementation.SizeVersion = (Infragistics.Controls.Barcodes.SizeVersion)value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="SizeVersion"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeSizeVersion()
        {
            // Undefined is the default. An explicit size version, for example any defined member
            // other than Undefined, is serialized.
            return (this.SizeVersion != Win.DataVisualization.SizeVersion.Undefined);
        }

        /// <summary>
        /// Resets <see cref="SizeVersion"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetSizeVersion()
        {
            // This writes the Undefined value that the ShouldSerialize check expects.
            this.SizeVersion = Win.DataVisualization.SizeVersion.Undefined;
        }
        private void OnCreateImplementation()
        {
            // Proxy must be assigned before the following calls, which both read it.
            this.Proxy = new GDIComponentProxy(this);
            // Sends the construction-time size. OnHandleCreated repeats this once the handle
            // exists.
            this.Proxy.OnResize(base.Width, base.Height);
            // Gives the engine the proxy only after the proxy has been sized.
            this.Implementation.ProvideContainer(this.Proxy);
        }

        /// <summary>
        /// Runs all seven QR resets so each property returns to its ShouldSerialize default, then
        /// calls base.Reset for the inherited state.
        /// </summary>
        public override void Reset()
        {
            this.ResetApplicationIndicator();
            this.ResetEciHeaderDisplayMode();
            this.ResetEciNumber();
            this.ResetEncodingMode();
            this.ResetErrorCorrectionLevel();
            this.ResetFnc1Mode();
            this.ResetSizeVersion();
            base.Reset();
        }

        //=============================DESIGN-TIME-SUPPORT=====================================

        //throwaway properties...
        [DesignOnly(true)]
        [LocalizedCategory("LC_Design")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [LocalizedDescription("LD_UltraQRCodeBarcode_P_About")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(AboutDialogEditor), typeof(UITypeEditor))]
        [ParenthesizePropertyName(true)]
        public object About
        {
            get
            {
                // Always null. It exists only to give the property grid an entry that opens
                // AboutDialogEditor, and it is design-only and never serialized.
                return null;
            }
        }

        /// <summary>
        /// Returns the licence captured in the constructor. It is null if validation threw
        /// FileNotFoundException or returned a non-UltraLicense.
        /// </summary>
        UltraLicense IUltraLicensedComponent.License
        {
            get
            {
                return this.license;
            }
        }

        /// <summary>
        /// Width and Height may differ from their construction-time values by now, so the proxy is
        /// resized again; the call is skipped while Proxy is null.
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
            // Forwards unchanged to the base property. The new declaration adds attributes that
            // hide FontBrush from the property grid and IntelliSense.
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
            // The designer locates ShouldSerialize and Reset methods by name on the component
            // type, so these are hidden too while still using the base logic.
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
            // Uses the same hiding pattern, with get and set going straight to the base
            // FontFamily.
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
            // Uses the same hiding pattern, with FontSize forwarded unchanged.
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
            // Uses the same hiding pattern, with FontStyle forwarded to the base member.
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
