/*
 * Wraps a string as an ASN.1 IA5String and builds its DER bytes at once: both constructors set the
 * tag and value, then call DerEncode, so derEncoded is filled before anything reads it. The string
 * constructor rejects null, while the byte constructor turns null or empty input into an empty
 * string.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class NodeType : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private string value;

        internal NodeType(string value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(ActionProvider.InsertToolbox(141600));
            }

            this.tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;
            this.value = value;

            DerEncode();
        }

        internal NodeType(byte[] value)
        {
            this.tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;

            if (value == null || value.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // ASCII decoding maps bytes above 0x7F to '?' rather than failing.
                this.value = System.Text.Encoding.ASCII.GetString(value);
            }

            DerEncode();
        }

        public string SelectProcess
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// The output is the tag byte, then the bytes ProcessPackage returns for the content
        /// length, then the ASCII content. For "ab" with a one-byte length prefix, the result is 4
        /// bytes.
        /// </summary>
        protected override void DerEncode()
        {
            byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(value);
            int length = 1 + stringBytes.Length;

            byte[] lengthBytes = ProcessPackage(stringBytes.Length);
            length += lengthBytes.Length;

            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            System.Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            System.Array.Copy(stringBytes, 0, derEncoded, 1 + lengthBytes.Length, stringBytes.Length);

            isObjectEncoded = true;
        }

        internal override int PrintStore()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
