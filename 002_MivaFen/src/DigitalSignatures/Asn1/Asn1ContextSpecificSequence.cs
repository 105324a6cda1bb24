/*
 * Holds a context-specific tag: constructed tag 1 is stored as 0x81 and written as 0xA1, because
 * Asn1Sequence.WriteTo sets 0x20, and TagNumber masks it back to 1.
 */
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 context specific sequence.
    /// </summary>
    public class Asn1ContextSpecificSequence : Asn1Sequence
    {
        internal Asn1ContextSpecificSequence(int tag, bool constructed = true)
        {
            this.tag = (Asn1Tag)(constructed ? 0x80 + tag : tag);
        }

        internal Asn1ContextSpecificSequence()
            : this(0xA0, false)
        {
        }

        internal int TagNumber { get { return ((int)this.Tag) & 0x1F; } }
    }
}
