/*
 * Enumeration of five members in which E is pinned to 3 and so shares D's value.
 */
namespace MivaFen.Mono
{
    internal enum AssemblyLoader
    {
        C,
        A,
        B,
        D,
        /// <summary>
        /// Explicitly 3, so E compares equal to D and the two cannot both be switch cases.
        /// </summary>
        E = 3
    }
}
