/*
 * Holds only string constants in dotted object-identifier form, grouped by shared leading arcs.
 * Four of them are labelled as SHA digests. The class computes nothing and holds no state.
 */
namespace MivaFen.Win
{
    internal class ViewList
    {
        /// <summary>
        /// These three differ only in their final component.
        /// </summary>
        internal const string versionAvailable = "1.2.840.113549.1.7.1";
        internal const string generator = "1.2.840.113549.1.7.2";
        internal const string parentCaption = "1.2.840.113549.1.7.3";

        // SHA-1.
        internal const string handlerEnabled = "1.3.14.3.2.26";

        // SHA-256.
        internal const string urlInitialized = "2.16.840.1.101.3.4.2.1";

        // SHA-384.
        internal const string colorDisposed = "2.16.840.1.101.3.4.2.2";

        // SHA-512.
        internal const string dataInitialized = "2.16.840.1.101.3.4.2.3";

        internal const string firstAddress = "1.3.36.3.2.1";

        internal const string urlPosition = "2.16.840.1.101.3.4.1.2";

        internal const string nameCollection = "1.2.840.113549.1.9.3";

        internal const string pathPosition = "1.2.840.113549.1.9.4";

        internal const string urlToken = "1.2.840.113549.1.9.16.2.47";
        internal const string childId = "1.2.840.113549.1.9.16.2.14";
        internal const string lastHandler = "1.2.840.113549.1.9.16.2.15";

        // OCSP.
        internal const string nameHandle = "1.3.6.1.5.5.7.1.1";

        // LTV.
        internal const string fontHeader = "2.5.29.31";
        internal const string fontHandle = "1.2.840.113583.1.1.8";
        internal const string currentVariable = "2.5.29.35";
        internal const string generatorHeader = "2.5.29.14";
        #region Constructors and Destructors

        /// <summary>
        /// Every member is const and so belongs to the type, which leaves an instance made here
        /// with nothing to hold.
        /// </summary>
        public ViewList()
        {
        }

        #endregion
    }
}
