using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds state and caches used while processing a dictionary.
    /// </summary>
    internal class QueueLoader
    {
        /// <summary>
        /// The dictionary is taken as given and may be null, and UnregisterDisk sets it back to
        /// null.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Both caches are keyed by dictionary instance, so entries survive until UnregisterDisk
        /// clears them.
        /// </summary>
        private Dictionary<PdfCosDictionary, TreeNodeManager> treeNodeManagers;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;

        /// <summary>
        /// Not set by the constructor, so this stays null until DeployTextFile is assigned.
        /// </summary>
        private PdfEncodingCollection encodings;

        private PdfTextExtractionContext textExtractionContext;

        internal QueueLoader(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            treeNodeManagers = new Dictionary<PdfCosDictionary, TreeNodeManager>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            // Made up front so LoadPath returns a context before any setter runs.
            textExtractionContext = new PdfTextExtractionContext();
        }

        /// <summary> 
        /// Gets or sets the current dictionary.
        /// </summary>
        internal PdfCosDictionary ReduceCondition
        {
            get { return this.dictionary; }
            set { this.dictionary = value; }
        }

        /// <summary> 
        /// Gets the cached tree node managers.
        /// </summary>
        internal Dictionary<PdfCosDictionary, TreeNodeManager> EnableDevice
        {
            // This returns the live dictionary, so callers that add entries fill the cache shared
            // by this loader.
            get { return treeNodeManagers; }
        }

        /// <summary>
        /// Gets the cached font metrics.
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> AttachResource
        {
            get { return fontMetrics; }
        }

        /// <summary>
        /// Gets or sets the encodings.
        /// </summary>
        internal PdfEncodingCollection DeployTextFile
        {
            get { return encodings; }
            set { encodings = value; }
        }

        /// <summary>
        /// Gets or sets the text extraction context.
        /// </summary>
        internal PdfTextExtractionContext LoadPath
        {
            get { return textExtractionContext; }
            set { textExtractionContext = value; }
        }

        /// <summary>
        /// Clears the caches and the current dictionary.
        /// </summary>
        internal void UnregisterDisk()
        {
            // Only the caches and the dictionary are reset, while the encodings and the text
            // extraction context are kept.
            treeNodeManagers.Clear();
            fontMetrics.Clear();
            dictionary = null;
        }
    }
}
