/*
 * Rotates a page 90 degrees clockwise by raising its Rotation property by 90.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ServerManager : ICommand
    {
        private PdfVisualPage page;
        public ServerManager(PdfVisualPage page)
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
            rotation += 90;
            // Wraps at a full turn: 270 becomes 360 and then 0. Only one subtraction is made, so a
            // starting value of 300 ends at 30.
            if (rotation >= 360)
            {
                rotation -= 360;
            }
            page.Rotation = rotation;
        }
    }
}
