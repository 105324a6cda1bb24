/*
 * Command that deletes one page: Execute passes the page and DomainSet stored at construction to
 * DeletePageWithEvents, ignores its parameter, and CanExecute always returns true.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{

    /// <summary> 
    /// ICommand for PageDeleteClickCommand 
    /// </summary> 
    class ActivatorDesigner : ICommand
    {

        private DomainSet _visual;
        private PdfVisualPage _page;

        public ActivatorDesigner(DomainSet visual, PdfVisualPage page)
        {
            _visual = visual;
            _page = page;
        }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter)
        {
            _visual.DeletePageWithEvents(_page);
        }

    }
}
