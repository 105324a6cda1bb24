/*
 * Declares four consecutive internal enumeration values, lineMap through rootOutput, numbered 0 to
 * 3.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum FileList
    {
        lineMap=0,
        nextSession,
        nextAddress,
        rootOutput,
    }
}
