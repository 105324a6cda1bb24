/*
 * Holds integer constants and two 25-entry string tables whose text comes from
 * CommanselneNoer.TestPartition when the type is first initialized.
 */
namespace MivaFen.Wpf
{
    internal class PathEditor
    {
        /// <summary>
        /// urlList and propStoreAvailable both equal -1, so a comparison against either one also
        /// matches the other.
        /// </summary>
        internal const int urlList = -1;
        internal const int colorHeader = 63;
        internal const int propStoreAvailable = -1;
        internal const int nodeCount = 61;
        internal const int activeVersion = 125;
        /// <summary>
        /// keywordsCache and keywordsPosition are adjacent values, 8205 and 8204, and they differ
        /// only in the lowest bit.
        /// </summary>
        internal const int keywordsCache = 8205;
        internal const int keywordsPosition = 8204;

        public PathEditor()
        {
        }

        /// <summary>
        /// Each string is fetched once, during type initialization, so a failure inside
        /// TestPartition surfaces as a TypeInitializationException on first use of the class. The
        /// keys here rise in steps of 9.
        /// </summary>
        internal static string[] currentWrapper = new string[]
        {
            CommanselneNoer.TestPartition(82460),
            CommanselneNoer.TestPartition(82469),
            CommanselneNoer.TestPartition(82478),
            CommanselneNoer.TestPartition(82487),
            CommanselneNoer.TestPartition(82496),
            CommanselneNoer.TestPartition(82505),
            CommanselneNoer.TestPartition(82514),
            CommanselneNoer.TestPartition(82523),
            CommanselneNoer.TestPartition(82532),
            CommanselneNoer.TestPartition(82541),
            CommanselneNoer.TestPartition(82550),
            CommanselneNoer.TestPartition(82559),
            CommanselneNoer.TestPartition(82568),
            CommanselneNoer.TestPartition(82577),
            CommanselneNoer.TestPartition(82586),
            CommanselneNoer.TestPartition(82595),
            CommanselneNoer.TestPartition(82604),
            CommanselneNoer.TestPartition(82613),
            CommanselneNoer.TestPartition(82622),
            CommanselneNoer.TestPartition(82631),
            CommanselneNoer.TestPartition(82640),
            CommanselneNoer.TestPartition(82649),
            CommanselneNoer.TestPartition(82658),
            CommanselneNoer.TestPartition(82667),
            CommanselneNoer.TestPartition(82676)
        };

        /// <summary>
        /// Its first two keys are the same as those of currentWrapper, so both tables begin with
        /// the same two strings; the rest use different keys.
        /// </summary>
        internal static string[] lastId = new string[]
        {
            CommanselneNoer.TestPartition(82460),
            CommanselneNoer.TestPartition(82469),
            CommanselneNoer.TestPartition(31465),
            CommanselneNoer.TestPartition(82685),
            CommanselneNoer.TestPartition(82690),
            CommanselneNoer.TestPartition(82693),
            CommanselneNoer.TestPartition(82698),
            CommanselneNoer.TestPartition(82703),
            CommanselneNoer.TestPartition(82708),
            CommanselneNoer.TestPartition(82713),
            CommanselneNoer.TestPartition(12418),
            CommanselneNoer.TestPartition(82718),
            CommanselneNoer.TestPartition(82721),
            CommanselneNoer.TestPartition(82726),
            CommanselneNoer.TestPartition(82731),
            CommanselneNoer.TestPartition(82738),
            CommanselneNoer.TestPartition(82743),
            CommanselneNoer.TestPartition(82750),
            CommanselneNoer.TestPartition(82757),
            CommanselneNoer.TestPartition(82764),
            CommanselneNoer.TestPartition(82771),
            CommanselneNoer.TestPartition(82778),
            CommanselneNoer.TestPartition(82785),
            CommanselneNoer.TestPartition(82792),
            CommanselneNoer.TestPartition(82799)
        };
    }
}
