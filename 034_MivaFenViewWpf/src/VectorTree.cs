/*
 * Wraps a square annotation in a DockingPaneManager whose UpdateDomain result depends on whether
 * the annotation is locked.
 */
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class VectorTree : DockingPaneManager
    {
        internal VectorTree(PdfVisualSquareAnnotation annotation, MenuItemStack owner)
            : base(annotation, owner)
        {
        }
        
        internal override int UpdateDomain()
        {
            // An unlocked annotation gives 0xff and a locked one gives 0.
            if (!(previousName.Annotation.Locked))
            {
                return 0xff;
            }
            return 0;
        }
    }
}
