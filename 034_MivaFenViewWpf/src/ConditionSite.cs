/*
 * A PaneConverter whose layout is fixed to ConnectionLayout.nextTimer, so callers pass only the
 * page and its index.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Layouts;
using MivaFen.View.Wpf;
using MivaFen;

namespace MivaFen.View.Wpf
{
    internal class ConditionSite : PaneConverter
    {
        internal ConditionSite(PdfVisualPage page, int index) : base(ConnectionLayout.nextTimer, page, index) { }
    }
}
