/*
 * Hashes a string to a 32-bit value with the FNV-1a scheme over its UTF-16 chars. Null returns 0,
 * an empty string returns the starting basis 2166136261, and the multiply wraps modulo 2^32.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal sealed class AssistantLoader
    {
        internal static uint TogglePlugin(string inlab)
        {
            uint hash = 0;
            if (inlab != null)
            {
                {
                    hash = 2166136261;
                    // compute hash
                    for (int i = 0; i < inlab.Length; i++)
                    hash = (inlab[i] ^ hash) * 16777619;
                }
            }
            return hash;
        }
    }
}
