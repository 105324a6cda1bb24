using System;
using MivaFen.DigitalSignatures.Asn1;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{ 

    /// <summary>
    /// ASN.1 BER/DER Boolean type implementation.
    /// </summary>
    internal class FormInfo : Asn1Object
    {
        bool value;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormInfo"/> class.
        /// </summary>
        /// <param name="value">Boolean type value.</param>
        internal FormInfo(bool value)
        {
            tag = Asn1Tag.Boolean;

            this.value = value;

            this.derEncoded = new byte[]
            {
                (byte)tag,
                1,
                value ? (byte)0xFF : (byte)0x00
            };

            this.isObjectEncoded = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormInfo"/> class.
        /// </summary>
        /// <param name="value">Encoded Boolean value.</param>
        internal FormInfo(byte[] value)
        {
            tag = Asn1Tag.Boolean;

            this.value = value != null && value.Length > 0 && value[0] == 0xFF;

              this.derEncoded = new byte[]
            {
                (byte)tag,
                1,
                this.value ? (byte)0xFF : (byte)0x00
            };

              this.isObjectEncoded = true;
        }

        /// <summary>
        /// Gets the Boolean type value.
        /// </summary>
        public bool IncreaseStream
        {
            get { return value; }
        }

        /// <inheritdoc/>
        internal override int CloneStore()
        {
            return 3;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
