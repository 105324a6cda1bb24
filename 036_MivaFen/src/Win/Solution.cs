/*
 * Represents an ASN.1 IA5String and keeps it both as a string and as its DER encoding, which each
 * constructor builds at once.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Win;
namespace MivaFen.Win
{
    internal class Solution : Asn1Object
    {
        private string nextWrapper;
        internal Solution(string nextWrapper)
        {
            if (nextWrapper == null)
            {
                // A null string is rejected here, while the byte-array constructor below turns
                // null or empty input into an empty string.
                throw new ArgumentNullException("value");
            }
            this.tag = Asn1Tag.IA5String;
            this.nextWrapper = nextWrapper;
            DerEncode();
        }
        internal Solution(byte[] nextWrapper)
        {
            tag = Asn1Tag.IA5String;
            if (nextWrapper == null || nextWrapper.Length == 0)
            {
                this.nextWrapper = "";
            }
            else
            {
                // Bytes above 0x7F decode as '?' characters under ASCII.
                this.nextWrapper = System.Text.Encoding.ASCII.GetString(nextWrapper);
            }
            DerEncode();
        }
        public string DeploySelection
        {
            get { return nextWrapper; }
        }
        protected override void DerEncode()
        {
            // The encoding is the tag byte, then the length bytes from the inherited FreeConfig,
            // then the ASCII content; with a one-byte length, "abc" encodes to five bytes, and
            // non-ASCII characters become '?'.
            byte[] lockList = System.Text.Encoding.ASCII.GetBytes(nextWrapper);
            int optionsHandle = 1 + lockList.Length;
            byte[] wrapperDisposed = FreeConfig(lockList.Length);
            optionsHandle += wrapperDisposed.Length;
            derEncoded = new byte[optionsHandle];
            derEncoded[0] = (byte)this.tag;
            Array.Copy(wrapperDisposed, 0, derEncoded, 1, wrapperDisposed.Length);
            Array.Copy(lockList, 0, derEncoded, 1 + wrapperDisposed.Length, lockList.Length);
            isObjectEncoded = true;
        }
        internal override int UpdatePage()
        {
            // Size of the whole encoding, with the tag and length bytes.
            return derEncoded.Length;
        }
        public override string ToString()
        {
            return nextWrapper;
        }
    }
}
