/*
 * Describes one entry of a TrueType table directory: a four-byte tag, checksum, offset and length,
 * plus the table's raw bytes and readable forms of the tag.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class DirectoryEntry {
        public uint   Tag;
        public uint   CheckSum;
        public uint   Offset;
        public uint   Length;
        public byte[] TableData;

        /// <summary>
        /// Splits the packed tag into four characters from the high byte down. A Tag built as ('h'
        /// &lt;&lt; 24) | ('e' &lt;&lt; 16) | ('a' &lt;&lt; 8) | 'd' yields 'h', 'e', 'a', 'd' in
        /// that order.
        /// </summary>
        public string TagName {
			get {
				return string.Format(StreamEditor.FindMemory(87505), (char)(this.Tag >> 24 & 0xFF), (char)(this.Tag >> 16 & 0xFF), (char)(this.Tag >> 8 & 0xFF), (char)(this.Tag & 0xFF));
			}
		}

        public override string ToString()
        {
            // Uses the invariant culture so the numbers format the same on every locale.
            return System.String.Format(System.Globalization.CultureInfo.InvariantCulture, StreamEditor.FindMemory(87530), this.TagName, this.Tag, this.Offset, this.Length);
        }
    }
} // namespace
