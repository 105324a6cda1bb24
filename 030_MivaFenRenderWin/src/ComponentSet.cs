/*
 * Base with empty virtual hooks. InsertStream, FreeTextFile and CheckLine do nothing, ChangeFile
 * returns null and PublishAspect returns its argument unchanged. A subclass overrides only the
 * steps it needs.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ComponentSet
    {
        internal PartitionAttribute generatorToken;

        internal virtual void InsertStream(TreeNodeLoader loader)
        {
        }

        internal virtual void FreeTextFile(int x, int y, int count, int[] colors, int offset, byte[] data, int dataIndex)
        {
        }

        internal virtual void CheckLine(PdfRenderingSurface surface, int x, int y, int width, int height, int offsetX, int offsetY, IMaskRenderingSurface mask, int maskMode)
        {
        }


        internal virtual IMaskRenderingSurface ChangeFile()
        {
            return null;
        }

        internal virtual int PublishAspect(int value)
        {
            return value;
        }
    }
}
