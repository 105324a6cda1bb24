/*
 * Reads packed 1-, 2-, 4- or 8-bit palette indices for the nearest-neighbour palette renderer. The
 * constructor derives the sample mask, the samples per byte and the byte stride per row from the
 * bit depth and width, and GenerateDeployment uses them to extract one sample.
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
	internal class NetworkLoader : AddinService
	{
		private int activeValues;
		private int urlDisposed;
		private int keywordsMap;
		private int valuesLength;

		internal NetworkLoader(PdfVisualImage activeValues, NetworkContext urlDisposed, byte[] keywordsMap, byte versionSet)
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
					// The row stride rounds up to whole bytes: width 10 at 1 bit gives (10 + 7) /
					// 8 = 2 bytes.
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
					this.keywordsMap = (activeValues.Width + 1) / 2;
					break;
				}

				default:
				{
					this.activeValues = 255;
					// Depths above 8 give 8 / depth = 0, so this case resets the samples per byte
					// to 1.
					this.urlDisposed = 1;
					this.keywordsMap = activeValues.Width;
					break;
				}
			}
		}

		internal override int GenerateDeployment(int activeValues, int urlDisposed)
		{
			byte[] e = (rootSession.ImageStream as PdfImageStream).Strips[0];
			int a = urlDisposed * keywordsMap + activeValues / this.urlDisposed;
			int b = activeValues % this.urlDisposed;
			// Samples are taken high bits first: at 2 bits, x = 5 reads byte 5 / 4 = 1 and shifts
			// by (4 - 1 - 1) * 2 = 4.
			int c = (this.urlDisposed - 1 - b) * valuesLength;
			return (e[a] >> c) & this.activeValues;
		}
	}
}
