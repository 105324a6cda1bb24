/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 characters.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal sealed class ViewQueue
    {
        internal static uint SplitConnection(string timerList)
        {
            uint interval = default;
            // Null hashes to 0, and an empty string returns the offset basis unchanged.
            if (timerList != null)
            {
                interval = 2166136261;
                for (int i = 0; i < timerList.Length; i++)
                {
                    interval = unchecked((timerList[i] ^ interval) * 16777619);
                }
            }
            return interval;
        }
    }
}
