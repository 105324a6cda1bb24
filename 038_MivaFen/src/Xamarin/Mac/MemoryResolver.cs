/*
 * Holds twenty integer constants written as consecutive pairs, where each pair's second value is
 * larger than its first. The class keeps no instance state and its constructor does nothing, so
 * the values are read directly from the type.
 */
namespace MivaFen.Xamarin.Mac {
    internal class MemoryResolver {

        /// <summary>
        /// This pair and the next are out of order: the next pair ends below this pair's start.
        /// From the next pair on, each pair begins above the end of the pair before it.
        /// </summary>
        internal const int previousFilter = 0x4E00;

        internal const int firstValues = 0x9FFF;

        internal const int lockHandle = 0x3400;

        internal const int nextPath = 0x4DBF;

        internal const int childManager = 0x20000;

        internal const int variableDisposed = 0x2A6DF;

        internal const int urlPosition = 0x2A700;

        internal const int parentPropStore = 0x2B739;

        internal const int valuesAvailable = 0x2B740;

        internal const int lineCache = 0x2B81D;

        internal const int syncObjectPosition = 0x2B820;

        internal const int lockInitialized = 0x2CEA1;

        internal const int childVersion = 0x2CEB0;

        internal const int currentValues = 0x2EBE0;

        internal const int previousNames = 0x2EBF0;

        internal const int firstPropStore = 0x2EE5D;

        internal const int propStorePosition = 0x30000;

        internal const int activeSession = 0x3134A;

        internal const int nextCaption = 0x31350;

        internal const int containerAvailable = 0x323AF;

        public MemoryResolver() {

        }
    }
}
