/*
 * DER octet string built once from raw bytes. The constructor writes the tag byte, the length
 * header from DeleteNode and the bytes into derEncoded, and keeps the array in value.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1OctetString : Asn1Object
    {
        private byte[] value;
        internal Asn1OctetString(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(141232));
            }
            this.tag = Asn1Tag.OctetString;
            // Example: a 3-byte value gives 1 tag byte + DeleteNode(3).Length + 3 bytes in
            // derEncoded.
            int totalLength = 1 + value.Length;
            byte[] lengthBytes = DeleteNode(value.Length);
            totalLength += lengthBytes.Length;
            this.derEncoded = new byte[totalLength];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(lengthBytes, 0, this.derEncoded, 1, lengthBytes.Length);
            Array.Copy(value, 0, this.derEncoded, 1 + lengthBytes.Length, value.Length);
            this.isObjectEncoded = true;
            this.value = value;
        }

        public byte[] Value
        {
            get
            {
                return this.value;
            }
        }

        internal override int DeployDatabase()
        {
            return this.derEncoded.Length;
        }

        public override string ToString()
        {
            string hexText = MivaFen.Mono.ControlContext.ListPage(this.value);
            // Drops the first and last character of the hex text from ControlContext.ListPage; an
            // empty result is returned unchanged.
            if (hexText != "")
            {
                hexText = hexText.Substring(1, hexText.Length - 2);
            }
            return hexText;
        }
    }
}
