/*
 * Writes rendered pixels into a target surface through the variableHeader helper's JoinMemory and
 * JoinSymbol calls. ReferenceInfo writes to a strip surface of byte rows at 4 bytes per pixel, and
 * OutlineTree writes to one flat byte array at 2 bytes per pixel, gray then alpha. Each class
 * offers three paths: spans from a ControlScope, a row of packed 32-bit ARGB ints, and a backdrop
 * region copied through an optional mask. Destination coordinates are shifted by the surface's
 * Bounds origin before indexing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ReferenceInfo : StubResolver
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> synObj;
		private byte[] surfLine;
		private const int WIDTH = 65536;
		internal ReferenceInfo(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> syncObj)
		{
			this.synObj = syncObj;
			// Scratch row for one converted row, sized for WIDTH pixels at 4 bytes each.
			this.surfLine = new byte[WIDTH << 2];
		}
		internal override void EditMethod(ControlScope serv)
		{
			int y = serv.RegisterOutline;
			int streakCount = serv.UncheckTextFile();
			// Spans are read from index 1 through the count returned by UncheckTextFile,
			// inclusive.
			for (int k = 1; k <= streakCount; k++)
			{
				ServerHelper st = serv.firstKeywords[k];
				// The row is chosen by y minus Bounds.Y1, and the byte offset is the column
				// relative to X1 times 4; for example, x = 10 and X1 = 2 give offset 32.
				variableHeader.JoinMemory(this.synObj.Bitmap[y - this.synObj.Bounds.Y1],
					(st.userDataCollection - this.synObj.Bounds.X1) << 2,
					st.urlDisposed,
					serv.activeManager,
					serv.parentMessage,
					st.valuesAvailable);
			}
		}
		internal override void ConnectGroup(int x, int y, int width, int[] duration, int i, byte[] r, int j)
		{
			for (int s = 0; s < width; s++)
			{
				// The top (alpha) byte goes to slot 3 and red, green and blue go to slots 0 to 2;
				// for example, 0x80FF0000 becomes FF, 00, 00, 80.
				this.surfLine[(s << 2) + 3] = (byte)((duration[i + s] >> 24) & 0xFF);
				this.surfLine[(s << 2) + 0] = (byte)((duration[i + s] >> 16) & 0xFF);
				this.surfLine[(s << 2) + 1] = (byte)((duration[i + s] >> 8) & 0xFF);
				this.surfLine[(s << 2) + 2] = (byte)((duration[i + s]) & 0xFF);
			}
			variableHeader.JoinMemory(this.synObj.Bitmap[y - this.synObj.Bounds.Y1], 
				(x - this.synObj.Bounds.X1) << 2, width, 
				this.surfLine, i << 2, r, j);
		}
		internal override void DisposeDrive(
			PdfRenderingSurface backdrop_, int backdrop_m, int backdrop_n, 
			int src_width, int src_height, int dest_m, int dest_n,
			IMaskRenderingSurface mask_, int mask_n)
		{
			byte[][] bbitmap = (backdrop_ as PdfStripRenderingSurface<byte>).Bitmap;
			int muOff = backdrop_m;
			int muSize = 0;
			byte[][] msrc;
			// With no mask, one row of 255s is built; muSize 0 makes every row k read msrc[0], and
			// muOff 0 starts at its beginning.
			if (mask_ == null)
			{
				muOff = 0;
				msrc = new byte[1][];
				msrc[0] = new byte[backdrop_.Width];
				for (int i = 0; i < msrc[0].Length; i++)
					msrc[0][i] = 255;
			}
			else
			{
				// With a mask, muSize 1 selects mask row k for row k, read from offset backdrop_m.
				muSize = 1;
				msrc = (mask_ as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int k = 0; k < src_height; k++)
			{
				// Each of the src_height rows copies src_width pixels from backdrop row k +
				// backdrop_n to destination row k + dest_n, each made relative to its own
				// Bounds.Y1.
				this.variableHeader.JoinMemory(this.synObj.Bitmap[k + dest_n - this.synObj.Bounds.Y1],
					(dest_m - this.synObj.Bounds.X1) << 2, 
					src_width, 
					bbitmap[k + backdrop_n - backdrop_.Bounds.Y1],
					backdrop_m << 2, 
					msrc[k * muSize],
					muOff);
			}
		}
	}
	internal class OutlineTree : StubResolver
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface synObj;
		private byte[] surfLine;
		private const int WIDTH = 16384;
		internal OutlineTree(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface syncObj)
		{
			// Scratch row at 2 bytes per pixel, sized for up to WIDTH pixels.
			this.surfLine = new byte[WIDTH << 1];
			this.synObj = syncObj;
		}
		internal override int BuildReference(int tup)
		{
			byte alpha, r, g, b;
			alpha = (byte)((tup >> 24) & 0xFF);
			r = (byte)((tup >> 16) & 0xFF);
			g = (byte)((tup >> 8) & 0xFF);
			b = (byte)((tup) & 0xFF);

			// Gray is the unweighted mean of r, g and b; for example, r = 255, g = 0, b = 0 gives
			// 85. Alpha is packed into bits 8 to 15 and gray into bits 0 to 7.
			byte y = (byte)((r + g + b) / 3);
			int result = alpha << 8;
			result |= y;
			return result;
		}
		internal override void EditMethod(ControlScope serv)
		{
			int y = serv.RegisterOutline;
			int streakCount = serv.UncheckTextFile();
			for (int k = 1; k <= streakCount; k++)
			{
				ServerHelper st = serv.firstKeywords[k];
				// The flat offset is (row * Width + column) * 2; for example, row 3, column 5 and
				// Width 100 give 610.
				variableHeader.JoinSymbol(this.synObj.Bitmap, ((y - this.synObj.Bounds.Y1) * this.synObj.Width + (st.userDataCollection - this.synObj.Bounds.X1)) << 1,
					st.urlDisposed,
					serv.activeManager,
					serv.parentMessage,
					st.valuesAvailable);
			}
		}
		internal override void ConnectGroup(int x, int y, int width, int[] row, int i, byte[] roPalette, int j)
		{
			byte alpha, r, g, b;
			for (int k = 0; k < width; k++)
			{
				alpha = (byte)((row[i + k] >> 24) & 0xFF);
				r = (byte)((row[i + k] >> 16) & 0xFF);
				g = (byte)((row[i + k] >> 8) & 0xFF);
				b = (byte)((row[i + k]) & 0xFF);

				byte y1 = (byte)((r + g + b) / 3);

				// Each pixel is stored gray first, then alpha.
				this.surfLine[k << 1] = y1;
				this.surfLine[(k << 1) + 1] = alpha;
			}
			variableHeader.JoinSymbol(this.synObj.Bitmap, ((y - this.synObj.Bounds.Y1) * this.synObj.Width + (x - this.synObj.Bounds.X1)) << 1, width, this.surfLine, 
				i << 1, roPalette, j);
		}
		internal override void DisposeDrive(
			PdfRenderingSurface backdrop_, int backdrop_m, int backdrop_n, 
			int src_width, int src_height, int dest_m, int dest_n,
			IMaskRenderingSurface mask_, int mask_n)
		{
			byte[] bbitmap = (backdrop_ as PdfByteRenderingSurface).Bitmap;
			int muOff = backdrop_m;
			// The mask shares the backdrop's row stride, so row k reads from k * Width +
			// backdrop_m.
			int muSize = backdrop_.Width;
			byte[] msrc;
			if (mask_ == null)
			{
				muOff = 0;
				// Both values are 0, so every row reuses the same all-255 array from its start.
				muSize = 0;
				msrc = new byte[backdrop_.Width];
				for (int i = 0; i < msrc.Length; i++)
					msrc[i] = 255;
			}
			else
			{
				msrc = (mask_ as PdfGray8RenderingSurface).Bitmap;
			}
			for (int k = 0; k < src_height; k++)
			{
				// The backdrop offset uses backdrop_.Width as its stride at 2 bytes per pixel.
				this.variableHeader.JoinSymbol(this.synObj.Bitmap, 
					((k + dest_n - this.synObj.Bounds.Y1) * this.synObj.Width + (dest_m - this.synObj.Bounds.X1)) << 1, 
					src_width, 
					bbitmap, ((k + backdrop_n - backdrop_.Bounds.Y1) * backdrop_.Width + backdrop_m) << 1,
					msrc, k * muSize + muOff);
			}
		}
	}
}
