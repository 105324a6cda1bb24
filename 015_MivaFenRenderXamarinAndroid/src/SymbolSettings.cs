/*
 * The base for span renderers holds the source image, the transform and the layer alpha.
 * Subclasses fill count ARGB ints at pixels[offset] for row y, starting at x.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Android
{
	class SymbolSettings
	{
		protected const int versionInstance = 256;
		protected const int rootId = 8;
		protected const int valuesMap = 255;

		protected DiskStream filterPosition;
		protected PdfVisualImage timerInitialized;
		protected int colorEnabled;
		protected int logLength;
		protected double nextLock;
		protected double currentHandler;							//x and y preimage offsets
		protected int generatorPosition;
		protected byte currentFilter;

		internal SymbolSettings(PdfVisualImage image, DiskStream transform, byte alpha)
		{
			timerInitialized = image;
			filterPosition = transform;
			currentFilter = alpha;

			// Half-pixel offsets are added to x and y before the span is mapped, so pixel centres
			// are what gets transformed.
			nextLock = currentHandler = 0.5;

			// 128 is half a pixel in the 1/256 fixed point used by the transform.
			colorEnabled = logLength = 128;
		}

		internal DiskStream ConnectAddin
		{ 
			get 
			{
				return filterPosition;
			}

			set 
			{
				filterPosition = value;
			}
		}

		internal PdfVisualImage OpenTreeNode
		{ 
			get 
			{
				return timerInitialized;
			}
		}

		internal virtual void DeployClient() {}
		internal virtual void ReplaceDockingPane(int[] pixels, int offset, int x, int y, int count){}
	}
}
