/*
 * Defines an internal enum with three named integer values, 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal enum WindowToken
    {
        activeNames = 0,
        colorHeader = 1,
        versionSet = 2
    }
}
