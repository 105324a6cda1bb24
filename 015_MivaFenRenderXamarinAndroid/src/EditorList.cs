/*
 * Serves as a base renderer whose three virtual hooks do nothing, so a subclass adds behaviour by
 * overriding them. ServerTree calls RebuildView once per filled scanline and DisableDockingPane
 * once per span with coverage values.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EditorList
    {

        internal FileService versionHandle;


        internal bool generatorSet;


        internal virtual void RebuildView(PageService scanline)
        {
        }


        internal virtual void DisableDockingPane(int x, int y, int count, int[] values, int valuesOffset, byte[] data, int flags)
        {
        }

        internal virtual void CloseDisk(PdfRenderingSurface surface, int arg1, int arg2, int arg3, int arg4, int arg5, int arg6, byte[] data, int flags)
        {
        }

    }

}
