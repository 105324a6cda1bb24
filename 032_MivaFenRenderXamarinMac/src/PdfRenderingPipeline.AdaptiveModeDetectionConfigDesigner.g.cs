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
	// Nearest
	internal class LineInvoker : BuilderToken
	{
		internal LineInvoker(PdfVisualImage image, ActionLoader loader, byte extent)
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
			do
			{
				int sourcePixelIndex;
				int positionX = 0;
				int positionY = 0;
				logPosition.GenerateDisk(ref positionX, ref positionY);
				int cx = positionX >> 8;
				int cy = positionY >> 8;
				if (cx < 0)
				{
					cx = 0;
				}
				if (cx >= sourceWidth)
				{
					cx = sourceWidth - 1;
				}
				if (cy < 0)
				{
					cy = 0;
				}
				if (cy >= sourceHeight)
				{
					cy = sourceHeight - 1;
				}
				sourcePixelIndex = ((queryCount.Height - cy - 1) * sourceWidth + cx) * syncObjectHeader;
				buffer[offset] = (lineCache << 24) + (sourceBuffer[sourcePixelIndex] << 16) + (sourceBuffer[sourcePixelIndex + 1] << 8) + sourceBuffer[sourcePixelIndex + 2];
				offset++;
				logPosition = ActionLoader.AddFunction(logPosition);
				count--;
			} while (count > 0);
		}
	}
}
