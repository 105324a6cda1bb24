/*
 * Copies pixel data into a PdfByteRenderingSurface whose Bitmap is one flat byte array, so each
 * position becomes the byte offset ((row - Bounds.Y1) * categoryMap + (x - Bounds.X1)) * 4, with
 * categoryMap serving as the row length in pixels. For example, with Y1 and X1 at 0 and
 * categoryMap 100, row 2 and x 5 give offset 820. Runs, unpacked ints and masked rows are passed
 * with these offsets to childCategory.ReduceDomain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class DomainOptions : BuilderInvoker
	{
		private PdfByteRenderingSurface generatorCollection;
		private byte[] previousColor;
		private const int lastLog = 32768;

		internal DomainOptions(PdfByteRenderingSurface generatorCollection)
		{
			this.generatorCollection = generatorCollection;
			// 131072 bytes hold 32768 four-byte pixels, the most one OpenDrive call can unpack
			// without writing past the buffer.
			this.previousColor = new byte[131072];
		}

		internal override void ChangeServer(LineTree generatorCollection)
		{
			int index = generatorCollection.FindMenuItem;
			int segment = generatorCollection.Enable();
			for (int i = 1; i <= segment; i++)
			{
				ConfigDesigner run = generatorCollection.urlInstance[i];
				childCategory.ReduceDomain(this.generatorCollection.Bitmap, (((index - (int)this.generatorCollection.Bounds.Y1) * this.generatorCollection.categoryMap + (int)(run.generatorCollection - this.generatorCollection.Bounds.X1)) * 4), run.previousColor, generatorCollection.previousSyncObject, generatorCollection.previousId, run.lastLog);
			}
		}

		internal override void OpenDrive(int generatorCollection, int previousColor, int lastLog, int[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
		{
			for (int j = 0; j < lastLog; j++)
			{
				// Bytes are stored in order bits 16-23, 8-15, 0-7, 24-31, so 0x11223344 becomes 22
				// 33 44 11.
				this.previousColor[4 * j + 3] = (byte)((urlLength[rootFilter + j] >> 24) & 255);
				this.previousColor[4 * j] = (byte)((urlLength[rootFilter + j] >> 16) & 255);
				this.previousColor[4 * j + 1] = (byte)((urlLength[rootFilter + j] >> 8) & 255);
				this.previousColor[4 * j + 2] = (byte)((urlLength[rootFilter + j] >> 0) & 255);
			}
			this.childCategory.ReduceDomain(this.generatorCollection.Bitmap, (((previousColor - (int)this.generatorCollection.Bounds.Y1) * this.generatorCollection.categoryMap + (generatorCollection - (int)this.generatorCollection.Bounds.X1)) * 4), lastLog, this.previousColor, 0, childCategory, categoryMap);
		}

		internal override void GenerateQueue(PdfRenderingSurface generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter, int childCategory, int categoryMap, IMaskRenderingSurface reasonToken, int previousLock)
		{
			var urlSetState = (generatorCollection as PdfByteRenderingSurface).Bitmap;
			int pqMap = previousColor;
			int channelMessage = generatorCollection.categoryMap;
			byte[] domainResource;
			// Without a mask, channelMessage and pqMap are 0, so every row reads the same row of
			// 0xFF bytes from offset 0.
			if (reasonToken == null)
			{
				previousLock = 0;
				pqMap = 0;
				channelMessage = 0;
				domainResource = new byte[generatorCollection.categoryMap];
				for (int k = 0; k < generatorCollection.categoryMap; k++)
				{
					domainResource[k] = 0xFF;
				}
			}
			else
			{
				// With a mask, row j reads from j times the source surface's categoryMap plus the
				// source x, at one byte per pixel. The mask must be a PdfGray8RenderingSurface for
				// the cast to succeed.
				domainResource = (reasonToken as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < rootFilter; j++)
			{
				this.childCategory.ReduceDomain(this.generatorCollection.Bitmap, (((j + categoryMap - (int)this.generatorCollection.Bounds.Y1) * this.generatorCollection.categoryMap + (childCategory - (int)this.generatorCollection.Bounds.X1)) * 4), urlLength, urlSetState, (((j + lastLog - (int)generatorCollection.Bounds.Y1) * generatorCollection.categoryMap + (previousColor - (int)generatorCollection.Bounds.X1)) * 4), domainResource, j * channelMessage + pqMap);
			}
		}
	}
}
