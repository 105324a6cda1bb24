/*
 * Declares four enum members valued zero through three; the first is also the default value.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum DialogProvider
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance
    }
}
