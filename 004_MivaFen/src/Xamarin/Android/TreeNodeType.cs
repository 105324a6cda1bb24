/*
 * Holds an ASN.1 IA5String value and builds its DER form eagerly in each constructor: the tag
 * byte, the length bytes from DetachProject, then the ASCII bytes of the text. DisconnectPage
 * reports the size of that encoding and ToString returns the text itself.
 */
using MivaFen.DigitalSignatures.Asn1;
using System;

namespace MivaFen.Xamarin.Android
{
    internal class TreeNodeType : Asn1Object
    {
        private string value;

        internal TreeNodeType(string value)
        {
            // Only a null string is rejected; the byte-array constructor instead substitutes a
            // CommandDictionary value for null or empty input.
            if(value == null)
            {
                throw new ArgumentNullException(CommandDictionary.CopyClient(141292));
            }

            tag = Asn1Tag.IA5String;
            this.value = value;
            DerEncode();
        }

        internal TreeNodeType(byte[] value)
        {
            tag = Asn1Tag.IA5String;

            if(value == null || value.Length == 0)
            {
                this.value = CommandDictionary.CopyClient(1117228);
            }
            else
            {
                // Bytes are decoded as ASCII and DerEncode converts back to ASCII, so characters
                // outside ASCII do not survive the round trip unchanged.
                this.value = System.Text.Encoding.ASCII.GetString(value);
            }

            DerEncode();
        }

        public string DisconnectServer => value;

        protected override void DerEncode()
        {
            byte[] valueBytes = System.Text.Encoding.ASCII.GetBytes(value);

            // Total size is one tag byte, the length bytes and the content: a 5-character value
            // whose length takes one byte encodes to 7 bytes.
            int valueLength = (int)(1 + valueBytes.Length);
            byte[] lengthBytes = DetachProject(valueBytes.Length);
            valueLength += lengthBytes.Length;

            // Create derEncoded and copy all bytes.
            derEncoded = new byte[valueLength];
            derEncoded[0] = (byte)tag;
            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Array.Copy(valueBytes, 0, derEncoded, 1 + lengthBytes.Length, valueBytes.Length);
            isObjectEncoded = true;
        }

        internal override int DisconnectPage()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
