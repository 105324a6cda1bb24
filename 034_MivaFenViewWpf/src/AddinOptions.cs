/*
 * Five-value internal enumeration numbered 0 to 4.
 */
namespace MivaFen.View.Wpf
{
    internal enum AddinOptions
    {
        valuesEnabled = 0,
        optionsCollection,
        currentMessage,
        currentLog,
        firstId
    }
}
