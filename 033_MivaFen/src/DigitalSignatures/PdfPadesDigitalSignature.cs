/*
 * A CMS signature whose only change is the SubFilter, set to /ETSI.CAdES.detached.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.DigitalSignatures
{
    public class PdfPadesDigitalSignature : PdfCmsDigitalSignature
    {
		public PdfPadesDigitalSignature()
		{
            RebuildActivity[PdfNames.SubFilter] = new PdfCosName("/ETSI.CAdES.detached");
		}
	}
}
