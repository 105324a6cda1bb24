/*
 * Five members with consecutive values zero through four, starting at C.
 */
namespace MivaFen.Mono
{
    internal enum RegistryQueue
    {
        C = 0,
        A,
        B,
        D,
        E
    }
}
