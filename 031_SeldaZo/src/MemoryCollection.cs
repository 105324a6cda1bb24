/*
 * The base for span fillers. It holds the source image, the interpolator that maps output pixels
 * to source positions, a constant alpha, and a bytes-per-pixel stride that each subclass sets.
 * HideReference writes a run of pixels and does nothing here, and HideDisk is an empty hook for
 * derived setup.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class MemoryCollection
	{
		protected const int lockEnabled = 256;

		protected const int variableInstance = 8;

		protected const int syncObjectCount = 255;

		protected ReferenceCollection managerDisposed;

		protected PdfVisualImage lastNode;

		protected int nextHandler;

		protected int dataCollection;

		protected double queryInitialized;

		protected double dataHandle;

		protected int optionsCount;

		protected byte parentHandler;

		internal MemoryCollection(PdfVisualImage image, ReferenceCollection interpolator, byte alpha)
		{
			lastNode = image;
			managerDisposed = interpolator;
			parentHandler = alpha;
			// Sampling starts at pixel centres (0.5). The half-texel offset is 128, which is half
			// of lockEnabled (256), the sub-pixel scale.
			queryInitialized = dataHandle = 0.5;
			nextHandler = dataCollection = lockEnabled / 2;
		}

		internal ReferenceCollection DetachActivity
		{
			get
			{
				return managerDisposed;
			}
			set
			{
				managerDisposed = value;
			}
		}

		internal PdfVisualImage ListAspect
		{
			get
			{
				return lastNode;
			}
		}

		internal virtual void HideDisk()
		{
		}

		internal virtual void HideReference(int[] span, int offset, int x, int y, int length)
		{
		}
	}
}
