/*
 * An ASN.1 set, encoded exactly like the sequence but under its own tag, with items written in the
 * order they were added.
 */
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 set object
    /// </summary>
    public class Asn1Set : Asn1Sequence
    {
        internal Asn1Set()
        {
            tag = Asn1Tag.Set;
        }

        internal override void WriteDerEncodedToStream(Stream stream)
        {
            base.WriteDerEncodedToStream(stream);
        }
    }
}
