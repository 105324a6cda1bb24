/*
 * Streams a black and white surface's packed bitmap, tracking the read position in versionList.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class BookmarkCollection : TemplateToken
	{
		internal BookmarkCollection(PdfBlackWhiteRenderingSurface lockInstance)
			: base(lockInstance)
		{
			// Each row rounds up to whole bytes: a 10-pixel row takes (10+7)/8=2 bytes.
			childSession = ((lockInstance.windowInstance + 7) / 8) * lockInstance.activeName;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (childSession == 0 || versionList == childSession)
			{
				return 0;
			}
			int num = (int)Math.Min(childSession - versionList, count);
			Array.Copy(((PdfBlackWhiteRenderingSurface)firstCancel).Bitmap, (int)versionList, buffer, offset, num);
			versionList += (long)num;
			return num;
		}
	}
}
