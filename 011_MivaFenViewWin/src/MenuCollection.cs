/*
 * Wraps a free text annotation on the AssistantToken base; TestPage returns 255 while the
 * annotation is unlocked and 0 once it is locked, with no other overrides.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using MivaFen.View.Forms;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class MenuCollection : AssistantToken
    {
        internal MenuCollection(PdfVisualFreeTextAnnotation annotation, PathTable layer)
            : base(annotation, layer)
        {

        }

        protected override int TestPage()
        {
            if (!this.pathPosition.Annotation.Locked)
                return 255;
            return 0;
        }
    }
}
