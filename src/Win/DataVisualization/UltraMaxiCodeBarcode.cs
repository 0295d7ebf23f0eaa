/*
 * Wraps a MaxiCode barcode engine in a Windows Forms control. The public constructor creates the
 * engine. The internal constructor validates the licence through LicenseManager, then builds a
 * GDIComponentProxy around this control and hands it to the engine as its container. Each MaxiCode
 * setting is read from and written straight to the engine. A matching ShouldSerialize and Reset
 * pair gives the designer a default for each setting, and Reset restores them all before the base
 * class resets its own state. The inherited font members are re-declared only to hide them from
 * the property grid and code editors, and every call is forwarded unchanged to the base class.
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
    /// LicenseManager.Validate in the constructor consults the provider named here for this type.
    /// The designer is named by an assembly-qualified string, so the control carries no
    /// compile-time reference to the design assembly.
    /// </summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraMaxiCodeBarcode")]
    [ToolboxBitmap(typeof(UltraMaxiCodeBarcode), "ToolboxBitmaps.CLR4.UltraMaxiCodeBarcode.png")]
    [Designer("Infragistics.Win.DataVisualization.Design.DVBaseControlDesigner, Fensarix.Win.v25.2.Design, Version=25.2.20252.41, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(IDesigner))]
    [ToolboxItem(true)]
    public class UltraMaxiCodeBarcode : Infragistics.Win.DataVisualization.BarcodeBase, IUltraLicensedComponent
    {
        // Fields
        UltraLicense license;

        //===================================CONSTRUCTORS======================================
        /// <summary>
        /// Initializes a new instance of the <see cref="UltraMaxiCodeBarcode"/> class.
        /// </summary>
        public UltraMaxiCodeBarcode() : this(new XamMaxiCodeBarcode())
        {
        }

        /// <summary>
        /// This runs after base(impl) has received the engine. Licence validation comes next, then
        /// OnCreateImplementation, which needs Implementation to return this same engine. A
        /// FileNotFoundException from validation is swallowed and leaves license null. Any other
        /// exception leaves the constructor, including the LicenseException that
        /// LicenseManager.Validate throws when no licence is granted.
        /// </summary>
        internal UltraMaxiCodeBarcode(XamMaxiCodeBarcode impl) : base(impl)
        {
            try
            {
                // The 'as' cast stores null instead of throwing when the provider returns a
                // License that is not an UltraLicense.
                this.license = LicenseManager.Validate(typeof(UltraMaxiCodeBarcode), this) as UltraLicense;
            }
            catch (FileNotFoundException)
            {
            }
            // This comes after validation, so the proxy and engine are wired only for an instance
            // whose construction got past licensing.
            this.OnCreateImplementation();
        }

        /// <summary>
        /// Gets or sets the Country.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraMaxiCodeBarcode_P_Country")]
        public int Country
        {
            get
            {
                // This class keeps no copy of Country, so the getter reports whatever value the
                // engine currently holds.
                return this.Implementation.Country;
            }
            set
            {
                this.Implementation.Country = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="Country"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeCountry()
        {
            // Zero is the default. For example, Country = 5 makes this true and the designer
            // writes the assignment; after ResetCountry it is false and nothing is written. The
            // value compared here must stay equal to the one ResetCountry sets, or a reset
            // property would still be serialized.
            return (this.Country != 0);
        }

        /// <summary>
        /// Resets <see cref="Country"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCountry()
        {
            this.Country = 0;
        }

        // Properties
        internal XamMaxiCodeBarcode Implementation
        {
            // Casts the engine held by the base class to the MaxiCode type. The cast throws
            // InvalidCastException if _implementation holds any other type, and it passes null
            // through as null.
            get { return (XamMaxiCodeBarcode)this._implementation; }
        }

        /// <summary>
        /// Gets or sets the Mode.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraMaxiCodeBarcode_P_Mode")]
        public ModeIndicator Mode
        {
            get
            {
                return this.Implementation.Mode;
            }
            set
            {
                this.Implementation.Mode = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="Mode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeMode()
        {
            // default(ModeIndicator) is the enum member with underlying value 0, which is the same
            // value ResetMode writes back.
            return (this.Mode != default(ModeIndicator));
        }

        /// <summary>
        /// Resets <see cref="Mode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetMode()
        {
            this.Mode = default(ModeIndicator);
        }

        /// <summary>
        /// Gets or sets the PostalCode.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraMaxiCodeBarcode_P_PostalCode")]
        public string PostalCode
        {
            get
            {
                return this.Implementation.PostalCode;
            }
            set
            {
                this.Implementation.PostalCode = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="PostalCode"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializePostalCode()
        {
            // Only null counts as the default, so any non-null string the engine returns is
            // serialized.
            return (this.PostalCode != null);
        }

        /// <summary>
        /// Resets <see cref="PostalCode"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPostalCode()
        {
            this.PostalCode = null;
        }

        /// <summary>
        /// Gets or sets the ServiceClass.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraMaxiCodeBarcode_P_ServiceClass")]
        public int ServiceClass
        {
            get
            {
                return this.Implementation.ServiceClass;
            }
            set
            {
                this.Implementation.ServiceClass = value;
            }
        }

        /// <summary>
        /// Returns <b>True</b> if <see cref="ServiceClass"/> should be persisted in code generatated by the Visual Studio Designer.
        /// </summary>
		protected bool ShouldSerializeServiceClass()
        {
            // ServiceClass uses the same zero default as Country: 0 is not written, and any other
            // value is.
            return (this.ServiceClass != 0);
        }

        /// <summary>
        /// Resets <see cref="ServiceClass"/> to its default value.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetServiceClass()
        {
            this.ServiceClass = 0;
        }
        private void OnCreateImplementation()
        {
            // The proxy must be assigned before the next two calls, because both of them read
            // this.Proxy.
            this.Proxy = new GDIComponentProxy(this);
            // Gives the proxy the control's size as it stands during construction. OnHandleCreated
            // sends the size again later.
            this.Proxy.OnResize(base.Width, base.Height);
            // Hands the already-sized proxy to the engine as its container.
            this.Implementation.ProvideContainer(this.Proxy);
        }

        /// <summary>
        /// Sets each MaxiCode setting back to the value its ShouldSerialize method treats as
        /// default, then lets the base class reset its own state.
        /// </summary>
        public override void Reset()
        {
            this.ResetCountry();
            this.ResetMode();
            this.ResetPostalCode();
            this.ResetServiceClass();
            base.Reset();
        }

        //=============================DESIGN-TIME-SUPPORT=====================================

        //throwaway properties...
        [DesignOnly(true)]
        [LocalizedCategory("LC_Design")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [LocalizedDescription("LD_UltraMaxiCodeBarcode_P_About")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(AboutDialogEditor), typeof(UITypeEditor))]
        [ParenthesizePropertyName(true)]
        public object About
        {
            // Always returns null. The property exists so the property grid shows an entry whose
            // AboutDialogEditor can be opened. DesignOnly and Hidden serialization keep it out of
            // generated code.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// This explicit interface member exposes the licence kept from construction. It is null
        /// when validation threw FileNotFoundException or returned something other than an
        /// UltraLicense.
        /// </summary>
        UltraLicense IUltraLicensedComponent.License
        {
            get
            {
                return this.license;
            }
        }

        /// <summary>
        /// The size may have changed between construction and handle creation, so the proxy is sent
        /// the current Width and Height again. The null check skips this when Proxy has not been
        /// set.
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
            // Forwards unchanged to the base property. The new declaration exists only to carry
            // Browsable(false) and EditorBrowsable Never, which hide the property from the
            // property grid and IntelliSense.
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
            // The designer finds ShouldSerialize and Reset methods by name on the component's
            // type, so these are hidden alongside the property while still delegating to the base
            // logic.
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
            // Uses the same hiding pattern as FontBrush, with get and set passed straight to the
            // base member.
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
            // Uses the same hiding pattern, and values are passed to the base FontSize without
            // change.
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
            // Uses the same hiding pattern for FontStyle, passing get and set straight to the base
            // member.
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
