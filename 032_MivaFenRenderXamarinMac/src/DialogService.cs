/*
 * Reads one sample value from an image strip packed at 1, 2, 4 or 8 bits per sample. The
 * constructor derives three values from BitsPerComponent and Width: the sample mask, the samples
 * per byte, and the bytes per row (rounded up). PrintEditor uses them to locate a sample by column
 * and row.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DialogService : SelectionAttribute
	{
		private int nextData;

		private int pathCache;

		private int managerAvailable;

		private int messageToken;

		internal DialogService(PdfVisualImage nextData, TextFileSettings pathCache, byte[] managerAvailable, byte namesAvailable)
		 : base(nextData, pathCache, managerAvailable, namesAvailable)
		{
			activeReason = 1;
			messageToken = nextData.BitsPerComponent;
			this.pathCache = 8 / messageToken;
			switch (messageToken)
			{
			case 1:
				this.nextData = 1;
				this.managerAvailable = (nextData.Width + 7) / 8;
				break;
			case 2:
				this.nextData = 3;
				this.managerAvailable = (nextData.Width + 3) / 4;
				break;
			case 4:
				this.nextData = 15;
				this.managerAvailable = (nextData.Width + 1) / 2;
				break;
			default:
				this.nextData = 255;
				this.managerAvailable = nextData.Width;
				break;
			}
		}

		internal override int PrintEditor(int nextData, int pathCache)
		{
			byte[] strip = (byte[])((PdfImageStream) valuesHandle.ImageStream).Strips[0];
			int byteIndex = pathCache * managerAvailable + nextData / this.pathCache;
			int bitIndex = nextData % this.pathCache;
			// Example with 2 bits: there are 4 samples per byte, so column 5 lies in byte 1 at
			// slot 1. It is shifted right by (4-1-1)*2=4 and masked with 3.
			int shift = (this.pathCache - 1 - bitIndex) * messageToken;
			return (strip[byteIndex] >> shift) & this.nextData;
		}
	}
}
