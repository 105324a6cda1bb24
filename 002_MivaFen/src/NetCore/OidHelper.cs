/*
 * Collects dotted OID strings for internal use. GenerateOcspInformation and GenerateCrlInformation
 * compare extension OIDs with literal strings equal to the last two constants rather than using
 * these constants. Editing a value here therefore does not change that matching.
 */
namespace MivaFen.NetCore
{
    internal class OidHelper
    {
        internal const string MicrosoftPkcs7DataOid = "1.2.840.113549.1.7.1";
        internal const string MicrosoftPkcs7SignedDataOid = "1.2.840.113549.1.7.2";
        internal const string MicrosoftPkcs7EnvelopedDataOid = "1.2.840.113549.1.7.3";
        internal const string MicrosoftSha1Oid = "1.3.14.3.2.26";
        internal const string MicrosoftSha256Oid = "2.16.840.1.101.3.4.2.1";
        internal const string MicrosoftSha384Oid = "2.16.840.1.101.3.4.2.2";
        internal const string MicrosoftSha512Oid = "2.16.840.1.101.3.4.2.3";
        internal const string MicrosoftRipemd160Oid = "1.3.36.3.2.1";
        internal const string MicrosoftAes128CbcOid = "2.16.840.1.101.3.4.1.2";
        internal const string MicrosoftPkcs9AttributeContentType = "1.2.840.113549.1.9.3";
        internal const string MicrosoftPkcs9AttributeMessageDigest = "1.2.840.113549.1.9.4";
        internal const string MicrosoftPkcs9AttributeSigningCertificateV2 = "1.2.840.113549.1.9.16.2.47";
        internal const string MicrosoftPkcs9AttributeSignatureTimeStampToken = "1.2.840.113549.1.9.16.2.14";
        internal const string MicrosoftPkcs9AttributeSignaturePolicyIdentifier = "1.2.840.113549.1.9.16.2.15";
        internal const string MicrosoftPkcs9AttributeAdbeRevocationInfoArchival = "1.2.840.113583.1.1.8";
        internal const string MicrosoftCertExtAIA = "1.3.6.1.5.5.7.1.1";
        internal const string MicrosoftCertExtCDP = "2.5.29.31";
    }
}
