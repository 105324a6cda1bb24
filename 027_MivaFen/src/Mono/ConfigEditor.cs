/*
 * Enumeration of five members with implicit values zero through four.
 */
namespace MivaFen.Mono
{
    internal enum ConfigEditor
    {
        C,
        A,
        B,
        D,
        E
    }
}
