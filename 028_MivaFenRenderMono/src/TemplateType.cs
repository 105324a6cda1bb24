/*
 * Composites into a gray strip surface, one byte array per row at one byte per pixel, so a span at
 * x starts at x - Bounds.X1 in row y - Bounds.Y1. Packed ints are reduced to gray and alpha, one
 * at a time by FindConnection or in bulk into the shared pathEnabled buffer by ListActivity. All
 * three drawing methods send rows to ProcessBookmark on the inherited previousVersion, and
 * SelectToolbox reads its source as a MenuItemInfo strip at two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class TemplateType : OutlineCollection
	{
		private PdfGray8StripRenderingSurface wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// Scratch capacity is 65536 gray and alpha pairs.
		/// </summary>
		private const int sessionSet = 1<<16;

		internal TemplateType(PdfGray8StripRenderingSurface wrapper)
		{
			this.wrapper = wrapper;
			pathEnabled = new byte[sessionSet << 1];
		}

		internal override int FindConnection(int wrapper)
		{
			byte list = (byte)((wrapper >> 24) & 0xFF);
			byte history = (byte)((wrapper >> 16) & 0xFF);
			byte connection = (byte)((wrapper >> 8) & 0xFF);
			byte header = (byte)((wrapper) & 0xFF);
			byte exist = (byte)((history + connection + header) / 3);
			// The top byte ends up above the mean of the other three: 0xFF0A141E gives (10 + 20 +
			// 30) / 3 = 20, which is returned as 0xFF14.
			return (list << 8) | exist;
		}

		// draws solid mono
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;
			int previousSession = wrapper.SplitLine();
			int i = 1;
			FormAttribute managerEmulator;
		    byte[][] tableType = this.wrapper.Bitmap;

			// Spans run from versionAvailable[1] to versionAvailable[SplitLine()] inclusive, each
			// on row AttachDialog.
			for (; i <= previousSession; i++)
			{
				managerEmulator = wrapper.versionAvailable[i];
				previousVersion.ProcessBookmark(tableType[managerHeader - this.wrapper.Bounds.Y1], managerEmulator.wrapper - this.wrapper.Bounds.X1, managerEmulator.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerEmulator.sessionSet);
			}
		}

		// draw uniform path
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			int d;
		    byte[][] managerEmulator;

			// A sessionSet above 65536 would index past the scratch buffer.
			for (int i = 0; i < sessionSet; i++)
			{
				d = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
				int b = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
				int g = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
				int r = (byte)((managerHeader[previousSession + i]) & 0xFF);
				// The scratch buffer keeps gray and alpha pairs even though the target stores only
				// one byte per pixel; it is filled from index zero, so the source offset is zero.
				this.pathEnabled[i << 1] = (byte)((b + g + r) / 3);
			    this.pathEnabled[(i << 1) + 1] = (byte)d;
			}

			managerEmulator = this.wrapper.Bitmap;
			this.previousVersion.ProcessBookmark(managerEmulator[pathEnabled - this.wrapper.Bounds.Y1], wrapper - this.wrapper.Bounds.X1, sessionSet, this.pathEnabled, 0, previousVersion, urlList);
		}

		// draws transparent and masked colors
		internal override void SelectToolbox(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
		{
			byte[][] managerEmulator = ((MenuItemInfo)wrapper).Bitmap;
		    int pathCollection = pathEnabled;
			int tokenList = 0;
			byte[][] tableType, tableType2;

			// no mask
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
				// With a mask, source row i uses mask row i; without one, tokenList stays 0, so
				// the single all-0xFF row serves every line.
				tokenList = 1;
				tableType = ((PdfGray8StripRenderingSurface)nodeToken).Bitmap;
			}

			tableType2 = this.wrapper.Bitmap;

			for (int i = 0; i < previousSession; i++)
			{
				// Source rows count from sessionSet against the source Bounds.Y1, and the source
				// column pathEnabled is doubled for two bytes per pixel.
				this.previousVersion.ProcessBookmark(tableType2[i + urlList - this.wrapper.Bounds.Y1], previousVersion - this.wrapper.Bounds.X1, managerHeader, managerEmulator[i + sessionSet - wrapper.Bounds.Y1], pathEnabled << 1, tableType[i * tokenList], pathCollection);
			}
		}
	}
}
