/*
 * Repeats the first three names of ConfigOptions with the same values, 0 to 2.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ProjectHelper
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
    }
}
