using MivaFen.Core.Cos;

namespace MivaFen.Core
{
    /// <summary>
    /// Implements cross reference table entry.
    /// </summary>
    public class PdfXrefEntry
    {
        /// <summary>
        /// The file offset reported through the Offset property.
        /// </summary>
        private long offset;
        private int generation;
        private char type;
        private PdfCosObject referencedObject;

        /// <summary>
        /// Initializes new instance of cross reference table entry.
        /// </summary>
        /// <param name="offset">
        /// An indirect object file offset.
        /// </param>
        /// <param name="generation">
        /// An indirect object generation.
        /// </param>
        /// <param name="type">
        /// An indirect object type.
        /// </param>
        public PdfXrefEntry(long offset, int generation, char type)
        {
            this.offset = offset;
            this.generation = generation;
            this.type = type;
        }

        /// <summary>
        /// Initializes new instance of cross reference table entry.
        /// </summary>
        /// <param name="source">
        /// A source.
        /// </param>
        public PdfXrefEntry(PdfXrefEntry source)
        {
            this.offset = source.offset;
            this.generation = source.generation;
            this.type = source.type;
            // The referenced object is shared with the source, not copied.
            this.referencedObject = source.ReferencedObject;
        }

        /// <summary>
        /// Gets the indirect object file offset.
        /// </summary>
        public long Offset { get { return this.offset; } }

        /// <summary>
        /// Gets the indirect object generation.
        /// </summary>
        public int Generation { get { return this.generation; } }

        /// <summary>
        /// Gets the indirect object type.
        /// </summary>
        public char Type { get { return this.type; } }
        
        /// <summary>
        /// Gets or sets referenced object.
        /// </summary>
        public PdfCosObject ReferencedObject { get { return this.referencedObject; } set { this.referencedObject = value; } }
    }
}
