/*
 * Holds an ASCII string as an ASN.1 IA5String and builds its DER bytes in every constructor, so
 * derEncoded is filled before JoinIcon reports its total size.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
    internal class FileContext : Asn1Object
    {
        private string namesList;

        internal FileContext(string namesList)
        {
            // Null is rejected here, while the byte constructor turns null into an empty string.
            if (namesList == null)
            {
                throw new ArgumentNullException("namesList");
            }

            this.tag = Asn1Tag.IA5String;
            this.namesList = namesList;
          
            this.DerEncode();
        }

        internal FileContext(byte[] namesList)
        {
            this.tag = Asn1Tag.IA5String;

            // Null or empty input becomes the empty string; other bytes are decoded as ASCII,
            // which turns any byte above 0x7F into '?'.
            if (namesList == null || namesList.Length == 0)
            {
                this.namesList = "";
            }
            else
            {
                this.namesList = System.Text.Encoding.ASCII.GetString(namesList);
            }

            this.DerEncode();
        }

        public string SearchContext 
        {
            get
            {
                return this.namesList;
            }
        }

        protected override void DerEncode()
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes(namesList);

            //tag and length + data
            int length = 1 + data.Length;

            // The length prefix comes from UncheckConnection; if it returns one byte, "abc"
            // encodes to 1 + 1 + 3 = 5 bytes.
            byte[] lengthbytes = UncheckConnection(data.Length);
            length += lengthbytes.Length;

            this.derEncoded = new byte[length];
            this.derEncoded[0] = (byte)this.tag;
            System.Array.Copy(lengthbytes, 0, this.derEncoded, 1, lengthbytes.Length);
            System.Array.Copy(data, 0, this.derEncoded, 1 + lengthbytes.Length, data.Length);
            // Records that derEncoded now holds the encoding.
            this.isObjectEncoded = true;
        }

        internal override int JoinIcon()
        {
            return this.derEncoded.Length;
        }

        public override string ToString()
        {
            return this.namesList;
        }
    }
}
