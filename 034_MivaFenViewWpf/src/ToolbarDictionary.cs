/*
 * Extends DirectorySerializer, built with the given ImageHelper, with a visual page and its page
 * index. Both are fixed at construction and read through FormatResource and LoadView.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View;

    //Internal
    class ToolbarDictionary : DirectorySerializer
    {
        protected int dataCount;
        protected PdfVisualPage managerDisposed;

        internal ToolbarDictionary(ImageHelper imageHelper, PdfVisualPage visualPage, int pageIndex) : base(imageHelper)
        {
            managerDisposed = visualPage;
            dataCount = pageIndex;
        }

        internal int LoadView
        {
            get
            {
                return dataCount;
            }
        }

        internal PdfVisualPage FormatResource
        {
            get
            {
                return managerDisposed;
            }
        }
    }
}
