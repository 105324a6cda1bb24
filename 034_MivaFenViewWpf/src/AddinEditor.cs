/*
 * Wraps a form field widget in a DockingPaneManager whose UpdateDomain result depends on whether
 * the widget's annotation is locked.
 */
using System.Windows;
using MivaFen.Annotations.Forms;
using MivaFen.View.Forms;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class AddinEditor : DockingPaneManager
    {
        internal AddinEditor(PdfVisualFieldWidget widget, MenuItemStack owner)
            : base(widget, owner)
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
