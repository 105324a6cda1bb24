/*
 * Holds three dotted-number string constants, two internal and one private, sharing the same first
 * three parts.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    #pragma warning disable 1591

    internal class MethodList
    {
        internal const string keywordsList = "15.2.1.0";
        internal const string lineList = "15.2.1";

        private const string dataSet = "15.2.1";
    }

    #pragma warning restore 1591
}
