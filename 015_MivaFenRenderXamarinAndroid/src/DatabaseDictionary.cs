/*
 * Base for image samplers: holds the image, the transform that yields sample positions, an alpha
 * byte and fixed-point constants; subclasses override QuoteMenuItem to fill a run of pixels.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	class DatabaseDictionary
	{
		// fixed point precision
		protected const int variableID = 256;
		protected const int optionsLength = 8;
		protected const int uriHeader = variableID - 1;

		protected ReferenceQueue keywordsPosition;
		protected PdfVisualImage valuesCache;
		protected int outputMap, fontInstance;
		protected double versionMap, childUrl;

		/// <summary>
		/// Bytes per source pixel as set by each subclass, 1 or 4 in the subclasses shown.
		/// </summary>
		protected int pathPosition;

		protected byte nextQuery;

		internal DatabaseDictionary(PdfVisualImage image, ReferenceQueue transform, byte alpha)
		{
			this.valuesCache = image;
			this.keywordsPosition = transform;
			this.nextQuery = alpha;

			// Half-pixel offsets that subclasses add to the run's start position before sampling.
			this.versionMap = this.childUrl = 0.5f;
			//start to the center is the safe one
			this.outputMap = this.fontInstance = variableID >> 1;
		}

		internal ReferenceQueue CheckDrive
		{
			set
			{
				this.keywordsPosition = value;
			}
			get
			{
				return this.keywordsPosition;
			}
		}

		internal PdfVisualImage ReplaceDirectory => this.valuesCache;

		internal virtual void InsertMenuItem()
		{
		}

		internal virtual void QuoteMenuItem(int[] target, int targetOffset, int width, int xOffset, int yOffset)
		{
		}
	}
}
