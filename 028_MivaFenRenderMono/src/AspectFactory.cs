/*
 * Composites into a flat byte bitmap that stores four bytes per pixel, addressed as ((y -
 * Bounds.Y1) * Width + (x - Bounds.X1)) << 2. Each drawing method turns its coordinates into that
 * offset and passes the row work to RebuildXmlFile on the inherited previousVersion. Before that,
 * ListActivity repacks its ints into the pathEnabled buffer, which each call on the instance
 * reuses, and SelectToolbox picks a mask row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class AspectFactory : OutlineCollection
	{
		private PdfByteRenderingSurface wrapper;
		private byte[] pathEnabled;
		/// <summary>
		/// Scratch capacity in pixels is 32768, or 131072 bytes, so one ListActivity call can carry
		/// at most 32768 values.
		/// </summary>
		private const int sessionSet = 1 << 15;

		internal AspectFactory(PdfByteRenderingSurface wrapper)
		{
			this.wrapper = wrapper;
			pathEnabled = new byte[sessionSet << 2];
		}

		// draws solid color
		internal override void SearchToolbox(DriveStack wrapper)
		{
			// With Bounds X1 = 10, Y1 = 20 and Width 100, a span at x = 15 on row 22 starts at
			// byte (2 * 100 + 5) << 2 = 820; spans in versionAvailable are read from index 1
			// through SplitLine() inclusive.
			int managerHeader = wrapper.AttachDialog;
			for (int previousSession = wrapper.SplitLine(), i = 1; i <= previousSession; i++)
			{
				FormAttribute managerFactory = wrapper.versionAvailable[i];
				previousVersion.RebuildXmlFile(this.wrapper.Bitmap, ((managerHeader - this.wrapper.Bounds.Y1) * this.wrapper.Width + (managerFactory.wrapper - this.wrapper.Bounds.X1)) << 2, managerFactory.pathEnabled, wrapper.userDataID, wrapper.firstQuery, managerFactory.sessionSet);
			}
		}

		// draws uniform paths
		internal override void ListActivity(int wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			// Each int splits into bytes ordered as bits 16-23, 8-15, 0-7, then 24-31, so
			// 0x80112233 becomes 11 22 33 80.
			for (int i = 0; i < sessionSet; i++)
			{
				this.pathEnabled[(i << 2) + 3] = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
				this.pathEnabled[i << 2] = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
				this.pathEnabled[(i << 2) + 1] = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
				this.pathEnabled[(i << 2) + 2] = (byte)((managerHeader[previousSession + i]) & 0xFF);
			}

			this.previousVersion.RebuildXmlFile(this.wrapper.Bitmap, ((pathEnabled - this.wrapper.Bounds.Y1) * this.wrapper.Width + (wrapper - this.wrapper.Bounds.X1)) << 2, sessionSet, this.pathEnabled, 0, previousVersion, urlList);
		}

		// draws transparent and masked colors
		internal override void SelectToolbox(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
		{
			byte[] managerEmulator = ((PdfByteRenderingSurface)wrapper).Bitmap;
			int pathCollection = pathEnabled;
			int tokenList = wrapper.Width;
			byte[] tableType;
			// With no mask, a single all-0xFF row of the source width is built, and a zero stride
			// and zero offset make every row read it from the start.
			if (nodeToken == null)
			{
				lineInitialized = 0;
				pathCollection = 0;
				tokenList = 0;
				tableType = new byte[wrapper.Width];
				for (int i = 0; i < tableType.Length; i++)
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
				// The source is read at four bytes per pixel from row i + sessionSet and column
				// pathEnabled, and the mask offset is i * tokenList + pathCollection.
				this.previousVersion.RebuildXmlFile(this.wrapper.Bitmap, ((i + urlList - this.wrapper.Bounds.Y1) * this.wrapper.Width + (previousVersion - this.wrapper.Bounds.X1)) << 2, managerHeader, managerEmulator, ((i + sessionSet - wrapper.Bounds.Y1) * wrapper.Width + pathEnabled) << 2, tableType, i * tokenList + pathCollection);
			}
		}
	}
}
