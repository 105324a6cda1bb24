/*
 * Holds one entry of a TrueType table directory: the table's tag, checksum, offset and length plus
 * its raw bytes, with TagName turning the numeric tag into readable text.
 */
using System.ComponentModel;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTrueTypeDirectoryEntry
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DirectoryEntry
    {
        public uint Tag;

        public uint CheckSum;

        public uint Offset;

        public uint Length;

        public byte[] TableData;

        /// <summary>
        /// Gets the four character name of the table tag.
        /// </summary>
        public string TagName
        {
            get
            {
                // Unpacks the four tag bytes most significant first, so the Head tag 0x68656164
                // becomes the characters h, e, a, d and reads as head.
                return new string(new char[]
                {
                    (char)((this.Tag >> 24) & 0xFF),
                    (char)((this.Tag >> 16) & 0xFF),
                    (char)((this.Tag >> 8) & 0xFF),
                    (char)(this.Tag & 0xFF)
                });
            }
        }
    }
}
