/*
 * Copies scanline spans as raw bytes into a gray surface stored as one flat row-major array of
 * surface.Width bytes per row, and returns that surface as a mask from TestAction.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FileInfo : DeploymentDesigner
	{
		#region Fields
		private PdfGray8RenderingSurface surface;
		#endregion

		internal FileInfo(PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}
		

		internal override IMaskRenderingSurface TestAction()
		{
			return surface;
		}

		internal override void PrintDockingPane(MenuItemDesigner scanline)
		{
			int y = scanline.SplitXmlFile;

			int count = scanline.UncheckPane();

			for (int i = 1; i <= count; i++) 
			{
				XmlFile document = scanline.rootCancel[i];
				
				// Index example: row 2, column 5 and width 100 give 2*100 + 5 = 205.
				Buffer.BlockCopy(scanline.messageHandle, document.activeTimer, surface.Bitmap, (y - surface.Bounds.Y1)*surface.Width + (document.versionCache - surface.Bounds.X1), document.currentHandler);
			}
		}
	}
}
