using System;

#nullable disable
namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds dotted object identifier strings compared against or written into signature
    /// structures; the values are fixed by the issuing standards, so changing a digit breaks
    /// matching with every other signer or verifier.
    /// </summary>
    internal class ObjectIdentifiers
    {
        #region OID Object Identifier

        internal const string OidData = "1.2.840.113549.1.7.1"; //data, PKCS #7 data
        internal const string OidSignedData = "1.2.840.113549.1.7.2"; //signedData, Signed-Data
        internal const string OidEnvelopedData = "1.2.840.113549.1.7.3"; //envelopedData, Enveloped-Data
        internal const string OidSha1 = "1.3.14.3.2.26"; //id-sha1, sha-1
        internal const string OidSha256 = "2.16.840.1.101.3.4.2.1"; //sha256, NIST sha-256 hash algorithm
        internal const string OidSha384 = "2.16.840.1.101.3.4.2.2"; //sha384, NIST sha-384 hash algorithm
        internal const string OidSha512 = "2.16.840.1.101.3.4.2.3"; //sha512, NIST sha-512 hash algorithm
        internal const string OidRipeMd160 = "1.3.36.3.2.1";  //ripemd160, The RIPEMD-160
        internal const string OidAes128Cbc = "2.16.840.1.101.3.4.1.2"; //aes128-CBC
        internal const string OidContentType = "1.2.840.113549.1.9.3"; //contentType
        internal const string OidMessageDigest = "1.2.840.113549.1.9.4"; //messageDigest
        internal const string OidSigningCertificateV2 = "1.2.840.113549.1.9.16.2.47"; //SigningCertificateV2 -- Lets the signer declare which certificate and certifying authority was used for him to sign the data
        /// <summary>
        /// The timestamp token arrives as an unsigned attribute attached after signing, so it is
        /// not covered by the signer's digest.
        /// </summary>
        internal const string OidTimeStampToken = "1.2.840.113549.1.9.16.2.14"; //timeStampToken
        internal const string OidSignaturePolicyId = "1.2.840.113549.1.9.16.2.15"; //signature policy identifier
        internal const string OidAuthorityInfoAccess = "1.3.6.1.5.5.7.1.1";  //Authority Information Access
        internal const string OidCrlDistributionPoints = "2.5.29.31"; //cRLDistributionPoints
        /// <summary>
        /// This identifier sits under Adobe's arc rather than a standards body, yet readers look
        /// for it when revocation data is embedded inside the signature.
        /// </summary>
        internal const string OidAdobeRevocationInfoArchival = "1.2.840.113583.1.1.8";  //Adobe revocation information archival
        internal const string OidAuthorityKeyIdentifier = "2.5.29.35";  //X.509 extensions --Authority Key Identifier
        internal const string OidSubjectKeyIdentifier = "2.5.29.14";  //X.509 extensions  -- Subject Key Identifier

        #endregion 

    }
}
