/*
 * Holds the shared lookup state for one pass over a content stream: a resource dictionary, two
 * caches keyed by dictionary, an encoding collection and a text extraction context. The
 * constructor creates empty caches and a new extraction context but no encoding collection.
 * ProcessMenu empties both caches and drops the dictionary, but keeps the encodings and the
 * extraction context.
 */
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    class ViewFactory
    {
        PdfCosDictionary parentManager;

        Dictionary<PdfCosDictionary, SolutionSerializer> logHandle;

        Dictionary<PdfCosDictionary, PdfFontMetrics> activeUrl;

        PdfEncodingCollection namesCount;

        PdfTextExtractionContext nextWindow;

        internal ViewFactory(PdfCosDictionary addressInstance)
        {
            parentManager = addressInstance;
            logHandle = new Dictionary<PdfCosDictionary, SolutionSerializer>();
            activeUrl = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            nextWindow = new PdfTextExtractionContext();
        }

        /// <summary>
        /// IconDesigner passes this dictionary to its colour-space handlers, and a caller may
        /// replace it at any time.
        /// </summary>
        internal PdfCosDictionary AllocateReference { get => parentManager; set => parentManager = value; }
        /// <summary>
        /// Returns the live cache itself, so entries added through it persist until ProcessMenu
        /// clears them.
        /// </summary>
        internal Dictionary<PdfCosDictionary, SolutionSerializer> EnableMemory => logHandle;
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> BatchBuildTemplate => activeUrl;
        /// <summary>
        /// Stays null until a caller assigns it, because the constructor never sets it.
        /// </summary>
        internal PdfEncodingCollection NavigateConnection { get => namesCount; set => namesCount = value; }
        internal PdfTextExtractionContext CloseResource { get => nextWindow; set => nextWindow = value; }

        internal void ProcessMenu()
        {
            logHandle.Clear();
            activeUrl.Clear();
            parentManager = null;
        }
    }
}
