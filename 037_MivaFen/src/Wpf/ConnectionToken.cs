/*
 * Wraps ASCII text as an ASN.1 IA5String object whose DER bytes are built as soon as either
 * constructor has set the text, so the encoding is ready to read.
 */
using System;
using System.Text;

using MivaFen.DigitalSignatures.Asn1;


namespace MivaFen.Wpf
{
    internal class ConnectionToken : Asn1Object
    {
        internal ConnectionToken(string data)
        {

            if (data == null)
                throw new ArgumentNullException("data");

            tag = Asn1Tag.IA5String;

            _data = data;

            DerEncode();
        }

        internal ConnectionToken(byte[] encoded)
        {
            tag = Asn1Tag.IA5String;

            // Null or empty input gives an empty string rather than an error, unlike the string
            // constructor.
            if (encoded == null || encoded.Length == 0)
            {
                _data = "";
            }
            else
            {
                _data = Encoding.ASCII.GetString(encoded);
            }

            DerEncode();
        }

        public string RegisterSymbol
        {
            get { return _data; }
        }

        protected override void DerEncode()
        {
            byte[] data = Encoding.ASCII.GetBytes(_data);

            int encodedLength = 1 + data.Length;
            byte[] length = SplitAddin(data.Length);

            encodedLength += length.Length;

            derEncoded = new byte[encodedLength];

            // The layout is one tag byte, then the length bytes from SplitAddin, then the ASCII
            // text. If SplitAddin yields one length byte, "ab" takes 1 + 1 + 2 = 4 bytes.
            derEncoded[0] = (byte)tag;
            Array.Copy(length, 0, derEncoded, 1, length.Length);
            Array.Copy(data, 0, derEncoded, 1 + length.Length, data.Length);

            isObjectEncoded = true;
        }

        internal override int SortImage()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return _data;
        }

        private string _data;
	}
}
