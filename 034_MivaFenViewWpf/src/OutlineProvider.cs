/*
 * Wraps a visual link annotation. LoadXmlFile gives 255 while the annotation is not Locked and 0
 * once it is, and SaveTemplate supplies a WindowSerializer as the editor.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;
using System.Windows.Markup;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class OutlineProvider : AspectLoader
    {
        internal OutlineProvider(PdfVisualLinkAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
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

        internal override WindowEditor SaveTemplate()
        {
            return new WindowSerializer(this);
        }
    }
}
