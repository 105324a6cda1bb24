using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Content
{
    /// <summary>
    /// Provides content extraction context.
    /// </summary>
    public class PdfContentExtractionContext
    {
        private TreeNodeSet m_GraphicsStateTracker = null;
        private PdfTextSearchContext m_TextSearchContext = null;
        private StubTable m_OptionalContentStateTracker;
        /// <summary>
        /// Each instance allocates this 1,048,576-byte buffer once and keeps it for reuse.
        /// </summary>
        internal Byte[] StreamLength = new Byte[1024 * 1024];

        /// <summary>
        /// Initializes new instance of <see cref="PdfContentExtractionContext"/> class.
        /// </summary>
        public PdfContentExtractionContext()
        {
            m_GraphicsStateTracker = new TreeNodeSet(null);
            m_OptionalContentStateTracker = new StubTable(null);
            // This must come after the tracker is created, because the setter writes into the
            // tracker.
            this.TextExtractionContext = new PdfTextExtractionContext();
        }

        internal TreeNodeSet GraphicsStateTracker
        {
            get { return m_GraphicsStateTracker; }
        }

        /// <summary>
        /// Gets or sets value that represents text extraction mode.
        /// </summary>
        public PdfTextExtractionContext TextExtractionContext
        {
            // The text extraction setting has no field of its own; it lives in the graphics state
            // tracker's TextState, so whatever happens to that tracker affects it too.
            get { return m_GraphicsStateTracker.TextState; }
            set { m_GraphicsStateTracker.TextState = value; }
        }

        /// <summary>
        /// Gets or sets value the represents text search mode.
        /// </summary> 
        public PdfTextSearchContext TextSearchContext
        {
            get { return m_TextSearchContext; }
            set { m_TextSearchContext = value; }
        }

        internal StubTable OptionalContentStateTracker
        {
            get { return m_OptionalContentStateTracker; }
        }

        /// <summary>
        /// Clears internal decoder state.
        /// </summary>
        public void Clear()
        {
            // Only the two trackers are cleared; the text search setting and the work buffer keep
            // their values.
            m_GraphicsStateTracker.Clear();
            m_OptionalContentStateTracker.Clear();
        }
    }
}
