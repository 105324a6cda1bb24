/*
 * Five-value enumeration where E and F share 4 and compare equal.
 */
namespace MivaFen.Mono
{
    internal enum QueueHelper
    {
        A = 0,
        B,
        C = 2,
        D = 3,
        E = 4,
        F = 4
    }
}
