/*
 * Collects dotted-decimal ASN.1 object identifiers for CMS signed messages: content types, digest
 * and cipher algorithms, signed attributes and certificate extensions.
 */
namespace MivaFen.Mono
{
    internal class ClientDictionary
    {
        /// <summary>
        /// The 1.2.840.113549.1.7 arc holds the PKCS #7 content types.
        /// </summary>
        internal const string data = "1.2.840.113549.1.7.1";
        internal const string signedData = "1.2.840.113549.1.7.2";
        internal const string envelopedData = "1.2.840.113549.1.7.3";
        /// <summary>
        /// SHA-256, SHA-384 and SHA-512 share the NIST hash arc 2.16.840.1.101.3.4.2.
        /// </summary>
        internal const string sha1 = "1.3.14.3.2.26";
        internal const string sha256 = "2.16.840.1.101.3.4.2.1";
        internal const string sha384 = "2.16.840.1.101.3.4.2.2";
        internal const string sha512 = "2.16.840.1.101.3.4.2.3";
        internal const string ripemd160 = "1.3.36.3.2.1";
        internal const string aes128Cbc = "2.16.840.1.101.3.4.1.2";
        internal const string contentType = "1.2.840.113549.1.9.3";
        internal const string messageDigest = "1.2.840.113549.1.9.4";
        internal const string signingCertificateV2 = "1.2.840.113549.1.9.16.2.47";
        internal const string timeStampToken = "1.2.840.113549.1.9.16.2.14";
        internal const string signaturePolicyId = "1.2.840.113549.1.9.16.2.15";
        /// <summary>
        /// The X.509 extensions sit under 2.5.29, except authorityInfoAccess, which is under the
        /// PKIX arc.
        /// </summary>
        internal const string authorityInfoAccess = "1.3.6.1.5.5.7.1.1";
        internal const string crlDistributionPoints = "2.5.29.31";
        internal const string adobeRevocationInfoArchival = "1.2.840.113583.1.1.8";
        internal const string authorityKeyIdentifier = "2.5.29.35";
        internal const string subjectKeyIdentifier = "2.5.29.14";
    }
}
