using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Object identifier strings used when building and reading CMS signatures, timestamps and
    /// certificate extensions.
    /// </summary>
    internal class ConditionDictionary
    {
        internal const string urlList = "1.2.840.113549.1.7.1";         // id-data
        internal const string colorHeader = "1.2.840.113549.1.7.2";         // id-signedData
        internal const string propStoreAvailable = "1.2.840.113549.1.7.3";         // id-envelopedData
        /// <summary>
        /// SHA-1 digest algorithm.
        /// </summary>
        internal const string nodeCount = "1.3.14.3.2.26";
        internal const string activeVersion = "2.16.840.1.101.3.4.2.1";    // SHA-256
        internal const string keywordsCache = "2.16.840.1.101.3.4.2.2";
        internal const string keywordsPosition = "2.16.840.1.101.3.4.2.3";
        /// <summary>
        /// RIPEMD-160 digest algorithm.
        /// </summary>
        internal const string currentWrapper = "1.3.36.3.2.1";
        internal const string lastId = "2.16.840.1.101.3.4.1.2";    // AES128
        internal const string lastPath = "1.2.840.113549.1.9.3";	// OID for Content Type attribute for CMS object.
        internal const string firstData = "1.2.840.113549.1.9.4";	// OID for Content Message Digest attribute for CMS object.
        internal const string filterCollection = "1.2.840.113549.1.9.16.2.47";   // OID for id signing-certificate-v2
        internal const string messageInstance = "1.2.840.113549.1.9.16.2.14";  // OID for id Signature timestamp
        internal const string currentCategory = "1.2.840.113549.1.9.16.2.15";   // OID for id SignaturePolicyIdentifier
        internal const string variableCount = "1.3.6.1.5.5.7.1.1";             // OID for id authority Information Access
        internal const string optionsInitialized = "2.5.29.31";                // OID for x509 CRL distribution points
        internal const string outputAvailable = "1.2.840.113583.1.1.8";               // OID for revocation information. OID only defined in Adobe specification.
        internal const string optionsToken = "2.5.29.35";                     // OID for x509v3AuthorityKeyIdentifier.
        internal const string captionCount = "2.5.29.14";                       // OID for x509SubjectKeyIdentifier.
    }
}
