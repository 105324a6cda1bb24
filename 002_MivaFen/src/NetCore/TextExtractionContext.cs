/*
 * Holds what a text extraction pass shares between the top-level parser and every nested form
 * parser: the current resource dictionary, a decoder and a metrics cache keyed by font dictionary,
 * and the encodings and options. Form handling swaps Resources to the form while it is parsed.
 * Clear resets the caches and the resources but keeps the encodings and options.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class TextExtractionContext
    {
        /// <summary>
        /// Set to a form XObject while that form is parsed, then set back to the outer dictionary.
        /// </summary>
        private PdfCosDictionary resources;
        /// <summary>
        /// One decoder per font dictionary. It is created on the first Tf that selects the font and
        /// reused for the rest of the pass, including inside forms.
        /// </summary>
        private Dictionary<PdfCosDictionary, FontEncodingResolver> fontDecoders;
        /// <summary>
        /// Metrics per font dictionary. A font whose metrics could not be built has no entry, and
        /// its fragments are never laid out.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        private PdfEncodingCollection encodings;
        private PdfTextExtractionOptions options;

        internal TextExtractionContext(PdfCosDictionary resources)
        {
            this.resources = resources;
            this.fontDecoders = new Dictionary<PdfCosDictionary, FontEncodingResolver>();
            this.fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
        }

        internal PdfCosDictionary Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        internal Dictionary<PdfCosDictionary, FontEncodingResolver> FontDecoders
        {
            get { return fontDecoders; }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> FontMetrics
        {
            get { return fontMetrics; }
        }

        internal PdfEncodingCollection Encodings
        {
            get { return encodings; }
            set { encodings = value; }
        }

        internal PdfTextExtractionOptions TextExtractionOptions
        {
            get { return options; }
            set { options = value; }
        }

        /// <summary>
        /// Drops both caches and the resource reference, but keeps the encodings and options for
        /// later reuse.
        /// </summary>
        internal void Clear()
        {
            fontDecoders.Clear();
            fontMetrics.Clear();
            resources = null;
        }
    }
}
