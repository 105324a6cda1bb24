/*
 * Holds the state shared by the pixel fillers: the image, the coordinate mapper, a global alpha
 * and sampling offsets. Its virtual hooks are empty, and subclasses override them to write runs of
 * pixels.
 */
using MivaFen.Content;

namespace SeldaZo
{
	internal class AssistantSettings
	{
		protected const int activeNode = 256;

		protected const int captionHandle = 8;

		protected const int uriInstance = 255;

		protected ConnectionFactory dataAvailable;

		protected PdfVisualImage namesToken;

		protected int valuesCache;

		protected int propStoreCache;

		protected double firstUrl;

		protected double wrapperList;

		protected int syncObjectHandle;

		protected byte childQuery;

		internal ConnectionFactory CloneDisk
		{
			get
			{
				return dataAvailable;
			}
			set
			{
				dataAvailable = value;
			}
		}

		internal PdfVisualImage RemoveActivity => namesToken;

		internal AssistantSettings(PdfVisualImage image, ConnectionFactory mapper, byte alpha)
		{
			namesToken = image;
			dataAvailable = mapper;
			childQuery = alpha;
			// 0.5 is added to the start coordinates in FormatStub. 128 is half of 256, which is
			// one pixel in the 8.8 fixed point that the fillers use.
			firstUrl = (wrapperList = 0.5);
			valuesCache = (propStoreCache = 128);
		}

		internal virtual void DeployControl()
		{
		}

		internal virtual void FormatStub(int[] pixels, int offset, int x, int y, int count)
		{
		}
	}
}
