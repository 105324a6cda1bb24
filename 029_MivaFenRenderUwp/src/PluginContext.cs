/*
 * Streams a strip surface's packed one-bit-per-pixel bitmap, with rows spread over several byte
 * arrays, reading across strip boundaries.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class PluginContext : TemplateToken
	{
		private int lockInstance;

		internal PluginContext(PdfBlackWhiteStripRenderingSurface lockInstance)
			: base(lockInstance)
		{
			childSession = ((lockInstance.windowInstance + 7) / 8) * lockInstance.activeName;
		}

		/// <summary>
		/// Byte length of each strip. It must be set to a non-zero value before Read, which divides
		/// by it.
		/// </summary>
		internal int ShowStub
		{
			get
			{
				return this.lockInstance;
			}
			set
			{
				this.lockInstance = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (childSession == 0 || versionList == childSession)
			{
				return 0;
			}
			int num = (int)Math.Min(childSession - versionList, count);
			byte[][] bitmap = ((PdfBlackWhiteStripRenderingSurface)firstCancel).Bitmap;
			// Splits the position into strip index and offset. Strips of 100 bytes and position
			// 250 give strip 2, offset 50.
			long num2 = versionList / this.lockInstance;
			int num3 = (int)(versionList % this.lockInstance);
			versionList += num;
			int remaining = num;
			// Copies from each strip in turn, continuing at offset 0 in the next one, until the
			// requested bytes are taken.
			while (remaining > 0)
			{
				int num4 = Math.Min(remaining, this.lockInstance - num3);
				Array.Copy(bitmap[(int)num2], num3, buffer, offset, num4);
				remaining -= this.lockInstance - num3;
				num2 += 1;
				num3 = 0;
				offset += num4;
			}
			return num;
		}
	}
}
