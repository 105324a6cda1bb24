/*
 * Internal enumeration of five members with distinct values 0 through 4.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum SolutionEventArgs
    {
        activeContainer = 0,
        versionToken = 1,
        activeWrapper = 2,
        keywordsLength = 3,
        colorHandle = 4
    }
}
