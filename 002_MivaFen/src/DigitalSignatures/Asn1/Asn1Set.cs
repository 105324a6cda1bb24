using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Provides support for SET and SET OF.
    /// </summary>
    public class Asn1Set : Asn1Sequence
    {
        internal Asn1Set()
        {
            tag = Asn1Tag.Set;
        }

        /// <summary>
        /// Items are written in insertion order, without DER sorting.
        /// </summary>
        internal override void WriteTo(Stream stream)
        {
            base.WriteTo(stream);
        }
    }
}
