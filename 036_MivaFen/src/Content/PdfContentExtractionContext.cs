/*
 * Holds the per-extraction state for PDF content: an EditorInfo and an XmlFileSettings, both built
 * over null dictionaries, plus an optional text search context. Clear calls RegisterGroup on both
 * helpers.
 */
using MivaFen.Win;

namespace MivaFen.Content
{
    public class PdfContentExtractionContext
    {
        private EditorInfo editorInfo;
        private PdfTextSearchContext textSearchContext;
        private XmlFileSettings xmlFileSettings;

        /// <summary>
        /// Allocated at 1,048,576 bytes (1 MiB) for every instance, whatever content is being read.
        /// </summary>
        internal byte[] propStoreHeader = new byte[1048576];

        public PdfContentExtractionContext()
        {
            this.editorInfo = new EditorInfo(null);
            this.xmlFileSettings = new XmlFileSettings(null);
            this.TextExtractionContext = new PdfTextExtractionContext();
        }

        internal EditorInfo SelectSolution
        {
            get { return editorInfo; }
        }

        /// <summary>
        /// Has no backing field: the value lives in the EditorInfo's RemoveAssistant, so get and
        /// set pass straight through to it.
        /// </summary>
        public PdfTextExtractionContext TextExtractionContext
        {
            get
            {
                return this.editorInfo.RemoveAssistant;
            }
            set
            {
                this.editorInfo.RemoveAssistant = value;
            }
        }

        public PdfTextSearchContext TextSearchContext
        {
            get { return this.textSearchContext; }
            set { this.textSearchContext = value; }
        }

        internal XmlFileSettings DisconnectMemory
        {
            get { return xmlFileSettings; }
        }

        public void Clear()
        {
            this.editorInfo.RegisterGroup();
            this.xmlFileSettings.RegisterGroup();
        }
    }
}
