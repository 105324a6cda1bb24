using System;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Mac
{
    internal class SymbolProvider : Asn1Object
    {
        bool value;

        #region Constructor

        /// <summary>
        /// Constructs an ASN.1 BOOLEAN type.
        /// </summary>
        /// <param name="value">The boolean value to be used.</param>
        internal SymbolProvider(bool value)
        {
            this.tag = Asn1Tag.Boolean;
            this.value = value;
            // DER form is tag, length 1, then 0xFF for true and 0x00 for false.
            this.derEncoded = new byte[] { (byte)(int)this.tag, 1, ((value) ? (byte)0xFF : (byte)0x00) };
            this.isObjectEncoded = true;
        }

        /// <summary>
        /// Constructs an ASN.1 BOOLEAN type.
        /// </summary>
        /// <param name="value">The encoded value to be used.</param>
        internal SymbolProvider(byte[] value)
        {
            this.tag = Asn1Tag.Boolean;
            // Only 0xFF reads as true; any other first byte, including nonzero ones, gives false,
            // and the stored encoding is rebuilt in canonical form.
            this.value = (value[0] == 0xFF) ? true : false;
            this.derEncoded = new byte[] { (byte)(int)this.tag, 1, ((this.value) ? (byte)0xFF : (byte)0x00) };
            this.isObjectEncoded = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets boolean value.
        /// </summary>
        public bool ToggleDockingPane
        {
            get { return this.value; }
        }

        #endregion

        #region Methods


        internal override int TestCommand()
        {
            // Encoded size is always three bytes: tag, length and one content byte.
            return 3;
        }

        public override string ToString()
        {
            return this.value.ToString();
        }

        #endregion
    }
}
