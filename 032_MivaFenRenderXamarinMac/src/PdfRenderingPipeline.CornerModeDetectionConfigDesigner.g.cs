using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspace;
using MivaFen.Graphics.Text;
using MivaFen.Interactive;
using MivaFen.IO;
using MivaFen.Render.Graphics;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class XmlFileAttribute : BuilderToken
	{
		internal XmlFileAttribute(PdfVisualImage image, ActionLoader loader, byte extent)
			: base(image, loader, extent)
		{
			syncObjectHeader = 3;
		}
		internal override void BatchBuildFunction(int[] buffer, int offset, int startX, int startY, int count)
		{
			logPosition.CleanEditor(startX + uriEnabled, startY + managerEnabled, count);
			byte[] sourceBuffer = (queryCount.ImageStream as PdfImageStream).Strips[0];
			int sourceWidth = queryCount.Width;
			int sourceHeight = queryCount.Height;
			int[] accumulator = new int[3];
			do
			{
				int sourcePixelIndex;
				int positionX = 0;
				int positionY = 0;
				logPosition.GenerateDisk(ref positionX, ref positionY);
				positionX -= activeId;
				positionY -= urlInitialized;
				int baseX = positionX >> 8;
				int baseY = positionY >> 8;
				accumulator[0] = accumulator[1] = accumulator[2] = 32768;
				positionX &= 255;
				positionY &= 255;
				int x, y;
				// 00
				x = baseX;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= sourceWidth)
				{
					x = sourceWidth - 1;
				}
				y = baseY;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= sourceHeight)
				{
					y = sourceHeight - 1;
				}
				sourcePixelIndex = ((queryCount.Height - y - 1) * sourceWidth + x) * syncObjectHeader;
				int alpha = (lockList - positionX) * (lockList - positionY);
				accumulator[0] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[1] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[2] += alpha * sourceBuffer[sourcePixelIndex];
				// 01
				x = baseX + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= sourceWidth)
				{
					x = sourceWidth - 1;
				}
				sourcePixelIndex = ((queryCount.Height - y - 1) * sourceWidth + x) * syncObjectHeader;
				alpha = positionX * (lockList - positionY);
				accumulator[0] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[1] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[2] += alpha * sourceBuffer[sourcePixelIndex];
				// 10
				x = baseX;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= sourceWidth)
				{
					x = sourceWidth - 1;
				}
				y = baseY + 1;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= sourceHeight)
				{
					y = sourceHeight - 1;
				}
				if (y >= sourceHeight)
				{
					y = sourceHeight - 1;
				}
				sourcePixelIndex = ((queryCount.Height - y - 1) * sourceWidth + x) * syncObjectHeader;
				alpha = (lockList - positionX) * positionY;
				accumulator[0] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[1] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[2] += alpha * sourceBuffer[sourcePixelIndex];
				// 11
				x = baseX + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= sourceWidth)
				{
					x = sourceWidth - 1;
				}
				sourcePixelIndex = ((queryCount.Height - y - 1) * sourceWidth + x) * syncObjectHeader;
				alpha = positionX * positionY;
				accumulator[0] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[1] += alpha * sourceBuffer[sourcePixelIndex++];
				accumulator[2] += alpha * sourceBuffer[sourcePixelIndex];
				buffer[offset] = (lineCache << 24) + ((accumulator[0] >> 16) << 16) + ((accumulator[1] >> 16) << 8) + (accumulator[2] >> 16);
				offset++;
				logPosition = ActionLoader.AddFunction(logPosition);
				count--;
			} while (count > 0);
		}
	}
}
