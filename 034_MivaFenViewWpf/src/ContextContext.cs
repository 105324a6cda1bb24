/*
 * Page context-menu data that builds three commands tied to one page: clockwise rotation
 * (VectorList), counter-clockwise rotation (Assistant) and deletion (ActivatorDesigner), exposed
 * as settable ICommand properties.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MivaFen.Annotations;



    internal class ContextContext : IconEventArgs
    {

        private ICommand _pageRotate90CWClickCommand;
        public ICommand PageRotate90CWClickCommand
        {
            get { return _pageRotate90CWClickCommand; }
            set { _pageRotate90CWClickCommand = value; }
        }

        private ICommand _pageRotate90CCWClickCommand;
        public ICommand PageRotate90CCWClickCommand
        {
            get { return _pageRotate90CCWClickCommand; }
            set { _pageRotate90CCWClickCommand = value; }
        }

        private ICommand _pageDeleteClickCommand;
        public ICommand PageDeleteClickCommand
        {
            get { return _pageDeleteClickCommand; }
            set { _pageDeleteClickCommand = value; }
        }

        /// <summary>
        /// Each command keeps the page passed here, so these commands act only on that page; the
        /// delete command also gets the DomainSet it deletes from.
        /// </summary>
        public ContextContext(DomainSet visual, PdfVisualPage page) : base(visual)
        {
            PageRotate90CWClickCommand = new VectorList(page);
            PageRotate90CCWClickCommand = new Assistant(page);
            PageDeleteClickCommand = new ActivatorDesigner(visual, page);
        }

    }
}
