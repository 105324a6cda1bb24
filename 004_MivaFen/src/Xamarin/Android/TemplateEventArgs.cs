/*
 * Holds the state that one text extraction pass shares across fonts: the current root dictionary,
 * two caches keyed by font dictionary (ConnectionStream decoders and PdfFontMetrics), an optional
 * PdfEncodingCollection and the extraction context. ViewLine empties both caches and the root but
 * keeps the encoding collection and the context.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class TemplateEventArgs
    {
        Dictionary<PdfCosDictionary, ConnectionStream> builderUpdate;
        Dictionary<PdfCosDictionary, PdfFontMetrics> cacheComponent;
        PdfCosDictionary rootPath;
        /// <summary>
        /// The constructor leaves this null until CleanMethod is assigned, and ConnectionStream
        /// skips its name lookup when it is null.
        /// </summary>
        PdfEncodingCollection currentSelection;
        Content.PdfTextExtractionContext commandState;

        internal TemplateEventArgs(PdfCosDictionary region)
        {
            rootPath = region;
            builderUpdate = new Dictionary<PdfCosDictionary, ConnectionStream>();
            cacheComponent = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            commandState = new Content.PdfTextExtractionContext();
        }

        internal PdfCosDictionary SplitXmlFile
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal Dictionary<PdfCosDictionary, ConnectionStream> UncheckPane
        {
            get { return builderUpdate; }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> SortResource
        {
            get { return cacheComponent; }
        }

        internal PdfEncodingCollection CleanMethod
        {
            get { return currentSelection; }
            set { currentSelection = value; }
        }

        internal Content.PdfTextExtractionContext ReduceIcon
        {
            get { return commandState; }
            set { commandState = value; }
        }

        internal void ViewLine()
        {
            builderUpdate.Clear();
            cacheComponent.Clear();
            rootPath = null;
        }
    }
}
