/*
 * Holds a gray surface at one byte per pixel, which SplitIcon exposes as the mask. Solid spans are
 * filled by copying raw bytes straight into its bitmap, not by calling into previousVersion.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class FileService : OutlineCollection
	{
		private PdfGray8RenderingSurface previousSession;

        internal FileService(PdfGray8RenderingSurface wrapper)
		{
			previousSession = wrapper;
		}

		internal override IMaskRenderingSurface SplitIcon()
		{
			return previousSession;
		}

        // draws solid mono
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;

			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute managerEmulator = wrapper.versionAvailable[i];
				// Each span copies pathEnabled bytes, starting at index sessionSet of firstQuery,
				// to offset (AttachDialog - Y1) * Width + (x - X1) of the flat bitmap.
				Buffer.BlockCopy(wrapper.firstQuery, managerEmulator.sessionSet, this.previousSession.Bitmap, (managerHeader - this.previousSession.Bounds.Y1) * this.previousSession.Width + (managerEmulator.wrapper - this.previousSession.Bounds.X1), managerEmulator.pathEnabled);
			}
		}
	}
}
