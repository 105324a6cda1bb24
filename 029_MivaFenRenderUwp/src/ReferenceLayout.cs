/*
 * Copies runs of pixels into the rows of a strip surface. Rows are indexed relative to the surface
 * bounds, and each pixel takes four bytes. All three methods end in the inherited
 * wrapperAvailable.ConnectPlugin call. They differ in where the source bytes come from: span
 * records from a queue, an int array repacked into the shared line buffer, or rows of another
 * strip surface with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ReferenceLayout : LineList
	{
		private PdfStripRenderingSurface<byte> surface;
		/// <summary>
		/// Holds 262144 bytes, which is 65536 pixels at four bytes each. ShowCommand reuses it on
		/// every call, so a run longer than 65536 pixels would index past it and throw.
		/// </summary>
		private byte[] lineBuffer;
		private const int BufferPixels = 65536;

		internal ReferenceLayout(PdfStripRenderingSurface<byte> keywordsToken)
		{
			this.surface = keywordsToken;
			lineBuffer = new byte[262144];
		}

		internal override void PublishFile(ResourceQueue keywordsToken)
		{
			// Every span in the loop goes to this one row. The loop runs from 1 to n inclusive, so
			// messageEnabled is read from index 1.
			var idx = keywordsToken.InsertActivity;
			var n = keywordsToken.CopyDevice();
			for (var i = 1; i <= n; i++)
			{
				var span = keywordsToken.messageEnabled[i];
				// The x coordinate becomes a byte offset within the row. For example, Bounds.X1 =
				// 100 and x = 103 give (103 - 100) * 4 = 12.
				wrapperAvailable.ConnectPlugin(surface.Bitmap[idx - surface.Bounds.Y1], (span.keywordsToken - surface.Bounds.X1) * 4, span.idInitialized, keywordsToken.dataLength, keywordsToken.rootCategory, span.pathAvailable);
			}
		}

		internal override void ShowCommand(int keywordsToken, int idInitialized, int pathAvailable, int[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
		{
			// Splits each int into four bytes and moves its top byte to the last slot. For
			// example, 0x11223344 is written as 0x22, 0x33, 0x44, 0x11.
			for (int i = 0; i < pathAvailable; i++)
			{
				this.lineBuffer[4 * i + 3] = (byte)((handler[nodeMap + i] >> 24) & 0xFF);
				this.lineBuffer[4 * i + 0] = (byte)((handler[nodeMap + i] >> 16) & 0xFF);
				this.lineBuffer[4 * i + 1] = (byte)((handler[nodeMap + i] >> 8) & 0xFF);
				this.lineBuffer[4 * i + 2] = (byte)((handler[nodeMap + i]) & 0xFF);
			}
			// The repacked pixels always start at offset 0 of lineBuffer.
			this.wrapperAvailable.ConnectPlugin(this.surface.Bitmap[idInitialized - this.surface.Bounds.Y1], (keywordsToken - this.surface.Bounds.X1) * 4, pathAvailable, this.lineBuffer, 0, wrapperAvailable, childGenerator);
		}

		internal override void PrintActivity(PdfRenderingSurface keywordsToken, int idInitialized, int pathAvailable, int handler, int nodeMap, int wrapperAvailable, int childGenerator, IMaskRenderingSurface filterCollection, int optionsList)
		{
			// keywordsToken must be a PdfStripRenderingSurface<byte>. A mask, when given, must be
			// a PdfGray8StripRenderingSurface, because otherwise the as-cast yields null and
			// reading Bitmap throws.
			var sMask = ((keywordsToken as PdfStripRenderingSurface<byte>).Bitmap);

			var smStride = idInitialized;
			var smOffset = 0;

			byte[][] scan;
			// With no mask, one row filled with 255 and as wide as the source is built. Because
			// smOffset stays 0, scan[i * smOffset] picks that same row for every i.
			if (filterCollection == null)
			{
				optionsList = 0;
				smStride = 0;
				scan = new byte[1][];
				scan[0] = new byte[keywordsToken.Width];
				for (var i = 0; i < scan[0].Length; i++)
					scan[0][i] = 255;
			}
			else
			{
				// With a mask, smOffset 1 selects mask row i, counted from 0 and not adjusted by
				// any bounds.
				smOffset = 1;
				scan = (filterCollection as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < nodeMap; i++)
			{
				// Destination rows start at childGenerator and source rows at pathAvailable, each
				// shifted by its own surface's Y1. Both x positions become byte offsets at four
				// bytes per pixel.
				this.wrapperAvailable.ConnectPlugin(this.surface.Bitmap[i + childGenerator - this.surface.Bounds.Y1], (wrapperAvailable - this.surface.Bounds.X1) * 4, handler, sMask[i + pathAvailable - keywordsToken.Bounds.Y1], (idInitialized - keywordsToken.Bounds.X1) * 4, scan[i * smOffset], smStride);
			}
		}
	}
}
