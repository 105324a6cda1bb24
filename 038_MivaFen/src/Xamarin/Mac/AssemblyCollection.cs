/*
 * Computes the 32-bit FNV-1a hash of a string's chars.
 */
#region using


#endregion

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// FNV hash algorithm.
    /// </summary>
    internal sealed class AssemblyCollection
    {
        /// <summary>
        /// FNV 32-bit hash algorithm.
        /// </summary>
        internal static uint InsertPath(string firstGenerator)
        {
            uint hash = 0;
            unchecked
            {
                if (firstGenerator != null)
                {
                    // Null keeps 0, while an empty string returns this offset basis.
                    hash = 2166136261u;
                    for (int i = 0; i < firstGenerator.Length; i++)
                    {
                        // Whole 16-bit chars are xored before the prime multiply, which wraps
                        // modulo 2^32 under unchecked.
                        hash = (hash ^ firstGenerator[i]) * (uint)16777619;
                    }
                }
            }
            return hash;
        }
    }
}
