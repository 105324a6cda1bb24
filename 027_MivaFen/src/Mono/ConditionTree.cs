/*
 * Holds the shared state for one resources dictionary: the dictionary itself, two caches keyed by
 * dictionary (ConfigFactory values and PdfFontMetrics values), an encoding collection and a text
 * extraction context. The cache properties return the live dictionaries, so callers add and read
 * entries on them directly. DisposeNetwork empties both caches and drops the resources reference,
 * but keeps the encodings and context.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    internal class ConditionTree
    {
       /// <summary>
       /// The encoding collection is not set here and stays null until DeleteConfig is assigned.
       /// </summary>
       internal ConditionTree(PdfCosDictionary resources)
        {
            resourcesDictionary = resources;
            fontMap = new Dictionary<PdfCosDictionary, ConfigFactory>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            extractionContext = new PdfTextExtractionContext();
        }


        internal PdfCosDictionary PrintFile
        {
            get
            {
                return resourcesDictionary;
            }
            set
            {
                resourcesDictionary = value;
            }
        }

        /// <summary>
        /// Returns the field itself, so entries added by callers persist until DisposeNetwork
        /// clears them.
        /// </summary>
        internal Dictionary<PdfCosDictionary, ConfigFactory> UpdateNetwork
        {
            get
            {
                return fontMap;
            }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> InsertTeltanex
        {
            get
            {
                return fontMetrics;
            }
        }

        internal PdfEncodingCollection DeleteConfig
        {
            get
            {
                return encodings;
            }
            set
            {
                encodings = value;
            }
        }

        internal PdfTextExtractionContext FormatSymbol
        {
            get
            {
                return extractionContext;
            }
            set
            {
                extractionContext = value;
            }
        }

       /// <summary>
       /// After this call PrintFile is null until reassigned, while the emptied caches stay usable.
       /// </summary>
       internal void DisposeNetwork()
        {
            fontMap.Clear();
            fontMetrics.Clear();
            resourcesDictionary = null;
        }

        private PdfCosDictionary resourcesDictionary;

        private Dictionary<PdfCosDictionary, ConfigFactory> fontMap;

        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;

        private PdfEncodingCollection encodings;

        private PdfTextExtractionContext extractionContext;
    }
}
