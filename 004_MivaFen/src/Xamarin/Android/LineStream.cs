/*
 * Applies a menu provider to a font and container, but only when the view site's options have
 * ExtractDisk set. It uses the provider stored in the options, or else builds one with
 * MenuProvider.RemoveStream.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class LineStream : GroupEditor
    {
        public LineStream()
        {
        }

        public bool NavigateMenuItem(ViewSite versionCache, OtfFont rootContainer, ActivatorSerializer containerCache)
        {
            PathSite p = (PathSite)versionCache.TestOptions;
            if (!p.ExtractDisk)
            {
                return false;
            }
            bool loop = true;
            MenuProvider gsubLookup = null;
            // The loop body runs exactly once, because loop is cleared on entry and never set
            // again. The method returns false when neither source yields a provider.
            while (loop)
            {
                loop = false;
                gsubLookup = p.EnableMenu;
                if (gsubLookup == null)
                {
                    gsubLookup = MenuProvider.RemoveStream(versionCache, rootContainer);
                    if (gsubLookup == null)
                    {
                        return false;
                    }
                }
            }
            gsubLookup.SortContext(rootContainer, containerCache);
            return true;
        }
    }
}
