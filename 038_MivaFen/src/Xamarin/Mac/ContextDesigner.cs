/*
 * Five names over values 0–3; sessionList and nextOptions both equal 3.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ContextDesigner
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 3
    }
}
