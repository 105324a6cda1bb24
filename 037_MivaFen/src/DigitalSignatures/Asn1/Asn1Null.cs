/*
 * ASN.1 NULL value with a fixed two-byte encoding, the tag followed by a zero length. It is
 * encoded at construction, and its encoded size is always 2.
 */
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Asn1Null class.
    /// </summary>
    public class Asn1Null : Asn1Object
    {
        #region Constructors

        internal Asn1Null()
        {
            tag = Asn1Tag.Null;
            derEncoded = new byte[] { (byte)tag, 0x00 };
            isObjectEncoded = true;
        }
        #endregion

        #region Internal Methods
        internal override int GetEncodedObjectSize()
        {
            return 2;
        }
        #endregion

        #region Public Overridden Methods
        public override string ToString()
        {
            return "null";
        }
        #endregion
    }
}
