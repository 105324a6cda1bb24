using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// ASN.1 set.
    /// </summary>
    /// <remarks>
    /// ASN.1 Set is a special case of <see cref="Asn1Sequence">ASN.1 Sequence</see>.
    /// </remarks>
    public class Asn1Set : Asn1Sequence
    {
        /// <summary>
        /// Only the tag differs from a sequence; items are written in insertion order and are not
        /// sorted.
        /// </summary>
        internal Asn1Set()
        {
            tag = Asn1Tag.Set;
        }

        internal override void LoadDisk(Stream stream)
        {
            base.LoadDisk(stream);
        }
    }
}
