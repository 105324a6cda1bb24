/*
 * Base for the samplers. It holds the image, the interpolator that supplies sample positions and
 * the constant alpha. It also defines BuildStub, which subclasses override to fill count ARGB ints
 * starting at pixels[offset].
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MemoryInvoker
	{
		/// <summary>
		/// One pixel in the 1/256-pixel units the samplers use; bilinear weights are products of
		/// two such values.
		/// </summary>
		protected const int sessionInitialized = 0x100;
		protected const int currentPropStore = 8;
		protected const int managerInstance = 255;

		protected EditorSerializer keywordsCount;
		protected PdfVisualImage windowHeader;

		protected int queryMap;
		protected int nodeMap;

		/// <summary>
		/// Each sampler adds 0.5 to x and y when it starts the interpolator, which gives
		/// pixel-center coordinates.
		/// </summary>
		protected double parentColor;
		protected double colorEnabled;

		protected int pathToken;

		protected byte rootData;

		internal MemoryInvoker(PdfVisualImage image, 
									 EditorSerializer interpolator, 
									 byte alpha)
		{
			this.windowHeader = image;
			this.keywordsCount = interpolator;
			this.rootData = alpha;

			this.parentColor = this.colorEnabled = 0.5;

			// Half a pixel in 1/256 units, subtracted from positions by the bilinear samplers.
			this.queryMap = this.nodeMap = 0x80;
		}

		internal EditorSerializer AttachMenu
		{
			get
			{
				return this.keywordsCount;
			}
			set
			{
				this.keywordsCount = value;
			}
		}

		internal PdfVisualImage ConnectMethod
		{
			get
			{
				return this.windowHeader;
			}
		}

		internal virtual void PublishCondition() { }

		internal virtual void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count) { }
	}

}
