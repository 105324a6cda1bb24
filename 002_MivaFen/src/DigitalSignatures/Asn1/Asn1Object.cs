/*
 * Base for the ASN.1 types. Subclasses set tag and fill derEncoded, mostly in their constructors,
 * so WriteTo and GetDerEncoded return the stored bytes; when isObjectEncoded is false, those two
 * call DerEncode first. GetLengthBytes builds the DER length prefix for all of them.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 object.
    /// </summary>
    public abstract class Asn1Object : IComparer<Asn1Object>
    {
        protected bool isObjectEncoded;

        protected Asn1Tag tag;

        protected byte[] derEncoded;

        internal Asn1Object()
        {
        }

        public Asn1Tag Tag { get { return this.tag; } }

        /// <summary>
        /// Does not set isObjectEncoded itself, so unless DerEncode sets it, each call encodes
        /// again.
        /// </summary>
        internal virtual void WriteTo(Stream stream)
        {
            if (!this.isObjectEncoded)
            {
                DerEncode();
            }

            // Write encoded data to output stream.
            stream.Write(this.derEncoded, 0, this.derEncoded.Length);
        }

        /// <summary>
        /// Overrides return the full encoded size; Asn1Sequence sums these over its items for its
        /// length field.
        /// </summary>
        internal virtual int GetEncodedLength()
        {
            return 0;
        }

        /// <summary>
        /// Gets array of bytes representing ASN.1 encoded object.
        /// </summary>
        /// <returns>The array of bytes.</returns>
        internal byte[] GetDerEncoded()
        {
            if (!this.isObjectEncoded)
            {
                DerEncode();
                this.isObjectEncoded = true;
            }

            return this.derEncoded;
        }

        /// <summary>
        /// Encodes object.
        /// </summary>
        protected virtual void DerEncode()
        {
        }

        /// <summary>
        /// Uses the short form up to 127. Above that, 0x81, 0x82 or 0x83 gives the count of
        /// big-endian bytes after it, e.g. 300 gives 82 01 2C. Anything over 16777215 throws.
        /// </summary>
        protected byte[] GetLengthBytes(int length)
        {
            byte[] bytes = null;

            // Short form
            if (length <= 127)
            {
                bytes = new byte[1];
                bytes[0] = (byte)length;
            }
            else if (length <= 255)
            {
                bytes = new byte[2];
                bytes[0] = 0x81;
                bytes[1] = (byte)length;
            }
            else if (length <= 65535)
            {
                bytes = new byte[3];
                bytes[0] = 0x82;
                bytes[1] = (byte)(length / 256);
                bytes[2] = (byte)(length % 256);
            }
            else if (length <= 16777215)
            {
                bytes = new byte[4];
                bytes[0] = 0x83;
                bytes[1] = (byte)(length / 65536);
                // For 70000 = 0x011170: bytes[1] = 1, (70000 - 65536) / 256 = 17 = 0x11, and 70000
                // % 256 = 0x70.
                bytes[2] = (byte)((length - (bytes[1] * 65536)) / 256);
                bytes[3] = (byte)(length % 256);
            }
            else
            {
                throw new ArgumentOutOfRangeException("Data too large.");
            }

            return bytes;
        }

        /// <summary>
        /// Orders by tag value only, so objects with equal tags compare as 0 whatever their
        /// content.
        /// </summary>
        public int Compare(Asn1Object x, Asn1Object y)
        {
            if (x.tag > y.tag)
            {
                return 1;
            }
            else if (x.tag < y.tag)
            {
                return -1;
            }

            return 0;
        }
    }
}
