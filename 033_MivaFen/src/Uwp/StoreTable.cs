using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents StoreTable.
    /// </summary>
    internal class StoreTable
    {
        /// <summary>
        /// The pdf cos dictionary resource dictionary
        /// </summary>
        private PdfCosDictionary uriList;

        /// <summary>
        /// The cache of font objects keyed by font dictionary.
        /// </summary>
        private Dictionary<PdfCosDictionary, Toolbox> activeQuery;

        /// <summary>
        /// The cache of font metrics keyed by font dictionary.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfFontMetrics> currentOutput;

        /// <summary>
        /// The pdf encoding collection instance
        /// </summary>
        private PdfEncodingCollection versionInstance;

        /// <summary>
        /// The PdfTextExtractionContext.
        /// </summary>
        private PdfTextExtractionContext lastHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreTable"/> class.
        /// </summary>
        internal StoreTable(PdfCosDictionary resourceDictionary)
        {
            // The dictionary is stored as given, with no copy and no null check, so later changes
            // to it are seen by this object.
            this.uriList = resourceDictionary;

            // Font caches are keyed by dictionary reference, so two equal-looking font
            // dictionaries that are distinct objects get separate entries.
            this.activeQuery = new Dictionary<PdfCosDictionary, Toolbox>();
            this.currentOutput = new Dictionary<PdfCosDictionary, PdfFontMetrics>();

            // The encoding collection is not created here and stays null until ResolveNetwork is
            // set.
            this.lastHandler = new PdfTextExtractionContext();
        }

        /// <summary>
        /// Gets or sets the resource dictionary.
        /// </summary>
        internal PdfCosDictionary AddTeltanex { get { return this.uriList; } set { this.uriList = value; } }

        /// <summary>
		/// Gets the cache of font objects keyed by font dictionary.
		/// </summary>
        internal Dictionary<PdfCosDictionary, Toolbox> ShowDrive
        {
            get
            {
                // The live dictionary is returned, so callers add and remove cache entries
                // directly; ChangeContext clears the same instance.
                return this.activeQuery;
            }
        }

        /// <summary>
        /// Gets the cache of font metrics keyed by font dictionary.
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> OpenDockingPane
        {
            get
            {
                // Like the font cache, this exposes the live dictionary, and ChangeContext empties
                // it.
                return this.currentOutput;
            }
        }

        /// <summary>
        /// Gets or sets the pdf encoding collection.
        /// </summary>
        internal PdfEncodingCollection ResolveNetwork { get { return this.versionInstance; } set { this.versionInstance = value; } }

        /// <summary>
        /// Gets or sets the pdf text extraction context.
        /// </summary>
        internal PdfTextExtractionContext DisconnectFunction { get { return this.lastHandler; } set { this.lastHandler = value; } }

        /// <summary>
        /// Changes the context.
        /// </summary>
        internal void ChangeContext()
        {
            // Clearing both caches together keeps font objects and font metrics from outliving the
            // resource dictionary they were built from; entries keyed by the old font dictionaries
            // would otherwise be returned for a new context.
            this.activeQuery.Clear();
            this.currentOutput.Clear();

            // The resource dictionary is set to null rather than replaced, so AddTeltanex must be
            // assigned before the next lookup against resources; the extraction context and
            // encoding collection are kept as they are.
            this.uriList = null;
        }
    } // StoreTable
} // MivaFen.Uwp
