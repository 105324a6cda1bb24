/*
 * Composites into a byte strip surface at three bytes per pixel, one array per row, so a span at x
 * starts at (x - Bounds.X1) * 3 in row y - Bounds.Y1. Colors reach PublishTeltanex on the
 * inherited previousVersion as packed ints, as four unpacked bytes from the shared pathEnabled
 * buffer, or as four-byte source pixels. Input therefore arrives at four bytes per pixel, while
 * the target offset is scaled by three.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ConnectionLayout : OutlineCollection
	{
		private PdfStripRenderingSurface<byte> wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// Scratch capacity is 65536 pixels at four bytes each, or 262144 bytes.
		/// </summary>
		private const int sessionSet = 1<<16;

		internal ConnectionLayout(PdfStripRenderingSurface<byte> wrapper)
		{
			this.wrapper = wrapper;
		    pathEnabled = new byte[sessionSet << 2];
		}

		// draw solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;

			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute managerEmulator = wrapper.versionAvailable[i];
				// With Bounds.X1 = 10, a span at x = 15 starts at byte (15 - 10) * 3 = 15 of its
				// row.
				previousVersion.PublishTeltanex(this.wrapper.Bitmap[managerHeader - this.wrapper.Bounds.Y1], (managerEmulator.wrapper - this.wrapper.Bounds.X1) * 3, managerEmulator.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerEmulator.sessionSet);
			}
		}

		// draw uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			// Bytes are laid out as bits 16-23, 8-15, 0-7, with the top byte last, and sessionSet
			// must not exceed 65536.
			for (int i = 0; i < sessionSet; i++)
			{
				this.pathEnabled[(i << 2) + 3] = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
				this.pathEnabled[i << 2] = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
				this.pathEnabled[(i << 2) + 1] = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
				this.pathEnabled[(i << 2) + 2] = (byte)((managerHeader[previousSession + i]) & 0xFF);
			}

			this.previousVersion.PublishTeltanex(this.wrapper.Bitmap[pathEnabled - this.wrapper.Bounds.Y1], (wrapper - this.wrapper.Bounds.X1) * 3, sessionSet, this.pathEnabled, previousSession << 2, previousVersion, urlList);
		}

		// draws transparent and masked colors
		internal override void SelectToolbox(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
		{
			byte[][] managerEmulator = ((PdfStripRenderingSurface<byte>)wrapper).Bitmap;
		    int pathCollection = pathEnabled;
			int tokenList = 0;
			byte[][] tableType;

			if (nodeToken == null)
			{
				lineInitialized = 0;
				pathCollection = 0;
				tableType = new byte[1][];
				tableType[0] = new byte[wrapper.Width];
				for (int i = 0; i < tableType[0].Length; i++)
				{
					tableType[0][i] = 0xFF;
				}
			}
			else
			{
				// tokenList 1 makes source row i use mask row i; with no mask it stays 0 and
				// pathCollection is 0, so all rows share the all-0xFF row.
				tokenList = 1;
				tableType = ((PdfGray8StripRenderingSurface)nodeToken).Bitmap;
			}

			for (int i = 0; i < previousSession; i++)
			{
				// Source pixels are read four bytes wide from column pathEnabled, unlike the
				// three-byte destination.
				this.previousVersion.PublishTeltanex(this.wrapper.Bitmap[i + urlList - this.wrapper.Bounds.Y1], (previousVersion - this.wrapper.Bounds.X1) * 3, managerHeader, managerEmulator[i + sessionSet - wrapper.Bounds.Y1], pathEnabled << 2, tableType[i * tokenList], pathCollection);
			}
		}

	}
}
