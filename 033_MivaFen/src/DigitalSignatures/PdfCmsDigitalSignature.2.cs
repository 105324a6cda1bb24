/*
 * Declares signature enums for certificate chain inclusion, the changes allowed after signing, and
 * the digest algorithm. PdfDigitalSignatureAllowedChanges starts at 1, so default(0) matches none
 * of its members.
 */
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Forms;
using MivaFen.Security.PdfCertificate;

namespace MivaFen.DigitalSignatures
{
	public enum PdfX509CertificateIncludeOption
	{
		EndCertOnly,
		ExcludeRoot,
		WholeChain
	}

	public enum PdfDigitalSignatureAllowedChanges
	{
		NoChangesAllowed = 1,
		AllowFormFilling = 2,
		AllowFormFillingAndAnnotations = 3
	}

    public enum PdfDigitalSignatureDigestAlgorithm
    {
        Unknown,
        Sha1,
        Sha256,
        Sha384,
        Sha512
    }
}
