/*
 * Struct holding only integer constants, with no instance data, so it acts as a named group of
 * values.
 */
namespace MivaFen.Mono
{
    internal struct DiskSite
    {
        internal const int C = 1651532643;
        internal const int A = 1919251299;
        internal const int B = 1667523942;
        internal const int D = 1668246642;
        internal const int E = 1668112752;
        internal const int F = 1785737827;
        /// <summary>
        /// G, K and Q all equal zero, and J and R both equal one, so a switch can list only one
        /// constant from each of these groups as a case.
        /// </summary>
        internal const int G = 0;

        internal const int H = 17;
        internal const int I = 16;
        internal const int J = 1;
        internal const int K = 0;
        internal const int L = 1919251300;
        internal const int M = 1718909296;
        internal const int N = 1785737760;
        internal const int O = 1768449138;
        /// <summary>
        /// P is 7 and S is 256, both small values set among the large ones.
        /// </summary>
        internal const int P = 7;
        internal const int Q = 0;
        internal const int R = 1;
        internal const int S = 256;
        internal const int T = 1685074537;
        internal const int U = 1785737832;
        internal const int V = 1783636000;
        internal const int W = 1885564018;
        internal const int X = 1920099697;
        internal const int Y = 1919251232;
        internal const int Z = 1970433056;
        internal const int AA = 1970628964;
        internal const int AB = 1969843814;
        internal const int AC = 1969451892;
        /// <summary>
        /// The large values are exact 32-bit integers; since they are const, changing one only
        /// affects callers once they are recompiled.
        /// </summary>
        internal const int AD = 2020437024;
    }
}
