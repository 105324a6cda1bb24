using System;
using System.Windows.Input;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class EditorDictionary : ICommand
    {
        #region Private Fields

        private DockingPaneHelper view;
        private PdfVisualPage page;

        #endregion Private Fields

        #region Public Constructors

        public EditorDictionary(DockingPaneHelper view, PdfVisualPage page)
        {
            this.view = view;
            this.page = page;
        }

        #endregion Public Constructors

        #region Implements ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            view.DeletePageWithEvents(page);
        }

        #endregion Implements ICommand
    }
} 
#endif
