/*
 * Base for single-adjustment positioning subtables. The static reader peeks at the format number,
 * rewinds, and passes the stream to the format 1 or format 2 reader, which builds the returned
 * table. Coverage then decides which glyphs the table applies to.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Base class for the single positioning lookup formats
    /// </summary>
    internal class ReferenceProvider : StoreAttribute
    {
        /// <summary>
        /// Holds the format identifier
        /// </summary>
        protected short managerInitialized;

        /// <summary>
        /// adjustment count
        /// </summary>
        protected short cancelAvailable;

        /// <summary>
        /// Holds the coverage
        /// </summary>
        protected LineProvider versionCache;

        /// <summary>
        /// Constructs a instance of ReferenceProvider
        /// </summary>
        public ReferenceProvider()
        {
        }

        /// <summary>
        /// Format identifier, settable by the format-specific readers.
        /// </summary>
        internal short DeployMemory
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        internal short RemoveDisk
        {
            get { return cancelAvailable; }
        }

        internal LineProvider EditNode
        {
            get { return versionCache; }
        }

        internal static ReferenceProvider FreeDrive(Stream stream)
        {
            long start = stream.Position;

            ReferenceProvider table = null;

            // This local flag only reports whether the format field could be read. It is separate
            // from any table's own validity.
            bool isValid = true;
            ushort format = TestTextFile(stream, ref isValid);

            // Returns null when the format can't be read or is anything other than 1 or 2.
            if (isValid)
            {
                // Steps back over the two bytes just read, so the format-specific reader starts at
                // the table's first field.
                long position = stream.Seek(-2, SeekOrigin.Current);
                switch (format)
                {
                    case 1:
                        {
                            table = XmlFileList.DisconnectEditor(stream);
                            break;
                        }
                    case 2:
                        {
                            table = XmlFileType.ReduceDialog(stream);
                            break;
                        }
                }
            }

            return table;
        }

        /// <summary>
        /// Coverage alone decides whether this subtable applies to a glyph.
        /// </summary>
        internal override bool SearchBitmap(int glyphId)
        {
            return versionCache.SearchBitmap(glyphId);
        }
    }
}
