/*
 * A CMS signature variant that differs from its base only in the sub-filter it writes.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
    public class PdfPadesDigitalSignature : PdfCmsDigitalSignature
    {
        public PdfPadesDigitalSignature()
            : base()
        {
            // Replaces the detached PKCS#7 sub-filter that the base constructor set.
            _cosSignatureDictionary[PdfNames.SubFilter] = new PdfCosName(PdfNames.subFilterETsiCadesDetached);
        }
    }
}
