/*
 * Reads the library's localizable strings: the property categories and descriptions shown by the
 * designer and the engines' error messages, all held in the embedded Strings.resx beside this file.
 */
using System.Resources;

namespace Infragistics.Controls.Barcodes
{
    internal class SR
    {
        private static readonly ResourceManager Resources =
            new ResourceManager("Infragistics.Controls.Barcodes.Strings", typeof(SR).Assembly);

        /// <summary>
        /// Returns the string stored under name for the current UI culture, or name itself when
        /// the resource holds no such key.
        /// </summary>
        public string GetString(string name)
        {
            return Resources.GetString(name, CultureInfoHelper.CultureToUse) ?? name;
        }
    }
}
