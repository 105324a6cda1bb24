/*
 * Exposes a one-byte-per-pixel grey mask surface through DeployDevice and fills it by copying each
 * coverage run's bytes straight into the row for the scanline.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
	class StoreFactory:SymbolResolver
	{
		PdfGray8StripRenderingSurface surface;
		
		internal StoreFactory(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface DeployDevice()
		{
			return surface;
		}
		
		internal override void RebuildForm(
			BuilderEventArgs format)
		{
			
			int y= format.ReduceWindow;
			
			int numrun= format.SelectFunction();

			SymbolDictionary currentRun;
			for(int i=1;i<=numrun;i++)
			{
				currentRun = format.logCollection[i];
				// Copies parentContainer bytes from childFilter at uriCount to column
				// timerPosition-X1; BlockCopy throws if either range runs past its array.
				System.Buffer.BlockCopy(format.childFilter, currentRun.uriCount,surface.Bitmap[y-surface.Bounds.Y1],currentRun.timerPosition-surface.Bounds.X1,currentRun.parentContainer);
			}
		}
	}
}
