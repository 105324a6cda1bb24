using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents PAdES digital signature with support for ETSI TS 102 778 PAdES-B- CAdES/B-, B-T/T-, B-LT/LT- CAdES/LT-, and B-LTA/LTA CAdES-A signature forms.
    /// </summary>
    public class PdfPadesDigitalSignature : PdfCmsDigitalSignature
    {
        /// <summary>
        /// Initializes PAdES digital signature dictionary with default values.
        /// </summary>
        public PdfPadesDigitalSignature()
            : base()
        {
            // Same CMS signing path; only SubFilter changes so readers treat it as CAdES.
            InternalSignatureDictionary[PdfNames.SubFilter] = new PdfCosName("/ETSI.CAdES.detached");
        }
    }
}
