/*
 * Collects dotted object identifier strings for content types, algorithms, signed attributes and
 * certificate extensions, in the form that the Asn1ObjectIdentifier string constructor parses.
 */
namespace MivaFen.Xamarin.iOS;

internal class SignatureOids
{
    internal const string Data = "1.2.840.113549.1.7.1";

    internal const string SignedData = "1.2.840.113549.1.7.2";

    internal const string EnvelopedData = "1.2.840.113549.1.7.3";

    internal const string Sha1 = "1.3.14.3.2.26";

    /// <summary>
    /// Through that constructor, Sha256 becomes nine content bytes 60 86 48 01 65 03 04 02 01,
    /// because 40 * 2 + 16 = 96 = 0x60 and 840 splits into the groups 6 and 72.
    /// </summary>
    internal const string Sha256 = "2.16.840.1.101.3.4.2.1";

    internal const string Sha384 = "2.16.840.1.101.3.4.2.2";

    internal const string Sha512 = "2.16.840.1.101.3.4.2.3";

    internal const string RipeMd160 = "1.3.36.3.2.1";

    internal const string Aes128Cbc = "2.16.840.1.101.3.4.1.2";

    internal const string ContentType = "1.2.840.113549.1.9.3";

    internal const string MessageDigest = "1.2.840.113549.1.9.4";

    internal const string SigningCertificateV2 = "1.2.840.113549.1.9.16.2.47";

    internal const string TimeStampToken = "1.2.840.113549.1.9.16.2.14";

    internal const string SignaturePolicyIdentifier = "1.2.840.113549.1.9.16.2.15";

    internal const string AuthorityInfoAccess = "1.3.6.1.5.5.7.1.1";

    internal const string CrlDistributionPoints = "2.5.29.31";

    internal const string AdobeRevocationInfoArchival = "1.2.840.113583.1.1.8";

    internal const string AuthorityKeyIdentifier = "2.5.29.35";

    internal const string SubjectKeyIdentifier = "2.5.29.14";

    public SignatureOids()
    {
    }
}
