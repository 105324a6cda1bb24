/*
 * Represents an ASN.1 IA5String holding ASCII text and keeps its DER encoding ready from
 * construction on: each constructor sets the tag and value, then DerEncode builds the bytes whose
 * size OpenPackage reports.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Mono
{
    internal class CommandInfo : Asn1Object
    {
        #region Fields

        private readonly string value;

        #endregion Fields

        #region Constructors and Destructors

        internal CommandInfo(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(EmulatorEventArgs.EditComponent(141232));
            }

            this.tag = Asn1Tag.IA5String;
            this.value = value;

            this.DerEncode();
        }

        internal CommandInfo(byte[] data)
        {
            this.tag = Asn1Tag.IA5String;

            // Null or empty input becomes an empty string, which still encodes as a tag, a length
            // and no content.
            if (data == null || data.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // Bytes outside the ASCII range decode as '?'.
                this.value = System.Text.Encoding.ASCII.GetString(data);
            }

            this.DerEncode();
        }

        #endregion Constructors and Destructors

        #region Properties

        public string ClearBitmap
        {
            get
            {
                return this.value;
            }
        }

        #endregion Properties

        #region Methods

        protected override void DerEncode()
        {
            byte[] b = System.Text.Encoding.ASCII.GetBytes(this.value);

            // Layout is one tag byte, the length bytes from base.LoadPath, then the content; for
            // "abc" with a one-byte length the buffer is 1 + 1 + 3 = 5 bytes.
            int dataLength = 1 + b.Length;

            byte[] o = base.LoadPath(b.Length);

            dataLength += o.Length;
            this.derEncoded = new byte[dataLength];

            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(o, 0, this.derEncoded, 1, o.Length);
            Array.Copy(b, 0, this.derEncoded, 1 + o.Length, b.Length);

            this.isObjectEncoded = true;
        }

        internal override int OpenPackage()
        {
            return this.derEncoded.Length;
        }


        public override string ToString()
        {
            return this.value.ToString();
        }

        #endregion Methods
    }
}
