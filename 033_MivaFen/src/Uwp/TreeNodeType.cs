/*
 * Collects dotted object identifier strings for the signature code: CMS content types, hash
 * algorithms, one AES cipher, signed attributes and certificate extensions.
 */
namespace MivaFen.Uwp
{
    internal class TreeNodeType
    {
        // CMS content type.
        internal const string pkcs7Data = "1.2.840.113549.1.7.1";
        internal const string pkcs7SignedData = "1.2.840.113549.1.7.2";
        internal const string pkcs7EnvelopedData = "1.2.840.113549.1.7.3";

        // Hash algorithms.
        internal const string sha1HashAlgorithm = "1.3.14.3.2.26";
        internal const string sha256HashAlgorithm = "2.16.840.1.101.3.4.2.1";
        internal const string sha384HashAlgorithm = "2.16.840.1.101.3.4.2.2";
        internal const string sha512HashAlgorithm = "2.16.840.1.101.3.4.2.3";
        internal const string ripemd160HashAlgorithm = "1.3.36.3.2.1";

        // Encryption algorithms.
        internal const string aes128Cbc = "2.16.840.1.101.3.4.1.2";

        // Attributes and extensions.
        internal const string pkcs9ContentType = "1.2.840.113549.1.9.3";
        internal const string pkcs9MessageDigest = "1.2.840.113549.1.9.4";
        internal const string otherAttributeSigningCertificateV2 = "1.2.840.113549.1.9.16.2.47";
        internal const string otherAttributeTimeStampToken = "1.2.840.113549.1.9.16.2.14";
        internal const string otherAttributeSignaturePolicy = "1.2.840.113549.1.9.16.2.15";
        /// <summary>
        /// ShowPlugin and BuildAction in PdfDigitalSignature compare against their own literals
        /// with these same two values, so editing the constants here does not change those lookups.
        /// </summary>
        internal const string authorityInformationAccess = "1.3.6.1.5.5.7.1.1";
        internal const string crlDistributionPoints = "2.5.29.31";

        internal const string adobeRevocationInfoArchival = "1.2.840.113583.1.1.8";

        /// <summary>
        /// These are the identifiers of the authority key identifier and subject key identifier
        /// certificate extensions.
        /// </summary>
        internal const string authorityKeyIdentifier = "2.5.29.35";
        internal const string subjectKeyIdentifier = "2.5.29.14";
    }
}
