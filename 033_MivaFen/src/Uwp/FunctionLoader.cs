/*
 * Holds four lists for redaction data (rectangles, redact types, colors and flags), each created
 * once in the constructor and exposed through properties.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Uwp
{
    internal class FunctionLoader : ToolbarEventArgs
    {
        private List<PdfStandardRectangle> lineSet;

        private List<PdfContentRedactType> colorInitialized;

        private List<PdfColor> cancelInitialized;

        private List<bool> generatorAvailable;

        /// <summary>
        /// Passes the dictionary to the base constructor, then gives each list and ConnectView a
        /// new instance, so the list properties never return null.
        /// </summary>
        internal FunctionLoader(PdfCosDictionary lineSet) : base(lineSet)
        {
            this.lineSet = new List<PdfStandardRectangle>();
            ConnectView = new PdfEncodingCollection();
            colorInitialized = new List<PdfContentRedactType>();
            generatorAvailable = new List<bool>();
            cancelInitialized = new List<PdfColor>();
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so callers add to it in place.
        /// </summary>
        internal List<PdfStandardRectangle> CloneVector { get { return lineSet; } }
        internal List<PdfContentRedactType> SortActivator { get { return colorInitialized; } }
        internal List<PdfColor> AllocateStream { get { return cancelInitialized; } }
        internal List<bool> RebuildIcon { get { return generatorAvailable; } }
    }
}
