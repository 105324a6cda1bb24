/*
 * Defines four named constants numbered consecutively from zero to three.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum EmulatorHelper
    {
        userDataList = 0,
        currentNode = 1,
        addressCache = 2,
        captionEnabled = 3
    }
}
