/*
 * Pairs two ActivatorSerializer references set only by the constructor; IncreaseTreeNode returns
 * the first and UnregisterConfig the second, with nothing computed in between.
 */
namespace MivaFen.Xamarin.Mac
{
    internal sealed class MemoryType
    {
        private ActivatorSerializer first;
        private ActivatorSerializer second;

        internal MemoryType(ActivatorSerializer first, ActivatorSerializer second)
        {
            this.first = first;
            this.second = second;
        }


        internal ActivatorSerializer IncreaseTreeNode()
        {
            return first;
        }

        internal ActivatorSerializer UnregisterConfig()
        {
            return second;
        }
    }
}
