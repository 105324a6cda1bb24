/*
 * Draws into a DomainManager bitmap at two bytes per pixel, turning 32-bit packed colours into one
 * averaged grey byte and the colour's top byte. ShowProcess packs a single colour. RemoveStub
 * converts a run of colours into the scratch buffer before handing it to ListPlugin. InsertProject
 * draws each span of a ConditionResolver row, and DeletePane copies rows from another surface
 * through an optional grey mask. Target columns are (x - Bounds.X1) * 2 and target rows are y -
 * Bounds.Y1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ProjectInvoker: MemoryDesigner
	{
		internal ProjectInvoker(DomainManager optionsList)
		{
			this.optionsList = optionsList;
			// RemoveStub writes two bytes per colour, so one call can take at most 65536 colours
			// in this 131072-byte buffer.
			this.dataSet = new byte[131072];
		}
		internal override int ShowProcess(int optionsList)
		{
			byte b = (byte)(optionsList >> 24 & 255);
			byte b2 = (byte)(optionsList >> 16 & 255);
			byte b3 = (byte)(optionsList >> 8 & 255);
			byte b4 = (byte)(optionsList & 255);
			// Adding bytes promotes to int, so the sum cannot wrap before the division. Example:
			// 0xFF306090 gives top byte 0xFF and (0x30 + 0x60 + 0x90) / 3 = 0x60, returned as
			// 0xFF60.
			byte b5 = (byte)((int)(b2 + b3 + b4) / 3);
			return (int)b << 8 | (int)b5;
		}
		internal override void InsertProject(ConditionResolver optionsList)
		{
			int editResource = optionsList.EditResource;
			int num = optionsList.HideContext();
			// Spans are read from addressList at indexes 1 through the count returned by
			// HideContext, inclusive.
			for (int i = 1; i <= num; i++)
			{
				DialogEditor dialogEditor = optionsList.addressList[i];
				this.keywordsInitialized.ListPlugin(this.optionsList.Bitmap[editResource - this.optionsList.Bounds.Y1], (dialogEditor.optionsList - this.optionsList.Bounds.X1) * 2, dialogEditor.dataSet, optionsList.categoryToken, optionsList.lastManager, dialogEditor.childOptions);
			}
		}
		internal override void RemoveStub(int optionsList, int dataSet, int childOptions, int[] wrapperEnabled, int pathAvailable, byte[] keywordsInitialized, int rootVariable)
		{
			for (int i = 0; i < childOptions; i++)
			{
				byte b = (byte)(wrapperEnabled[pathAvailable + i] >> 24 & 255);
				byte b2 = (byte)(wrapperEnabled[pathAvailable + i] >> 16 & 255);
				byte b3 = (byte)(wrapperEnabled[pathAvailable + i] >> 8 & 255);
				byte b4 = (byte)(wrapperEnabled[pathAvailable + i] & 255);
				// Each pixel is stored with the averaged grey byte first and the colour's top byte
				// second.
				this.dataSet[2 * i] = (byte)((int)(b2 + b3 + b4) / 3);
				this.dataSet[2 * i + 1] = b;
			}
			this.keywordsInitialized.ListPlugin(this.optionsList.Bitmap[dataSet - this.optionsList.Bounds.Y1], (optionsList - this.optionsList.Bounds.X1) * 2, childOptions, this.dataSet, 0, keywordsInitialized, rootVariable);
		}
		internal override void DeletePane(PdfRenderingSurface optionsList, int dataSet, int childOptions, int wrapperEnabled, int pathAvailable, int keywordsInitialized, int rootVariable, IMaskRenderingSurface cancelInitialized, int syncObjectHandle)
		{
			byte[][] bitmap = (optionsList as DomainManager).Bitmap;
			int num = dataSet;
			int num2 = 0;
			// Without a mask, one row of 255s as long as the source's rootVariable is used. num2
			// stays 0, so array[j * num2] is that same row for every j, and the mask offset num is
			// 0.
			if (cancelInitialized == null)
			{
				syncObjectHandle = 0;
				num = 0;
				byte[][] array = new byte[1][];
				array[0] = new byte[optionsList.rootVariable];
				for (int i = 0; i < optionsList.rootVariable; i++)
				{
					array[0][i] = 255;
				}
				byte[][] array2 = this.optionsList.Bitmap;
				for (int j = 0; j < pathAvailable; j++)
				{
					this.keywordsInitialized.ListPlugin(array2[j + rootVariable - this.optionsList.Bounds.Y1], (keywordsInitialized - this.optionsList.Bounds.X1) * 2, wrapperEnabled, bitmap[j + childOptions - optionsList.Bounds.Y1], (dataSet - optionsList.Bounds.X1) * 2, array[j * num2], num);
				}
				return;
			}
			// With a mask, num2 = 1 selects mask row k for destination row k, and num keeps
			// dataSet as the mask offset.
			num2 = 1;
			byte[][] bitmap2 = (cancelInitialized as PdfGray8StripRenderingSurface).Bitmap;
			byte[][] array3 = this.optionsList.Bitmap;
			for (int k = 0; k < pathAvailable; k++)
			{
				this.keywordsInitialized.ListPlugin(array3[k + rootVariable - this.optionsList.Bounds.Y1], (keywordsInitialized - this.optionsList.Bounds.X1) * 2, wrapperEnabled, bitmap[k + childOptions - optionsList.Bounds.Y1], (dataSet - optionsList.Bounds.X1) * 2, bitmap2[k * num2], num);
			}
		}
		private DomainManager optionsList;
		private byte[] dataSet;
		private const int childOptions = 65536;
	}
}
