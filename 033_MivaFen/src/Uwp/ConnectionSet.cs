/*
 * Holds the per-content-stream context an operator handler reads: the current resource dictionary,
 * caches keyed by COS dictionaries, an encoding collection and a text extraction context. The
 * resource dictionary and both caches can be dropped by GenerateServer, while the encodings and
 * extraction context stay as they are.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class ConnectionSet
    {
        private PdfCosDictionary resources;
        /// <summary>
        /// Keyed by dictionary instance, so repeat lookups for the same COS dictionary can reuse
        /// one stored entry.
        /// </summary>
        private Dictionary<PdfCosDictionary, MenuStack> cachedEntries;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned through CleanServer.
        /// </summary>
        private PdfEncodingCollection encodings;
        private PdfTextExtractionContext extractionContext;

        internal ConnectionSet(PdfCosDictionary resources)
        {
            this.resources = resources;
            cachedEntries = new Dictionary<PdfCosDictionary, MenuStack>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            extractionContext = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary UncheckAssembly { get { return resources; } set { resources = value; } }

        internal Dictionary<PdfCosDictionary, MenuStack> RebuildAssembly { get { return cachedEntries; } }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> ShowPlugin { get { return fontMetrics; } }

        internal PdfEncodingCollection CleanServer { get { return encodings; } set { encodings = value; } }

        internal PdfTextExtractionContext BuildAction { get { return extractionContext; } set { extractionContext = value; } }

        /// <summary>
        /// Empties both caches and drops the resource dictionary but keeps encodings and the
        /// extraction context, so a later stream must assign UncheckAssembly before resources can
        /// be resolved.
        /// </summary>
        internal void GenerateServer()
        {
            cachedEntries.Clear();
            fontMetrics.Clear();
            resources = null;
        }
    }
}
