/*
 * Holds OID strings as constants so other code can refer to them by name; the class has no other
 * members.
 */
using System.Security.Cryptography.X509Certificates;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Xamarin.Mac
{
	internal class ServerTable
	{
		/// <summary>
		/// The three values under 1.2.840.113549.1.7 are the PKCS #7 content types data, signedData
		/// and envelopedData, in that order.
		/// </summary>
		public const string registeredSignedDataOid = "1.2.840.113549.1.7.1";
		public const string registeredContentTypeOid = "1.2.840.113549.1.7.2";
		public const string registeredCmsContentTypeOid = "1.2.840.113549.1.7.3";
		/// <summary>
		/// 1.3.14.3.2.26 is SHA-1, and the three 2.16.840.1.101.3.4.2 values are SHA-256, SHA-384
		/// and SHA-512.
		/// </summary>
		public const string registeredDigestAlgorithmOid = "1.3.14.3.2.26";
		public const string registeredDigestAlgorithmOid2 = "2.16.840.1.101.3.4.2.1";
		public const string registeredDigestAlgorithmOid3 = "2.16.840.1.101.3.4.2.2";
		public const string registeredDigestAlgorithmOid4 = "2.16.840.1.101.3.4.2.3";
        public const string registeredSignatureAlgorithmOid = "1.3.36.3.2.1";
        public const string registeredHashAlgorithmOid = "2.16.840.1.101.3.4.1.2";
		/// <summary>
		/// Entries under 1.2.840.113549.1.9 are PKCS #9 attributes: .4 is message digest, .3 is
		/// content type, and the .16.2 ones are S/MIME attributes.
		/// </summary>
		public const string messageDigestAttributeOid = "1.2.840.113549.1.9.4";
		public const string contentTypeAttributeOid = "1.2.840.113549.1.9.3";
		public const string signatureThatLinkedToTimestampAttributeOid = "1.2.840.113549.1.9.16.2.47";
		public const string timeStampTokenAttributeOid = "1.2.840.113549.1.9.16.2.14";
		public const string signaturePolicyIdentifierAttributeOid = "1.2.840.113549.1.9.16.2.15";
        public const string authorityInfoAccessOid = "1.3.6.1.5.5.7.1.1";
		public const string crlDistributionPointOid = "2.5.29.31";
		public const string revocationInformationArchivalOid = "1.2.840.113583.1.1.8";
		public const string authorityKeyIdentifierOid = "2.5.29.35";
		public const string subjectKeyIdentifierOid = "2.5.29.14";
	}
}
