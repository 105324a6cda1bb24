/*
 * Four members with consecutive values zero through three.
 */
namespace MivaFen.Mono
{
    internal enum GroupAttribute
    {
        A = 0,
        B,
        C = 2,
        D
    }
}
