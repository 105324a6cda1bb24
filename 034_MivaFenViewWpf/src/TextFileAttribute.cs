using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfWidgetAnnotation object designer.
    /// </summary>
    class TextFileAttribute : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the TextFileAttribute.
        /// </summary>
        internal TextFileAttribute(PdfVisualFieldWidget widget, EditorSite editorSite)
            : base(widget, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // Field widgets show full bounds (255) only while unlocked. Locked widgets return 0,
            // the same rule most annotation designers follow.
            return propStoreCache.Annotation.Locked ? 0 : 255;
        }
    }
}
