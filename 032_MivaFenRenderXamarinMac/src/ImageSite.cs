/*
 * Base class whose virtual hooks do nothing by default; LoadGroup returns 0 and leaves both ref
 * arguments unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ImageSite
    {
        public ImageSite()
        {
        }

        internal virtual int LoadGroup(ref double variableID, ref double categoryHeader)
        {
            return 0;
        }

        internal virtual void SelectBookmark(int variableID)
        {
        }
    }
}
