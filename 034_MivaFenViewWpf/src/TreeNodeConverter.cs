using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Rotates pdf page 90 degrees counter clockwise
    /// </summary>
    internal class TreeNodeConverter : ICommand
    {
        /// <summary>
        /// Pdf viewer
        /// </summary>
        private PdfDocumentView pdfViewer;

        /// <summary>
        /// Pdf page
        /// </summary>
        private PdfVisualPage pdfPage;

        /// <summary>
        /// Initializes new instance of the rotate command
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer</param>
        /// <param name="pdfPage">Pdf page</param>
        public TreeNodeConverter(PdfDocumentView pdfViewer, PdfVisualPage pdfPage)
        {
            this.pdfViewer = pdfViewer;
            this.pdfPage = pdfPage;
        }
        /// <summary>
        /// Called when all of command can execute subscribers should test if command can be executed
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Determine if command can execute.
        /// </summary>
        /// <param name="parameter">Command parameter (not used).</param>
        /// <returns>Always true.</returns>
        public bool CanExecute(object parameter)
        {
            // The command is always available; the change event is declared but never raised here.
            return true;
        }
        /// <summary>
        /// Rotates the page 90 degrees counter clockwise.
        /// </summary>
        /// <param name="parameter">command parameter (not used)</param>
        public void Execute(object parameter)
        {
            int rotation = pdfPage.Rotation;
            rotation -= 90;
            // The result is kept within 0..359. Example: 0 minus 90 gives -90, which becomes 270.
            if (rotation < 0)
            {
                rotation += 360;
            }

            // A rotation outside 0..359 is only brought back into range if it goes below 0.
            pdfPage.Rotation = rotation;
        }
    }
}
