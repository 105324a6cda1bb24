/*
 * Composites into a flat byte bitmap at one byte per pixel, addressed as (y - Bounds.Y1) * Width +
 * (x - Bounds.X1) with no scaling. Packed ints become gray and alpha pairs, through FindConnection
 * for a single value or through the shared 16384-pixel pathEnabled buffer in ListActivity. All
 * drawing goes through ProcessBookmark on the inherited previousVersion.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DomainQueue : OutlineCollection
	{
		private PdfByteRenderingSurface wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// A ListActivity call may carry at most 16384 values, since the buffer holds two bytes for
		/// each.
		/// </summary>
		private const int sessionSet = 1 << 14;

		internal DomainQueue(PdfByteRenderingSurface wrapper)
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
			// This is the integer mean of the three low bytes: 0x10203040 gives (32 + 48 + 64) / 3
			// = 48, which is returned as 0x1030.
			byte exist = (byte)((history + connection + header) / 3);
			return (list << 8) | exist;
		}

		// draws solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;
			// Spans in versionAvailable, indexed from 1 to SplitLine(), all land on row
			// AttachDialog; with Width 100, Y1 = 20 and X1 = 10, a span at x = 15 on row 22 gives
			// offset 205.
			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute v = wrapper.versionAvailable[i];
				previousVersion.ProcessBookmark(this.wrapper.Bitmap, (managerHeader - this.wrapper.Bounds.Y1) * this.wrapper.Width + (v.wrapper - this.wrapper.Bounds.X1), v.pathEnabled, wrapper.userDataID, wrapper.firstQuery, v.sessionSet);
			}
		}

		// draws uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			{
				int d;

				for (int i = 0; i < sessionSet; i++)
				{
					d = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
					int b = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
					int g = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
					int r = (byte)((managerHeader[previousSession + i]) & 0xFF);
					// Gray is the truncated mean of the three color bytes, and the top byte
					// becomes alpha.
					this.pathEnabled[i << 1] = (byte)((b + g + r) / 3);
					this.pathEnabled[(i << 1) + 1] = (byte)d;
				}
			}
			// The destination offset counts single bytes, and the scratch buffer holds the gray
			// and alpha pairs from its start.
			this.previousVersion.ProcessBookmark(this.wrapper.Bitmap, (pathEnabled - this.wrapper.Bounds.Y1) * this.wrapper.Width + (wrapper - this.wrapper.Bounds.X1), sessionSet, this.pathEnabled, 0, previousVersion, urlList);
		}

		// draws transparent and masked colors
		internal override void SelectToolbox(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
		{
			byte[] managerEmulator = ((PdfByteRenderingSurface)wrapper).Bitmap;
			int pathCollection = pathEnabled;
			int tokenList = wrapper.Width;
			byte[] tableType;

			// With no mask, an all-0xFF row of the source width is built, and setting tokenList
			// and pathCollection to 0 makes every row read it from the start.
			if (nodeToken == null)
			{
				lineInitialized = 0;
				pathCollection = 0;
				tokenList = 0;
				tableType = new byte[wrapper.Width];
				for (int i = 0; i < wrapper.Width; i++)
				{
					tableType[i] = 0xFF;
				}
			}
			else
			{
				tableType = ((PdfGray8RenderingSurface)nodeToken).Bitmap;
			}

			for (int i = 0; i < previousSession; i++)
			{
				// The source bitmap is flat at two bytes per pixel, hence the shift by one on its
				// offset; the mask is flat too, with row i starting at i * Width + pathEnabled.
				this.previousVersion.ProcessBookmark(this.wrapper.Bitmap, (i + urlList - this.wrapper.Bounds.Y1) * this.wrapper.Width + (previousVersion - this.wrapper.Bounds.X1), managerHeader, managerEmulator, ((i + sessionSet - wrapper.Bounds.Y1) * wrapper.Width + pathEnabled) << 1, tableType, i * tokenList + pathCollection);
			}
		}
	}
}
