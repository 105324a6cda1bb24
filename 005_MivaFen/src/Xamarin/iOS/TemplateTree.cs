/*
 * Four named values, 2 through 5; the default value 0 has no name.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum TemplateTree
    {
        timerList = 2,
        reasonLength = 3,
        categoryAvailable = 4,
        nameSet = 5
    }
}
