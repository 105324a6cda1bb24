/*
 * Holds ushort lookup arrays. UpdateReference returns timerList[index] for an index up to and
 * including syncObjectCollection and 0 otherwise, so timerList needs at least syncObjectCollection
 * + 1 entries.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DriveDictionary
    {
        internal uint dataAvailable;
        internal ushort[] wrapperEnabled, timerList;
        internal uint syncObjectCollection;

        public DriveDictionary()
        {
        }

        internal ushort UpdateReference(ushort dataAvailable)
        {
            ushort result = 0;
            if (dataAvailable <= syncObjectCollection)
            {
                result = timerList[dataAvailable];
            }
            return result;
        }
    }
}
