/*
 * Base stream for black-and-white surfaces. WriteTo copies the remaining bytes in 64 KiB chunks
 * and then restores Position.
 */
using System.IO;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal abstract class PackageSettings : SolutionDictionary
	{
		#region Constructor

		internal PackageSettings(PdfRenderingSurface image)
			: base(image)
		{
		}

		#endregion

		#region Public methods

		public override void WriteTo(Stream stream)
		{
			byte[] buf = new byte[65536];

			int bufLen = buf.Length;

			long pos = Position;

			// A short read marks the end; content that is an exact multiple of 64 KiB ends with
			// one empty read.
			while (bufLen == buf.Length)
			{
				bufLen = Read(buf, 0, buf.Length);

				stream.Write(buf, 0, bufLen);
			}

			Position = pos;
		}

		#endregion
	}
}
