/*
 * Unpacks 1-, 2-, 4- or 8-bit palette indices for the bilinear palette sampler. The constructor
 * turns the bit depth and width into a sample mask, the samples per byte and the row stride, and
 * GenerateDeployment uses them to pull one index from the first strip.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

using UIKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class PathService : ReferenceSerializer
	{
		private int activeValues;
		private int urlDisposed;
		private int keywordsMap;
		private int valuesLength;

		internal PathService(PdfVisualImage activeValues, NetworkContext urlDisposed, byte[] keywordsMap, byte versionSet)
			: base(activeValues, urlDisposed, keywordsMap, versionSet)
		{
			reasonHeader = 1;
			valuesLength = activeValues.BitsPerComponent;
			this.urlDisposed = 8 / valuesLength;

			switch (valuesLength)
			{
				case 1:
				{
					this.activeValues = 1;
					this.keywordsMap = (activeValues.Width + 7) / 8;
					break;
				}

				case 2:
				{
					this.activeValues = 3;
					this.keywordsMap = (activeValues.Width + 3) / 4;
					break;
				}

				case 4:
				{
					this.activeValues = 15;
					// Two 4-bit samples fit in each byte, so width 5 gives a stride of 3 bytes.
					this.keywordsMap = (activeValues.Width + 1) / 2;
					break;
				}

				default:
				{
					// Any other depth is treated as one byte per sample, one byte per pixel in a
					// row.
					this.activeValues = 255;
					this.urlDisposed = 1;
					this.keywordsMap = activeValues.Width;
					break;
				}
			}
		}

		internal override int GenerateDeployment(int activeValues, int urlDisposed)
		{
			byte[] f = (rootSession.ImageStream as PdfImageStream).Strips[0];
			int a = urlDisposed * keywordsMap + activeValues / this.urlDisposed;
			int b = activeValues % this.urlDisposed;
			int c = (this.urlDisposed - 1 - b) * valuesLength;
			// The leftmost sample sits in the high bits: at 4 bits, x = 3 reads byte 1 at shift (2
			// - 1 - 1) * 4 = 0.
			return (f[a] >> c) & this.activeValues;
		}
	}
}
