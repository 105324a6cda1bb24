/*
 * Hashes a string with 32-bit FNV-1a, mixing in each whole UTF-16 char and letting products wrap
 * modulo 2^32; null yields 0, empty yields 2166136261.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an internal class.
    /// </summary>
    internal sealed class PluginAttribute
    {
        internal static uint FindTemplate(string value)
        {
            uint hash = 0;
            if (value != null)
            {
                hash = 2166136261u;
                for (int i = 0; i < value.Length; ++i)
                {
                    hash = (value[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
    }
}
