/*
 * Integer bit-flag constants, combined with | and tested with &; ClientOptions uses bits 0 to 6
 * and 24 to 27.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ClientOptions
    {
        /// <summary>
        /// Zero means no flag set; testing it with &amp; never matches.
        /// </summary>
        internal const int addressInstance = 0x00000000; //00000000000000000000000000000000
        internal const int queryHeader = 0x00000001; //00000000000000000000000000000001
        internal const int currentCategory = 0x00000002; //00000000000000000000000000000010
        internal const int urlHandle = 0x00000004; //00000000000000000000000000000100
        internal const int lockHeader = 0x00000008; //00000000000000000000000000001000
        internal const int parentManager = 0x00000010; //00000000000000000000000000010000
        internal const int logHandle = 0x00000020; //00000000000000000000000000100000
        internal const int activeUrl = 0x00000040; //00000000000000000000000001000000
        internal const int namesCount = 0x01000000; //00000001000000000000000000000000
        internal const int nextWindow = 0x02000000; //00000010000000000000000000000000
        internal const int variableCount = 0x04000000; //00000100000000000000000000000000
        internal const int timerSet = 0x08000000; //00001000000000000000000000000000
        /// <summary>
        /// Has the same value as namesCount, so testing either also matches the other.
        /// </summary>
        internal const int queryList = 0x01000000; //00000001000000000000000000000000
    }

    internal class PluginSettings
    {
        internal const int addressInstance = 0x00000040; //00000000000000000000000001000000
        /// <summary>
        /// Covers bits 0 to 28, so every ClientOptions flag survives masking, e.g. 0x08000000 &amp;
        /// 0x1FFFFFFF stays 0x08000000.
        /// </summary>
        internal const int queryHeader = 0x1FFFFFFF; //00011111111111111111111111111111
    }
}
