/*
 * Flags enumeration with a single named bit, fontHeader, valued 1.
 */
namespace MivaFen.Xamarin.Mac
{
    [System.FlagsAttribute]
    internal enum ContextScope
    {
        fontHeader = 1,
    }
}
