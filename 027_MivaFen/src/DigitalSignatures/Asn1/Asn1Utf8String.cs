/*
 * DER UTF8String that stores its text and encodes it into derEncoded from either constructor,
 * using UTF-8 in both directions.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1Utf8String : Asn1Object
    {
        private string value;
        internal Asn1Utf8String(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(141232));
            }
            this.tag = Asn1Tag.Utf8String;
            this.value = value;
            this.DerEncode();
        }
        /// <summary>
        /// Null or empty bytes give an empty string rather than throwing, unlike the string
        /// constructor.
        /// </summary>
        internal Asn1Utf8String(byte[] data)
        {
            this.tag = Asn1Tag.Utf8String;
            if (data == null || data.Length == 0)
            {
                this.value = "";
            }
            else
            {
                this.value = Encoding.UTF8.GetString(data);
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
            // The length header counts UTF-8 bytes, not characters: "é" is one character but two
            // bytes, so DeleteNode(2) is written and derEncoded is 1 + DeleteNode(2).Length + 2
            // bytes long.
            byte[] bytes = Encoding.UTF8.GetBytes(this.value);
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
            // Returns the whole encoding, tag and length header included, which a parent sequence
            // sums.
            return this.derEncoded.Length;
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
