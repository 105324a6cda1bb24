/*
 * Serves as the base class of the samplers here. It holds the source image, its transformation and
 * a constant alpha byte. It also declares ResolvePlugin and ReplaceGroup, which subclasses
 * override to fill count pixels starting at offset for output row y from column x.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MethodEditor
	{
		internal MethodEditor(PdfVisualImage image, AssistantAttribute transformation, byte alpha)
		{
			this.firstSession = image;
			this.logMap = transformation;
			this.colorDisposed = alpha;
			// Sets a half-pixel offset in pixel units and 128, which is half of 256, in fixed
			// point. Together they place sampling at pixel centres.
			this.variablePosition = (this.nodeDisposed = 0.5);
			this.nameLength = (this.outputLength = 128);
		}

		internal AssistantAttribute IncreaseDockingPane
		{
			get
			{
				return this.logMap;
			}
			set
			{
				this.logMap = value;
			}
		}

		internal PdfVisualImage FreeServer
		{
			get
			{
				return this.firstSession;
			}
		}

		internal virtual void ResolvePlugin()
		{
		}

		internal virtual void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
		}

		protected const int containerAvailable = 256;

		protected const int previousOptions = 8;

		protected const int handlerInstance = 255;

		protected AssistantAttribute logMap;

		protected PdfVisualImage firstSession;

		protected int nameLength;

		protected int outputLength;

		protected double variablePosition;

		protected double nodeDisposed;

		/// <summary>
		/// Holds the number of bytes per source sample; each subclass constructor sets it.
		/// </summary>
		protected int lockCount;

		protected byte colorDisposed;
	}
}
