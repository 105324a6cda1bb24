/*
 * Composites into a byte strip surface, one array per row at four bytes per pixel, so a span at x
 * starts at (x - Bounds.X1) << 2 in row y - Bounds.Y1. Rows are indexed rather than reached
 * through a flat offset. Every draw goes to RebuildXmlFile on the inherited previousVersion, and
 * ListActivity reuses the instance's pathEnabled buffer for unpacking.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class EmulatorCollection : OutlineCollection
	{
		private PdfStripRenderingSurface<byte> wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// Scratch capacity is 65536 pixels, or 262144 bytes.
		/// </summary>
		private const int sessionSet = 1<<16;

		internal EmulatorCollection(PdfStripRenderingSurface<byte> wrapper)
		{
			this.wrapper = wrapper;
			pathEnabled = new byte[sessionSet << 2];
		}

		// draws solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;
			// Spans are taken from versionAvailable[1] through versionAvailable[SplitLine()], all
			// on row AttachDialog.
			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute managerEmulator = wrapper.versionAvailable[i];
				previousVersion.RebuildXmlFile(this.wrapper.Bitmap[managerHeader - this.wrapper.Bounds.Y1], (managerEmulator.wrapper - this.wrapper.Bounds.X1) << 2, managerEmulator.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerEmulator.sessionSet);
			}
		}

		// draw uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			// The byte order per pixel is bits 16-23, 8-15, 0-7, then 24-31, so 0xFF0000FF becomes
			// 00 00 FF FF; sessionSet must stay at or below 65536.
			for (int i = 0; i < sessionSet; i++)
			{
				this.pathEnabled[(i << 2) + 3] = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
				this.pathEnabled[i << 2] = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
				this.pathEnabled[(i << 2) + 1] = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
				this.pathEnabled[(i << 2) + 2] = (byte)((managerHeader[previousSession + i]) & 0xFF);
			}

			// The source offset is 0 because the scratch buffer was filled from
			// index zero at four bytes per pixel.
			this.previousVersion.RebuildXmlFile(this.wrapper.Bitmap[pathEnabled - this.wrapper.Bounds.Y1], (wrapper - this.wrapper.Bounds.X1) << 2, sessionSet, this.pathEnabled, 0, previousVersion, urlList);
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
				// A mask supplies one row per source row through tokenList 1; without a mask, the
				// single all-0xFF row is read for every row from column 0.
				tokenList = 1;
				tableType = ((PdfGray8StripRenderingSurface)nodeToken).Bitmap;
			}

			for (int i = 0; i < previousSession; i++)
			{
				// The source is another four-byte strip surface, so column pathEnabled is shifted
				// by two.
				this.previousVersion.RebuildXmlFile(this.wrapper.Bitmap[i + urlList - this.wrapper.Bounds.Y1], (previousVersion - this.wrapper.Bounds.X1) << 2, managerHeader, managerEmulator[i + sessionSet - wrapper.Bounds.Y1], pathEnabled << 2, tableType[i * tokenList], pathCollection);
			}
		}
	}
}
