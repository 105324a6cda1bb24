using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Represents an abstract class that allows to read data from <see cref="PdfRenderingSurface"/>.
	/// </summary>
	internal abstract class ActionOptions : PackageStack
	{
		/// <summary>
		/// Constructs instance of <see cref="ActionOptions"/>.
		/// </summary>
		/// <param name="surface">Rendering surface to read from.</param>
		internal ActionOptions(PdfRenderingSurface surface):base(surface)
	{

		}


		/// <summary>
		/// Writes bytes from current position to specified stream.
		/// </summary>
		/// <param name="stream">Stream for write</param>
		public override void WriteTo(Stream stream)
		{
			// Reads in 64 KB chunks until a read comes back short. A stream whose length is an
			// exact multiple of 64 KB needs one extra read that returns 0.
			byte[] segment = new byte[65536];
			int bytesRead = segment.Length;
			long prevPosition = Position;

			while (bytesRead == segment.Length)
			{
				bytesRead = Read(segment, 0, segment.Length);
				stream.Write(segment, 0, bytesRead);
			}

			// Restores the position afterwards, so WriteTo can be called repeatedly and does not
			// disturb the current read position.
			Position = prevPosition;
		}
	}
}
