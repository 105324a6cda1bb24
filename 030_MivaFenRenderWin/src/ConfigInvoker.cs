/*
 * Fills a range of a byte array with one repeated value.
 */
namespace MivaFen.Render.Win
{
    class ConfigInvoker
    {
        
        internal static void CleanFunction(byte[] activeMessage, int nextReason, byte activeLock, int caption)
        {
            // A count of zero or less writes nothing; running past the array's end throws.
            for (int index = 0; index < caption; index++)
            {
                activeMessage[nextReason + index] = activeLock;
            }
        }
    }
}
