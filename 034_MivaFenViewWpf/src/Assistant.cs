/*
 * Command that turns the page stored at construction 90 degrees counter-clockwise each time it
 * runs; CanExecute always returns true.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MivaFen.View.Wpf {
    /// <summary> 
    /// ICommand for PageRotate90CCWClickCommand 
    /// </summary> 
    class Assistant : ICommand {
        private PdfVisualPage _page;
        public Assistant(PdfVisualPage page) {
            _page = page;
        }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) {
            return true;
        }
        public void Execute(object parameter) {
            int r = _page.Rotation;
            r -= 90;
            // Keeps the result non-negative: 0 becomes -90 and then 270, while 180 becomes 90 with
            // no change.
            if (r < 0)
                r += 360;

            _page.Rotation = r;
        }
    }
}
