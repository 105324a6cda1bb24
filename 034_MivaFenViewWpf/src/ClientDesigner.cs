using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Runs the page action for a single page. CanExecute is always true and CanExecuteChanged is
    /// never raised.
    /// </summary>
    internal class ClientDesigner : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage visualPage;

        public ClientDesigner(PdfDocumentView documentView, PdfVisualPage pageProvider)
        {
            this.documentView = documentView;
            this.visualPage = pageProvider;
        }
                
        #region ICommand implementation
        /// <summary>
        /// Triggered when CanExecute value is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Determines can the command be executed.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>true</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            this.documentView.LoadAction(this.visualPage);
        }
        #endregion
    }

    /// <summary>
    /// Rotates the page 90 degrees the other way. Values wrap into the range 0 to 359, for example
    /// 0 becomes 270.
    /// </summary>
    internal class AspectInvoker : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage visualPage;

        public AspectInvoker(PdfDocumentView documentView, PdfVisualPage pageProvider)
        {
            this.documentView = documentView;
            this.visualPage = pageProvider;
        }

        #region ICommand implementation
        /// <summary>
        /// Triggered when CanExecute value is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Determines can the command be executed.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>true</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            int rotation = this.visualPage.Rotation;
            // The result stays correct only if Rotation is already within 0 to 359. A value below
            // -90 stays negative after a single wrap.
            rotation = rotation - 90;
            if (rotation < 0)
            {
                rotation = rotation + 360;
            }
            this.visualPage.Rotation = rotation;
        }
        #endregion
    }

    /// <summary>
    /// Rotates the page 90 degrees. For example, 270 becomes 0.
    /// </summary>
    internal class PathScope : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage visualPage;

        public PathScope(PdfDocumentView documentView, PdfVisualPage pageProvider)
        {
            this.documentView = documentView;
            this.visualPage = pageProvider;
        }

        #region ICommand implementation
        /// <summary>
        /// Triggered when CanExecute value is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Determines can the command be executed.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>true</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            int rotation = this.visualPage.Rotation;
            rotation = rotation + 90;
            // A single wrap is only enough when Rotation starts below 360.
            if (rotation >= 360)
            {
                rotation = rotation - 360;
            }
            this.visualPage.Rotation = rotation;
        }
        #endregion
    }
}
