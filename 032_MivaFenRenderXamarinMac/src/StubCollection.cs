/*
 * Computes a 32-bit FNV-1a hash of a string, and returns 0 for null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal sealed class StubCollection
    {

        // FNV-1a hashing algorithm
        internal static uint AllocateRegistry(string generatorCollection)
        {
            uint hash = 0;
            // Null skips the offset basis entirely, so it hashes to 0.
            if (generatorCollection != null)
            {
                hash = 0x811c9dc5;
                for (int i = 0; i < generatorCollection.Length; i++)
                {
                    // Each UTF-16 char is XORed in whole rather than byte by byte, and the product
                    // wraps modulo 2^32.
                    hash = (generatorCollection[i] ^ hash) * 0x1000193;
                }
            }
            return hash;
        }
    }
}
