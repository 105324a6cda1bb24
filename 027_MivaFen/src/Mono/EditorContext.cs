/*
 * Names five values numbered from 0.
 */
namespace MivaFen.Mono
{
    internal enum EditorContext
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
        reasonList,
        categoryPosition,
        /// <summary>
        /// The explicit 4 gives reasonCache the same value as categoryPosition, so they compare
        /// equal.
        /// </summary>
        reasonCache = 4
    }
}
