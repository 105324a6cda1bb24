/*
 * Holds one page-label range: a starting document page index plus a label dictionary whose /St, /P
 * and /S entries give the first label number, the prefix and the numbering style. The page index
 * lives only in a field because, in the page-label number tree, it is the key paired with the
 * dictionary. PdfPageLabelingRangeCollection reads that key from /Nums on load and writes it back
 * on insert or replace. The other properties read and write the dictionary directly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Describes a range of pages with the same page labeling style.
    ///
    /// <para>This class is NOT thread safe.</para>
    /// </summary>
    public class PdfPageLabelingRange
    {
        //dictionary
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Not stored in cosDictionary; the collection sets it from the /Nums key on load and
        /// writes it as the key on insert or replace.
        /// </summary>
        private int documentPageNumber;

        ///<overloads>
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageLabelingRange"/> class.
        /// </summary>
        ///</overloads>
        public PdfPageLabelingRange()
        {
            // These defaults give a range starting at page index 0, labelled 1, 2, 3 and so on in
            // Arabic digits with no prefix.
            cosDictionary = new PdfCosDictionary();
            DocumentPageNumber = 0;
            LabelPageNumber = 1;
            Prefix = "";
            PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
        }

        /// <summary>
        /// documentPageNumber is left at 0 here; the loader assigns it right after construction.
        /// </summary>
        internal PdfPageLabelingRange(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        /// <summary>
        /// Gets or sets zero-based document page index.
        /// </summary>
        public int DocumentPageNumber
        {
            get { return documentPageNumber; }
            set { documentPageNumber = value; }
        }

        /// <summary>
        /// Gets or sets page label starting number.
        /// </summary>
        public int LabelPageNumber
        {
            // A missing /St reads as 1, matching the default the public constructor writes.
            get { return cosDictionary.GetKeyValueAsInteger("/St", 1); }
            set { cosDictionary[PdfNames.St] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets page label prefix.
        /// </summary>
        public string Prefix
        {
            get { return cosDictionary.GetKeyValueAsString("/P", ""); }
            set { cosDictionary[PdfNames.P] = new PdfCosString(value); }
        }

        /// <summary>
        /// Gets or sets page label number style.
        /// </summary>
        public PdfPageLabelNumberStyle PageLabelNumberStyle
        {
            get
            {
                var pageLabelNumberStyle = PdfPageLabelNumberStyle.None;

                // Names are case-sensitive: /R and /r select upper- and lowercase Roman, and /A
                // and /a select upper- and lowercase letters; a missing or unknown /S reads as
                // None.
                var s = cosDictionary.GetKeyValueAsString("/S", "");
                switch (s)
                {
                    case "/D":
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
                        break;

                    case "/R":
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseRoman;
                        break;

                    case "/r":
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseRoman;
                        break;

                    case "/A":
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseLetter;
                        break;

                    case "/a":
                        pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseLetter;
                        break;
                }

                return pageLabelNumberStyle;
            }
            set
            {
                // Styles with no case below, such as None, keep this initial value and are still
                // written to /S.
                var abbreviatedName = "";
                switch (value)
                {
                    case PdfPageLabelNumberStyle.Arabic:
                        abbreviatedName = "/D";
                        break;

                    case PdfPageLabelNumberStyle.UppercaseRoman:
                        abbreviatedName = "/R";
                        break;

                    case PdfPageLabelNumberStyle.LowercaseRoman:
                        abbreviatedName = "/r";
                        break;

                    case PdfPageLabelNumberStyle.UppercaseLetter:
                        abbreviatedName = "/A";
                        break;

                    case PdfPageLabelNumberStyle.LowercaseLetter:
                        abbreviatedName = "/a";
                        break;
                }
                cosDictionary[PdfNames.S] = new PdfCosName(abbreviatedName);
            }
        }
    }
}
