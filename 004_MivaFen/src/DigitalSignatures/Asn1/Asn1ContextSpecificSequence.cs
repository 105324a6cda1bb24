/*
 * Sequence with a context-specific tag: adding 128 sets the class bit 0x80, and RebuildToolbar
 * reads the low five bits back as the tag number.
 */
namespace MivaFen.DigitalSignatures.Asn1
{
public class Asn1ContextSpecificSequence : Asn1Sequence
{
  internal Asn1ContextSpecificSequence(int tagNumber, bool contextSpecific = true)
  {
    tag = (Asn1Tag)(contextSpecific ? (128 + tagNumber) : tagNumber);
  }

  internal Asn1ContextSpecificSequence()
    : this(160, false)
  {
  }

  internal int RebuildToolbar => (int)Tag & 0x1F;
}
}
