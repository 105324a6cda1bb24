namespace MivaFen.Render.Mono
{
    ////this represents a slice within a horizontal scanline.
    ////we work on just these slices.
    internal class ContextInvoker
    {
        ////the start pixel, of the horizontal scanline slice. 
        internal int parentUserData;
        ////the width (in pixels) of this horizontal scanline/ horizontal strip.
        internal int urlEnabled;
        ////the pixel index (start pixel into the targetscanlineraster array) of current horizontal scanline/horizontal strip.
        internal int categoryHeader;
    }
}
