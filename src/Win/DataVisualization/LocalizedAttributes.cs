/*
 * Category and description attributes whose text is a key looked up in the library's strings.
 */
using System;
using System.ComponentModel;
using Infragistics.Controls.Barcodes;

namespace Infragistics.Win.DataVisualization
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key)
            : base(key)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return new SR().GetString(value);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private bool localized;

        public LocalizedDescriptionAttribute(string key)
            : base(key)
        {
        }

        public override string Description
        {
            get
            {
                if (!this.localized)
                {
                    this.DescriptionValue = new SR().GetString(base.Description);
                    this.localized = true;
                }

                return base.Description;
            }
        }
    }
}
