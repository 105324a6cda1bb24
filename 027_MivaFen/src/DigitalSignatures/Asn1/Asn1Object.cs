/*
 * Serves as the base for the ASN.1 types. Each subclass fills tag and derEncoded, usually in its
 * constructor, and sets isObjectEncoded so that WriteTo and GetEncodedBytes return the prepared
 * bytes without calling DerEncode. EncodeLength builds the DER length prefix that subclasses place
 * between the tag byte and the content, and Compare orders objects by tag number alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Mono;
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Abstract Syntax Notation One (ASN.1) object.
    /// </summary>
    public abstract class Asn1Object: IComparer<Asn1Object>
    {
        protected bool isObjectEncoded;
        protected Asn1Tag tag;
        protected byte[] derEncoded;

        internal Asn1Object() { }

        public Asn1Tag Tag { get { return tag; } }

        internal virtual void WriteTo(Stream stream)
        {
            if (!isObjectEncoded) DerEncode();
            stream.Write(derEncoded, 0, derEncoded.Length);
        }
        internal virtual int GetEncodedLength() { return 0; }

        internal byte[] GetEncodedBytes()
        {
            if (!isObjectEncoded)
            {
                DerEncode();
                isObjectEncoded = true;
            }

            return derEncoded;
        }
        protected virtual void DerEncode() { }
        /// <summary>
        /// Uses the short form for lengths up to 127, and otherwise a 0x81, 0x82 or 0x83 marker
        /// followed by one to three big-endian length bytes. For example, 300 gives 0x82, 1, 44,
        /// since 300 / 256 = 1 and 300 % 256 = 44. Lengths above 16777215 throw.
        /// </summary>
        internal byte[] EncodeLength(int length)
        {
            byte[] array = null;
            if (length <= 127)
            {
                array = new byte[1];
                array[0] = (byte)length;
            }
            else if (length <= 255)
            {
                array = new byte[2];
                array[0] = 0x81;
                array[1] = (byte)length;
            }
            else if (length <= 65535)
            {
                array = new byte[3];
                array[0] = 0x82;
                array[1] = (byte)(length / 256);
                array[2] = (byte)(length % 256);
            }
            else if (length <= 16777215)
            {
                array = new byte[4];
                array[0] = 0x83;
                array[1] = (byte)(length / 65536);
                array[2] = (byte)((length - array[1] * 65536) / 256);
                array[3] = (byte)(length % 256);
            }
            else throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(141284));

            return array;
        }

        /// <summary>
        /// Looks only at the tag, so two objects with equal tags compare as 0 whatever their
        /// contents.
        /// </summary>
        public int Compare(Asn1Object x, Asn1Object y)
        {
            if ((int)x.tag > (int)y.tag) return 1;
            else if ((int)x.tag < (int)y.tag) return -1;
            return 0;
        }
    }
}
