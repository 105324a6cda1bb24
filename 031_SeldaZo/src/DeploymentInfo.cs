/*
 * Draws into a strip surface that holds one int per pixel in an array per row, so colours reach
 * activeFont.ReduceResource unconverted and offsets are plain pixel columns. NavigateDialog draws
 * the spans of one scan line, ChangeDialog one row of given colours, and TestGroup composites a
 * group surface row by row under an optional mask.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DeploymentInfo : ConnectionType
    {
        PdfStripRenderingSurface<int> surface;

        internal DeploymentInfo(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void NavigateDialog(PageSettings line)
        {
            int id = line.EditPath;
            int count = line.IncreaseNode();

            // Span entries are read from index 1 through count inclusive, each on row id at column
            // di.firstFont minus Bounds.X1.
            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];

                activeFont.ReduceResource(this.surface.Bitmap[id - this.surface.Bounds.Y1], di.firstFont - this.surface.Bounds.X1,
                    di.categoryMap, line.childValues, line.pathInstance, di.fontInstance);
            }
        }

        internal override void ChangeDialog(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
        {
            // Needs no staging buffer: the caller's colors array and colorsOffset go through as
            // given.
            this.activeFont.ReduceResource(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1,
                count, colors, colorsOffset, alpha, alphaOffset);
        }

        internal override void TestGroup(PdfRenderingSurface groupSurface, int groupX, int groupY, int width, int height,
            int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            var groupBits = ((PdfStripRenderingSurface<int>)groupSurface).Bitmap;

            var group_offset = groupX;
            // With use_mask at 0 every row reads maskBits[0], the single all-opaque row built
            // below; with a mask it is 1, so each row picks its own mask row, offset by groupX.
            var use_mask = 0;
            byte[][] maskBits;

            if (mask == null)
            {
                group_offset = 0;

                maskBits = new byte[1][];
                maskBits[0] = new byte[groupSurface.Width];

                for (int i = 0; i < maskBits[0].Length; i++)
                {
                    maskBits[0][i] = 255;
                }
            }
            else
            {
                use_mask = 1;
                maskBits = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.activeFont.ReduceResource(this.surface.Bitmap[row + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1,
                    width, groupBits[row + groupY - groupSurface.Bounds.Y1], groupX, maskBits[row * use_mask], group_offset);
            }
        }
    }
}
