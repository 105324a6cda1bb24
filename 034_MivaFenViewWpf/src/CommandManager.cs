using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfRubberStampAnnotation object designer.
    /// </summary>
    class CommandManager : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ResizeAnnotationDesigner.
        /// </summary>
        internal CommandManager(PdfVisualRubberStampAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // Starts at full visibility. It drops to 170 when ExtractPath is set.
            int transparency = 255;
            if (propStoreCache.ExtractPath)
            {
                transparency = 170;
            }

            // Locked still wins over everything. A locked stamp returns 0 even when ExtractPath is
            // set.
            return propStoreCache.Annotation.Locked ? 0 : transparency;
        }
    }
}
