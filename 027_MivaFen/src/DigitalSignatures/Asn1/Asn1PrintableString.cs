/*
 * DER PrintableString that holds its text and encodes it into derEncoded when either constructor
 * runs. It uses ASCII in both directions.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1PrintableString : Asn1Object
    {
        private string value;
        internal Asn1PrintableString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(141232));
            }
            this.value = value;
            this.tag = Asn1Tag.PrintableString;
            this.DerEncode();
        }
        /// <summary>
        /// Unlike the string constructor, null or empty bytes are accepted and give an empty
        /// string, which encodes as the tag byte plus DeleteNode(0).
        /// </summary>
        internal Asn1PrintableString(byte[] data)
        {
            this.tag = Asn1Tag.PrintableString;
            if (data == null || data.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // Encoding.ASCII turns bytes above 127 into '?', so non-ASCII input does not
                // round-trip.
                this.value = Encoding.ASCII.GetString(data);
            }
            this.DerEncode();
        }

        public string Value
        {
            get
            {
                return this.value;
            }
        }

        protected override void DerEncode()
        {
            byte[] bytes = Encoding.ASCII.GetBytes(this.value);
            // The layout is tag byte, length header, then the ASCII bytes; the length is the byte
            // count, which for ASCII equals the character count.
            int totalLength = 1 + bytes.Length;
            byte[] lengthBytes = DeleteNode(bytes.Length);
            totalLength += lengthBytes.Length;
            this.derEncoded = new byte[totalLength];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(lengthBytes, 0, this.derEncoded, 1, lengthBytes.Length);
            Array.Copy(bytes, 0, this.derEncoded, 1 + lengthBytes.Length, bytes.Length);
            this.isObjectEncoded = true;
        }

        internal override int DeployDatabase()
        {
            return this.derEncoded.Length;
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
