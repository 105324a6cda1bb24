/*
 * Draws onto a strip surface of int pixels, so spans go to nodeCache.ConnectForm without any color
 * conversion. PrintDockingPane draws a scanline's 1-based entries, and UpdateQueue passes the
 * caller's int span straight through. FindCommand copies a rectangle row by row from another int
 * strip surface, with coordinates on both sides made relative to their own Bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseFactory : DeploymentDesigner
	{
		#region Fields
		private PdfStripRenderingSurface<int> surface;
		#endregion

		internal DatabaseFactory(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}


		internal override void PrintDockingPane(MenuItemDesigner scanline)
		{
			int y = scanline.SplitXmlFile;

			int count = scanline.UncheckPane();

			for (int i = 1; i <= count; i++) 
			{
				XmlFile document = scanline.rootCancel[i];

				nodeCache.ConnectForm(surface.Bitmap[y - surface.Bounds.Y1], document.versionCache - surface.Bounds.X1,
					document.currentHandler, scanline.rootReason, scanline.messageHandle, document.activeTimer);
			}
		}

		internal override void UpdateQueue(int x, int y, int length, int[] source, int offset, byte[] mask, int maskOffset)
		{
			this.nodeCache.ConnectForm(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, length, source, offset, mask, maskOffset);
		}

		internal override void FindCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			int[][] drawArea = (source as PdfStripRenderingSurface<int>).Bitmap;

			int drawOffset = sourceX;

			int maskInc = 0;

			byte[][] maskRef = null;

			// With no mask, one row of 255s, source.Width long, is shared by every row (maskInc 0)
			// and read from offset 0. Otherwise row i of the gray strip mask is read at offset
			// sourceX.
			if (mask == null)
			{
				maskOffset = 0;

				drawOffset = 0;

				maskRef = new byte[1][];

				maskRef[0] = new byte[source.Width];
				
				int c = 0;
				while (c < maskRef[0].Length)
				{
					maskRef[0][c] = 255;
					c++;
				}
			}
			else
			{
				maskInc = 1;

				maskRef = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.nodeCache.ConnectForm(this.surface.Bitmap[i + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width,
					drawArea[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRef[i*maskInc], drawOffset);
			}
		}
	}
}
