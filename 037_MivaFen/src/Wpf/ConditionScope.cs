/*
 * Holds state for an object built from a PDF dictionary: lists of rectangles, redaction types,
 * colors and flags, plus a processed marker. The constructor creates all four lists empty, and the
 * getters hand them out by reference, so callers fill them directly.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Wpf
{
    internal class ConditionScope : MenuItemStream
    {
        private List<PdfStandardRectangle> rectangles;

        private List<PdfContentRedactType> redactTypes;

        private List<PdfColor> colors;

        private List<bool> flags;

        private bool processed;

        internal ConditionScope(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.rectangles = new List<PdfStandardRectangle>();
            // SortBuilder starts as a new, empty encoding collection for each instance.
            SortBuilder = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
            flags = new List<bool>();
            colors = new List<PdfColor>();
        }

        internal List<PdfStandardRectangle> ToggleStore
        {
            get
            {
                return rectangles;
            }
        }

        internal List<PdfContentRedactType> OrderTreeNode
        {
            get
            {
                return redactTypes;
            }
        }

        internal List<PdfColor> OpenAspect
        {
            get
            {
                return colors;
            }
        }

        internal List<bool> ListCondition
        {
            get
            {
                return flags;
            }
        }

        /// <summary>
        /// Stays false until a caller sets it, and nothing in this class reads it.
        /// </summary>
        internal bool ProcessPane
        {
            get
            {
                return processed;
            }
            set
            {
                processed = value;
            }
        }
    }
}
