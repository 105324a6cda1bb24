/*
 * Names dotted ASN.1 object identifier strings used with PKCS #7/CMS signatures and X.509
 * certificates. The class has no behavior, so each string value is itself the contract: changing a
 * digit changes the identifier, not just a label.
 */
using System.Security.Cryptography;

namespace MivaFen.Xamarin.iOS
{
	internal class BuilderStream
	{
		/// <summary>
		/// PKCS #7 content types, in order: data, signed data, enveloped data.
		/// </summary>
		internal const string parentReason = "1.2.840.113549.1.7.1";
		internal const string sessionEnabled = "1.2.840.113549.1.7.2";
		internal const string activeAddress = "1.2.840.113549.1.7.3";
		/// <summary>
		/// Digest algorithms: SHA-1, then SHA-256, SHA-384 and SHA-512, then RIPEMD-160.
		/// </summary>
		internal const string childCaption = "1.3.14.3.2.26";
		internal const string lineInitialized = "2.16.840.1.101.3.4.2.1";
		internal const string queryAvailable = "2.16.840.1.101.3.4.2.2";
		internal const string nextWindow = "2.16.840.1.101.3.4.2.3";
		internal const string filterCollection = "1.3.36.3.2.1";

		internal const string containerCollection = "2.16.840.1.101.3.4.1.2";
		/// <summary>
		/// PKCS #9 attributes: content type and message digest.
		/// </summary>
		internal const string session = "1.2.840.113549.1.9.3";
		internal const string optionsMap = "1.2.840.113549.1.9.4";

		internal const string rootMessage = "1.2.840.113549.1.9.16.2.47";
		internal const string wrapper = "1.2.840.113549.1.9.16.2.14";
		internal const string versionHeader = "1.2.840.113549.1.9.16.2.15";

		internal const string categorySet = "1.3.6.1.5.5.7.1.1";

		/// <summary>
		/// X.509 CRL distribution points extension.
		/// </summary>
		internal const string variableEnabled = "2.5.29.31";

		internal const string versionInstance = "1.2.840.113583.1.1.8";

		/// <summary>
		/// Authority key identifier; the next constant is the subject key identifier.
		/// </summary>
		internal const string valuesSet = "2.5.29.35";

		internal const string activeContainer = "2.5.29.14";
	}
}
