/*
 * Base for the image samplers. It keeps the image, the Project that maps destination pixels, the
 * opacity and the half-pixel offsets shared by every ToggleXmlFile override.
 */
using global::MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowInvoker
	{
		protected const int nodeToken = 256;

		protected const int windowLength = 8;

		protected const int lockInitialized = 255;

		protected global::MivaFen.Render.Xamarin.Mac.Project idPosition;

		protected PdfVisualImage currentPropStore;

		protected int currentQuery;

		protected int firstLine;

		protected double childTimer;

		protected double nodeCache;

		/// <summary>
		/// Bytes per pixel; each subclass sets it in its constructor.
		/// </summary>
		protected int versionDisposed;

		protected byte rootFont;

		internal WindowInvoker(PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte opacity)
		{
			currentPropStore = image;
			idPosition = transform;
			rootFont = opacity;
			// 0.5 moves destination coordinates to pixel centres, and 128 is half a source pixel
			// in 1/256 units.
			childTimer = (nodeCache = 0.5);
			firstLine = 128;
			currentQuery = 128;
		}

		internal global::MivaFen.Render.Xamarin.Mac.Project CopyToolbar
		{
			get
			{
				return idPosition;
			}
			set
			{
				idPosition = value;
			}
		}

		internal PdfVisualImage OpenView
		{
			get
			{
				return currentPropStore;
			}
		}

		internal virtual void RegisterCondition()
		{
		}

		/// <summary>
		/// Writes count packed ARGB values into pixels from offset, for the run starting at (x, y);
		/// the base version does nothing.
		/// </summary>
		internal virtual void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
		}
	}
}
