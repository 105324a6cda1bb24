/*
 * Abstract read-only stream over a rendering surface. Its WriteTo copies the remaining bytes to
 * another stream in 64 KiB chunks, starting at the current Position, and then restores Position.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal abstract class AssemblyDictionary : StubService
	{
		#region Constructors

		internal AssemblyDictionary(PdfRenderingSurface previousOutput) : base(previousOutput)
		{
		}


		#endregion

		#region Internal Methods

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int bytesRead = buffer.Length;
			long origPos = Position;
			// Stops after the first short read. For 150000 bytes from position 0, that means reads
			// of 65536, 65536 and 18928 bytes.
			while (bytesRead == buffer.Length)
			{
				bytesRead = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}
			Position = origPos;
		}

		#endregion
	}
}
