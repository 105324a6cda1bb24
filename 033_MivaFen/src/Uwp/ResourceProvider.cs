/*
 * Object identifier strings in dotted-decimal form, kept as constants so they can be compared or
 * written by name. They cover PKCS #7 content types, digest and cipher algorithms, CMS signed
 * attributes and X.509 extensions.
 */
namespace MivaFen.Uwp
{
    internal class ResourceProvider
    {
        /// <summary>
        /// PKCS #7 content types for data, signed data and enveloped data.
        /// </summary>
        internal const string keywordsSet = "1.2.840.113549.1.7.1";
        internal const string handlerInstance = "1.2.840.113549.1.7.2";
        internal const string wrapperCollection = "1.2.840.113549.1.7.3";
        /// <summary>
        /// SHA-1 digest algorithm.
        /// </summary>
        internal const string pathInitialized = "1.3.14.3.2.26";

        /// <summary>
        /// SHA-256, SHA-384 and SHA-512 digest algorithms.
        /// </summary>
        internal const string sessionLength = "2.16.840.1.101.3.4.2.1";
        internal const string messageList = "2.16.840.1.101.3.4.2.2";
        internal const string nextAddress = "2.16.840.1.101.3.4.2.3";

        /// <summary>
        /// RIPEMD-160 digest algorithm.
        /// </summary>
        internal const string rootCancel = "1.3.36.3.2.1";

        /// <summary>
        /// AES-128 in CBC mode.
        /// </summary>
        internal const string handlerSet = "2.16.840.1.101.3.4.1.2";

        /// <summary>
        /// PKCS #9 content-type signed attribute.
        /// </summary>
        internal const string managerHandle = "1.2.840.113549.1.9.3";

        /// <summary>
        /// PKCS #9 message-digest signed attribute.
        /// </summary>
        internal const string previousReason = "1.2.840.113549.1.9.4";

        /// <summary>
        /// CMS signed attributes for signing certificate v2, time-stamp token and signature policy
        /// identifier.
        /// </summary>
        internal const string addressCount = "1.2.840.113549.1.9.16.2.47";
        internal const string currentLog = "1.2.840.113549.1.9.16.2.14";
        internal const string generatorList = "1.2.840.113549.1.9.16.2.15";

        // Oid for authority information access
        internal const string keywordsInstance = "1.3.6.1.5.5.7.1.1";

        // CRL distribution point
        internal const string managerInitialized = "2.5.29.31";

        // Oid for Adobe revocation information archival attribute
        internal const string versionCollection = "1.2.840.113583.1.1.8";

        // Oid for authority key identifier
        internal const string urlPosition = "2.5.29.35";

        // Oid for subject key identifier
        internal const string valuesInstance = "2.5.29.14";
    }
}
