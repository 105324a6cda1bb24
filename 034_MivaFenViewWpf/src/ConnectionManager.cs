/*
 * Eleven-value enumeration numbered 0 to 10; ControlSite tags its two resize thumbs with
 * fontInitialized and parentAddress.
 */
namespace MivaFen.View.Wpf
{
    internal enum ConnectionManager
    {
        valuesEnabled = 0,
        optionsCollection,
        currentMessage,
        currentLog,
        firstId,
        parentFilter,
        colorHandle,
        fontInitialized,
        activeCategory,
        syncObject,
        parentAddress
    }
}
