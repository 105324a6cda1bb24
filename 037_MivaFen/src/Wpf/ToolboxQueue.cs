/*
 * Holds integer constants and two static string arrays of 25 entries each, where every entry comes
 * from one MemoryInfo.BatchBuildMethod call with an integer argument. The arrays are filled once,
 * in the order written, when the class is first initialized, so BatchBuildMethod must already work
 * at that point. An exception from any call fails that initialization, and every later use of the
 * class then throws TypeInitializationException.
 */
namespace MivaFen.Wpf {
    internal class ToolboxQueue
    {
        /// <summary>
        /// handlerHeader and uriMap share the value -1, so a comparison against either one also
        /// matches the other.
        /// </summary>
        internal const int handlerHeader = -1;
        internal const int timerID = 63;
        internal const int uriMap = -1;
        internal const int reasonHeader = 61;
        internal const int messageToken = 125;
        internal const int firstVersion = 8205;
        internal const int outputInstance = 8204;
        
        /// <summary>
        /// Every member is const or static, so an instance carries no state of its own.
        /// </summary>
        public ToolboxQueue() {
        }
        /// <summary>
        /// Arguments rise by 9 from 82460 to 82676, which gives 25 calls. The field is neither
        /// readonly nor copied on access, so writing one element changes it for every reader.
        /// </summary>
        internal static string[] variableInstance = new string[] {
                MemoryInfo.BatchBuildMethod(82460),
                MemoryInfo.BatchBuildMethod(82469),
                MemoryInfo.BatchBuildMethod(82478),
                MemoryInfo.BatchBuildMethod(82487),
                MemoryInfo.BatchBuildMethod(82496),
                MemoryInfo.BatchBuildMethod(82505),
                MemoryInfo.BatchBuildMethod(82514),
                MemoryInfo.BatchBuildMethod(82523),
                MemoryInfo.BatchBuildMethod(82532),
                MemoryInfo.BatchBuildMethod(82541),
                MemoryInfo.BatchBuildMethod(82550),
                MemoryInfo.BatchBuildMethod(82559),
                MemoryInfo.BatchBuildMethod(82568),
                MemoryInfo.BatchBuildMethod(82577),
                MemoryInfo.BatchBuildMethod(82586),
                MemoryInfo.BatchBuildMethod(82595),
                MemoryInfo.BatchBuildMethod(82604),
                MemoryInfo.BatchBuildMethod(82613),
                MemoryInfo.BatchBuildMethod(82622),
                MemoryInfo.BatchBuildMethod(82631),
                MemoryInfo.BatchBuildMethod(82640),
                MemoryInfo.BatchBuildMethod(82649),
                MemoryInfo.BatchBuildMethod(82658),
                MemoryInfo.BatchBuildMethod(82667),
                MemoryInfo.BatchBuildMethod(82676)};
        /// <summary>
        /// Its first two calls repeat the first two of variableInstance; after that the arguments
        /// step unevenly, with 31465 and 12418 placed out of sequence among values rising from
        /// 82685 to 82799.
        /// </summary>
        internal static string[] currentLine = new string[] {
                MemoryInfo.BatchBuildMethod(82460),
                MemoryInfo.BatchBuildMethod(82469),
                MemoryInfo.BatchBuildMethod(31465),
                MemoryInfo.BatchBuildMethod(82685),
                MemoryInfo.BatchBuildMethod(82690),
                MemoryInfo.BatchBuildMethod(82693),
                MemoryInfo.BatchBuildMethod(82698),
                MemoryInfo.BatchBuildMethod(82703),
                MemoryInfo.BatchBuildMethod(82708),
                MemoryInfo.BatchBuildMethod(82713),
                MemoryInfo.BatchBuildMethod(12418),
                MemoryInfo.BatchBuildMethod(82718),
                MemoryInfo.BatchBuildMethod(82721),
                MemoryInfo.BatchBuildMethod(82726),
                MemoryInfo.BatchBuildMethod(82731),
                MemoryInfo.BatchBuildMethod(82738),
                MemoryInfo.BatchBuildMethod(82743),
                MemoryInfo.BatchBuildMethod(82750),
                MemoryInfo.BatchBuildMethod(82757),
                MemoryInfo.BatchBuildMethod(82764),
                MemoryInfo.BatchBuildMethod(82771),
                MemoryInfo.BatchBuildMethod(82778),
                MemoryInfo.BatchBuildMethod(82785),
                MemoryInfo.BatchBuildMethod(82792),
                MemoryInfo.BatchBuildMethod(82799)};
    }
}
