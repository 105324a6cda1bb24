namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// PackageTable class.
    /// </summary>
    internal sealed class PackageTable
    {
        /// <summary>
        /// Generate ID of string using 32-bit FNV-1a algorithm.
        /// </summary>
        internal static uint CloneTreeNode(string text)
        {
            // Null text hashes to 0; empty text gives the FNV offset basis, since the loop does
            // not run.
            uint result = 0;

            if (text != null)
            {
                result = 2166136261u;
                for (int i = 0; i < text.Length; ++i)
                {
                    // uint arithmetic wraps modulo 2^32, which the hash relies on; in a checked
                    // context this would throw instead.
                    result = (text[i] ^ result) * 16777619u;
                }
            }
            return result;
        }          
    }
}
