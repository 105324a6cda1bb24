/*
 * Six names over values 0–4; nextOptions and currentNames both equal 4.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum AssistantSettings
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4,
        currentNames = 4
    }
}
