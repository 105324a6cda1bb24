/*
 * Holds dotted-decimal object identifier strings as named compile-time constants, so other code
 * can compare or emit an identifier by name instead of repeating the literal. The class has no
 * other members: content types, digest and cipher identifiers, signed attributes and certificate
 * extensions all sit together in one flat list. Callers must choose the right constant by its
 * name.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// Object identifier (OID) list.
    /// </summary>
    internal class Aspect
    {
        internal const string Data = "1.2.840.113549.1.7.1";
        internal const string SignedData = "1.2.840.113549.1.7.2";
        internal const string EnvelopedData = "1.2.840.113549.1.7.3";
        internal const string Sha1 = "1.3.14.3.2.26";
        internal const string Sha256 = "2.16.840.1.101.3.4.2.1";
        internal const string Sha384 = "2.16.840.1.101.3.4.2.2";
        internal const string Sha512 = "2.16.840.1.101.3.4.2.3";
        internal const string RipeMd160 = "1.3.36.3.2.1";
        internal const string Aes128Cbc = "2.16.840.1.101.3.4.1.2";
        internal const string ContentType = "1.2.840.113549.1.9.3";
        internal const string MessageDigest = "1.2.840.113549.1.9.4";
        internal const string SigningCertificateV2 = "1.2.840.113549.1.9.16.2.47";
        internal const string TimeStampToken = "1.2.840.113549.1.9.16.2.14";
        internal const string SignaturePolicyId = "1.2.840.113549.1.9.16.2.15";
        internal const string AuthorityInfoAccess = "1.3.6.1.5.5.7.1.1";
        internal const string CrlDistributionPoints = "2.5.29.31";
        internal const string RevocationInfoArchival = "1.2.840.113583.1.1.8";
        internal const string AuthorityKeyIdentifier = "2.5.29.35";
        internal const string SubjectKeyIdentifier = "2.5.29.14";
    }
}
