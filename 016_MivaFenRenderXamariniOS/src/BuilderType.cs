/*
 * Read-only stream over the packed bitmap of a black-and-white surface, one bit per pixel, with
 * each row padded to whole bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BuilderType : AssemblyDictionary
	{
		#region Constructors

		internal BuilderType(PdfBlackWhiteRenderingSurface previousOutput) : base(previousOutput)
		{
			// Width 10 and height 3 give (17/8)*3 = 6 bytes.
			length = (previousOutput.Width + 7) / 8 * previousOutput.Height;
		}

		#endregion

		#region Internal Methods

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 at the end, which stops the loop in AssemblyDictionary.WriteTo. Otherwise
			// it copies at most count bytes from the current position and advances it.
			if ((length == 0) || (position == length))
			{
				return 0;
			}
			int bytesToRead = (int)Math.Min(length - position, count);
			Array.Copy((ClearSymbol as PdfBlackWhiteRenderingSurface).Bitmap, (int)position, buffer, offset, bytesToRead);
			position += bytesToRead;
			return bytesToRead;
		}

		#endregion
	}
}
