/*
 * Holds a ReferenceEditor and an AssemblyTable for content extraction, plus a settable search
 * context. The text extraction context is not kept in a field of its own: it lives in the
 * ReferenceEditor's ToggleQueue, so reading or assigning TextExtractionContext reads or replaces
 * that value.
 */
using MivaFen.Wpf;

namespace MivaFen.Content
{
    public class PdfContentExtractionContext
    {
        #region Fields and Attributes

        ReferenceEditor textExtractor;
        PdfTextSearchContext textSearchContext;
        AssemblyTable auxiliaryExtractor;
        internal byte[] reasonHeader = new byte[1048576];

        #endregion

        #region Constructors
        public PdfContentExtractionContext()
        {
            this.textExtractor = new ReferenceEditor(null);
            this.auxiliaryExtractor = new AssemblyTable(null);
            // Assigned through the property, so the new context lands on textExtractor, which must
            // therefore already exist.
            this.TextExtractionContext = new PdfTextExtractionContext();
        }
        #endregion

        internal ReferenceEditor LoadDisk
        {
            get
            {
                return this.textExtractor;
            }
        }

        public PdfTextExtractionContext TextExtractionContext
        {
            get
            {
                return this.textExtractor.ToggleQueue;
            }
            set
            {
                this.textExtractor.ToggleQueue = value;
            }
        }

        public PdfTextSearchContext TextSearchContext
        {
            get
            {
                return this.textSearchContext;
            }
            set
            {
                this.textSearchContext = value;
            }
        }

        internal AssemblyTable ConnectPath
        {
            get
            {
                return this.auxiliaryExtractor;
            }
        }

        /// <summary>
        /// Calls CloneDevice on both helpers; the search context and the text extraction context
        /// are left as they are.
        /// </summary>
        public void Clear()
        {
            this.textExtractor.CloneDevice();
            this.auxiliaryExtractor.CloneDevice();
        }
    }
}
