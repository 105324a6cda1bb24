/*
 * Wraps an ink annotation in a DockingPaneManager whose UpdateDomain override returns 0 whatever
 * the annotation's state.
 */
using System.Windows;
using System.Windows.Ink;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class PackageConverter : DockingPaneManager
    {
        internal PackageConverter(PdfVisualInkAnnotation annotation, MenuItemStack owner)
            : base(annotation, owner)
        {
        }
        
        /// <summary>
        /// Reads no annotation state.
        /// </summary>
        internal override int UpdateDomain()
        {
            return 0;
        }
    }
}
