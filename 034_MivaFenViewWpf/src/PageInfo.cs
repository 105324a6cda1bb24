using System.Windows.Controls;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Defines page information tool tip content.
    /// </summary>
    internal class PageInfo : PaneTree
    {
        private ICommand rotateClockwiseCommand;
        private ICommand rotateCounterClockwiseCommand;
        private ICommand deleteCommand;

        public PageInfo(PdfDocumentView pdfViewer, PdfVisualPage pdfPage)
            : base(pdfViewer)
        {
            // Each command is bound to this page and this viewer when the tool tip content is
            // made.
            PageRotate90CWClickCommand = new AssistantResolver(pdfViewer, pdfPage);
            PageRotate90CCWClickCommand = new TreeNodeConverter(pdfViewer, pdfPage);
            PageDeleteClickCommand = new ResourceSerializer(pdfViewer, pdfPage);
        }
        /// <summary>
        /// Gets or sets rotate 90 degrees clock wise command
        /// </summary>
        public ICommand PageRotate90CWClickCommand
        {
            get { return rotateClockwiseCommand; }
            set { rotateClockwiseCommand = value; }
        }

        /// <summary>
        /// Gets or sets rotate 90 degrees counter clock wise command
        /// </summary>
        public ICommand PageRotate90CCWClickCommand
        {
            get { return rotateCounterClockwiseCommand; }
            set { rotateCounterClockwiseCommand = value; }
        }

        /// <summary>
        /// Gets and sets delete page command
        /// </summary>
        public ICommand PageDeleteClickCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; }
        }
    }
}
