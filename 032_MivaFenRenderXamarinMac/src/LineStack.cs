/*
 * Declares five consecutive internal enumeration values, lineMap through querySet, numbered 0 to
 * 4.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum LineStack
    {
        lineMap=0,
        nextSession,
        nextAddress,
        rootOutput,
        querySet,
    }
}
