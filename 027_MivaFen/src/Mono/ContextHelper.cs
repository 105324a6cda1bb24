/*
 * Bundles a dictionary given at construction with two caches keyed by dictionary objects, an
 * encoding collection and a text extraction context, and exposes each through a property. The
 * constructor creates both caches and a fresh extraction context. DeleteContext empties the caches
 * and drops the dictionary but keeps the encoding collection and the extraction context.
 */
namespace MivaFen.Mono
{
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Content;
    using MivaFen.Graphics;
    internal class ContextHelper
    {
        private PdfCosDictionary pathCache = null;
        private Dictionary<PdfCosDictionary, BookmarkTable> childAddress = null;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> reasonInitialized = null;
        private PdfEncodingCollection handlerMap = null;
        private PdfTextExtractionContext syncObjectToken = null;
        internal ContextHelper(PdfCosDictionary categoryList)
        {
            this.pathCache = categoryList;
            this.childAddress = new Dictionary<PdfCosDictionary, BookmarkTable>();
            this.reasonInitialized = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            this.syncObjectToken = new PdfTextExtractionContext();
        }
        internal PdfCosDictionary QuoteMethod
        {
            get
            {
                return this.pathCache;
            }
            set
            {
                pathCache = value;
            }
        }
        /// <summary>
        /// Getter only: callers fill and read this same instance, which DeleteContext clears in
        /// place rather than replacing.
        /// </summary>
        internal Dictionary<PdfCosDictionary, BookmarkTable> SearchView
        {
            get
            {
                return this.childAddress;
            }
        }
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> CheckStore
        {
            get
            {
                return this.reasonInitialized;
            }
        }
        /// <summary>
        /// Starts null because the constructor never creates one, so callers must assign it before
        /// reading it.
        /// </summary>
        internal PdfEncodingCollection HideResource
        {
            get
            {
                return this.handlerMap;
            }
            set
            {
                handlerMap = value;
            }
        }
        internal PdfTextExtractionContext DeployTextFile
        {
            get
            {
                return syncObjectToken;
            }
            set
            {
                syncObjectToken = value;
            }
        }
        /// <summary>
        /// The caches are cleared rather than replaced, so references obtained earlier through
        /// SearchView or CheckStore become empty too, and QuoteMethod then returns null.
        /// </summary>
        internal void DeleteContext()
        {
            this.childAddress.Clear();
            this.reasonInitialized.Clear();
            this.pathCache = null;
        }
    }
}
