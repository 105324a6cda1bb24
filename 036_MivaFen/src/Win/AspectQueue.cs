/*
 * Groups four fixed-size arrays: three of 17 entries (int, short, short) and one int array of 256.
 */
namespace MivaFen.Win
{
    internal class AspectQueue
    {
        internal int[] previousMessage = new int[17];
        internal short[] wrapperInitialized = new short[17];
        internal short[] fontCollection = new short[17];
        internal int[] handlerDisposed = new int[256];

    }

}
