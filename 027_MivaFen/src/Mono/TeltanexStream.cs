/*
 * Twenty-four members A through X with explicit values zero to twenty-three, each one less than
 * its letter's position, so casting any int from 0 to 23 yields a named member.
 */
namespace MivaFen.Mono
{
    internal enum TeltanexStream
    {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
        E = 4,
        F = 5,
        G = 6,
        H = 7,
        I = 8,
        J = 9,
        K = 10,
        L = 11,
        M = 12,
        N = 13,
        O = 14,
        P = 15,
        Q = 16,
        R = 17,
        S = 18,
        T = 19,
        U = 20,
        V = 21,
        W = 22,
        X = 23
    }
}
