/*
 * Holds two uint values computed for a glyph sequence, one for each entry of
 * ControlSite.queryInitialized, and tests two such pairs for equality. FileTree only adds a type
 * over ComponentInfo.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class VectorEventArgs
    {
        public VectorEventArgs()
        {
            firstWindow = new uint[2];
        }
        internal void OpenDisk(OtfFont font, int[] glyphs, uint state)
        {
            for (uint i = 0u; i < 2; i++)
            {
                // state is passed by ref, so the second call starts from what the first left.
                MenuItemService.DisconnectBookmark(font, ControlSite.queryInitialized[(int)i], glyphs, ref state, out this.firstWindow[(int)i]);
            }
        }
        internal bool SplitDirectory(VectorEventArgs other)
        {
            if (this.firstWindow[0] == other.firstWindow[0])
            {
                return this.firstWindow[1] == other.firstWindow[1];
            }
            return false;
        }
        internal uint[] firstWindow;
    }
    class FileTree : ComponentInfo
    {
        public FileTree()
        {

        }
    }
}
