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
	internal class ConfigDesigner : BuilderToken
	{
		private byte[] _sourceBuffer;
		internal ConfigDesigner(PdfVisualImage image, ActionLoader loader, byte[] sourceBuffer, byte extent)
			: base(image, loader, extent)
		{
			syncObjectHeader = 1;
			_sourceBuffer = sourceBuffer;
		}
		internal virtual int CloneRegistry(int x, int y)
		{
			return 0;
		}
		internal override void BatchBuildFunction(int[] buffer, int offset, int startX, int startY, int count)
		{
			logPosition.CleanEditor(startX + uriEnabled, startY + managerEnabled, count);
			int sourceWidth = queryCount.Width;
			int sourceHeight = queryCount.Height;
			int[] accumulator = new int[4];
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
				accumulator[0] = accumulator[1] = accumulator[2] = accumulator[3] = 32768;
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
				sourcePixelIndex = CloneRegistry(x, queryCount.Height - y - 1);
				int alpha = (lockList - positionX) * (lockList - positionY);
				accumulator[0] += alpha * _sourceBuffer[4 * sourcePixelIndex];
				accumulator[1] += alpha * _sourceBuffer[4 * sourcePixelIndex + 1];
				accumulator[2] += alpha * _sourceBuffer[4 * sourcePixelIndex + 2];
				accumulator[3] += alpha * _sourceBuffer[4 * sourcePixelIndex + 3];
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
				sourcePixelIndex = CloneRegistry(x, queryCount.Height - y - 1);
				alpha = positionX * (lockList - positionY);
				accumulator[0] += alpha * _sourceBuffer[4 * sourcePixelIndex];
				accumulator[1] += alpha * _sourceBuffer[4 * sourcePixelIndex + 1];
				accumulator[2] += alpha * _sourceBuffer[4 * sourcePixelIndex + 2];
				accumulator[3] += alpha * _sourceBuffer[4 * sourcePixelIndex + 3];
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
				sourcePixelIndex = CloneRegistry(x, queryCount.Height - y - 1);
				alpha = (lockList - positionX) * positionY;
				accumulator[0] += alpha * _sourceBuffer[4 * sourcePixelIndex];
				accumulator[1] += alpha * _sourceBuffer[4 * sourcePixelIndex + 1];
				accumulator[2] += alpha * _sourceBuffer[4 * sourcePixelIndex + 2];
				accumulator[3] += alpha * _sourceBuffer[4 * sourcePixelIndex + 3];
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
				sourcePixelIndex = CloneRegistry(x, queryCount.Height - y - 1);
				alpha = positionX * positionY;
				accumulator[0] += alpha * _sourceBuffer[4 * sourcePixelIndex];
				accumulator[1] += alpha * _sourceBuffer[4 * sourcePixelIndex + 1];
				accumulator[2] += alpha * _sourceBuffer[4 * sourcePixelIndex + 2];
				accumulator[3] += alpha * _sourceBuffer[4 * sourcePixelIndex + 3];
				buffer[offset] = (((255 + ((accumulator[3] >> 16) * lineCache)) >> 8) << 24) + ((accumulator[0] >> 16) << 16) + ((accumulator[1] >> 16) << 8) + (accumulator[2] >> 16);
				offset++;
				logPosition = ActionLoader.AddFunction(logPosition);
				count--;
			} while (count > 0);
		}
	}
}
