using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents instance of mark information.
    /// </summary>
    public class PdfMarkInformation
    {
        PdfCosDictionary dictionary;

        // For creating...
        /// <summary>
        /// Initializes a new instance of <see cref="PdfMarkInformation"/> class.
        /// </summary>
        public PdfMarkInformation()
        {
            // The dictionary starts empty, so all three flags read false until they are set.
            this.dictionary = new PdfCosDictionary();
        }

        // For parsing.
        internal PdfMarkInformation(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Returns the same dictionary that the setters modify.
        /// </summary>
        internal PdfCosDictionary OpenNode
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets whether document conforms to tagged PDF conventions.
        /// </summary>
        public bool IsTaggedPdf
        {
            get
            {
                // A missing Marked entry reads as false.
                return this.dictionary.GetKeyValueAsBool(PdfNames.Marked, false);
            }
            set
            {
                // Assigning false still writes an explicit false entry rather than removing the
                // key.
                this.dictionary[PdfNames.Marked] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets whether structure element uses user properties attribute.
        /// </summary>
        public bool HasUserProperties
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
            }
            set
            {
                this.dictionary[PdfNames.UserProperties] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets whether document contains suspect tag.
        /// </summary>
        public bool HasTagSuspects
        {
            get
            {
                // Suspects set to true means some tags may not conform to the structure
                // conventions.
                return this.dictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
            }
            set
            {
                this.dictionary[PdfNames.Suspects] = new PdfCosBoolean(value);
            }
        }
    }
}
