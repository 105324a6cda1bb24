using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents the loader for activator manager data collection sets.
    /// </summary>
    internal class ActivatorLoader
    {
        /// <summary>
        /// Keys are PdfCosDictionary instances, so lookups use whatever equality that type defines;
        /// adding an existing key with Add throws.
        /// </summary>
        private Dictionary<PdfCosDictionary, ActivatorManager> map;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> itemMetrics;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivatorLoader"/> class.
        /// </summary>
        /// <param name="previousOutput">The previous output dictionary.</param>
        internal ActivatorLoader(PdfCosDictionary previousOutput)
        {
            // May be null; Clear sets it back to null as well.
            LastOutput = previousOutput;

            map = new Dictionary<PdfCosDictionary, ActivatorManager>();
            itemMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();

            // Created once per loader; the setter can replace it, and Clear never resets it.
            ContentExtractionContext = new PdfTextExtractionContext();
        }

        /// <summary>
        /// Gets or sets last output dictionary.
        /// </summary>
        internal PdfCosDictionary LastOutput { get; set; }
        /// <summary>
        /// Gets the path resource cache hash.
        /// </summary>
        internal Dictionary<PdfCosDictionary, ActivatorManager> PathResourceCacheHash
        {
            // Returns the live dictionary rather than a copy, so entries callers add or remove
            // here are the ones Clear drops.
            get { return map; }
        }

        /// <summary>
        /// Gets the font metrics cache hash.
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> FontMetricsCacheHash
        {
            get { return itemMetrics; }
        }

        /// <summary>
        /// Gets or sets the source encoding collection.
        /// </summary>
        internal PdfEncodingCollection SourceEncodingCollection { get; set; }

        /// <summary>
        /// Gets or sets the extraction context.
        /// </summary>
        internal PdfTextExtractionContext ContentExtractionContext { get; set; }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        internal void Clear()
        {
            // Clear leaves SourceEncodingCollection and ContentExtractionContext as they are; only
            // the two caches and LastOutput are reset.
            map.Clear();
            itemMetrics.Clear();

            LastOutput = null;
        }
    }
}
