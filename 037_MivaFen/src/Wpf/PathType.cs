/*
 * Holds an ASN.1 BOOLEAN and prebuilds its three-byte DER form: tag, length 1, then 0xFF for true
 * or 0x00 for false.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
    internal class PathType : Asn1Object
    {
        private bool value;

        internal PathType(bool value)
        {
            tag = Asn1Tag.Boolean;
            this.value = value;
            this.derEncoded = new byte[] { (byte)tag, 0x01, value ? (byte)0xFF : (byte)0x00 };
            this.isObjectEncoded = true;
        }

        /// <summary>
        /// Only the first octet is read; 0xFF gives true and any other byte false, and the stored
        /// encoding is rebuilt in the normalized form.
        /// </summary>
        internal PathType(byte[] octets)
        {
            this.tag = Asn1Tag.Boolean;
            this.value = octets[0] == 0xFF;
            this.derEncoded = new byte[] { (byte)tag, 0x01, this.value ? (byte)0xFF : (byte)0x00 };
            this.isObjectEncoded = true;
        }

        public bool SearchAspect
        {
            get { return this.value; }
        }

        /// <summary>
        /// Fixed at 3, the length of the derEncoded array built by both constructors.
        /// </summary>
        internal override int ConnectOptions()
        {
            return 3;
        }

        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
