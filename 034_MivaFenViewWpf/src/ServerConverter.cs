/*
 * Wraps a polyline annotation in a DockingPaneManager whose UpdateDomain override returns 0
 * whatever the annotation's state.
 */
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class ServerConverter : DockingPaneManager
    {
        internal ServerConverter(PdfVisualPolylineAnnotation annotation, MenuItemStack owner)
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
