/*
 * Turns a page a quarter-turn counterclockwise by lowering its Rotation by 90 degrees and wrapping
 * negative results back above zero; CanExecute returns true in every case.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf.Commands
{
    internal class RotatePageCounterclockwiseCommand : ICommand
    {
        public RotatePageCounterclockwiseCommand(PdfDocumentView owner, PdfVisualPage page)
        {
            _owner = owner;
            _page = page;
        }
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            int rotation = _page.Rotation;
            rotation = rotation - 90;
            // Example: 0 becomes -90 and then 270, while 180 becomes 90 without wrapping.
            if (rotation < 0)
            {
                rotation = rotation + 360;
            }
            _page.Rotation = rotation;
        }

        private PdfDocumentView _owner;
        private PdfVisualPage _page;
    }
}
