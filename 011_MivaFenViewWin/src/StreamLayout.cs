/*
 * Holds version strings as constants; only idInstance and valuesEnabled are visible outside the
 * class.
 */
#pragma warning disable 1591

namespace MivaFen.View.Win
{
    class StreamLayout
    {
        private const string productVersion = "13.2.0";
        internal const string idInstance = "13.2.0.0";
        internal const string valuesEnabled = "13.2.0";
    }
}
#pragma warning restore 1591
