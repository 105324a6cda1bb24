using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfCheckWidget object designer.
    /// </summary>
    class OptionsSite : TextFileAttribute
    {
        /// <summary>
        /// Initializes a new instance of the OptionsSite.
        /// </summary>
        internal OptionsSite(Forms.PdfVisualCheckWidget widget, EditorSite editorSite)
            : base(widget, editorSite)
        {
        }

        /// <summary>
        /// Always 2 for check widgets, whatever the widget's state; the other members come
        /// unchanged from TextFileAttribute.
        /// </summary>
        internal override int ChangeBuilder
        {
            get
            {
                return 2;
            }
        }
    }
}
