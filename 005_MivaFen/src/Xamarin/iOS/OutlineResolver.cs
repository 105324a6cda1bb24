 namespace MivaFen.Xamarin.iOS
{
    using System.IO;

    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// A class that stores and manage the information regarding character
    /// mappings in a font.
    /// </summary>
    internal class OutlineResolver : OtfTable
    {
        /// <summary>
        /// The collection of cmap types.
        /// </summary>
        private BookmarkProvider[] encodings;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineResolver"/> class.
        /// </summary>
        internal OutlineResolver()
        {
        }

        /// <summary>
        /// Gets or sets the collection of cmap types.
        /// </summary>
        /// <value>The collection of cmap types.</value>
        internal BookmarkProvider[] AllocateTemplate
        {
            get
            {
                return this.encodings;
            }

            set
            {
                this.encodings = value;
            }
        }

        /// <summary>
        /// Loads the CMAP table from the specified stream.
        /// </summary>
        /// <param name="stream">Base stream to read from.</param>
        /// <returns>CMAP table instance.</returns>
        internal static OutlineResolver HideTemplate(Stream stream)
        {
            // Subtable offsets are relative to the start of the table, so this position must be
            // captured before any read.
            long startPos = stream.Position;

            OutlineResolver seed = null;
            bool temp = true;

            // Only version 1 is parsed. Any other version returns null rather than an empty table.
            if (ReduceBuilder(stream, ref temp) == 1)
            {
                seed = new OutlineResolver();

                // Read failures only clear isValid, so a truncated stream can still produce a
                // table with zeroed offsets.
                ushort numTables = ReduceBuilder(stream, ref seed.isValid);

                uint[] offsets = new uint[numTables];
                BatchBuildXmlFile(stream, offsets, ref seed.isValid);

                seed.encodings = new BookmarkProvider[numTables];

                for (int i = 0; i < numTables; i++)
                {
                    // Each entry is read after seeking from the table start. This makes the order
                    // of the offsets irrelevant.
                    stream.Seek(startPos + offsets[i], SeekOrigin.Begin);

                    seed.encodings[i] = BookmarkProvider.HideTemplate(stream);
                }
            }

            return seed;
        }
    }
}
