/*
 * Sets an outline item's color from a color string passed as the command parameter.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ContextCollection : ICommand
    {
        private PdfVisualOutlineItem outlineItem;
        public ContextCollection(PdfVisualOutlineItem outlineItem)
        {
            this.outlineItem = outlineItem;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // ColorConverter parses the string into a WPF Color; only its R, G and B bytes are
            // copied, so any alpha value is dropped.
            var color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(parameter as string);
            outlineItem.Color = new MivaFen.Graphics.PdfRgbColor(color.R, color.G, color.B);
        }
    }
}
