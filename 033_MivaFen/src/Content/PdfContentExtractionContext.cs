using MivaFen.Content.Text;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents content extraction context.
    /// </summary>
    public class PdfContentExtractionContext
    {
        /// <summary>
        /// Constructs <see cref="PdfContentExtractionContext"/> object.
        /// </summary>
        public PdfContentExtractionContext()
        {
            // The text-extraction context is stored in HideRegistry, so HideRegistry has to exist
            // before TextExtractionContext is set on the next line.
            HideRegistry = new Uwp.ConnectionSet(null);
            RebuildActivity = new Uwp.EditorAttribute(null);
            TextExtractionContext = new PdfTextExtractionContext();
        }

        internal Uwp.ConnectionSet HideRegistry
        {
            get;
        }

        /// <summary>
        /// Gets or sets text extraction context.
        /// </summary>
        public PdfTextExtractionContext TextExtractionContext
        {
            get
            {
                return HideRegistry.BuildAction;
            }
            set
            {
                HideRegistry.BuildAction = value;
            }
        }

        /// <summary>
        /// Gets or sets text search context.
        /// </summary>
        public PdfTextSearchContext TextSearchContext
        {
            get;
            set;
        }

        internal Uwp.EditorAttribute RebuildActivity
        {
            get;
        }

        /// <summary>
        /// A shared 1 MiB scratch buffer is allocated once for each context.
        /// </summary>
        internal byte[] reasonHeader = new byte[1048576];

        /// <summary>
        /// Clears extraction state.
        /// </summary>
        public void Clear()
        {
            HideRegistry.GenerateServer();
            RebuildActivity.GenerateServer();
        }
    }
}
