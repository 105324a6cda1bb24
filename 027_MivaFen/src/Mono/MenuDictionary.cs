/*
 * Twenty-one members numbered zero to twenty; G through K take implicit values 6 to 10.
 */
namespace MivaFen.Mono
{
    internal enum MenuDictionary
    {
        A = 0,
        B,
        C = 2,
        D = 3,
        E = 4,
        F = 5,
        G,
        H,
        I,
        J,
        K,
        L = 11,
        M = 12,
        N = 13,
        O = 14,
        P = 15,
        Q = 16,
        R = 17,
        S = 18,
        T = 19,
        U = 20
    }
}
