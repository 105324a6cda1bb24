/*
 * Draws onto a strip surface that keeps one byte array per row at four bytes per pixel. Each
 * method finds the destination row by subtracting Bounds.Y1 and the byte offset from (x -
 * Bounds.X1) * 4, then hands the span to timerHandle.ExtractDirectory. Int colors are first
 * unpacked into a reused scratch buffer, and image copies can be limited by a gray mask surface.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class MemoryList : PartitionAttribute
	{
		private PdfStripRenderingSurface<byte> logCollection;
		private byte[] childUrl;
		/// <summary>
		/// Scratch capacity in pixels; AddIcon needs keywordsEnabled no larger than this, since the
		/// buffer holds four bytes for each pixel.
		/// </summary>
		private const int keywordsEnabled = 0x10000;

		internal MemoryList(PdfStripRenderingSurface<byte> logCollection)
		{
			this.logCollection = logCollection;
			childUrl = new byte[keywordsEnabled * 4];
		}

		internal override void RegisterStub(AssemblyAttribute logCollection)
		{
			int a = logCollection.BuildToolbox;
			int b = logCollection.ReplaceSolution();

			// Entries run from index 1 up to and including the count ReplaceSolution returns;
			// index 0 is not read.
			for (int c = 1; c <= b; c++)
			{
				NodeHelper d = logCollection.wrapperHeader[c];
				timerHandle.ExtractDirectory(this.logCollection.Bitmap[a - this.logCollection.Bounds.Y1], (d.logCollection - this.logCollection.Bounds.X1) * 4,
					d.childUrl, logCollection.queryCache, logCollection.activeFilter, d.keywordsEnabled);
			}
		}

		internal override void AddIcon(int logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			for (int a = 0; a < keywordsEnabled; a++)
			{
				// Each ARGB int becomes the bytes R, G, B, A in that order; 0x80FF2010 yields FF,
				// 20, 10, 80.
				this.childUrl[4 * a + 3] = (byte)((addressList[nameInstance + a] >> 24) & 0xff);
				this.childUrl[4 * a + 0] = (byte)((addressList[nameInstance + a] >> 16) & 0xff);
				this.childUrl[4 * a + 1] = (byte)((addressList[nameInstance + a] >> 8) & 0xff);
				this.childUrl[4 * a + 2] = (byte)((addressList[nameInstance + a]) & 0xff);
			}
			// The scratch buffer is passed from offset 0, so only its first keywordsEnabled pixels
			// matter on each call.
			this.timerHandle.ExtractDirectory(this.logCollection.Bitmap[childUrl - this.logCollection.Bounds.Y1], (logCollection - this.logCollection.Bounds.X1) * 4, keywordsEnabled, this.childUrl,
				0, timerHandle, currentGenerator);
		}

		internal override void BatchBuildEmulator(PdfRenderingSurface logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance, int timerHandle, int currentGenerator,
			IMaskRenderingSurface addressCache, int filterCollection)
		{
			byte[][] a = ((PdfStripRenderingSurface<byte>)logCollection).Bitmap;
			int b = childUrl;
			int c = 0;
			byte[][] d;

			// Without a mask, one row of 0xff is built and the row stride c stays 0, so every
			// copied row reads that same row at offset 0.
			if (addressCache == null)
			{
				filterCollection = 0;
				b = 0;
				d = new byte[1][];
				d[0] = new byte[logCollection.Width];
				for (int e = 0; e < d[0].Length; e++)
					d[0][e] = 0xff;
			}
			else
			{
				c = 1;
				// With a mask, c is 1 so copied row f pairs with mask row f, and the mask offset
				// is the source x in childUrl.
				d = ((PdfGray8StripRenderingSurface)addressCache).Bitmap;
			}

			for (int f = 0; f < nameInstance; f++)
				this.timerHandle.ExtractDirectory(this.logCollection.Bitmap[f + currentGenerator - this.logCollection.Bounds.Y1], (timerHandle - this.logCollection.Bounds.X1) * 4,
					addressList, a[f + keywordsEnabled - logCollection.Bounds.Y1], (childUrl - logCollection.Bounds.X1) * 4, d[f * c], b);
		}
	}
}
