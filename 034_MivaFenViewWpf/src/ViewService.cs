/*
 * Wraps a rubber stamp annotation in a DockingPaneManager whose UpdateDomain result depends on the
 * lock state and on ChangeStream.
 */
using System.Windows;
using System.Windows.Ink;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    internal class ViewService : DockingPaneManager
    {
        internal ViewService(PdfVisualRubberStampAnnotation annotation, MenuItemStack owner)
            : base(annotation, owner)
        {
        }
        
        internal override int UpdateDomain()
        {
            int result = 0xff;
            // When ChangeStream is true, the unlocked result drops from 0xff to 0xaa.
            if (previousName.ChangeStream)
            {
                result = 0xaa;
            }
            // A locked annotation gives 0 whatever ChangeStream holds.
            if (!(previousName.Annotation.Locked))
            {
                return result;
            }
            return 0;
        }
    }
}
