/*
 * Names twenty-four sequential values with no explicit assignments, so they run 0 to 23 with no
 * gaps.
 */
namespace MivaFen.Mono
{
    internal enum TreeNodeType
    {
        generatorToken = 0,
        userDataSet,
        activeKeywords,
        reasonList,
        categoryPosition,
        reasonCache,
        uriHeader,
        idID,
        childVersion,
        messageToken,
        childQuery,
        parentQuery,
        lastVersion,
        versionCollection,
        parentWindow,
        firstTimer,
        lockID,
        parentUrl,
        rootUrl,
        versionToken,
        nextFont,
        captionCache,
        firstLine,
        /// <summary>
        /// As the last of the twenty-four members, userDataCount takes the value 23.
        /// </summary>
        userDataCount
    }
}
