/*
 * Collects dotted ASN.1 object identifiers used in PKCS#7/CMS and X.509 structures as constants,
 * so other code can compare or encode them without repeating the literals.
 */
namespace MivaFen.Win
{
    internal class IconContext
    {
        /// <summary>
        /// PKCS#7 content types: data, signedData and envelopedData.
        /// </summary>
        internal const string previousMessage = "1.2.840.113549.1.7.1";
        internal const string wrapperInitialized = "1.2.840.113549.1.7.2";
        internal const string fontCollection = "1.2.840.113549.1.7.3";
        /// <summary>
        /// Digest algorithms: SHA-1 here, then SHA-256, SHA-384 and SHA-512 under the NIST arc.
        /// </summary>
        internal const string handlerDisposed = "1.3.14.3.2.26";
        internal const string windowCollection = "2.16.840.1.101.3.4.2.1";
        internal const string uriLength = "2.16.840.1.101.3.4.2.2";
        internal const string captionEnabled = "2.16.840.1.101.3.4.2.3";
        internal const string dataInitialized = "1.3.36.3.2.1";
        internal const string namesMap = "2.16.840.1.101.3.4.1.2";
        /// <summary>
        /// PKCS#9 signed attributes contentType and messageDigest.
        /// </summary>
        internal const string uriInstance = "1.2.840.113549.1.9.3";
        internal const string activeSession = "1.2.840.113549.1.9.4";
        internal const string activeName = "1.2.840.113549.1.9.16.2.47";
        internal const string generatorCollection = "1.2.840.113549.1.9.16.2.14";
        internal const string nextSyncObject = "1.2.840.113549.1.9.16.2.15";
        /// <summary>
        /// X.509 extension for authority information access.
        /// </summary>
        internal const string lastReason = "1.3.6.1.5.5.7.1.1";
        internal const string dataPosition = "2.5.29.31";
        internal const string timerDisposed = "1.2.840.113583.1.1.8";
        internal const string activeNode = "2.5.29.35";
        internal const string fontDisposed = "2.5.29.14";
    }
}
