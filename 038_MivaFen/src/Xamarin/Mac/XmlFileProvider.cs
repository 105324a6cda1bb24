/*
 * Five members with values 0 to 4, none shared.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum XmlFileProvider
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2,
        nextPath = 3,
        childManager = 4
    }
}
