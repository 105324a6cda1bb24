using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfCircleAnnotation object designer.
    /// </summary>
    class ImageDesigner : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ImageDesigner.
        /// </summary>
        internal ImageDesigner(Annotations.PdfVisualCircleAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // A locked circle returns 0 so its bounds stay hidden; unlocked ones get the full
            // value 255.
            return propStoreCache.Annotation.Locked ? 0 : 255;
        }
    }
}
