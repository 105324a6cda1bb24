/*
 * Three consecutive values 0 to 2, with an explicit int base that matches the enum default.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum AssemblyCollection : int
    {
        versionCache = 0,
        rootContainer = 1,
        containerCache = 2,
    }
}
