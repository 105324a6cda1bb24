/*
 * Power-of-two integer constants usable as bit flags; childGenerator's 112 equals handler, nodeMap
 * and wrapperAvailable combined (16|32|64).
 */
namespace MivaFen.Uwp
{
    internal class FileDictionary
    {
        internal const int keywordsToken = 2;
        internal const int idInitialized = 4;
        internal const int pathAvailable = 8;
        internal const int handler = 16;
        internal const int nodeMap = 32;
        internal const int wrapperAvailable = 64;
        internal const int childGenerator = 112;

        public FileDictionary()
        {
        }
    }
}
