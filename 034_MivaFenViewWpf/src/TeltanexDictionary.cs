/*
 * Supplies three WPF ICommand objects for one page of a PdfDocumentView: one turns the page 90
 * degrees clockwise, one turns it 90 degrees counter-clockwise, and one passes the page to the
 * view's DisableTextFile. TeltanexDictionary creates all three from the same view and page and
 * exposes them as properties for binding. Each command's CanExecute returns true, so bound
 * controls stay enabled. The rotation commands write the new angle straight back to the page's
 * Rotation property.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class TeltanexDictionary : SymbolToken
    {
        /// <summary>
        /// The three commands capture the same view and page, so one instance serves exactly one
        /// page.
        /// </summary>
        public TeltanexDictionary(PdfDocumentView resource, PdfVisualPage page) : base(resource)
        {
            this.PageRotate90CWClickCommand = new TeltanexTree(resource, page);
            this.PageRotate90CCWClickCommand = new ActivatorLoader(resource, page);
            this.PageDeleteClickCommand = new ActivatorScope(resource, page);
        }

        public ICommand PageRotate90CWClickCommand { get; set; }

        public ICommand PageRotate90CCWClickCommand { get; set; }

        public ICommand PageDeleteClickCommand { get; set; }
    }

    internal class ActivatorScope : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage page;

        public ActivatorScope(PdfDocumentView resource, PdfVisualPage page)
        {
            this.documentView = resource;
            this.page = page;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The page captured at construction goes to the view; the command parameter is
            // ignored.
            this.documentView.DisableTextFile(this.page);
        }
    }

    internal class ActivatorLoader : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage page;

        public ActivatorLoader(PdfDocumentView resource, PdfVisualPage page)
        {
            this.documentView = resource;
            this.page = page;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            int rotation = this.page.Rotation;
            // Subtracting 90 and adding 360 to a negative result wraps the angle, so 0 becomes 270
            // and 90 becomes 0.
            rotation -= 90;
            if (rotation < 0)
            {
                rotation += 360;
            }
            this.page.Rotation = rotation;
        }
    }

    internal class TeltanexTree : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualPage page;

        public TeltanexTree(PdfDocumentView resource, PdfVisualPage page)
        {
            this.documentView = resource;
            this.page = page;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            int rotation = this.page.Rotation;
            // Adding 90 and subtracting 360 at 360 or above wraps the angle, so 180 becomes 270
            // and 270 becomes 0.
            rotation += 90;
            if (rotation >= 360)
            {
                rotation -= 360;
            }
            this.page.Rotation = rotation;
        }

    }

}
