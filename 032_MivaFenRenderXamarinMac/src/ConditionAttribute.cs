/*
 * Looks up a ushort code in addressDisposed, bounded by sessionList.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConditionAttribute
    {
        internal uint firstGenerator;
        internal ushort[] childData;
        internal ushort[] addressDisposed;
        internal uint sessionList;

        public ConditionAttribute()
        {
        }

        internal ushort RebuildRegistry(ushort code)
        {
            ushort result = 0;
            // The bound is inclusive, so addressDisposed needs sessionList+1 entries. A code above
            // it, e.g. 11 with sessionList 10, yields 0.
            if (code <= sessionList)
                result = addressDisposed[code];
            return result;
        }
    }
}
