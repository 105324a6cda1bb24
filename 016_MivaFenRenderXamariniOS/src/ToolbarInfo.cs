/*
 * Base for the image samplers. It holds the source image, the NetworkContext that steps source
 * positions, the opacity byte and the half-pixel offsets; subclasses set bytes per pixel and
 * override ClearPane to fill a span of packed ARGB ints.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

using UIKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolbarInfo
	{
		protected const int previousReason = 256;
		protected const int outputCollection = 8;
		protected const int parentKeywords = 255;
		protected NetworkContext session;
		protected PdfVisualImage rootSession;
		protected int currentCancel;
		protected int messageID;
		protected double syncObjectCount;
		protected double wrapperToken;
		protected int reasonHeader;
		protected byte nameEnabled;

		internal ToolbarInfo(PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap)
		{
			rootSession = activeValues;
			session = urlDisposed;
			nameEnabled = keywordsMap;
			// These place samples at destination pixel centres, since ClearPane starts the walk at
			// x + 0.5, y + 0.5.
			syncObjectCount = wrapperToken = 0.5;
			// 128 is half a pixel in 8.8 fixed point, used to shift sample positions.
			currentCancel = messageID = 128;
		}

		internal NetworkContext ExitDrive
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		internal PdfVisualImage ReplaceReference
		{
			get
			{
				return rootSession;
			}
		}

		internal virtual void NavigateStore()
		{
		}

		internal virtual void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
		}
	}
}
