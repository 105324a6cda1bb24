/*
 * Resampling filters and span generators that fill a row of packed 32-bit pixels from a source
 * image strip. PackageLayout and VectorInvoker describe a filter by its radius and weight
 * function, and BookmarkLoader holds the coordinate walker, source image, offsets and opacity
 * shared by the generators. ClientOptions (4 bytes per source pixel, optional mask) and
 * AddinManager (3 bytes, opaque) walk the destination row, sum the weighted neighbourhood of each
 * sample point from a fixed-point weight table, divide by the summed weights, clamp, and write one
 * value per pixel with opacity applied to the top byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Filter description: nodePosition is the radius in source pixels and ListControl maps a
	/// distance to a weight; the base weight is the distance itself.
	/// </summary>
	internal class PackageLayout
	{
 	    protected double nodePosition;

	    public PackageLayout()
	    {
	    }
		internal double RemoveCondition { get { return nodePosition; } }
		internal virtual double ListControl(double nodePosition)
		{
			return nodePosition;
		}
    }
    /// <summary>
    /// Filter of radius 2 with a piecewise cubic weight.
    /// </summary>
    internal class VectorInvoker : PackageLayout
    {
        internal VectorInvoker()
        {
            this.nodePosition = 2;
        }
        /// <summary>
        /// Weight is (p(x+2) - 4p(x+1) + 6p(x) - 4p(x-1)) / 6. Worked values: x = 0 gives (8 - 4) /
        /// 6 = 0.667, x = 1 gives (27 - 32 + 6) / 6 = 0.167, x = 2 gives (64 - 108 + 48 - 4) / 6 =
        /// 0.
        /// </summary>
        internal override double ListControl(double nodePosition)
        {
            return (UpdateDomain(nodePosition + 2) -
                    4.0f * UpdateDomain(nodePosition + 1) +
                    6.0f * UpdateDomain(nodePosition) -
                    4.0f * UpdateDomain(nodePosition - 1)) * (1.0 / 6.0);
        }
        private double UpdateDomain(double nodePosition)
        {
            // p(t) is t cubed for positive t and 0 otherwise, which cuts off each term left of its
            // knot.
            return nodePosition <= 0 ? 0 : nodePosition * nodePosition * nodePosition;
        }
    }
    /// <summary>
    /// Span generator for 4-byte source pixels; the optional BookmarkLoader in nodeID supplies a
    /// mask whose low byte replaces the alpha of each written pixel.
    /// </summary>
    internal class ClientOptions : PluginService
    {
        private BookmarkLoader nodeID;
        protected int nodeHeader = 14; // Number of fraction bits for weights
	    protected byte[] dataCache;
	    protected int captionCount;
	    protected int containerHandle;
	    internal ClientOptions(PdfVisualImage nodePosition, TemplateInvoker childLog, ReferenceTree childMessage, byte versionDisposed, BookmarkLoader urlCount)
    : base(nodePosition, childLog, childMessage, versionDisposed)
    {
            // Bytes per source pixel, used as the stride in the index calculation.
            parentWrapper = 4;
            captionCount = nodePosition.Width;
            containerHandle = nodePosition.Height;
            nodeID = urlCount;
            // Only the first strip is read, so every row is indexed within it.
            dataCache = ((nodePosition.ImageStream) as PdfImageStream).Strips[0];

        }
	    internal override void SelectAspect(int[] nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount)
	    {
	        // Starts the walker at the pixel position plus the sub-pixel offsets (0.5 by default)
	        // for urlCount pixels.
	        rootKeywords.DisconnectForm(childMessage + syncObjectInstance, versionDisposed + cancelID , urlCount);
			int[] pixel = new int[4];
			int index = 0;
			int k = childLog;
			uint fp16 = (uint)currentSyncObject.ProcessMemory;
			// fp16_1 bounds the weight-table indices in both loops; fp16_2 and fp16_3 are taken
			// off the x and y coordinates before the first source pixel is found.
			int fp16_1 = (int)fp16 << 8;
			int fp16_2 = (int)fp16 * handlerDisposed >> 1;
			int fp16_3 = (int)fp16 * timerCache >> 1;
			short[] weights = currentSyncObject.DisableMethod;
			int[] mask = new int[urlCount];
			// The mask row is produced up front for the same coordinates into its own array
			// starting at index 0.
			if (nodeID != null)
				nodeID.SelectAspect(mask, 0, childMessage, versionDisposed, urlCount);
			do
			{
				rootKeywords.AllocateToolbox(ref childMessage, ref versionDisposed);
				childMessage += lastWrapper - fp16_2;
				versionDisposed += uriCache - fp16_3;
				// Each channel starts at 0x2000 before the weighted sums are added; the totals are
				// then divided by the summed weights.
				pixel[0] = pixel[1] = pixel[2] = pixel[3] = 0x2000;
				// Coordinates are in 1/256 pixel units: x = 1000 gives first pixel 1000 >> 8 = 3
				// and fraction 232, so the weight index starts from 255 - 232 = 23 scaled by the
				// step.
				int begY = versionDisposed >> 8;
				int wY = (255 - (versionDisposed & 255)) * timerMap >> 8;
				int weightSum = 0;
				int begX = childMessage >> 8;
				int fpFracLeft = (255 - (childMessage & 255)) * sessionAvailable >> 8; // Fractional part from left
				int curX = begX;
				int curY = begY;
				int begYn = curY;
				while (true)
				{
					begYn = curY;
					// Rows and columns outside the image are clamped to the nearest edge, so
					// border samples reuse edge pixels.
					if (begYn < 0)
						begYn = 0;
					else if (begYn >= containerHandle)
						begYn = containerHandle - 1;
					int fpWY_Global = weights[wY];

					int fpWX = fpFracLeft;
					int xPos = curX;
					while (true)
					{
						int begXn = curX;
						if (begXn < 0)
							begXn = 0;
						else if (begXn >= captionCount)
							begXn = captionCount - 1;

						// Rows are stored bottom-up: destination row 0 reads the last row of the
						// strip.
						index = ((containerHandle - begYn - 1) * captionCount + begXn) * parentWrapper;
						// FP16
						int alpha = (fpWY_Global * weights[fpWX] + 0x2000) >> nodeHeader;
						pixel[0] += (int)dataCache[index] * alpha;
						pixel[1] += (int)dataCache[index + 1] * alpha;
						pixel[2] += (int)dataCache[index + 2] * alpha;
						pixel[3] += (int)dataCache[index + 3] * alpha;
						weightSum += alpha;

						// Increment x
						fpWX += sessionAvailable;
						// The column loop ends once the weight index reaches the table bound; curX
						// restarts at the first column for each new row.
						if (fpWX >= fp16_1)
							break;
						curX++;
					}
					wY += timerMap;
					if (wY >= fp16_1)
						break;
					curX = xPos;
					curY++;
				}
				// Table weights are signed, so averages can fall outside 0..255 and are clamped
				// below.
				pixel[0] /= weightSum;
				pixel[1] /= weightSum;
				pixel[2] /= weightSum;
				pixel[3] /= weightSum;
				if (pixel[0] < 0) pixel[0] = 0;
				if (pixel[1] < 0) pixel[1] = 0;
				if (pixel[2] < 0) pixel[2] = 0;
				if (pixel[3] < 0) pixel[3] = 0;
				if (pixel[3] > 255) pixel[3] = 255;
				if (pixel[0] > 255) pixel[0] = 255;
				if (pixel[1] > 255) pixel[1] = 255;
				if (pixel[2] > 255) pixel[2] = 255;

				// Packs alpha, then channels 0, 1 and 2 from high byte to low; alpha is scaled by
				// the opacity byte, so 255 at opacity 128 gives (32640 + 255) >> 8 = 128.
				nodePosition[childLog] = (((pixel[3] * userDataMap + 0xFF) >> 8) << 24) +
								   (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];

				// Moves to the next output slot and replaces the walker with the one
				// TemplateInvoker.OpenVector returns; being a do/while, at least one pixel is
				// written.
				++childLog;
				rootKeywords = TemplateInvoker.OpenVector(rootKeywords);
				--urlCount;
			} while (urlCount > 0);
			// k kept the first output index; each pixel keeps its low 24 bits and takes the mask
			// byte, scaled by opacity, as its new alpha.
			if (nodeID != null)
			{
				for (int i = 0; i < mask.Length; i++)
					nodePosition[k + i] = (nodePosition[k + i] & 0x0FFFFFF) + ((((mask[i] & 0xFF) * userDataMap + 0xFF) >> 8) << 24);
			}
	    }
    }
    /// <summary>
    /// Same sampling as ClientOptions for 3-byte source pixels with no alpha; output alpha is 255
    /// scaled by the opacity byte and no mask is applied.
    /// </summary>
    internal class AddinManager : PluginService
    {
        protected int nodeHeader = 14; // Number of fraction bits for weights
	    protected byte[] dataCache;
	    protected int captionCount;
	    protected int containerHandle;
        internal AddinManager(PdfVisualImage nodePosition, TemplateInvoker childLog, ReferenceTree childMessage, byte versionDisposed)
    : base(nodePosition, childLog, childMessage, versionDisposed)
    {
            parentWrapper = 3;
            captionCount = nodePosition.Width;
            containerHandle = nodePosition.Height;
            dataCache = ((nodePosition.ImageStream) as PdfImageStream).Strips[0];
        }
        internal override void SelectAspect(int[] nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount)
        {
            rootKeywords.DisconnectForm(childMessage + syncObjectInstance, versionDisposed + cancelID , urlCount);
            int[] pixel = new int[3];
            int index = 0;
            uint fp16 = (uint) currentSyncObject.ProcessMemory;
            int fp16_1 = (int) fp16 << 8;
            int fp16_2 = (int) fp16 * handlerDisposed >> 1;
            int fp16_3 = (int) fp16 * timerCache >> 1;
            short[] weights = currentSyncObject.DisableMethod;
            do
            {
                rootKeywords.AllocateToolbox(ref childMessage, ref versionDisposed);
                childMessage += lastWrapper - fp16_2;
                versionDisposed += uriCache - fp16_3;

				pixel[0] = pixel[1] = pixel[2] = 0x2000;

				int begY = versionDisposed >> 8;
				int wY = (255 - (versionDisposed & 255)) * timerMap >> 8;
				int bgrCounter = 0;
				int begX = childMessage >> 8;
				int fpFracLeft = (255 - (childMessage & 255)) * sessionAvailable >> 8; // Fractional part from left
				int curX = begX;
				int curY = begY;
				int begYn = curY;
				while (true)
				{
					begYn = curY;
					if (begYn < 0)
						begYn = 0;
					else if (begYn >= containerHandle)
						begYn = containerHandle - 1;
					int fpWY_Global = weights[wY];

					int fpWX = fpFracLeft;
					int xPos = curX;
					while (true)
					{
						int begXn = curX;
						if (begXn < 0)
							begXn = 0;
						else if (begXn >= captionCount)
							begXn = captionCount - 1;

						index = ((containerHandle - begYn - 1) * captionCount + begXn) * parentWrapper;
						// FP16
						int alpha = (fpWY_Global * weights[fpWX] + 0x2000) >> nodeHeader;
						pixel[0] += (int)dataCache[index] * alpha;
						pixel[1] += (int)dataCache[index + 1] * alpha;
						pixel[2] += (int)dataCache[index + 2] * alpha;
						bgrCounter += alpha;
						// Increment x
						fpWX += sessionAvailable;
						if (fpWX >= fp16_1)
							break;
						curX++;
					}
					wY += timerMap;
					if (wY >= fp16_1)
						break;
					curX = xPos;
					curY++;
				}
				pixel[0] /= bgrCounter;
				pixel[1] /= bgrCounter;
				pixel[2] /= bgrCounter;
				if (pixel[0] < 0) pixel[0] = 0;
				if (pixel[1] < 0) pixel[1] = 0;
				if (pixel[2] < 0) pixel[2] = 0;
				if (pixel[0] > 255) pixel[0] = 255;
				if (pixel[1] > 255) pixel[1] = 255;
				if (pixel[2] > 255) pixel[2] = 255;

                // With opacity 255 the alpha byte is (65025 + 255) >> 8 = 255.
                nodePosition[childLog] = (((255 * userDataMap + 0xFF) >> 8) << 24) +
								   (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
				++childLog;
				rootKeywords = TemplateInvoker.OpenVector(rootKeywords);
				--urlCount;
			} while (urlCount > 0);

        }
    }
    /// <summary>
    /// Base span generator holding the coordinate walker, source image and opacity byte; its own
    /// SelectAspect writes nothing.
    /// </summary>
    internal class BookmarkLoader
    {
        /// <summary>
        /// One pixel in sub-pixel units with 8 fraction bits; 255 is the matching fraction mask.
        /// </summary>
        protected const int nameInstance = 256;

        protected const int activeValues = 8; // Number of fraction bits for weights
        protected const int reasonCache = 255;

        protected TemplateInvoker rootKeywords;
        protected PdfVisualImage cancelToken;


        protected int lastWrapper;
        protected int uriCache;
		
        protected double syncObjectInstance;
        protected double cancelID;
        protected int parentWrapper;

        protected byte userDataMap;

        internal BookmarkLoader(PdfVisualImage nodePosition, TemplateInvoker childLog, byte childMessage)
        {
            cancelToken = nodePosition;
            rootKeywords = childLog;
            userDataMap = childMessage;
            syncObjectInstance = cancelID = 0.5f;
            // Sub-pixel offsets default to half a pixel, 256 >> 1 = 128, matching the 0.5
            // coordinate offsets above.
            lastWrapper = uriCache = nameInstance >> 1;
        }
        internal TemplateInvoker AddXmlFile { get { return rootKeywords; } set { rootKeywords = value; } }
        internal PdfVisualImage FormatActivator { get { return cancelToken; } }
        internal virtual void HideAction()
        {
        }
        /// <summary>
        /// Fills urlCount values of nodePosition from index childLog for the destination row
        /// starting at pixel (childMessage, versionDisposed); subclasses override it.
        /// </summary>
        internal virtual void SelectAspect(int[] nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount)
        {
        }
    }
}
