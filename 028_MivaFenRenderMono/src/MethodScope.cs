/*
 * Writes spans into the int bitmap of a PdfIntRenderingSurface through the inherited syncObjectID
 * member. Each target index is (row - Bounds.Y1) * urlDisposed + (column - Bounds.X1), with the
 * surface's urlDisposed as row stride. For example, with Bounds X1 10 and Y1 20, stride 100, row
 * 25 and column 13, the index is 5 * 100 + 3 = 503. BuildBitmap handles one ActivatorCollection
 * row, BuildAspect a single call, and ReduceAssistant a block copied from another surface under an
 * optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MethodScope : ToolbarFactory
	{
		private PdfIntRenderingSurface rootWindow;

		internal MethodScope(PdfIntRenderingSurface parentData)
		{
			rootWindow = parentData;
		}

		internal override void BuildBitmap(ActivatorCollection parentData)
		{
			int inserBuilder = parentData.InsertBuilder;
			int count = parentData.CloseDirectory();
			// Spans are numbered from 1 to the count CloseDirectory returns; entry 0 is not read.
			for (int i = 1; i <= count; i++)
			{
				FileType fileType = parentData.nameEnabled[i];
				syncObjectID.ToggleDisk(rootWindow.Bitmap, (inserBuilder - rootWindow.Bounds.Y1) * rootWindow.urlDisposed + (fileType.parentData - rootWindow.Bounds.X1), fileType.messageInstance, parentData.fontList, parentData.keywordsList, fileType.childVariable);
			}
		}

		internal override void BuildAspect(int parentData, int messageInstance, int childVariable, int[] rootWindow, int activeVersion, byte[] syncObjectID, int urlDisposed)
		{
			this.syncObjectID.ToggleDisk(this.rootWindow.Bitmap, (messageInstance - this.rootWindow.Bounds.Y1) * this.rootWindow.urlDisposed + (parentData - this.rootWindow.Bounds.X1), childVariable, rootWindow, activeVersion, syncObjectID, urlDisposed);
		}

		internal override void ReduceAssistant(PdfRenderingSurface parentData, int messageInstance, int childVariable, int rootWindow, int activeVersion, int syncObjectID, int urlDisposed, IMaskRenderingSurface childContainer, int syncObjectSet)
		{
			int[] bitmap = ((PdfIntRenderingSurface)parentData).Bitmap;
			int maskOffset = messageInstance;
			int maskStride = parentData.urlDisposed;
			byte[] mask;
			// Without a mask, one row of 255 bytes with stride and offset 0 is reused for every
			// row, so all rows get the same full mask.
			if (childContainer == null)
			{
				syncObjectSet = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[parentData.urlDisposed];
				for (int i = 0; i < parentData.urlDisposed; i++)
				{
					mask[i] = byte.MaxValue;
				}
			}
			else
			{
				mask = ((PdfGray8RenderingSurface)childContainer).Bitmap;
			}
			for (int j = 0; j < activeVersion; j++)
			{
				this.syncObjectID.ToggleDisk(this.rootWindow.Bitmap, (j + urlDisposed - this.rootWindow.Bounds.Y1) * this.rootWindow.urlDisposed + (syncObjectID - this.rootWindow.Bounds.X1), rootWindow, bitmap, (j + childVariable - parentData.Bounds.Y1) * parentData.urlDisposed + messageInstance, mask, j * maskStride + maskOffset);
			}
		}
	}
}
