/*
 * Declares an internal enum whose five members take implicit values 0 through 4.
 */
namespace MivaFen.Xamarin.iOS
{
    enum ActionResolver
    {
        nameInstance,
        queryInstance,
        childFont,
        colorEnabled,
        rootCaption
    }
}
