/*
 * Five members with implicit values zero through four, starting at C.
 */
namespace MivaFen.Mono
{
    internal enum StubType
    {
        C,
        A,
        B,
        D,
        E
    }
}
