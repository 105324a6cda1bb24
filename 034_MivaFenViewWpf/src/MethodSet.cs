using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfFileAttachmentAnnotation object designer.
    /// </summary>
    class MethodSet : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ResizeAnnotationDesigner.
        /// </summary>
        internal MethodSet(PdfVisualFileAttachmentAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // File attachments always return 0, even when unlocked, so their bounds never show
            // through this designer.
            return 0;
        }
    }
}
