/*
 * Wraps a visual text annotation in an AspectLoader whose only override makes LoadXmlFile return 0
 * whatever the annotation's state.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics.Text;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class DriveCollection : AspectLoader
    {
        internal DriveCollection(PdfVisualTextAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        internal override int LoadXmlFile()
        {
            return 0;
        }
    }
}
