/*
 * Command that turns the page stored at construction 90 degrees clockwise each time it runs;
 * CanExecute always returns true.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MivaFen.View.Wpf {
    /// <summary> 
    /// ICommand for PageRotate90CWClickCommand 
    /// </summary> 
    class VectorList : ICommand {
        private PdfVisualPage _page;
        public VectorList(PdfVisualPage page) {
            _page = page;
        }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) {
            return true;
        }
        public void Execute(object parameter) {
            int r = _page.Rotation;
            r += 90;
            // Wraps back into range: 270 becomes 360 and then 0, while 90 becomes 180 with no
            // change.
            if (r >= 360)
                r -= 360;

            _page.Rotation = r;
        }
    }
}
