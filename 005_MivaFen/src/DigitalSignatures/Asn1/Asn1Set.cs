/*
 * Gives a sequence the Set tag; items are still written in insertion order, not sorted.
 */
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1Set : Asn1Sequence
{
    internal Asn1Set()
    {
        tag = Asn1Tag.Set;
    }

    internal override void WriteTo(Stream stream)
    {
        base.WriteTo(stream);
    }
}
