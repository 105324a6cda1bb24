#pragma warning disable 1591

namespace MivaFen.NetCore {
   
    /// <summary>
    /// Plain int constants rather than an enum. syncObjectToken and optionsList both equal 15, and
    /// windowToken, sessionCollection and nodeToken are negative.
    /// </summary>
    internal static class DatabaseResolver {

        internal const int syncObjectToken = 15;
        internal const int optionsList = 15;
        internal const int lockToken = 0;
        internal const int timerSet = 1;
        internal const int wrapperToken = 2;
        internal const int windowToken = -2;
        internal const int sessionCollection = -3;
        internal const int nodeToken = -5;
        internal const int previousColor = 16384;
        internal const int valuesInstance = 1024;
    }
}
