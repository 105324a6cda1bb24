/*
 * Four channel positions, read as byte indices and as shift counts.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum EmulatorType
    {
        firstLock = 0,
        lastSession = 1,
        firstContainer = 2,
        activeFilter = 3
    }
}
