using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Represents PDF flow content draw event arguments.
    /// </summary>
    public class PdfFlowContentDrawEventArgs : EventArgs {
        private PdfPage           _page;
        /// <summary>
        /// Page and content are fixed at construction. The bounds are filled afterwards by the
        /// content raising the event.
        /// </summary>
        private PdfFlowContent content;

        private PdfVisualRectangle     _contentBounds;
        private PdfVisualRectangle     _contentInnerBounds;
        private PdfVisualRectangle     _contentOuterBounds;

        internal PdfFlowContentDrawEventArgs(PdfPage    page, PdfFlowContent content) {
            this._page = page;
            this.content = content;
        }

        /// <summary>
        /// Target page.
        /// </summary>
        public PdfPage Page {
            get {
                return this._page;
            }
        }

        /// <summary>
        /// Content that is drawn.
        /// </summary>
        public PdfFlowContent Content {
            get {
                return content;
            }
        }

        /// <summary>
        /// Gets bounds of the content.
        /// </summary>
        public PdfVisualRectangle ContentBounds {
            // Rectangle of the drawn content itself, without any margins.
            get {
                return _contentBounds;
            }

            // Only the library sets the bounds; handlers can only read them.
            internal set {
                _contentBounds = value;
            }
        }

        /// <summary>
        /// Gets bounds of the content inner bounds. This excludes outer content margins and background.
        /// </summary>
        public PdfVisualRectangle ContentInnerBounds {
            // The content plus inner margins. The background is painted over this area.
            get {
                return _contentInnerBounds;
            }

            internal set {
                _contentInnerBounds = value;
            }
        }

        /// <summary>
        /// Gets bounds of the content inluding outer margins and background.
        /// </summary>
        public PdfVisualRectangle ContentOuterBounds {
            // The inner bounds plus outer margins: all the space the content takes.
            get {
                return _contentOuterBounds;
            }

            internal set {
                _contentOuterBounds = value;
            }
        }
    }
}
