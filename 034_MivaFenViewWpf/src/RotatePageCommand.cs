/*
 * Adds 90 degrees to a page's rotation each time it runs and wraps the result at 360. The command
 * parameter is ignored.
 */
namespace MivaFen.View.Wpf
{
    using System;

    internal class RotatePageCommand : System.Windows.Input.ICommand
    {
        private PdfDocumentView view;

        /// <summary>
        /// The page.
        /// </summary>
        private PdfVisualPage page;

        public RotatePageCommand(PdfDocumentView view, PdfVisualPage page)
        {
            this.view = view;
            this.page = page;
        }

        /// <summary>Occurs when can execute changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>The can execute.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>The execute.</summary>
        public void Execute(object parameter)
        {
            var rotation = this.page.Rotation;
            // Worked example: 0 becomes 90, and 270 becomes 360, which wraps to 0. A single
            // subtraction is enough when the rotation starts as a multiple of 90 below 360.
            rotation += 90;
            if (rotation >= 360)
            {
                rotation -= 360;
            }

            this.page.Rotation = rotation;
        }
    }
}
