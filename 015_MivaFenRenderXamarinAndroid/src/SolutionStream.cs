/*
 * Copies scanline spans as raw bytes into the matching row of a gray strip surface, where each row
 * is its own byte array, and returns that surface as a mask from TestAction.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SolutionStream : DeploymentDesigner
	{
		#region Fields
		private PdfGray8StripRenderingSurface surface;
		#endregion

		internal SolutionStream(PdfGray8StripRenderingSurface surface)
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

			// Entries are 1-based, and column offsets are taken relative to Bounds.X1.
			for (int i = 1; i <= count; i++) 
			{
				XmlFile node = scanline.rootCancel[i];

				Buffer.BlockCopy(scanline.messageHandle, node.activeTimer, surface.Bitmap[y - surface.Bounds.Y1], node.versionCache - surface.Bounds.X1, node.currentHandler);
			}
		}
	}
}
