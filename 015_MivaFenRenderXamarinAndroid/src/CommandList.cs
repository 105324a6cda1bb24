/*
 * Writes the runs of a FormQueue straight into a grey strip surface with System.Buffer.BlockCopy,
 * one byte per pixel, and returns that same surface from LoadSelection as a mask.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class CommandList : ResourceQueue
	{
		PdfGray8StripRenderingSurface containerHandle;
		  
		internal CommandList(PdfGray8StripRenderingSurface pdfRenderingSurface) : base()
		{
			this.containerHandle = pdfRenderingSurface;
		}

		internal override IMaskRenderingSurface LoadSelection()
		{
			// Returns the target surface itself, so callers get the very bitmap that
			// DisconnectBookmark writes into.
			return this.containerHandle;
		}

		internal override void DisconnectBookmark(FormQueue queueInfo)
		{
			int y = queueInfo.OrderContext; 
			int sceneCount = queueInfo.JoinConfig();
			for (int j = 1; j <= sceneCount ; j++)
			{
				OutlineProvider lineInfo = queueInfo.managerHandle[j];
				// Copies lastVariable bytes from activeTimer, starting at activeSession, into row
				// y - Bounds.Y1 at column lockHeader - Bounds.X1.
				System.Buffer.BlockCopy(
						queueInfo.activeTimer, 
						lineInfo.activeSession,
						this.containerHandle.Bitmap[y - this.containerHandle.Bounds.Y1],
						lineInfo.lockHeader - this.containerHandle.Bounds.X1,
						lineInfo.lastVariable
						);
			}
		
		}
	}
}
