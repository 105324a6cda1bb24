/*
 * Fills a run of bytes in an array with one repeated value.
 */
namespace MivaFen.Render.Win
{
    internal class EditorContext
    {
        internal static void FreeTreeNode(byte[] buffer, int offset, byte value, int count)
        {
            // A zero or negative count writes nothing.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
