/*
 * Gathers dotted-decimal object identifier strings under named constants so other code can compare
 * or emit them by name instead of repeating the literals.
 */
namespace MivaFen.Win
{
    internal class StreamTable
    {

        #region Constants

        /// <summary>
        /// Each value uses the numeric arc notation of ASN.1, with components separated by dots;
        /// the names here are the only labels the code gives them.
        /// </summary>
        internal const string reasonSet = "1.2.840.113549.1.7.1";
        internal const string wrapperSet = "1.2.840.113549.1.7.2";
        internal const string queryID = "1.2.840.113549.1.7.3";
        internal const string containerHeader = "1.3.14.3.2.26";
        internal const string valuesSet = "2.16.840.1.101.3.4.2.1";
        internal const string dataPosition = "2.16.840.1.101.3.4.2.2";
        internal const string messageMap = "2.16.840.1.101.3.4.2.3";
        internal const string colorToken = "1.3.36.3.2.1";
        internal const string nodeSet = "2.16.840.1.101.3.4.1.2";
        /// <summary>
        /// A match against any of these constants needs identical text, down to every dot and
        /// digit.
        /// </summary>
        internal const string variableLength = "1.2.840.113549.1.9.3";
        internal const string keywordsSet = "1.2.840.113549.1.9.4";
        internal const string containerToken = "1.2.840.113549.1.9.16.2.47";
        internal const string session = "1.2.840.113549.1.9.16.2.14";
        internal const string versionList = "1.2.840.113549.1.9.16.2.15";
        internal const string parentCaption = "1.3.6.1.5.5.7.1.1";
        internal const string rootLine = "2.5.29.31";
        internal const string currentCaption = "1.2.840.113583.1.1.8";
        internal const string querySet = "2.5.29.35";
        internal const string activeVersion = "2.5.29.14";

        #endregion

    }
}
