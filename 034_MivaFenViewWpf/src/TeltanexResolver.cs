using System;
using System.Windows.Input;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class TeltanexResolver : ICommand
    {
        #region Private Fields

        private PdfVisualPage page;

        #endregion Private Fields

        #region Public Constructors

        public TeltanexResolver(PdfVisualPage page)
        {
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
            int rotation = page.Rotation;

            rotation += 90;

            if (rotation >= 360)
            {
                rotation -= 360;
            }

            page.Rotation = rotation;
        }

        #endregion Implements ICommand
    }
} 
#endif
