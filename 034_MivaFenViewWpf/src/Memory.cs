using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfFreeTextAnnotation object designer.
    /// </summary>
    class Memory : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ResizeAnnotationDesigner.
        /// </summary>
        internal Memory(PdfVisualFreeTextAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // Free-text annotations follow the common rule. Locked returns 0 and unlocked returns
            // 255, with no other state taken into account.
            return propStoreCache.Annotation.Locked ? 0 : 255;
        }
    }
}
