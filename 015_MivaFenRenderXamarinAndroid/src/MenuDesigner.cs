/*
 * Exposes a surface of byte strips as a stream, reading across consecutive strips that are each
 * UnregisterPane bytes long.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuDesigner : ToolbarHelper
    {
		private int stripLength;

		internal MenuDesigner(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			// Length allows one bit per pixel with rows padded to whole bytes: width 10 and height
			// 3 give 2*3 = 6.
			nameInitialized = ((surface.managerInitialized + 7) / 8) * surface.idPosition;
		}

		internal int UnregisterPane
		{
			get { return stripLength; }
			// Must be set to a positive value before Read, which divides the position by it.
			set { stripLength = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (nameInitialized == 0 || dataEnabled == nameInitialized)
				return 0;

			int bytesToRead = (int)Math.Min(nameInitialized - dataEnabled, count);

			PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = previousUserData as PdfBlackWhiteStripRenderingSurface;

			byte[][] bitmap = pdfBlackWhiteStripRenderingSurface.Bitmap;
			// With strip length 100, position 250 and count 120: strip 2 from offset 50 gives 50
			// bytes, then strip 3 gives 70. Position advances before the copy.
			int stripIndex = (int)(dataEnabled / stripLength);
			int stripOffset = (int)(dataEnabled % stripLength);
			dataEnabled += bytesToRead;
			for (int remaining = bytesToRead; remaining > 0;)
			{
				int chunk = Math.Min(remaining, stripLength - stripOffset);
				Array.Copy(bitmap[stripIndex], stripOffset, buffer, offset, chunk);
				remaining -= stripLength - stripOffset;
				stripIndex++;
				stripOffset = 0;
				offset += chunk;
			}
			return bytesToRead;
		}
	}
}
