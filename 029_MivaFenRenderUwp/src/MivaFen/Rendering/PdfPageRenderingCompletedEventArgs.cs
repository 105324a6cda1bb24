/*
 * Event data for a finished page: the page index and a Cancel flag that handlers set to stop
 * conversion after this page.
 */
using System;
namespace MivaFen.Rendering
{
    public class PdfPageRenderingCompletedEventArgs : EventArgs
    {
        internal PdfPageRenderingCompletedEventArgs(int pageNumber)
        {
            this.pageNumber = pageNumber;
            cancel = false;
        }

        public int PageNumber => pageNumber;


        public bool Cancel { get => cancel; set => cancel = value; }

        int pageNumber;

        bool cancel;


    }
}
