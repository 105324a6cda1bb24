/*
 * Enum members use non-contiguous explicit values 5, 7, 9, 10 and 12, so zero, the default, has no
 * name.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum StreamType
    {
        previousMessage = 5,
        firstColor = 7,
        generatorList = 9,
        queryInstance = 10,
        nextCategory = 12
    }
}
