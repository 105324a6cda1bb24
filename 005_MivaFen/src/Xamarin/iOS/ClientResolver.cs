/*
 * Enum members carry explicit values two through five, so casting zero or one yields an unnamed
 * value.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ClientResolver
    {
        previousMessage = 2,
        firstColor = 3,
        generatorList = 4,
        queryInstance = 5
    }
}
