/*
 * Writes coverage-blended spans and rectangular blocks into the pixel array of one
 * PdfIntRenderingSurface, handing each run to colorDisposed.SplitReference. Every destination
 * index turns surface coordinates into a position in the flat, row-major bitmap by subtracting the
 * surface bounds' origin.
 */
using MivaFen;
using MivaFen.Rendering;
using System.Drawing;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	#region LineToken

	internal class LineToken : ToolboxEditor
	{
		#region Fields

		private PdfIntRenderingSurface targetSurface;

		#endregion

		#region Construstors

		internal LineToken(PdfIntRenderingSurface surface)
            : base()
		{
            targetSurface = surface;
		}

		#endregion

        #region Methods

        internal override void HideBuilder(DockingPaneStream scanline)
		{
            // Destination index is (y - Y1) * Width + (x - X1); with bounds starting at (10, 20)
            // and Width 100, the pixel (15, 22) maps to 2 * 100 + 5 = 205.
            int y = scanline.NavigateAspect;
			int spanCount = scanline.OrderImage();
			// Spans are read from index 1 through spanCount inclusive, so slot 0 of pathPosition
			// is never used here.
			for (int xx = 1; xx <= spanCount ; xx++)
			{
				BookmarkTree span = scanline.pathPosition[xx];
                colorDisposed.SplitReference(targetSurface.Bitmap, (y - targetSurface.Bounds.Y1) * targetSurface.Width + (span.versionAvailable - targetSurface.Bounds.X1), span.generator, scanline.urlToken, scanline.nameCollection, span.parentCaption);
			}
		}

        internal override void ListProject(int xx, int y, int length, int[] colors, int colorIndex, byte[] covers, int coverIndex)
        {
            colorDisposed.SplitReference(targetSurface.Bitmap, (y - targetSurface.Bounds.Y1) * targetSurface.Width + (xx - targetSurface.Bounds.X1), length, colors, colorIndex, covers, coverIndex);
        }

        /// <summary>
        /// Copies a width by height block of another integer surface to (xx, y), one row per
        /// SplitReference call, with each row's coverage read from the mask.
        /// </summary>
        internal override void FormatBookmark(PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height, int xx, int y, IMaskRenderingSurface sMask, int maskX)
        {
            int[] pBGRA = (surface as PdfIntRenderingSurface).Bitmap;
            int xx8 = sourceX;
            int xx8Step = surface.Width;
            byte[] pMask8;
            // With no mask, one row of full coverage (255) is built, and a row step of 0 makes
            // every row reuse it.
            if (sMask == null)
            {
                xx8 = 0;
                xx8Step = 0;
                byte[] tmpbuffer = new byte[surface.Width];
                for (int i = 0 ; i < surface.Width; i++)
                {
                    tmpbuffer[i] = 255;
                }
                pMask8 = tmpbuffer;
            }
            else
            {
                pMask8 = (sMask as PdfGray8RenderingSurface).Bitmap;
            }


			
            for (int yy = 0; yy < height; yy++)
            {
                // The source row index is offset by the source surface's Y1; the mask row is yy *
                // xx8Step + xx8, which counts from the mask's first row.
                colorDisposed.SplitReference(targetSurface.Bitmap, ((yy + y) - targetSurface.Bounds.Y1) * targetSurface.Width + (xx - targetSurface.Bounds.X1), width, pBGRA, (yy + sourceY - surface.Bounds.Y1) * surface.Width + sourceX, pMask8, yy * xx8Step + xx8);
            }
            
        }
		#endregion

	}

	#endregion
}
