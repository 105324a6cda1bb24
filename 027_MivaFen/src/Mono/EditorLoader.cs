/*
 * Names four values numbered from 0.
 */
namespace MivaFen.Mono
{
    internal enum EditorLoader
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
        reasonList,
        /// <summary>
        /// The explicit 3 gives categoryPosition the same value as reasonList, so they compare
        /// equal.
        /// </summary>
        categoryPosition = 3
    }
}
