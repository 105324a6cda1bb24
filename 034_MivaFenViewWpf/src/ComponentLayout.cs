using System.Windows.Input;
using MivaFen;
using MivaFen.Graphics;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class ComponentLayout : AssemblySettings
    {
        #region Constructor

        private ICommand pageRotate90CWClickCommand;
        public ICommand PageRotate90CWClickCommand
        {
            get
            {
                return pageRotate90CWClickCommand;
            }
            set
            {
                pageRotate90CWClickCommand = value;
            }
        }


        private ICommand pageRotate90CCWClickCommand;
        public ICommand PageRotate90CCWClickCommand
        {
            get
            {
                return pageRotate90CCWClickCommand;
            }
            set
            {
                pageRotate90CCWClickCommand = value;
            }
        }


        private ICommand pageDeleteClickCommand;
        public ICommand PageDeleteClickCommand
        {
            get
            {
                return pageDeleteClickCommand;
            }
            set
            {
                pageDeleteClickCommand = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLayout"/> class.
        /// </summary>
        /// <param name="view">The attached PDFViewer control</param>
        /// <param name="page">The page the commands act on</param>
        public ComponentLayout(DockingPaneHelper view, PdfVisualPage page)
            : base(view)
        {
            // Initialize the commands that will be connected to the Buttons

            PageRotate90CWClickCommand = new TeltanexResolver(page);
            PageRotate90CCWClickCommand = new NodeDesigner(page);
            PageDeleteClickCommand = new EditorDictionary(view, page); ;
        }
        #endregion
    }
} 
#endif
