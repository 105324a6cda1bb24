/*
 * Holds one pair of ints, used as a slot entry by ResourceSerializer.
 */
namespace MivaFen.Wpf
{
    internal class PluginSerializer
    {
        int firstValue;
        int secondValue;

        internal int UnregisterPane
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal int DisposeMemory
        {
            get { return secondValue; }
            set { secondValue = value; }
        }
    }
}
