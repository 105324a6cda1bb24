/*
 * Defines object identifier strings in dotted-decimal form as compile-time constants for code in
 * this assembly; the class holds no state or methods.
 */
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Win
{
    internal class DirectoryTree
    {
        /// <summary>
        /// Because these are const, each value is copied into the code that uses it at compile
        /// time, so a changed value takes effect only after that code is rebuilt.
        /// </summary>
        internal const string namesList = "1.2.840.113549.1.7.1";
        internal const string nextUri = "1.2.840.113549.1.7.2";
        internal const string nameInstance = "1.2.840.113549.1.7.3";
        internal const string lineHeader = "1.3.14.3.2.26";

        /// <summary>
        /// These three share the 2.16.840.1.101.3.4.2 prefix and differ only in the final number.
        /// </summary>
        internal const string outputID = "2.16.840.1.101.3.4.2.1";
        internal const string containerSet = "2.16.840.1.101.3.4.2.2";
        internal const string activeVariable = "2.16.840.1.101.3.4.2.3";
        internal const string currentQuery = "1.3.36.3.2.1";
        internal const string colorMap = "2.16.840.1.101.3.4.1.2";

        internal const string pathInitialized = "1.2.840.113549.1.9.3";
        internal const string filterCollection = "1.2.840.113549.1.9.4";
        internal const string reasonLength = "1.2.840.113549.1.9.16.2.47";
        internal const string fontList = "1.2.840.113549.1.9.16.2.14";
        internal const string outputAvailable = "1.2.840.113549.1.9.16.2.15";
        internal const string activeId = "1.3.6.1.5.5.7.1.1";
        /// <summary>
        /// idCount, firstLine and currentHandler share the 2.5.29 prefix, while activeId and
        /// uriCollection each use a different prefix.
        /// </summary>
        internal const string idCount = "2.5.29.31";
        internal const string uriCollection = "1.2.840.113583.1.1.8";
        internal const string firstLine = "2.5.29.35";
        internal const string currentHandler = "2.5.29.14";
    }
}
