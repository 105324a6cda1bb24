/*
 * A WPF Canvas that only keeps the FormManager given to its constructor and adds no layout or
 * behavior of its own.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using MivaFen.Graphics;

    internal class ActivatorCollection : Canvas
    {
        private FormManager formManager;

        internal ActivatorCollection(FormManager formManager)
        {
            this.formManager = formManager;
        }
    }
}
