/*
 * Compile-time integer constants, plus two typed as DialogStreamAspectDesigner. Their values are
 * copied into each place that uses them at compile time. Several names share a value: 4 appears
 * four times, 8 three times and 10 three times. So code that receives only the number cannot tell
 * which name was used.
 */
namespace MivaFen.Inspector
{
    internal static class NodeScopeAspectDesigner
    {
        public const int firstContainer = 8;
        public const int activeAddress = 64;
        public const int userDataDisposed = 4;
        public const int currentNode = 4;
        public const int addressSet = 16;
        public const int queryHeader = 4;
        public const int addressMap = 10;
        public const int timer = 10;
        public const int managerInstance = 4;
        public const int previousContainer = 10;
        public const int generatorCache = 8;
        /// <summary>
        /// These two take whatever values DialogStreamAspectDesigner's own firstContainer and
        /// activeAddress members carry, and keep that type rather than int.
        /// </summary>
        public const DialogStreamAspectDesigner userDataID = DialogStreamAspectDesigner.firstContainer;
        public const DialogStreamAspectDesigner handler = DialogStreamAspectDesigner.activeAddress;
        public const int lockAvailable = 65500 /*0xFFDC*/;
        public const int lastColor = 255 /*0xFF*/;
        public const int managerLength = 128 /*0x80*/;
        public const int valuesPosition = 0;
        public const int nameSet = 1;
        public const int outputLength = 2;
        public const int colorMap = 3;
        public const int parentFont = 8;
    }
}
