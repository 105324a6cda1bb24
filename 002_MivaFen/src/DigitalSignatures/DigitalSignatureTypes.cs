/*
 * Declares the callback signatures raised for computing a signature and for obtaining CRL, OCSP
 * and timestamp data, each taking an event data object. Also defines enums for allowed changes,
 * the digest algorithm and how much of the certificate chain to include.
 */
namespace MivaFen.DigitalSignatures {

    public delegate void ComputeSignature(PdfCmsDigitalSignature digitalSignature, PdfComputeSignatureEventData eventData);

    public delegate void CrlInformationNeeded(PdfCrlEventData eventData);

    public delegate void OcspInformationNeeded(PdfOcspEventData eventData);

    public delegate void SignatureTimestampNeeded(PdfTimeStampEventData eventData);

    /// <summary>
    /// Members start at 1, so default(PdfDigitalSignatureAllowedChanges) is 0 and matches no named
    /// member.
    /// </summary>
    public enum PdfDigitalSignatureAllowedChanges {
        NoChangesAllowed = 1,
        AllowFormFilling = 2,
        AllowFormFillingAndAnnotations = 3,
    }

    public enum PdfDigitalSignatureDigestAlgorithm {
        Unknown = 0,
        Sha1 = 1,
        Sha256 = 2,
        Sha384 = 3,
        Sha512 = 4,
    }

    public enum PdfX509CertificateIncludeOption {
        EndCertOnly = 0,
        ExcludeRoot = 1,
        WholeChain = 2,
    }
}
