/*
 * Carries the number of the page just rendered to PageRenderingCompleted handlers; a handler that
 * sets Cancel to true makes the renderer write this page as the last frame and stop.
 */
using System;
namespace MivaFen.Rendering {
    public class PdfPageRenderingCompletedEventArgs : EventArgs {
        private int pageNumber;
        private bool cancel;
        internal PdfPageRenderingCompletedEventArgs(int pageNumber) {
            this.pageNumber = pageNumber;
            cancel = false;
        }
        public int PageNumber {
            get {
                return pageNumber;
            }
        }
        public bool Cancel {
            get {
                return cancel;
            }
            set {
                cancel = value;
            }
        }
    }
}
