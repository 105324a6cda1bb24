/*
 * Shared numeric constants; being const, each use is compiled in as a literal. keywordsToken is
 * the negation of idInitialized. previousUri is previousManager - 1, so value & previousUri equals
 * value % previousManager for non-negative values.
 */
namespace MivaFen.Render.Uwp
{
    internal class PartitionScope
    {
        internal const int keywordsToken = -1048576;
        internal const int idInitialized = 1048576;
        internal const double pathAvailable = 2.2204460492503131e-16;
        internal const double handler = 1.4142135623730951;
        internal const int nodeMap = 32;
        internal const float wrapperAvailable = 3.1415927f;
        internal const int childGenerator = 17;
        internal const int filterCollection = 15;
        internal const int optionsList = 0x100;
        internal const int rootCategory = 8;
        internal const int messageEnabled = 0x100;
        internal const int dataLength = 255;
        internal const int firstLine = 12;
        internal const int previousManager = 0x1000;
        internal const int previousUri = 0x0FFF;
    }
}
