/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 chars; null hashes to zero, and an empty
 * string to the offset basis 2166136261.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal sealed class PackageEventArgs
    {
        internal static uint BuildDockingPane(string optionsDisposed)
        {
            uint hashResult = default;
            if (optionsDisposed != null)
            {
                hashResult = 2166136261;
                int length = optionsDisposed.Length;
                int index = 0;
                while (index < length)
                {
                    // Each whole char is XORed in rather than each byte, and the product wraps
                    // modulo 2^32 under unchecked arithmetic.
                    hashResult = (optionsDisposed[index] ^ hashResult) * 16777619;
                    index++;
                }
            }
            return hashResult;
        }
    }
}
