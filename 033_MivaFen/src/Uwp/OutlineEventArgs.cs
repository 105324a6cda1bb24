/*
 * Represents an ASN.1 Boolean whose DER form is built once at construction and never changes
 * afterwards. Both constructors produce the same three-byte encoding: the tag, a length of one,
 * and 0xFF for true or 0x00 for false.
 */
using System;
using System.Security.Cryptography;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents the DER-encoded Boolean object.
    /// </summary>
    internal class OutlineEventArgs : Asn1Object
    {
        private bool activeCategory;

        /// <summary>
        /// Creates new Boolean object.
        /// </summary>
        /// <param name="activeCategory">Value of the boolean object.</param>
        internal OutlineEventArgs(bool activeCategory)
        {
            tag = Asn1Tag.Boolean;
            this.activeCategory = activeCategory;
            // For example, true yields the tag byte, 0x01, 0xFF, which matches the fixed size that
            // DisconnectProject reports.
            derEncoded = new byte[3] { (byte)tag, 0x01, activeCategory ? (byte)0xFF : (byte)0x00 };
            isObjectEncoded = true;
        }

        /// <summary>
        /// Creates new Boolean object.
        /// </summary>
        /// <param name="activeCategory">DER-encoded boolean object.</param>
        internal OutlineEventArgs(byte[] activeCategory)
        {
            tag = Asn1Tag.Boolean;
            // Only the first byte is read, as the content octet, so any other value such as 0x01
            // counts as false and an empty array throws; the encoding is then rebuilt in the same
            // canonical form.
            this.activeCategory = (activeCategory[0] == 0xFF);
            derEncoded = new byte[3] { (byte)tag, 0x01, this.activeCategory ? (byte)0xFF : (byte)0x00 };
            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets Boolean value.
        /// </summary>
        public bool NavigateEditor => activeCategory;

        /// <summary>
        /// Gets Boolean value encoded length.
        /// </summary>
        /// <returns>Size of the object in bytes.</returns>
        internal override int DisconnectProject()
        {
            // Always 3, because the encoding never holds more than one content byte.
            return 3;
        }

        public override string ToString()
        {
            return activeCategory.ToString();
        }
    }
}
