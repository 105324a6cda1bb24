/*
 * Twenty-four-member enumeration with default values zero through twenty-three; its first five
 * names match GroupStack, though values of separate enum types need a cast to compare.
 */
namespace MivaFen.Render.Win
{
	internal enum ReferenceHelper
	{
        namesList,
        nextUri,
        nameInstance,
        lineHeader,
        outputID,
        containerSet,
        activeVariable,
        currentQuery,
        colorMap,
        pathInitialized,
        filterCollection,
        reasonLength,
        fontList,
        outputAvailable,
        activeId,
        idCount,
        uriCollection,
        firstLine,
        currentHandler,
        childWindow,
        parentVersion,
        nextLock,
        lastCaption,
        /// <summary>
        /// Last member, value twenty-three; adding members after it leaves earlier values
        /// unchanged.
        /// </summary>
        urlCache
	}
}
