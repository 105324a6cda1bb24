/*
 * Writes FormQueue runs into a flat grey surface with System.Buffer.BlockCopy, one byte per pixel,
 * and returns that surface from LoadSelection as a mask.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuType : ResourceQueue
	{
		PdfGray8RenderingSurface containerHandle;
		  
		internal MenuType(PdfGray8RenderingSurface pdfRenderingSurface) : base()
		{
			this.containerHandle = pdfRenderingSurface;
		}

		internal override IMaskRenderingSurface LoadSelection()
		{
			return this.containerHandle;
		}

		internal override void DisconnectBookmark(FormQueue queueInfo)
		{
			int y = queueInfo.OrderContext; 
			int sceneCount = queueInfo.JoinConfig();
			for (int j = 1; j <= sceneCount ; j++)
			{
				OutlineProvider lineInfo = queueInfo.managerHandle[j];
				// The destination index is the flattened (y - Y1) * Width + (lockHeader - X1);
				// lastVariable bytes come from activeTimer, starting at activeSession.
				System.Buffer.BlockCopy(
						queueInfo.activeTimer, 
						lineInfo.activeSession,
						this.containerHandle.Bitmap,
						(y - this.containerHandle.Bounds.Y1) * this.containerHandle.Width 
							+ (lineInfo.lockHeader - this.containerHandle.Bounds.X1),
						lineInfo.lastVariable
						);
			}
		
		}
	}
}
