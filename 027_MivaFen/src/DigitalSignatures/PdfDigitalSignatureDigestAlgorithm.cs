/*
 * Unknown is 0; Sha1 through Sha512 follow at 1 to 4.
 */
namespace MivaFen.DigitalSignatures
{
public enum PdfDigitalSignatureDigestAlgorithm
{
Unknown,
Sha1,
Sha256,
Sha384,
Sha512,
}
}
