/*
 * Holds shared state for content parsing: a current dictionary, two caches keyed by dictionary, an
 * encoding collection and a text-extraction context. FileOptions reads the dictionary through
 * DisconnectDomain when handling colour-space operators.
 */
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class TreeNodeTree
    {
        private PdfCosDictionary rootVersion;

        /// <summary>
        /// Both caches start empty in the constructor and are exposed directly by their getters, so
        /// callers add entries to them.
        /// </summary>
        private Dictionary<PdfCosDictionary, PackageToken> syncObjectCount;

        private Dictionary<PdfCosDictionary, PdfFontMetrics> lineCollection;

        /// <summary>
        /// Not set in the constructor, so it stays null until assigned through OpenIcon.
        /// </summary>
        private PdfEncodingCollection lastVariable;

        private PdfTextExtractionContext syncObjectSet;

        internal TreeNodeTree(PdfCosDictionary activeUserData)
        {
            rootVersion = activeUserData;
            syncObjectCount = new Dictionary<PdfCosDictionary, PackageToken>();
            lineCollection = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            // A fresh extraction context is created here; FreeStore can replace it later.
            syncObjectSet = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary DisconnectDomain
        {
            get
            {
                return rootVersion;
            }
            set
            {
                rootVersion = value;
            }
        }

        internal Dictionary<PdfCosDictionary, PackageToken> OpenXmlFile
        {
            get
            {
                return syncObjectCount;
            }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> ReduceEditor
        {
            get
            {
                return lineCollection;
            }
        }

        internal PdfEncodingCollection OpenIcon
        {
            get
            {
                return lastVariable;
            }
            set
            {
                lastVariable = value;
            }
        }
        internal PdfTextExtractionContext FreeStore
        {
            get
            {
                return syncObjectSet;
            }
            set
            {
                syncObjectSet = value;
            }
        }

        /// <summary>
        /// Empties both caches and nulls the dictionary, so DisconnectDomain returns null until set
        /// again; the encoding collection and extraction context are kept.
        /// </summary>
        internal void EditXmlFile()
        {
            syncObjectCount.Clear();
            lineCollection.Clear();
            rootVersion = null;
        }

    }
}
