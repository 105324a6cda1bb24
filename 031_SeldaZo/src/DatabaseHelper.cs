/*
 * Shared state for the samplers: the image, the SymbolResolver that supplies sample positions, the
 * bytes per pixel and a firstVersion byte. Subclasses override NavigateReference, and the base
 * versions do nothing.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class DatabaseHelper
	{
		/// <summary>
		/// In the samplers' fixed-point arithmetic, 256 is one whole pixel, 8 is the number of
		/// fraction bits and 255 is the largest byte value.
		/// </summary>
		protected const int sessionEnabled = 256;
		protected const int lineToken = 8;
		protected const int generator = 255;

		protected SymbolResolver nodeHandle;
		protected Content.PdfVisualImage nextColor;
		protected int uriLength;
		protected int colorMap;
		protected double nodeHeader;
		protected double categoryInstance;
		protected int managerPosition;
		protected byte firstVersion;

		internal DatabaseHelper(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte childVersion)
		{
			this.nextColor = uriInitialized;
			this.nodeHandle = generatorDisposed;
			this.firstVersion = childVersion;
			// These are half-pixel offsets: 0.5 is added to the start coordinates, and the
			// bilinear sampler subtracts 128 in fixed point.
			this.nodeHeader = this.categoryInstance = 0.5;
			this.uriLength = this.colorMap = 128;
		}

		internal SymbolResolver ClearProject
		{
			get
			{
				return this.nodeHandle;
			}

			set
			{
				this.nodeHandle = value;
			}
		}

		internal Content.PdfVisualImage DisconnectStub
		{
			get
			{
				return this.nextColor;
			}
		}

		internal virtual void UncheckGroup()
		{

		}

		internal virtual void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{

		}
	}
}
