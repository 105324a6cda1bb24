using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfLinkAnnotation object designer.
    /// </summary>
    class TreeNodeEditor : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ResizeAnnotationDesigner.
        /// </summary>
        internal TreeNodeEditor(PdfVisualLinkAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // Links show full bounds only while unlocked. Locked links return 0.
            return propStoreCache.Annotation.Locked ? 0 : 255;
        }

        /// <summary>
        /// Executes operation required to retrieve design editor.
        /// </summary>
        internal override FunctionEditor AttachTextFile()
        {
            // Links use DeviceSite as their editor, unlike the base designer, and return 0 or 255
            // from ToggleCondition depending on the locked state.
            return new DeviceSite(this);
        }
    }
}
