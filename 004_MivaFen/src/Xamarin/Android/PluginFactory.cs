/*
 * Supplies default results for two virtual hooks: FreeDialog yields null and OpenNode yields
 * int.MaxValue for any input.
 */
namespace MivaFen.Xamarin.Android
{
    internal class PluginFactory
    {
        internal virtual byte[] FreeDialog(byte[] data)
        {
            return null;
        }

        internal virtual int OpenNode(byte[] data)
            {
            return int.MaxValue;
            }

        public PluginFactory()
        {
        }
    }
}
