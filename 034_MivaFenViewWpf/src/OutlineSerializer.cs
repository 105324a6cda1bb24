/*
 * Wraps a visual free-text annotation in an AspectLoader whose LoadXmlFile returns 255 while the
 * annotation is not Locked and 0 when it is.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MivaFen.Graphics.Text;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class OutlineSerializer : AspectLoader
    {
        internal OutlineSerializer(PdfVisualFreeTextAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        internal override int LoadXmlFile()
        {
            if (!this.nodeHandle.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
