/*
 * Shared state for the samplers: source image, position Node, constant alpha and fixed-point
 * constants. JoinDevice and TestEmulator do nothing here.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class TeltanexStack
	{
        /// <summary>
        /// With 8 fraction bits, 256 is one pixel and 255 masks the fraction.
        /// </summary>
        protected const int lockList = 256;
		protected const int uriEnabled = 8;
		protected const int parentSession = 255;
		protected Node filterCount;
		protected MivaFen.Content.PdfVisualImage nextTimer;
		protected int lastTimer;
		protected int pathSet;
		protected double wrapper;
		protected double parentLock;
		protected int nodeCount;
		protected byte optionsToken;

		internal TeltanexStack(MivaFen.Content.PdfVisualImage image, Node node, byte alpha)
		{
            nextTimer = image;
            filterCount = node;
            optionsToken = alpha;
           
            // 0.5 starts at pixel centres, and 128 (half a pixel) is subtracted from each
            // position.
            wrapper = parentLock = 0.5;
            lastTimer = pathSet = 128;
        }

        internal Node UncheckStore
        {
            get
            {
                return filterCount;
            }
            set
            {
                filterCount = value;
            }
        }

        internal PdfVisualImage SaveDockingPane
		{
			get
			{
				return nextTimer;
			}
		}

        internal virtual void TestEmulator()
        {

        }

		internal virtual void JoinDevice(int[] pixels, int offset, int startX, int startY, 
                int count)
		{
        }
    }
}
