using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media parameters dictionary.
    /// </summary>
    public class PdfRichMediaParameters
    {
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaParameters"/> class.
        /// </summary>
        public PdfRichMediaParameters()
        {
            // New parameter blocks start with Background binding and an empty FlashVars string, so
            // Variables reads as empty rather than missing.
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            this.dictionary[PdfNames.Binding] = PdfNames.Background;
            this.dictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets the inner PdfCosObject.
        /// </summary>
        /// <value>The inner PdfCosObject.</value>
        internal PdfCosDictionary CloneDirectory
        {
            get { return this.dictionary; }
            set { this.dictionary = value; }
        }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public string Variables
        {
            // Returns an empty string when FlashVars is absent.
            get
            {
                return this.dictionary.ViewCommand<string>("FlashVars", "");
            }

            set
            {
                // Null is stored as an empty string, so FlashVars always stays a string entry and
                // never disappears through this setter.
                this.dictionary[PdfNames.FlashVars] = new PdfCosString(value ?? "");
            }
        }
    }
}
