/*
 * Holds a string as an ASN.1 IA5String object and keeps its DER bytes ready. Each constructor sets
 * the tag, stores the text and calls DerEncode at once, so derEncoded is filled before
 * IncreaseXmlFile reports its length. OrderStub and ToString both return the stored text
 * unchanged.
 */
namespace MivaFen.Win
{
    #region Using Directives

    using System;
    using System.Text;
    using MivaFen.DigitalSignatures.Asn1;

    #endregion

    internal class ConnectionList : Asn1Object
    {
        private string versionAvailable;

        /// <summary>
        /// A null string is rejected here, but an empty one is accepted and encodes to a tag and a
        /// length field with no content.
        /// </summary>
        internal ConnectionList(string versionAvailable)
        {
            if (versionAvailable == null)
            {
                throw new ArgumentNullException("cPolicyIdentifier");
            }
            this.tag = Asn1Tag.IA5String;
            this.versionAvailable = versionAvailable;
            this.DerEncode();
        }

        internal ConnectionList(byte[] versionAvailable)
        {
            this.tag = Asn1Tag.IA5String;
            // Null and zero-length input both become the empty string, so this constructor never
            // fails on missing bytes.
            if (versionAvailable == null || versionAvailable.Length == 0)
            {
                this.versionAvailable = string.Empty;
            }
            else
            {
                this.versionAvailable = Encoding.ASCII.GetString(versionAvailable);
            }
            this.DerEncode();
        }

        public string OrderStub
        {
            get
            {
                return this.versionAvailable;
            }
        }

        protected override void DerEncode()
        {
            // Content is one byte per character; .NET's ASCII encoding turns any character above
            // 0x7F into '?'.
            byte[] binaryData = Encoding.ASCII.GetBytes(this.versionAvailable);

            // Size is one tag byte, plus the length field from SaveNode, plus the content. For
            // example, with "AB" and a one-byte SaveNode(2) result, the array holds 4 bytes.
            int length = 1 + binaryData.Length;

            byte[] contentLengthBytes = SaveNode(binaryData.Length);
            length += contentLengthBytes.Length;

            this.derEncoded = new byte[length];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(contentLengthBytes, 0, this.derEncoded, 1, contentLengthBytes.Length);
            Array.Copy(binaryData, 0, this.derEncoded, 1 + contentLengthBytes.Length, binaryData.Length);

            this.isObjectEncoded = true;
        }

        internal override int IncreaseXmlFile()
        {
            return this.derEncoded.Length;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return this.versionAvailable;
        }
    }
}
