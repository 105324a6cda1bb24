/*
 * Provides a static helper that fills a range of a byte array with one value.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides byte buffer helpers.
	/// </summary>
    class WindowTree
    {
        public WindowTree()
        {
        }

        /// <summary>
        /// Writes value into length bytes starting at startIndex.
        /// </summary>
        internal static void GeneratePlugin(byte[] sections, int startIndex, byte value, int length)
        {
            for (int i = 0; i < length; i++)
                sections[startIndex + i] = value;
        }
    }
}
