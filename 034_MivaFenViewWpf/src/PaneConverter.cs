/*
 * Extends MethodSite with the visual page an item stands for and that page's index, both set once
 * in the constructor and read through InsertAction and DeployCommand; ConditionSite is the variant
 * tied to the shared layout.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Layouts;
using MivaFen.View.Wpf;
using MivaFen;

namespace MivaFen.View.Wpf
{
    internal class PaneConverter : MethodSite
    {
        protected int nextTimer;
        internal int DeployCommand
        {
            get
            {
                return nextTimer;
            }
        }

        protected PdfVisualPage activeValues;
        internal PdfVisualPage InsertAction
        {
            get
            {
                return activeValues;
            }
        }
        internal PaneConverter(ConnectionLayout layout, PdfVisualPage page, int index)
            : base(layout)
        {
            activeValues = page;
            nextTimer = index;
        }
    }
}
