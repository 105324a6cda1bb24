/*
 * Holds the settings for a document outline and a contents page: whether each is generated, their
 * maximum heading levels, and how contents entries look. The constructor turns the outline on and
 * the contents page off, and sets a 10-point Helvetica font in black. It leaves the page numbers
 * map, the title and the parent structure element null, so code that reads them must handle null.
 * Only ContentsHeadingIndent checks its input.
 */
using System;

using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    public class PdfFlowDocumentTOCSettings
    {
        private bool m_generateDocumentOutline;

        private uint m_maxHeadingLevelForDocumentOutline;

        private bool m_generateContentsPage;

        private uint m_maxHeadingLevelForContentsPage;

        private int m_contentsPagePosition;

        /// <summary>
        /// Maps pages to strings; it stays null until assigned, because the constructor never
        /// creates it.
        /// </summary>
        private System.Collections.Generic.Dictionary<PdfPage, string> m_contentsPageNumbers;

        private PdfFont m_contentsTextFont;

        private PdfBrush m_contentsTextColor;

        private double m_contentsHeadingIndent;

        private char m_contentsEntryFiller;

        private double m_contentsEntrySpacingBefore;

        private double m_contentsEntrySpacingAfter;

        private PdfFlowContent m_contentsTitle;

        private PdfStructureElement m_parentStructureElementForTableOfContents;

        public PdfFlowDocumentTOCSettings()
        {
            // Defaults init
            GenerateDocumentOutline = true;
            // Both maximum heading levels start at zero, and the contents page position keeps the
            // int default of zero.
            MaxHeadingLevelForDocumentOutline = 0;
            GenerateContentsPage = false;
            MaxHeadingLevelForContentsPage = 0;
            // Each settings object gets its own font and brush here, while the setters store
            // whatever reference is passed in.
            m_contentsTextFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
            m_contentsTextColor = new PdfBrush(PdfRgbColor.Black);
            m_contentsHeadingIndent = 0;
            // The filler starts as the null character; the spacing before an entry is 0 and the
            // spacing after is 3.
            m_contentsEntryFiller = '\0';
            m_contentsEntrySpacingAfter = 3;
            m_contentsEntrySpacingBefore = 0;
        }

        public bool GenerateDocumentOutline
        {
            get { return m_generateDocumentOutline; }
            set { m_generateDocumentOutline = value; }
        }

        public uint MaxHeadingLevelForDocumentOutline
        {
            get { return m_maxHeadingLevelForDocumentOutline; }
            set { m_maxHeadingLevelForDocumentOutline = value; }
        }

        public bool GenerateContentsPage
        {
            get { return m_generateContentsPage; }
            set { m_generateContentsPage = value; }
        }

        public uint MaxHeadingLevelForContentsPage
        {
            get { return m_maxHeadingLevelForContentsPage; }
            set { m_maxHeadingLevelForContentsPage = value; }
        }

        /// <summary>
        /// Signed, unlike the two heading levels, so negative positions can be stored; the default
        /// is zero.
        /// </summary>
        public int ContentsPagePosition
        {
            get { return m_contentsPagePosition; }
            set { m_contentsPagePosition = value; }
        }

        public System.Collections.Generic.Dictionary<PdfPage, string> ContentsPageNumbers
        {
            get { return m_contentsPageNumbers; }
            set { m_contentsPageNumbers = value; }
        }

        public PdfFont ContentsTextFont
        {
            get { return m_contentsTextFont; }
            set { m_contentsTextFont = value; }
        }

        public PdfBrush ContentsTextColor
        {
            get { return m_contentsTextColor; }
            set { m_contentsTextColor = value; }
        }

        public double ContentsHeadingIndent
        {
            get { return m_contentsHeadingIndent; }
            set
            {
                // Zero is allowed; any negative indent throws ArgumentOutOfRangeException and
                // leaves the previous value in place.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_contentsHeadingIndent = value;
            }
        }

        public char ContentsEntryFiller
        {
            get { return m_contentsEntryFiller; }
            set { m_contentsEntryFiller = value; }
        }

        /// <summary>
        /// Unlike ContentsHeadingIndent, no check is made here, so negative spacing values are
        /// stored as given.
        /// </summary>
        public double ContentsEntrySpacingBefore
        {
            get { return m_contentsEntrySpacingBefore; }
            set { m_contentsEntrySpacingBefore = value; }
        }

        public double ContentsEntrySpacingAfter
        {
            get { return m_contentsEntrySpacingAfter; }
            set { m_contentsEntrySpacingAfter = value; }
        }

        public PdfFlowContent ContentsTitle
        {
            get { return m_contentsTitle; }
            set { m_contentsTitle = value; }
        }

        /// <summary>
        /// Null by default; the element passed in is stored by reference.
        /// </summary>
        public PdfStructureElement ParentStructureElementForTableOfContents
        {
            get { return m_parentStructureElementForTableOfContents; }
            set { m_parentStructureElementForTableOfContents = value; }
        }
    }
}
