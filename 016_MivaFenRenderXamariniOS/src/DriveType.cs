/*
 * Hashes a string to 32 bits with FNV-1a over its UTF-16 chars; a null string returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal sealed class DriveType
    {
        internal static uint SaveNode(string keywordsAvailable)
        {
            uint lastUserData = default;
            if (keywordsAvailable != null)
            {
                lastUserData = 2166136261;
                int namesCount = 0;
                while (namesCount < keywordsAvailable.Length)
                {
                    // Each char is XORed in and then multiplied by the FNV prime, with the product
                    // wrapping modulo 2^32.
                    lastUserData = ((keywordsAvailable[namesCount] ^ lastUserData) * 16777619);
                    ++namesCount;
                }

            }

            return lastUserData;
        }
    }
}
