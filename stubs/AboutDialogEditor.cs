/*
 * Stand-in for the maker's design-time about box editor: a plain UITypeEditor with no dialog.
 */
using System.Drawing.Design;

namespace Infragistics.Win
{
    public class AboutDialogEditor : UITypeEditor
    {
    }
}
