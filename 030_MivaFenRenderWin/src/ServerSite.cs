using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Resources;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents base class for all surface-based streams.
	/// </summary>
	internal abstract class ServerSite : XmlFileTree
	{
		#region Constructors (1) 

		// Internal Constructors (1) 

		internal ServerSite(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

		/// <summary>
		/// Writes raw stream data to specified writeable stream.
		/// </summary>
		/// <param name="stream">Destination stream.</param>
		public override void WriteTo(Stream stream)
		{
			// Reads in 64 KB blocks until a short read marks the end, then restores the position,
			// so writing out leaves the stream where it was.
			byte[] buffer = new byte[64 * 1024];
			int count = buffer.Length;
			long pos = this.Position;
			this.Position = 0;

			// If the length is an exact multiple of the block size, one extra read returns 0 and
			// an empty write is made.
			while (count == buffer.Length)
			{
				count = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, count);
			}

			this.Position = pos;
		}

		#endregion Methods 
	}
}
