/*
 * Computes the 32-bit FNV-1a hash of a string, mixing in each UTF-16 char whole rather than byte
 * by byte; null returns 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal sealed class AssemblyStream
    {
        internal static uint ClearResource(string text)
        {
            uint hash = default;

            if (text != null)
            {
                // Empty text returns this basis unchanged.
                hash = 2166136261;

                int index = 0;

                while (index < text.Length)
                {
                    hash = (text[index] ^ hash) * 16777619;

                    ++index;
                }
            }

            return hash;
        }
    }
}
