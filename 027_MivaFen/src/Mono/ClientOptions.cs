/*
 * Groups integer constants in a struct with no instance fields, so it serves only as a named
 * container for these values.
 */
namespace MivaFen.Mono
{
    internal struct ClientOptions
    {
        /// <summary>
        /// Most short constants are negative; C, M and AJ are the positive exceptions, while every
        /// int constant here is zero or greater.
        /// </summary>
        internal const short A = -173;
        internal const short B = -174;
        internal const short D = -156;
        internal const short E = -157;
        internal const short F = -39;
        internal const short G = -110;
        internal const short C = 2;
        internal const int H = 2;
        internal const int I = 1;
        internal const int J = 38;
        /// <summary>
        /// K, L and AB all hold 65535, which is also ushort.MaxValue.
        /// </summary>
        internal const int K = 65535;
        internal const int L = 65535;
        internal const short W = -169;
        internal const short X = -168;
        internal const short Y = -161;
        internal const short Z = -160;
        internal const short AA = -159;
        internal const int AB = 65535;
        internal const short AC = -163;
        internal const short AD = -164;
        internal const short M = 1;
        internal const short AE = -162;
        /// <summary>
        /// N, O and P run 0, 1, 2; AO, AP and AQ repeat the same three values.
        /// </summary>
        internal const int N = 0;
        internal const int O = 1;
        internal const int P = 2;
        /// <summary>
        /// Q, R, S, T and U are distinct powers of two, so any of them can be OR-ed together
        /// without overlapping bits.
        /// </summary>
        internal const int Q = 8;
        internal const int R = 1;
        internal const int S = 4;
        internal const int T = 2;
        internal const int U = 16;
        internal const short AF = -175;
        internal const short AG = -177;
        internal const short AH = -109;
        internal const short AI = -111;
        internal const short AJ = 6;
        internal const short AK = -112;
        /// <summary>
        /// AL = 31 has the low five bits set, while V and AS = 7 have the low three set.
        /// </summary>
        internal const int AL = 31;
        internal const int AM = 3;
        internal const int V = 7;
        internal const int AN = 5;
        internal const int AO = 0;
        internal const int AP = 1;
        internal const int AQ = 2;
        internal const int AR = 0;
        internal const int AS = 7;
        /// <summary>
        /// Being const, each value is compiled into its use sites, so editing one changes callers
        /// only once they are rebuilt.
        /// </summary>
        internal const short AT = -171;
    }
}
