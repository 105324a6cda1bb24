/*
 * ASN.1 sequence with a context-specific tag built from a tag number, which ConnectActivity reads
 * back from the low tag bits.
 */
using MivaFen;

namespace MivaFen.DigitalSignatures.Asn1
{
	public class Asn1ContextSpecificSequence : Asn1Sequence
	{
		internal Asn1ContextSpecificSequence(int tagNumber, bool constructed = true)
		{
            tag = constructed ? (Asn1Tag)(128 + tagNumber) : (Asn1Tag)(tagNumber);
        }

		internal Asn1ContextSpecificSequence()
			: this(160, false)
		{

		}

		internal int ConnectActivity
		{
			get
			{
				// For example, new Asn1ContextSpecificSequence(1, true) gives tag 129, and 129 &
				// 31 is 1.
				return (int)Tag & 31;
			}
		}
	}
}
