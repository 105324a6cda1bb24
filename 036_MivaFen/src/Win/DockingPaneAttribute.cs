/*
 * Holds state for working through one PDF dictionary. That state is the dictionary itself, caches
 * of MenuService and PdfFontMetrics objects keyed by PdfCosDictionary, an encoding collection and
 * a text extraction context. The caches are created here and handed out by reference, so callers
 * fill them through the returned dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class DockingPaneAttribute
    {
        private PdfCosDictionary outputMap;
        private Dictionary<PdfCosDictionary, MenuService> idEnabled;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> currentVersion;
        private PdfEncodingCollection lastMessage;
        private PdfTextExtractionContext reasonCount;

        internal DockingPaneAttribute(PdfCosDictionary previousFont)
        {
            this.outputMap = previousFont;
            this.idEnabled = new Dictionary<PdfCosDictionary, MenuService>();
            this.currentVersion = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            // The encoding collection is not created here and stays null until ExitTemplate is
            // set.
            this.reasonCount = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary LoadActivator
        {
            get { return this.outputMap; }
            set { this.outputMap = value; }
        }

        internal Dictionary<PdfCosDictionary, MenuService> DetachControl
        {
            get { return this.idEnabled; }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> CleanProcess
        {
            get { return this.currentVersion; }
        }

        internal PdfEncodingCollection ExitTemplate
        {
            get { return this.lastMessage; }
            set { this.lastMessage = value; }
        }

        internal PdfTextExtractionContext ProcessOutline
        {
            get { return this.reasonCount; }
            set { this.reasonCount = value; }
        }

        /// <summary>
        /// Empties both caches and drops the dictionary, but keeps the encoding collection and the
        /// extraction context.
        /// </summary>
        internal void ListImage()
        {
            this.idEnabled.Clear();
            this.currentVersion.Clear();
            this.outputMap = null;
        }
    }
}
