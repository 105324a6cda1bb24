/*
 * Holds dotted object-identifier strings as constants for other code to compare against or encode.
 * The class has no state or behaviour of its own.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DiskLoader
	{
		/// <summary>
		/// The first three values are the PKCS #7 content types for data, signed-data and
		/// enveloped-data.
		/// </summary>
		internal const string sessionCount = "1.2.840.113549.1.7.1";
		internal const string activePath = "1.2.840.113549.1.7.2";
		internal const string filterInitialized = "1.2.840.113549.1.7.3";
		/// <summary>
		/// Digest algorithm identifiers follow: SHA-1, then SHA-256, SHA-384 and SHA-512 under the
		/// NIST arc.
		/// </summary>
		internal const string parentQuery = "1.3.14.3.2.26";
		internal const string optionsCollection = "2.16.840.1.101.3.4.2.1";
		internal const string parentFilter = "2.16.840.1.101.3.4.2.2";
		internal const string logToken = "2.16.840.1.101.3.4.2.3";
		internal const string urlSet = "1.3.36.3.2.1";
		internal const string lastNames = "2.16.840.1.101.3.4.1.2";
		/// <summary>
		/// These are the PKCS #9 content-type and message-digest attributes, followed by three CMS
		/// attributes from the 1.2.840.113549.1.9.16.2 arc.
		/// </summary>
		internal const string wrapper = "1.2.840.113549.1.9.3";
		internal const string nextPropStore = "1.2.840.113549.1.9.4";
		internal const string colorToken = "1.2.840.113549.1.9.16.2.47";
		internal const string previousGenerator = "1.2.840.113549.1.9.16.2.14";
		internal const string propStoreHandle = "1.2.840.113549.1.9.16.2.15";
		internal const string childLine = "1.3.6.1.5.5.7.1.1";
		internal const string managerList = "2.5.29.31";
		internal const string parentManager = "1.2.840.113583.1.1.8";
		internal const string urlInstance = "2.5.29.35";
		internal const string activeQuery = "2.5.29.14";
		public DiskLoader()
		{
		}
	}
}
