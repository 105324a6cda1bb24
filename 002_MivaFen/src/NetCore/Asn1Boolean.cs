/*
 * Encodes an ASN.1 BOOLEAN as three fixed bytes: tag, length 1, and 0xFF for true or 0 for false.
 */
using System;

namespace MivaFen.NetCore
{
    internal class Asn1Boolean : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private bool value;

        internal Asn1Boolean(bool value)
        {
            this.tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;

            this.value = value;

            this.derEncoded = new byte[3] { (byte)this.tag, 1, (byte)(value ? 0xFF : 0) };

            this.isObjectEncoded = true;
        }

        internal Asn1Boolean(byte[] bytes)
        {
            this.tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;

            // Only 0xFF reads as true. Any other byte, such as 0x01, gives false and is re-encoded
            // as 0, so derEncoded can differ from the input.
            this.value = bytes[0] == 0xFF;

            this.derEncoded = new byte[3] { (byte)this.tag, 1, (byte)(this.value ? 0xFF : 0) };

            this.isObjectEncoded = true;
        }

        public bool Value { get { return this.value; } }

        internal override int GetEncodedLength()
        {
            return 3;
        }

        public virtual string GetStringValue()
        {
            return this.value.ToString();
        }
    }
}
