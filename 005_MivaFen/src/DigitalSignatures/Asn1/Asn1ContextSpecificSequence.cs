/*
 * Gives a sequence the context-specific tag 0x80 + n, or a raw tag such as 160 (0xA0); the
 * inherited WriteTo ORs in 0x20, so n = 0 is also written as A0.
 */
namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1ContextSpecificSequence : Asn1Sequence
{
    internal int TagNumber => (int)Tag & 0x1F;

    internal Asn1ContextSpecificSequence(int tagNumber, bool contextSpecific = true)
    {
        tag = (Asn1Tag)((!contextSpecific) ? tagNumber : (0x80 + tagNumber));
    }

    internal Asn1ContextSpecificSequence()
        : this(160, contextSpecific: false)
    {
    }
}
