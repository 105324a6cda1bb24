namespace MivaFen.LogicalStructure
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represent element of structure with content in marked content sequence.
    /// </summary>
    public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
    {
        /// <summary>
        /// The identifier is kept as a bare PDF number, and that number is the whole content item.
        /// </summary>
        private PdfCosNumber mcid;

        /// <summary>
        /// Creates a new instance of <see cref="PdfMarkedContentSequenceIdentifier"/> class.
        /// </summary>
        public PdfMarkedContentSequenceIdentifier()
        {
            mcid = new PdfCosNumber();
        }

        /// <summary>
        /// Creates a new instance of <see cref="PdfMarkedContentSequenceIdentifier"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public PdfMarkedContentSequenceIdentifier(int id)
        {
            // PdfCosNumber holds a double, so the int is widened here and truncated back in the
            // Identifier getter.
            mcid = new PdfCosNumber((double)id);
        }

        internal PdfMarkedContentSequenceIdentifier(PdfCosNumber mcid)
        {
            this.mcid = mcid;
        }

        /// <summary>
        /// Gets a value that represent this content item in PDF objects structure.
        /// </summary>
        public PdfCosObject CosContent
        {
            get { return mcid; }
        }

        /// <summary>
        /// Gets or sets the marked content sequence identifier.
        /// </summary>
        public int Identifier
        {
            // A fractional value read from a file is truncated toward zero, so 3.9 becomes 3.
            get { return (int)mcid.Value; }

            set { mcid.Value = value; }
        }
    }
}
