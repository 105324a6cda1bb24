using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

using System;
using System.Collections.Generic;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Defines table of contents settings.
    /// </summary>
    public class PdfFlowDocumentTOCSettings
    {
        /// <summary>
        /// By default an outline is generated but no contents page is.
        /// </summary>
        private bool m_generateDocumentOutline = true;
        /// <summary>
        /// The default of zero is passed on unchanged; no level limit is enforced in this class.
        /// </summary>
        private uint m_maxHeadingLevelForDocumentOutline = 0;
        private bool m_generateContentsPage = false;
        private uint m_maxHeadingLevelForContentsPage = 0;
        /// <summary>
        /// The contents page position defaults to zero and is not range-checked here.
        /// </summary>
        private int m_placeBeforePage = 0;
        /// <summary>
        /// Null until assigned; the dictionary is stored by reference, not copied.
        /// </summary>
        private Dictionary<PdfPage, string> m_contentsPageNumbers = null;
        /// <summary>
        /// A default font and brush are created for each settings object, so setting one instance's
        /// font does not change another instance's.
        /// </summary>
        private PdfFont m_contentsTextFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
        private PdfBrush m_contentsTextColor = new PdfBrush(PdfRgbColor.Black);
        private double m_contentsHeadingIndent = 0;
        /// <summary>
        /// char.MinValue is the default filler, marking that no filler character has been chosen.
        /// </summary>
        private char m_contentsEntryFiller = char.MinValue;
        private double m_contentsEntrySpacingBefore = 0;
        /// <summary>
        /// By default each entry has no space before it and 3 points after it.
        /// </summary>
        private double m_contentsEntrySpacingAfter = 3;
        private PdfFlowContent m_contentsTitle = null;
        private PdfStructureElement m_parentStructureElement = null;

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocumentTOCSettings class.
        /// </summary>
        public PdfFlowDocumentTOCSettings()
        {
        }

        /// <summary>
        /// Gets or sets whether to generate document outline.
        /// </summary>
        public bool GenerateDocumentOutline
        {
            get { return m_generateDocumentOutline; }
            set { m_generateDocumentOutline = value; }
        }

        /// <summary>
        /// Gets or sets the headings maximum level to include into the document outline.
        /// </summary>
        public uint MaxHeadingLevelForDocumentOutline
        {
            get { return m_maxHeadingLevelForDocumentOutline; }
            set { m_maxHeadingLevelForDocumentOutline = value; }
        }

        /// <summary>
        /// Gets or sets whether to generate table of contents.
        /// </summary>
        public bool GenerateContentsPage
        {
            get { return m_generateContentsPage; }
            set { m_generateContentsPage = value; }
        }

        /// <summary>
        /// Gets or sets the headings maximum level to include into table of contents.
        /// </summary>
        public uint MaxHeadingLevelForContentsPage
        {
            get { return m_maxHeadingLevelForContentsPage; }
            set { m_maxHeadingLevelForContentsPage = value; }
        }

        /// <summary>
        /// Gets or sets the contents page position.
        /// </summary>
        public int ContentsPagePosition
        {
            get { return m_placeBeforePage; }
            set { m_placeBeforePage = value; }
        }

        /// <summary>
        /// Gets or sets the page numbers shown on the contents page.
        /// </summary>
        public Dictionary<PdfPage, string> ContentsPageNumbers
        {
            get { return m_contentsPageNumbers; }
            set { m_contentsPageNumbers = value; }
        }

        /// <summary>
        /// Gets or sets font that is used to draw contents page text entries.
        /// </summary>
        public PdfFont ContentsTextFont
        {
            get { return m_contentsTextFont; }
            set { m_contentsTextFont = value; }
        }

        /// <summary>
        /// Gets or sets brush that is used to draw contents page text entries.
        /// </summary>
        public PdfBrush ContentsTextColor
        {
            get { return m_contentsTextColor; }
            set { m_contentsTextColor = value; }
        }

        /// <summary>
        /// Gets or sets initial indent for headings of maximum (first) level.
        /// </summary>
        public double ContentsHeadingIndent
        {
            get { return m_contentsHeadingIndent; }
            set
            {
                // Negative indents are rejected. Zero is allowed and keeps first-level entries
                // flush with the contents margin.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("ContentsHeadingIndent value must be greater than or equal to zero.");
                m_contentsHeadingIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the filler character for table of contents entries.
        /// </summary>
        public char ContentsEntryFiller
        {
            get { return m_contentsEntryFiller; }
            set { m_contentsEntryFiller = value; }
        }

        /// <summary>
        /// Gets or sets the spacing before a table of contents entry.
        /// </summary>
        public double ContentsEntrySpacingBefore
        {
            get { return m_contentsEntrySpacingBefore; }
            // Unlike the indent, the two spacing values are not range-checked.
            set { m_contentsEntrySpacingBefore = value; }
        }

        /// <summary>
        /// Gets or sets the spacing after a table of contents entry.
        /// </summary>
        public double ContentsEntrySpacingAfter
        {
            get { return m_contentsEntrySpacingAfter; }
            set { m_contentsEntrySpacingAfter = value; }
        }

        /// <summary>
        /// Gets or sets the content, that will be inserted at the start of contents page.
        /// </summary>
        public PdfFlowContent ContentsTitle
        {
            get { return m_contentsTitle; }
            set { m_contentsTitle = value; }
        }

        /// <summary>
        /// Gets or sets the structure element under which the contents page structure elements will be added.
        /// </summary>
        public PdfStructureElement ParentStructureElementForTableOfContents
        {
            get { return m_parentStructureElement; }
            set { m_parentStructureElement = value; }
        }
    }
}
