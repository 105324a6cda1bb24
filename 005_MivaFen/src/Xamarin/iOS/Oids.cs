/*
 * Collects dotted object identifier strings as named constants, so encoding and signature code can
 * refer to them by name instead of repeating literals.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// The class holds only const members, so it is used through the type name without an instance.
	/// Each value is compared as an exact string, so its digits and dots must stay as written.
	/// </summary>
	class Oids
	{
		internal const string DataOid = "1.2.840.113549.1.7.1";
		internal const string SignedDataOid = "1.2.840.113549.1.7.2";
		internal const string EnvelopedDataOid = "1.2.840.113549.1.7.3";
		internal const string Sha1Oid = "1.3.14.3.2.26";
		internal const string Sha256Oid = "2.16.840.1.101.3.4.2.1";
		internal const string Sha384Oid = "2.16.840.1.101.3.4.2.2";
		internal const string Sha512Oid = "2.16.840.1.101.3.4.2.3";
		internal const string Ripemd160Oid = "1.3.36.3.2.1";
		internal const string Aes128CbcOid = "2.16.840.1.101.3.4.1.2";
		internal const string ContentTypeOid = "1.2.840.113549.1.9.3";
		internal const string MessageDigestOid = "1.2.840.113549.1.9.4";
		internal const string SigningCertificateV2Oid = "1.2.840.113549.1.9.16.2.47";
		internal const string TimeStampTokenOid = "1.2.840.113549.1.9.16.2.14";
		internal const string SignaturePolicyIdentifierOid = "1.2.840.113549.1.9.16.2.15";
		internal const string AuthorityInfoAccessOid = "1.3.6.1.5.5.7.1.1";
		internal const string CrlDistributionPointsOid = "2.5.29.31";
		internal const string AdobeRevocationInfoArchivalOid = "1.2.840.113583.1.1.8";
		internal const string AuthorityKeyIdentifierOid = "2.5.29.35";
		internal const string SubjectKeyIdentifierOid = "2.5.29.14";
	}
}
