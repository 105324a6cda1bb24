/*
 * Wraps a string as a DER-encoded IA5String value: each constructor stores the text and then
 * builds the complete tag-length-value bytes, so derEncoded is filled as soon as the object
 * exists.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    internal class DatabaseFactory : Asn1Object
    {
        private string value;

        internal DatabaseFactory(string data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            tag = Asn1Tag.IA5String;
            this.value = data;
            DerEncode();
        }

        /// <summary>
        /// The decoder calls this with raw content bytes; null or empty content becomes an empty
        /// string, and the ASCII decoder turns any byte above 0x7F into '?'.
        /// </summary>
        internal DatabaseFactory(byte[] data)
        {
            tag = Asn1Tag.IA5String;
            if (data == null || data.Length == 0)
            {
                this.value = "";
            }
            else
            {
                this.value = System.Text.Encoding.ASCII.GetString(data);
            }
            DerEncode();
        }

        public string SearchClient
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// The output is the tag byte, then the length bytes from FindView, then the ASCII content;
        /// for "ab" with a one-byte length that is 1 + 1 + 2 = 4 bytes.
        /// </summary>
        protected override void DerEncode()
        {
            var bytes = System.Text.Encoding.ASCII.GetBytes(value);
            int size = 1 + bytes.Length;
            byte[] lengthBytes = FindView(bytes.Length);
            size += lengthBytes.Length;
            derEncoded = new byte[size];
            derEncoded[0] = (byte)tag;
            System.Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            System.Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);
            isObjectEncoded = true;
        }

        internal override int ShowVector()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
