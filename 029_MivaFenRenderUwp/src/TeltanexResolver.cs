using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Writes mask coverage directly into an 8-bit gray surface, one byte per pixel, without
	/// blending.
	/// </summary>
	internal class TeltanexResolver : AspectContext
	{
		Rendering.RenderingSurfaces.PdfGray8RenderingSurface lastData;

		internal TeltanexResolver(Rendering.RenderingSurfaces.PdfGray8RenderingSurface versionID)
		{
			this.lastData = versionID;
		}

		internal override Rendering.RenderingSurfaces.IMaskRenderingSurface ClearStub()
		{
			return this.lastData;
		}

		internal override void RegisterView(ScanLine versionID)
		{
			int y = versionID.Y;
			int length = versionID.SpanCount();

			for (int i = 1; i <= length; i++)
			{
				FileEditor segment = versionID.Spans[i];

				// Copies each span's bytes unchanged, with the destination offset relative to the
				// surface bounds.
				Buffer.BlockCopy(versionID.Covers, segment.colorInitialized, this.lastData.Bitmap, (y - this.lastData.Bounds.Y1) * this.lastData.Width + (segment.versionID - this.lastData.Bounds.X1), segment.lastData);
			}
		}
	}
}
