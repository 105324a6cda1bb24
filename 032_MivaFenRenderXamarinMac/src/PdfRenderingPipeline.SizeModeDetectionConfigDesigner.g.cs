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
	internal class FileHelper : ConnectionLayout
	{
		internal FileHelper(PdfVisualImage image, ActionLoader loader, EmulatorEditor palette, byte extent)
			: base(image, loader, palette, image.Palette, extent)
		{
			syncObjectHeader = 1;
		}
		internal override int CloneRegistry(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= cancelMap)
			{
				x = cancelMap - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= outputEnabled)
			{
				y = outputEnabled - 1;
			}
			return userDataCache[(y * queryCount.Width) + x];
		}
	}
}
