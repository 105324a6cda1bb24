#if !GDI || BIGNET

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Helper class for image rendering as mask
	/// </summary>
	internal class OutlineStream : PluginHelper
	{
		internal OutlineStream(MivaFen.Content.PdfVisualImage image, DialogSettings renderer, byte isMask)
			: base(image, renderer, image.Palette, isMask)
		{
			this.syncObjectSet = 1;
		}

		/// <summary>
		/// Gets color index of image pixel (x, y)
		/// </summary>
		internal override int TogglePath(int x, int y)
		{
			return (nextVersion.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y * nextVersion.Width + x];
		}
	}

	/// <summary>
	/// Helper class for rgba image sampling
	/// </summary>
	internal class DomainAttribute : ConfigTree
	{
		internal DomainAttribute(MivaFen.Content.PdfVisualImage image, DialogSettings caller,byte isMask)
			: base(image, caller, isMask)
		{
			this.syncObjectSet = 4;
		}

		internal override void FreeSelection(int[] dest, int destPos, int startX, int startY, int count)
		{
			filterEnabled.AttachStream(startX + dataInitialized, startY + reasonHandle, count);
			byte[] data = (nextVersion.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int w = nextVersion.Width;
			int h = nextVersion.Height;
			int pixel;
			int x;
			int y;
			do
			{
				x = 0;
				y = 0;
				filterEnabled.QuotePage(ref x, ref y);
				int intX = x >> 8;
				int intY = y >> 8;
				if (intX < 0)
				{
					intX = 0;
				}
				if (intX >= w)
				{
					intX = w - 1;
				}
				if (intY < 0)
				{
					intY = 0;
				}
				if (intY >= h)
				{
					intY = h - 1;
				}
				pixel = ((nextVersion.Height - intY - 1) * w + intX) * this.syncObjectSet;
				dest[destPos] = (data[pixel + 3] << 24) + (data[pixel + 0] << 16) + (data[pixel + 1] << 8) + data[pixel + 2];
				destPos++;
				filterEnabled = DialogSettings.JoinPage(filterEnabled);
				--count;
			} while (count > 0);
		}
	}
	/// <summary>
	/// Helper class for precalculated mask rendering
	/// </summary>
	internal class ToolboxList : ResourceCollection
	{
		internal ToolboxList(MivaFen.Content.PdfVisualImage image, DialogSettings renderer, DockingPaneResolver points, byte isMask)
			: base(image, renderer, points, image.Palette, isMask)
		{
			this.syncObjectSet = 1;
		}

		internal override int TogglePath(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= nextMessage)
			{
				x = nextMessage - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= captionLength)
			{
				y = captionLength - 1;
			}
			return lineAvailable[y * nextVersion.Width + x];
		}
	}
}
#endif
