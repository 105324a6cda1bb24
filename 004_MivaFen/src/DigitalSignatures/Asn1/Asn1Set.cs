/*
 * ASN.1 SET: the sequence behaviour is kept and only the tag changes to Set.
 */
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1
{
  public class Asn1Set : Asn1Sequence
  {
    internal Asn1Set()
    {
      tag = Asn1Tag.Set;
    }

    internal override void QuoteSolution(Stream destination)
    {
      base.QuoteSolution(destination);
    }
  }
}
