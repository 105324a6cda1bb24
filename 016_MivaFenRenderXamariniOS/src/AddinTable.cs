/*
 * Base for the image samplers: holds the source image, the DriveInvoker that yields sample
 * coordinates, an opacity byte and the bytes per pixel, while its own ClearSymbol and
 * ConnectVector do nothing until overridden.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinTable
	{
		protected const int sessionInitialized = 256;

		protected const int colorInitialized = 8;

		protected const int nextFont = 255;

		protected DriveInvoker variableHeader;

		protected PdfVisualImage previousAddress;

		protected int windowMap;

		protected int previousFont;

		protected double logCache;

		protected double parentReason;

		protected int propStorePosition;

		protected byte outputInstance;

		internal DriveInvoker NavigatePath
		{
			get
			{
				return variableHeader;
			}
			set
			{
				variableHeader = value;
			}
		}

		internal PdfVisualImage SplitPage
		{
			get
			{
				return previousAddress;
			}
		}

		internal AddinTable(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames)
		{
			previousAddress = previousOutput;
			variableHeader = activeLock;
			outputInstance = lastNames;
			// Half a pixel puts the first sample at the pixel centre; 128 is that half pixel in
			// the 1/256 units the samplers work in.
			logCache = (parentReason = 0.5);
			windowMap = (previousFont = 128);
		}

		internal virtual void ConnectVector()
		{
		}

		internal virtual void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
		}
	}
}
