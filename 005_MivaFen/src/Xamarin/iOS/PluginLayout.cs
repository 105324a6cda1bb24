/*
 * Collects dotted-decimal ASN.1 object identifiers as string constants for the ASN.1 and signature
 * code in this namespace; the class holds no state or behaviour, so callers use each value only by
 * name.
 */
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Each member is a const string, so it can serve directly as a switch case label or an
    /// attribute argument when matching an identifier's text.
    /// </summary>
    internal class PluginLayout
    {
        internal const string previousMessage = "1.2.840.113549.1.7.1";

        internal const string firstColor = "1.2.840.113549.1.7.2";

        internal const string generatorList = "1.2.840.113549.1.7.3";

        internal const string queryInstance = "1.3.14.3.2.26";

        internal const string nextCategory = "2.16.840.1.101.3.4.2.1";

        internal const string managerCollection = "2.16.840.1.101.3.4.2.2";

        internal const string cancelHandle = "2.16.840.1.101.3.4.2.3";

        internal const string addressID = "1.3.36.3.2.1";

        internal const string reasonList = "2.16.840.1.101.3.4.1.2";

        internal const string urlAvailable = "1.2.840.113549.1.9.3";

        internal const string syncObjectDisposed = "1.2.840.113549.1.9.4";

        internal const string colorHandle = "1.2.840.113549.1.9.16.2.47";

        internal const string nextSyncObject = "1.2.840.113549.1.9.16.2.14";

        internal const string outputLength = "1.2.840.113549.1.9.16.2.15";

        internal const string logPosition = "1.3.6.1.5.5.7.1.1";

        internal const string firstPropStore = "2.5.29.31";

        internal const string keywordsID = "1.2.840.113583.1.1.8";

        internal const string syncObject = "2.5.29.35";

        internal const string parentWindow = "2.5.29.14";
    }
}
