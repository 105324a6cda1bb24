/*
 * Object identifier strings used when building and reading signature structures, covering content
 * types, digest and cipher algorithms, signed attributes and certificate extensions.
 */
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.X509;
namespace MivaFen.Xamarin.Android
{
internal class ProjectScope
{

  /// <summary>
  /// The three 1.2.840.113549.1.7 values are the PKCS #7 data, signedData and envelopedData content
  /// types.
  /// </summary>
  internal const string versionCache = "1.2.840.113549.1.7.1";

  internal const string rootContainer = "1.2.840.113549.1.7.2";

  internal const string containerCache = "1.2.840.113549.1.7.3";

  /// <summary>
  /// SHA-1, followed by SHA-256, SHA-384 and SHA-512 digest identifiers.
  /// </summary>
  internal const string cancelEnabled = "1.3.14.3.2.26";

  internal const string outputList = "2.16.840.1.101.3.4.2.1";

  internal const string activeCancel = "2.16.840.1.101.3.4.2.2";

  internal const string optionsMap = "2.16.840.1.101.3.4.2.3";

  internal const string reasonHeader = "1.3.36.3.2.1";

  internal const string pathEnabled = "2.16.840.1.101.3.4.1.2";

  /// <summary>
  /// The PKCS #9 contentType and messageDigest attributes.
  /// </summary>
  internal const string lastName = "1.2.840.113549.1.9.3";

  internal const string parentValues = "1.2.840.113549.1.9.4";

  internal const string nextOptions = "1.2.840.113549.1.9.16.2.47";

  /// <summary>
  /// The 1.2.840.113549.1.9.16.2 values are signed-attribute identifiers, including the timestamp
  /// token (.14).
  /// </summary>
  internal const string nextManager = "1.2.840.113549.1.9.16.2.14";

  internal const string messageCount = "1.2.840.113549.1.9.16.2.15";

  /// <summary>
  /// Authority information access, then the CRL distribution points, authority key identifier and
  /// subject key identifier extensions.
  /// </summary>
  internal const string lastGenerator = "1.3.6.1.5.5.7.1.1";

  internal const string address = "2.5.29.31";

  internal const string nodeID = "1.2.840.113583.1.1.8";

  internal const string colorAvailable = "2.5.29.35";

  internal const string generatorEnabled = "2.5.29.14";
}
}
