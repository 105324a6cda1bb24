/*
 * Reads palette indices packed at 1, 2, 4 or 8 bits per pixel for the area filter in
 * MethodScope.ListConfig, and clamps every coordinate to the image so that filter taps past an
 * edge repeat the border pixel. The constructor picks the mask, the pixels per byte and the byte
 * stride per row from the bit depth. AddResource returns one index, and SelectAssistant copies a
 * clamped block of indices.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class EditorScope : MethodScope
	{
		private int filterCollection;
		private int indirectObject;
		private int totalObjects;
		private int docProperties;
		internal EditorScope(PdfVisualImage layer, VectorStack timer, TemplateProvider template, byte[] imageData, byte comp) : base(layer, timer, template, imageData, comp)
		{
			this.rootTimer = 1;
			this.docProperties = layer.BitsPerComponent;
			this.indirectObject = 8 / this.docProperties;
			switch (this.docProperties)
			{
			case 1:
				this.filterCollection = 1;
				// The row stride rounds up, so a 10-pixel row at 1 bit needs (10+7)/8 = 2 bytes.
				this.totalObjects = (this.appTicketagentProvider + 7) / 8;
				break;
			case 2:
				this.filterCollection = 3;
				this.totalObjects = (this.appTicketagentProvider + 3) / 4;
				break;
			case 4:
				this.filterCollection = 15;
				this.totalObjects = (this.appTicketagentProvider + 1) / 2;
				break;
			// Any other depth is read as one byte per pixel, so a row takes the width in bytes.
			default:
				this.filterCollection = 255;
				this.totalObjects = this.appTicketagentProvider;
				break;
			}
		}

		internal override int AddResource(int x, int y)
		{
			// Clamping lets MethodScope ask for pixels left of, right of, above or below the image
			// without reading outside the buffer.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= this.appTicketagentProvider)
			{
				x = this.appTicketagentProvider - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= this._sslFlagWeak)
			{
				y = this._sslFlagWeak - 1;
			}
			int num = y * this.totalObjects + x / this.indirectObject;
			int num2 = x % this.indirectObject;
			int num3 = (this.indirectObject - 1 - num2) * this.docProperties;
			return (this.appState[num] >> num3) & this.filterCollection;
		}

		internal override void SelectAssistant(int x, int y, int width, int height, byte[] arr)
		{
			int num;
			int num2;
			for (int i = 0; i < height; i++)
			{
				num2 = y + i;
				if (num2 < 0)
				{
					num2 = 0;
				}
				if (num2 >= this._sslFlagWeak)
				{
					num2 = this._sslFlagWeak - 1;
				}
				for (int j = 0; j < width; j++)
				{
					num = x + j;
					if (num < 0)
					{
						num = 0;
					}
					if (num >= this.appTicketagentProvider)
					{
						num = this.appTicketagentProvider - 1;
					}
					int num3 = num2 * this.totalObjects + num / this.indirectObject;
					int num4 = num % this.indirectObject;
					int num5 = (this.indirectObject - 1 - num4) * this.docProperties;
					// The block is written row-major with stride width, one unpacked index per
					// byte.
					arr[i * width + j] = (byte)((this.appState[num3] >> num5) & this.filterCollection);
				}
			}
		}
	}
}
