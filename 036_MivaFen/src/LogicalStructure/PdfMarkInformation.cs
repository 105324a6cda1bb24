namespace MivaFen.LogicalStructure
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Class represent mark information dictionary.
    /// </summary>
    public class PdfMarkInformation
    {
        /// <summary>
        /// Each flag is stored only after it has been set; a missing entry reads as false.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Creates a new instance of <see cref="PdfMarkInformation"/> class.
        /// </summary>
        public PdfMarkInformation()
        {
            dictionary = new PdfCosDictionary();
        }

        internal PdfMarkInformation(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the value indicate whether the file has logical structure information.
        /// </summary>
        public bool IsTaggedPdf
        {
            // Maps to the Marked entry; the value is false until a value is assigned.
            get { return dictionary.GetKeyValueAsBool(PdfNames.Marked, false); }
            set { dictionary[PdfNames.Marked] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the value indicate whether content structure has user properties. 
        /// </summary>
        public bool HasUserProperties
        {
            get { return dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false); }
            set { dictionary[PdfNames.UserProperties] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the value indicate whether software supports the content structure.
        /// </summary>
        public bool HasTagSuspects
        {
            // Maps to the Suspects entry; the getter returns false when the entry is missing.
            get { return dictionary.GetKeyValueAsBool(PdfNames.Suspects, false); }
            set { dictionary[PdfNames.Suspects] = new PdfCosBoolean(value); }
        }
    }
}
