/*
 * Adapts a visual check widget as a PackageAttribute whose IncreaseProcess property is fixed at 2.
 */
using System.Windows;
using MivaFen.View.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class ToolbarSerializer : PackageAttribute
    {
        internal ToolbarSerializer(PdfVisualCheckWidget widget, GroupDictionary owner) : base(widget, owner)
        {
        }

        internal override int IncreaseProcess
        {
            get
            {
                return 2;
            }
        }
    }
}
