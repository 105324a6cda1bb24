/*
 * Wraps a visual polyline annotation in an AspectLoader whose LoadXmlFile override always returns
 * 0.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics.Text;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class FormInvoker : AspectLoader
    {
        internal FormInvoker(PdfVisualPolylineAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        internal override int LoadXmlFile()
        {
            return 0;
        }
    }
}
