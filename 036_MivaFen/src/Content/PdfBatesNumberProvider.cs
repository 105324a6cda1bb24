using System;
using System.Globalization;

namespace MivaFen.Content
{
    /// <summary>
    /// Provides the methods that provide Bates number for each page.
    /// </summary>
    public class PdfBatesNumberProvider
    {
        private Int32 startNumber;
        private Int32 numberOfDigits;
        private String prefix;
        private String suffix;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBatesNumberProvider"/> class.
        /// </summary>
        public PdfBatesNumberProvider() 
        {
            // Defaults give numbers such as "000001" for the first page with no prefix or suffix.
            this.startNumber = 1;
            this.numberOfDigits = 6;
            this.prefix = "";
            this.suffix = "";
        }

        /// <summary>
        /// Gets or sets a start number of Bate numbering.
        /// </summary>
        public Int32 StartNumber
        {
            get
            {
                return this.startNumber;
            }
            set
            {
                this.startNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets a number of digits.
        /// </summary>
        public Int32 NumberOfDigits
        {
            get
            {
                return this.numberOfDigits;
            }
            set
            {
                this.numberOfDigits = value;
            }
        }

        /// <summary>
        /// Gets or sets a prefix.
        /// </summary>
        public String Prefix
        {
            get
            {
                return this.prefix;
            }
            set
            {
                // Null is stored as an empty string so concatenation in GetBatesNumber never sees
                // null.
                this.prefix = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets a suffix.
        /// </summary>
        public String Suffix
        {
            get
            {
                return this.suffix;
            }
            set
            {
                this.suffix = value ?? "";
            }
        }

        internal String GetSettingsString()
        {
            // Invariant culture keeps the stored settings the same on every machine; for example
            // defaults give "1&6&&".
            return String.Format(CultureInfo.InvariantCulture, "{0}&{1}&{2}&{3}", this.startNumber, this.numberOfDigits, this.prefix, this.suffix);
        }

        /// <summary>
        /// Gets Bates number.
        /// </summary>
        /// <param name="pageIndex">An index of page for which Bates number should be returned.</param>
        /// <returns>A Bates number.</returns>
        public virtual String GetBatesNumber(Int32 pageIndex)
        {
            // PadLeft only pads and never truncates. Example: start 5, index 2, 6 digits gives
            // "000007"; with 2 digits, 123 stays "123".
            String unit = String.Format(CultureInfo.InvariantCulture, "{0}", this.startNumber + pageIndex).PadLeft(this.numberOfDigits, '0');
            return this.prefix + unit + this.suffix;
        }
    }
}
