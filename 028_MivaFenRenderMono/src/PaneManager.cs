/*
 * Writes spans into an 8-bit gray surface and also returns that surface as the mask through
 * CloneResource. For each span, numbered 1 to the count from CloseDirectory, Buffer.BlockCopy
 * moves messageInstance bytes from the collection's keywordsList at offset childVariable to (row -
 * Bounds.Y1) * urlDisposed + (column - Bounds.X1).
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PaneManager : ToolbarFactory
	{
		private PdfGray8RenderingSurface activeVersion;

		internal PaneManager(PdfGray8RenderingSurface parentData)
		{
			activeVersion = parentData;
		}

		internal override IMaskRenderingSurface CloneResource()
		{
			return activeVersion;
		}

		internal override void BuildBitmap(ActivatorCollection parentData)
		{
			int inserBuilder = parentData.InsertBuilder;
			int count = parentData.CloseDirectory();
			for (int i = 1; i <= count; i++)
			{
				FileType fileType = parentData.nameEnabled[i];
				Buffer.BlockCopy(parentData.keywordsList, fileType.childVariable, activeVersion.Bitmap, (inserBuilder - activeVersion.Bounds.Y1) * activeVersion.urlDisposed + (fileType.parentData - activeVersion.Bounds.X1), fileType.messageInstance);
			}
		}
	}
}
