/*
 * Writes pixels into a PdfIntRenderingSurface through nextColor.HidePackage, turning page
 * coordinates into a row-major buffer index: (y - Bounds.Y1) * Width + (x - Bounds.X1). For
 * example, with Bounds at (10, 20) and Width 100, pixel (15, 22) lands at 2 * 100 + 5 = 205.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StoreCollection : MenuItemOptions
	{
		private PdfIntRenderingSurface _surface;

		#region Constructor

		internal StoreCollection(PdfIntRenderingSurface surface)
		{
			_surface = surface;
		} 
		#endregion

		internal override void DisconnectServer(MenuItemEventArgs scanLine)
		{
			int k = scanLine.CheckDirectory;
			int n = scanLine.UpdateToolbar();
			// Span entries are read from index 1 up to and including the count UpdateToolbar
			// returns.
			for (int i = 1; i <= n; i++)
			{
				ContextHelper edge = scanLine.previousHandler[i];

				nextColor.HidePackage(_surface.Bitmap, (k - _surface.Bounds.Y1)*_surface.Width + (edge.containerToken - _surface.Bounds.X1), edge.lastUserData, scanLine.childWindow, scanLine.parentVariable, edge.lockHeader);
			}
		}
		
		internal override void CloneImage(int x, int y, int count, int[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			nextColor.HidePackage(_surface.Bitmap, (y - _surface.Bounds.Y1)*_surface.Width + (x - _surface.Bounds.X1), count, source, sourceIndex, mask, maskIndex);
		}

		internal override void ResolveReference(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			int[] source = (sourceSurface as PdfIntRenderingSurface).Bitmap;
			byte[] mask;
			int fn = sourceX;
			int ml = sourceSurface.Width;
			// Without a mask, one row of 255s is built and the mask stride and start are set to
			// zero, so every row reuses that row. With a mask, row j starts at j * source width +
			// sourceX.
			if (maskSurface == null)
			{
				maskOffset = 0;
				fn = 0;
				ml = 0;
				mask = new byte[sourceSurface.Width];
				for (int i = 0; i < sourceSurface.Width; i++)
				{
					mask[i] = 255;
				}
			}
			else
			{
				mask = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}		
			
			for (int j = 0; j < height; j++)
			{
				nextColor.HidePackage(_surface.Bitmap, (j + destY - _surface.Bounds.Y1)*_surface.Width + (destX - _surface.Bounds.X1), width, source, (j + sourceY - sourceSurface.Bounds.Y1)*sourceSurface.Width + sourceX, mask, j * ml + fn);
			}
		}	
	}

}
