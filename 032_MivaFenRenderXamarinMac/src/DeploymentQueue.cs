namespace MivaFen.Render.Xamarin.Mac;

/// <summary>
/// String hashing helper.
/// </summary>
internal sealed class DeploymentQueue
{
    /// <summary>
    /// Computes the 32-bit FNV-1a hash of a string.
    /// </summary>
    /// <param name="s">String to hash.</param>
    /// <returns>The hash, or 0 when the string is null.</returns>
    internal static uint NavigateStream(string s)
    {
        // A null string hashes to 0.
        uint hash = default;

        if (s != null)
        {
            // The empty string returns this starting value unchanged.
            hash = 2166136261;
            for (int i = 0; i < s.Length; ++i)
            {
                // Each UTF-16 code unit is mixed in whole rather than byte by byte. In an
                // unchecked context the multiply wraps modulo 2^32.
                hash = (((uint)s[i]) ^ hash) * 16777619;
            }
        }

        return hash;
    }
}
