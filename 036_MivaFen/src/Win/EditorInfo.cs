#if NET
#endif
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    internal class EditorInfo
    {
        private PdfCosDictionary urlHandle;
        private Dictionary<PdfCosDictionary, DialogSite> previousNode;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> handlerInstance;
        private PdfEncodingCollection nameHandle;
        private PdfTextExtractionContext pathSet;

        internal EditorInfo(PdfCosDictionary lastFont)
        {
            urlHandle = lastFont;
            previousNode = new Dictionary<PdfCosDictionary, DialogSite>();
            handlerInstance = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            pathSet = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary EditDatabase
        {
            get { return urlHandle; }
            set { urlHandle = value; }
        }

        internal Dictionary<PdfCosDictionary, DialogSite> DisposeSymbol
        {
            get { return previousNode; }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> UpdateTemplate
        {
            get { return handlerInstance; }
        }

        internal PdfEncodingCollection FindSolution
        {
            get { return nameHandle; }
            set { nameHandle = value; }
        }

        internal PdfTextExtractionContext RemoveAssistant
        {
            get { return pathSet; }
            set { pathSet = value; }
        }

        internal void RegisterGroup()
        {

            previousNode.Clear();

            handlerInstance.Clear();

            urlHandle = null;
        }
        
    }
}
