using MivaFen.Mono;
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Abstract Syntax Notation One (ASN.1) NULL structure.
    /// </summary>
    public class Asn1Null : Asn1Object
    {
        /// <summary>
        /// The NULL encoding is fixed, so it is built once here as the tag byte followed by a zero
        /// length byte and marked encoded.
        /// </summary>
        internal Asn1Null()
        {
            tag = Asn1Tag.Null;
            derEncoded = new byte[2] { (byte)tag, 0 };
            isObjectEncoded = true;
        }

        /// <summary>
        /// Always two bytes, tag plus zero length, matching the array built in the constructor.
        /// </summary>
        internal override int GetEncodedLength() { return 2; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return ClientSettings.CloneDirectory(141275);
        }
    }
}
