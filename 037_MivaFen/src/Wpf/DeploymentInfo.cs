/*
 * ASN.1 IA5String holding an ASCII string. It is DER-encoded once at construction and read back
 * through Value or ToString.
 */
using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
    internal class DeploymentInfo : Asn1Object
    {
        #region Private Fields

        private string value;
        #endregion

        #region Constructors

        internal DeploymentInfo(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            tag = Asn1Tag.IA5String;
            this.value = value;
            DerEncode();
        }

        internal DeploymentInfo(byte[] value)
        {
            tag = Asn1Tag.IA5String;

            // A null or empty byte array gives an empty string rather than an error, unlike the
            // string constructor. Other bytes are decoded as ASCII, so bytes above 0x7F become
            // question marks.
            if (value == null || value.Length == 0)
            {
                this.value = "";
            }

            else
            {
                this.value = Encoding.ASCII.GetString(value);
            }

            DerEncode();
        }
        #endregion

        #region Public Properties

        public string Value { get { return this.value; } }
        #endregion

        #region Protected Methods
        protected override void DerEncode()
        {
            byte[] valueBytes = System.Text.Encoding.ASCII.GetBytes(value);
            // The total size is one tag byte plus the length bytes from GetEncodedSize plus the
            // ASCII content. For "abc" it is 1 + size.Length + 3, and an empty string encodes as
            // the tag and length only.
            int length = 1 + valueBytes.Length;
            byte[] size = GetEncodedSize(valueBytes.Length);
            length += size.Length;
            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            Array.Copy(size, 0, derEncoded, 1, size.Length);
            Array.Copy(valueBytes, 0, derEncoded, 1 + size.Length, valueBytes.Length);
            isObjectEncoded = true;
        }
        #endregion

        #region Internal Methods

        internal override int GetEncodedObjectSize()
        {
            return this.derEncoded.Length;
        }
        #endregion

        #region Public Overridden Methods
        public override string ToString()
        {
            return value;
        }
        #endregion
    }
}
