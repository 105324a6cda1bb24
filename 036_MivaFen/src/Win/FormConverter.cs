/*
 * Holds dotted-decimal object identifier strings as named compile-time constants, so other code
 * can refer to them by name instead of repeating the literals. The class has no state, and its
 * public constructor creates an empty instance.
 */
namespace MivaFen.Win
{
    internal class FormConverter
    {
        internal const string nodeDisposed = "1.2.840.113549.1.7.1";
        internal const string rootVariable = "1.2.840.113549.1.7.2";
        internal const string lockEnabled = "1.2.840.113549.1.7.3";
        internal const string nextLog = "1.3.14.3.2.26";
        internal const string childGenerator = "2.16.840.1.101.3.4.2.1";
        internal const string variableCount = "2.16.840.1.101.3.4.2.2";
        internal const string captionCache = "2.16.840.1.101.3.4.2.3";
        internal const string firstFont = "1.3.36.3.2.1";
        internal const string logCollection = "2.16.840.1.101.3.4.1.2";
        internal const string lineDisposed = "1.2.840.113549.1.9.3";
        internal const string lastTimer = "1.2.840.113549.1.9.4";
        internal const string generator = "1.2.840.113549.1.9.16.2.47";
        internal const string rootContainer = "1.2.840.113549.1.9.16.2.14";
        internal const string messageLength = "1.2.840.113549.1.9.16.2.15";
        internal const string cancelCollection = "1.3.6.1.5.5.7.1.1";
        internal const string syncObjectEnabled = "2.5.29.31";
        internal const string lastManager = "1.2.840.113583.1.1.8";
        internal const string filterHeader = "2.5.29.35";
        internal const string generatorLength = "2.5.29.14";
        /// <summary>
        /// No instance is needed for the values, since every member is const and read through the
        /// type name.
        /// </summary>
        public FormConverter()
        {
        }
    }
}
