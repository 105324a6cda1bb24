/*
 * Declares an internal enumeration of 24 members with implicit values 0 through 23 in declaration
 * order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Inserting or reordering members renumbers every later one, which changes any integer value
    /// stored or compared elsewhere.
    /// </summary>
    internal enum AssistantSite
    {
        wrapperPosition,
        managerHeader,
        nodeAvailable,
        lineList,
        rootManager,
        rootId,
        captionID,
        categoryDisposed,
        parentCategory,
        lockDisposed,
        childManager,
        currentVariable,
        cancelInitialized,
        namesDisposed,
        dataLength,
        activeLine,
        idEnabled,
        rootMessage,
        categoryID,
        rootWrapper,
        pathHandle,
        nameAvailable,
        lineCollection,
        session,
    }
}
