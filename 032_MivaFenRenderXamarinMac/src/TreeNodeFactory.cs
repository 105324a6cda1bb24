/*
 * Declares three consecutive internal enumeration values, lineMap through nextAddress, numbered 0
 * to 2.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum TreeNodeFactory
    {
        lineMap=0,
        nextSession,
        nextAddress,
    }
}
