/*
 * Four image modes, valued zero through three in order.
 */
namespace MivaFen.Wpf
{
    internal enum ImageMode
    {
        Mode0,
        Mode1,
        Mode2,
        Mode3,
    }
}
