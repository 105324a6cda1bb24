/*
 * Rotates a page 90 degrees counterclockwise by lowering its Rotation property by 90.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class SelectionContext : ICommand
    {
        private PdfVisualPage page;
        public SelectionContext(PdfVisualPage page)
        {
            this.page = page;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var rotation = page.Rotation;
            rotation -= 90;
            // Wraps a negative result back into range: 0 becomes -90 and then 270, while 90
            // becomes 0 and is kept as it is.
            if (rotation < 0)
            {
                rotation += 360;
            }
            page.Rotation = rotation;
        }
    }
}
