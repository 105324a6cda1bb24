using System.Globalization;
using MivaFen.Wpf;

namespace MivaFen.Content
{
    /// <summary>
    /// Provides custom text, for the Bates numbering header or footer.
    /// A Bates number is an identifying number or code sequentially assigned to each page of a set or bundle of documents to individually identify pages (characteristic of litigation document production). It is often used to ensure all the pages are present, produced in proper order, stamped as exhibits at trial and to facilitate retrieval of material contained in selected pages.
    /// </summary>
    public class PdfBatesNumberProvider
    {
        private int startNumber;
        private int numberOfDigits;
        private string prefix;
        private string suffix;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBatesNumberProvider"/> class.
        /// </summary>
        public PdfBatesNumberProvider()
        {
            this.startNumber = 1;
            this.numberOfDigits = 6;
            this.prefix = "";
            this.suffix = "";
        }

        /// <summary>
        /// Gets or sets the starting number.
        /// </summary>
        /// <value>
        /// The starting number.
        /// </value>
        public int StartNumber
        {
            get { return this.startNumber; }
            set { this.startNumber = value; }
        }

        /// <summary>
        /// Gets or sets the number of digits used to display Bates number.
        /// </summary>
        /// <value>
        /// The number of digits.
        /// </value>
        public int NumberOfDigits
        {
            get { return this.numberOfDigits; }
            set { this.numberOfDigits = value; }
        }

        /// <summary>
        /// Gets or sets the custom prefix.
        /// </summary>
        /// <value>
        /// The custom prefix.
        /// </value>
        public string Prefix
        {
            get { return this.prefix; }
            // Null becomes an empty string, so concatenation in GetBatesNumber never sees null.
            set { this.prefix = value ?? ""; }
        }

        /// <summary>
        /// Gets or sets the custom suffix.
        /// </summary>
        /// <value>
        /// The custom suffix.
        /// </value>
        public string Suffix
        {
            get { return this.suffix; }
            set { this.suffix = value ?? ""; }
        }

        internal string LoadDisk()
        {
            // Builds a text form of all four settings with invariant culture, so the result does
            // not depend on the machine's locale.
            return string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(610683), new object[] { this.startNumber, this.numberOfDigits, this.prefix, this.suffix });
        }

        /// <summary>
        /// Gets Bates number for the specified page index.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        /// <returns></returns>
        public virtual string GetBatesNumber(int pageIndex)
        {
            // The page index is added to the start number and the result is padded on the left
            // with zeros. With start 1, six digits and page index 4, the number is "000005".
            // Padding never shortens a number that is already longer than the digit count, and a
            // negative count throws.
            string number = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(138517), new object[] { this.startNumber + pageIndex }).PadLeft(this.numberOfDigits, '0');
            return this.prefix + number + this.suffix;
        }
    }
}
