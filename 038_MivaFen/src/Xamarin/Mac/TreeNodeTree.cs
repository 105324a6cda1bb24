using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class TreeNodeTree
    {
        private PdfCosDictionary childColor;
        private System.Collections.Generic.Dictionary<PdfCosDictionary, ResourceSerializer> firstAddress;
        private System.Collections.Generic.Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> previousUri;
        MivaFen.Core.Encodings.PdfEncodingCollection nextLog;
        MivaFen.Content.PdfTextExtractionContext currentVersion;

        internal TreeNodeTree(PdfCosDictionary variableID)
        {
            childColor = variableID;
            firstAddress = new System.Collections.Generic.Dictionary<PdfCosDictionary, ResourceSerializer>();
            previousUri = new System.Collections.Generic.Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics>();
            currentVersion = new MivaFen.Content.PdfTextExtractionContext();
        }

        internal PdfCosDictionary RegisterControl
        {
            get { return childColor; }
            set { childColor = value; }
        }

        internal System.Collections.Generic.Dictionary<PdfCosDictionary, ResourceSerializer> ShowTreeNode
        {
            get { return firstAddress; }
        }

        internal System.Collections.Generic.Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> TestView
        {
            get { return previousUri; }
        }

        internal MivaFen.Core.Encodings.PdfEncodingCollection SaveTemplate
        {
            get { return nextLog; }
            set { nextLog = value; }
        }

        internal MivaFen.Content.PdfTextExtractionContext SortStream
        {
            get { return currentVersion; }
            set { currentVersion = value; }
        }

        internal void ReplaceRegistry()
        {
            firstAddress.Clear();
            previousUri.Clear();
            childColor = null;
        }
    }
}
