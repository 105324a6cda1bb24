/*
 * Draws into a PdfStripRenderingSurface<byte> at four bytes per pixel, copying 32-bit packed
 * colours byte by byte and passing rows to DisposeQueue. InsertProject draws each span of a
 * ConditionResolver row. RemoveStub unpacks a run of colours into the scratch buffer before
 * drawing it, and DeletePane composites rows from another surface through an optional grey mask.
 * Target columns are (x - Bounds.X1) * 4.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ProjectResolver: MemoryDesigner
	{
		internal ProjectResolver(PdfStripRenderingSurface<byte> optionsList)
		{
			this.optionsList = optionsList;
			// At four bytes per colour, one RemoveStub call fits at most 65536 colours in this
			// buffer.
			this.dataSet = new byte[262144];
		}
		internal override void InsertProject(ConditionResolver optionsList)
		{
			int editResource = optionsList.EditResource;
			int num = optionsList.HideContext();
			for (int i = 1; i <= num; i++)
			{
				DialogEditor dialogEditor = optionsList.addressList[i];
				this.keywordsInitialized.DisposeQueue(this.optionsList.Bitmap[editResource - this.optionsList.Bounds.Y1], (dialogEditor.optionsList - this.optionsList.Bounds.X1) * 4, dialogEditor.dataSet, optionsList.categoryToken, optionsList.lastManager, dialogEditor.childOptions);
			}
		}
		internal override void RemoveStub(int optionsList, int dataSet, int childOptions, int[] wrapperEnabled, int pathAvailable, byte[] keywordsInitialized, int rootVariable)
		{
			for (int i = 0; i < childOptions; i++)
			{
				// Per-pixel byte order is bits 16 to 23, then 8 to 15, then 0 to 7, with bits 24
				// to 31 last. Example: 0xFF306090 is stored as 30 60 90 FF.
				this.dataSet[4 * i + 3] = (byte)(wrapperEnabled[pathAvailable + i] >> 24 & 255);
				this.dataSet[4 * i] = (byte)(wrapperEnabled[pathAvailable + i] >> 16 & 255);
				this.dataSet[4 * i + 1] = (byte)(wrapperEnabled[pathAvailable + i] >> 8 & 255);
				this.dataSet[4 * i + 2] = (byte)(wrapperEnabled[pathAvailable + i] & 255);
			}
			this.keywordsInitialized.DisposeQueue(this.optionsList.Bitmap[dataSet - this.optionsList.Bounds.Y1], (optionsList - this.optionsList.Bounds.X1) * 4, childOptions, this.dataSet, 0, keywordsInitialized, rootVariable);
		}
		internal override void DeletePane(PdfRenderingSurface optionsList, int dataSet, int childOptions, int wrapperEnabled, int pathAvailable, int keywordsInitialized, int rootVariable, IMaskRenderingSurface cancelInitialized, int syncObjectHandle)
		{
			byte[][] bitmap = (optionsList as PdfStripRenderingSurface<byte>).Bitmap;
			int num = dataSet;
			int num2 = 0;
			byte[][] array;
			// Without a mask, one row of 255s of the source's rootVariable length is used for
			// every destination row, because num2 stays 0, and the mask offset num is 0. With a
			// mask, row j uses mask row j and offset dataSet.
			if (cancelInitialized == null)
			{
				syncObjectHandle = 0;
				num = 0;
				array = new byte[1][];
				array[0] = new byte[optionsList.rootVariable];
				for (int i = 0; i < optionsList.rootVariable; i++)
				{
					array[0][i] = 255;
				}
			}
			else
			{
				num2 = 1;
				array = (cancelInitialized as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < pathAvailable; j++)
			{
				this.keywordsInitialized.DisposeQueue(this.optionsList.Bitmap[j + rootVariable - this.optionsList.Bounds.Y1], (keywordsInitialized - this.optionsList.Bounds.X1) * 4, wrapperEnabled, bitmap[j + childOptions - optionsList.Bounds.Y1], (dataSet - optionsList.Bounds.X1) * 4, array[j * num2], num);
			}
		}
		private PdfStripRenderingSurface<byte> optionsList;
		private byte[] dataSet;
		private const int childOptions = 65536;
	}
}
