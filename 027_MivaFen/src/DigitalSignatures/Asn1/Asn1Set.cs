/*
 * SET container that differs from the sequence only in its tag; it encodes exactly as the sequence
 * does.
 */
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1Set : Asn1Sequence
    {
        internal Asn1Set()
        {
            this.tag = Asn1Tag.Set;
        }
        internal override void AddOutline(Stream stream)
        {
            base.AddOutline(stream);
        }
    }
}
