/*
 * Holds five internal fields, including two ushort arrays that stay null until assigned.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class OutlineEventArgs
    {
        internal short versionCache;
        internal int rootContainer;
        internal int containerCache;
        internal ushort[] cancelEnabled;
        internal ushort[] outputList;
        public OutlineEventArgs()
        {
        }
    }
}
