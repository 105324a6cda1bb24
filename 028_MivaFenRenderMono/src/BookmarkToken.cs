/*
 * Composites into a strip surface whose Bitmap holds one byte array per row at two bytes per
 * pixel, so a span is found at row y - Bounds.Y1 and offset (x - Bounds.X1) << 1. FindConnection
 * folds one packed int into a 16-bit value, and ListActivity turns ints into gray and alpha pairs
 * in the shared pathEnabled buffer. All three drawing methods pass their rows to SplitImage on the
 * inherited previousVersion.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class BookmarkToken : OutlineCollection
	{
		private MenuItemInfo wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// Scratch capacity in pixels: the buffer holds 65536 gray and alpha pairs.
		/// </summary>
		private const int sessionSet = 1<<16;

		internal BookmarkToken(MenuItemInfo wrapper)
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
			// The three low bytes are averaged with integer division and the top byte is placed
			// above the result: 0x80306090 gives (48 + 96 + 144) / 3 = 96, so the method returns
			// 0x8060.
			byte exist = (byte)((history + connection + header) / 3);
			return (list << 8) | exist;
		}

		// draws solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			int managerHeader = wrapper.AttachDialog;
			int previousSession = wrapper.SplitLine();
			int i = 1;
			FormAttribute managerEmulator;
            byte[][] tableType = this.wrapper.Bitmap;

			// versionAvailable is read from index 1 through SplitLine() inclusive, and every span
			// lands on the one row AttachDialog.
			for (; i <= previousSession; i++)
			{
				managerEmulator = wrapper.versionAvailable[i];
				previousVersion.SplitImage(tableType[managerHeader - this.wrapper.Bounds.Y1], (managerEmulator.wrapper - this.wrapper.Bounds.X1) << 1, managerEmulator.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerEmulator.sessionSet);
			}
		}

		// draws uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			int d;
		    byte[][] managerEmulator;

			for (int i = 0; i < sessionSet; i++)
			{
				d = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
				int b = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
				int g = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
				int r = (byte)((managerHeader[previousSession + i]) & 0xFF);
				// Gray goes to even indices and the top byte to odd ones, the same reduction
				// FindConnection applies to a single value.
				this.pathEnabled[i << 1] = (byte)((b + g + r) / 3);
			    this.pathEnabled[(i << 1) + 1] = (byte)d;

			}

			managerEmulator = this.wrapper.Bitmap;
			this.previousVersion.SplitImage(managerEmulator[pathEnabled - this.wrapper.Bounds.Y1], (wrapper - this.wrapper.Bounds.X1) << 1, sessionSet, this.pathEnabled, previousSession << 1, previousVersion, urlList);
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
				// With a mask, tokenList 1 pairs source row i with mask row i; without one it
				// stays 0, so every row reads the single all-0xFF row from column 0.
				tokenList = 1;
				tableType = ((PdfGray8StripRenderingSurface)nodeToken).Bitmap;
			}

			tableType2 = this.wrapper.Bitmap;

			for (int i = 0; i < previousSession; i++)
			{
				// Source rows start at sessionSet, measured against the source Bounds.Y1, and the
				// source column pathEnabled is scaled by two bytes per pixel.
				this.previousVersion.SplitImage(tableType2[i + urlList - this.wrapper.Bounds.Y1], (previousVersion - this.wrapper.Bounds.X1) << 1, managerHeader, managerEmulator[i + sessionSet - wrapper.Bounds.Y1], pathEnabled << 1, tableType[i * tokenList], pathCollection);
			}
		}
	}
}
