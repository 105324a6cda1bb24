/*
 * Mutable pair of ints stored by MenuItemResolver. DisconnectForm reads and writes the first
 * value, and ResolveServer reads and writes the second.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PluginEventArgs
    {
        private int first;
        private int second;

        public PluginEventArgs()
        {
        }

        internal int DisconnectForm
        {
            get => first;
            set => first = value;
        }

        internal int ResolveServer
        {
            get => second;
            set => second = value;
        }
    }
}
