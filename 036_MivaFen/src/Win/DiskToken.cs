/*
 * Holds dotted-decimal ASN.1 object identifier strings as named constants, so other code can
 * compare or emit identifiers by name instead of repeating the literal text.
 */
using System.Security.Cryptography;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    /// <summary>
    /// Has no instance state; because these are const fields, their values are copied into each
    /// place that uses them at compile time.
    /// </summary>
    internal class DiskToken
    {
        internal const string nextWrapper = "1.2.840.113549.1.7.1";
        internal const string lockList = "1.2.840.113549.1.7.2";
        internal const string optionsHandle = "1.2.840.113549.1.7.3";
        internal const string wrapperDisposed = "1.3.14.3.2.26";
        internal const string currentAddress = "2.16.840.1.101.3.4.2.1";
        internal const string keywordsCache = "2.16.840.1.101.3.4.2.2";
        internal const string filterHeader = "2.16.840.1.101.3.4.2.3";
        internal const string previousGenerator = "1.3.36.3.2.1";
        internal const string filterToken = "2.16.840.1.101.3.4.1.2";
        internal const string wrapperID = "1.2.840.113549.1.9.3";
        internal const string cancelID = "1.2.840.113549.1.9.4";
        internal const string urlToken = "1.2.840.113549.1.9.16.2.47";
        internal const string messageID = "1.2.840.113549.1.9.16.2.14";
        internal const string propStore = "1.2.840.113549.1.9.16.2.15";
        internal const string rootCaption = "1.3.6.1.5.5.7.1.1";
        internal const string nodeCache = "2.5.29.31";
        internal const string firstVersion = "1.2.840.113583.1.1.8";
        internal const string containerInitialized = "2.5.29.35";
        internal const string filterAvailable = "2.5.29.14";
    }
}
