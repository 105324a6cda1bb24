/*
 * Values run from -1 to 6; B, not A, has the default value zero.
 */
namespace MivaFen.Mono
{
    internal enum MenuItem
    {
        A = -1,
        B = 0,
        C = 1,
        D = 2,
        E = 3,
        F = 4,
        G = 5,
        H = 6
    }
}
