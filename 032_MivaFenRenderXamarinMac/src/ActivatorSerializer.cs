/*
 * Copies pixel data into a strip surface whose Bitmap holds one byte array per row, at four bytes
 * per pixel. Each run is passed with its destination row and byte offset to
 * childCategory.ReduceDomain. Rows and columns are made relative to the surface by subtracting
 * Bounds.Y1 and Bounds.X1. OpenDrive first unpacks ints into a reused buffer, and GenerateQueue
 * copies rows from a second strip surface with an optional gray mask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ActivatorSerializer : BuilderInvoker
	{
		private PdfStripRenderingSurface<byte> generatorCollection;
		private byte[] previousColor;
		private const int lastLog = 65536;

		internal ActivatorSerializer(PdfStripRenderingSurface<byte> generatorCollection)
		{
			this.generatorCollection = generatorCollection;
			// Room for 65536 four-byte pixels, the most one OpenDrive call can unpack.
			this.previousColor = new byte[262144];
		}

		internal override void ChangeServer(LineTree generatorCollection)
		{
			int index = generatorCollection.FindMenuItem;
			int segment = generatorCollection.Enable();
			// Entries 1 through Enable's count are read; slot 0 is skipped.
			for (int i = 1; i <= segment; i++)
			{
				ConfigDesigner run = generatorCollection.urlInstance[i];
				childCategory.ReduceDomain(this.generatorCollection.Bitmap[index - (int)this.generatorCollection.Bounds.Y1], (int)(run.generatorCollection - this.generatorCollection.Bounds.X1) * 4, run.previousColor, generatorCollection.previousSyncObject, generatorCollection.previousId, run.lastLog);
			}
		}

		internal override void OpenDrive(int generatorCollection, int previousColor, int lastLog, int[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
		{
			for (int j = 0; j < lastLog; j++)
			{
				// Bytes go in order bits 16-23, 8-15, 0-7, 24-31, so 0x11223344 becomes 22 33 44
				// 11.
				this.previousColor[4 * j + 3] = (byte)((urlLength[rootFilter + j] >> 24) & 255);
				this.previousColor[4 * j] = (byte)((urlLength[rootFilter + j] >> 16) & 255);
				this.previousColor[4 * j + 1] = (byte)((urlLength[rootFilter + j] >> 8) & 255);
				this.previousColor[4 * j + 2] = (byte)((urlLength[rootFilter + j] >> 0) & 255);
			}
			this.childCategory.ReduceDomain(this.generatorCollection.Bitmap[previousColor - (int)this.generatorCollection.Bounds.Y1], (generatorCollection - (int)this.generatorCollection.Bounds.X1) * 4, lastLog, this.previousColor, 0, childCategory, categoryMap);
		}

		internal override void GenerateQueue(PdfRenderingSurface generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter, int childCategory, int categoryMap, IMaskRenderingSurface reasonToken, int previousLock)
		{
			var urlSetState = (generatorCollection as PdfStripRenderingSurface<byte>).Bitmap;
			int pqMap = previousColor;
			int channelMessage = 0;
			byte[][] domainResource;
			// Without a mask, channelMessage stays 0, so every row uses the same row of 0xFF
			// bytes, read from offset 0.
			if (reasonToken == null)
			{
				previousLock = 0;
				pqMap = 0;
				domainResource = new byte[1][];
				domainResource[0] = new byte[generatorCollection.categoryMap];
				for (int k = 0; k < generatorCollection.categoryMap; k++)
				{
					domainResource[0][k] = 0xFF;
				}
			}
			else
			{
				// With a mask, row j uses mask row j, read from the source x offset; the mask must
				// be a PdfGray8StripRenderingSurface or the cast yields null.
				channelMessage = 1;
				domainResource = (reasonToken as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < rootFilter; j++)
			{
				this.childCategory.ReduceDomain(this.generatorCollection.Bitmap[j + categoryMap - (int)this.generatorCollection.Bounds.Y1], (childCategory - (int)this.generatorCollection.Bounds.X1) * 4, urlLength, urlSetState[j + lastLog - (int)generatorCollection.Bounds.Y1], previousColor * 4, domainResource[j * channelMessage], pqMap);
			}
		}
	}
}
