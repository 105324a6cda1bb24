namespace MivaFen
{
    using MivaFen.Core.Cos;
    using MivaFen.Core;
    using MivaFen.Uwp;

    /// <summary>
    /// Specifies range settings for PDF page labeling.
    /// </summary>
    /// <preliminary/>
    public class PdfPageLabelingRange
    {
        private PdfCosDictionary m_cosDictionary;
        /// <summary>
        /// Kept only in this field, not in the range dictionary; the collection writes it as the
        /// key that sits in front of the dictionary in /Nums.
        /// </summary>
        private int m_documentPageNumber;

        /// <summary>
        /// Initializes a new instance of the PdfPageLabelingRange class.
        /// </summary>
        public PdfPageLabelingRange()
        {
            m_cosDictionary = new PdfCosDictionary();
            // Defaults describe a range that starts at the first page with plain numbers 1, 2, 3
            // and no prefix.
            this.DocumentPageNumber = 0;
            this.LabelPageNumber = 1;
            this.Prefix = "";
            this.PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
        }

        internal PdfPageLabelingRange(PdfCosDictionary cosDictionary)
        {
            m_cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

        /// <summary>
        /// Specifies page number that defines the logical page numbering range.
        /// </summary>
        public int DocumentPageNumber
        {
            get
            {
                return m_documentPageNumber;
            }
            set
            {
                m_documentPageNumber = value;
            }
        }

        /// <summary>
        /// Specifies number that defines the label number for this range.
        /// </summary>
        public int LabelPageNumber
        {
            get
            {
                // A missing /St reads as 1, the start value when none is given.
                return m_cosDictionary.GetInteger("/St", 1);
            }
            set
            {
                m_cosDictionary[PdfNames.St] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Specifies prefix for page labels in this range.
        /// </summary>
        public string Prefix
        {
            get
            {
                return m_cosDictionary.GetString("/P", "");
            }
            set
            {
                m_cosDictionary[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Specifies page label numbering style for page labels in this range.
        /// </summary>
        public PdfPageLabelNumberStyle PageLabelNumberStyle
        {
            get
            {
                // A missing or non-name /S is passed as null and maps to None.
                return (m_cosDictionary[PdfNames.S] as PdfCosName).ToPageLabelNumberStyle();
            }
            set
            {
                m_cosDictionary[PdfNames.S] = value.ToPdfName();
            }
        }
    }
}
