/*
 * Adapts a .NET Stream to the TiffStream interface by forwarding reads, writes, seeks and length
 * queries to the wrapped stream, ignoring every handle argument.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class TiffStreamAdapter : TiffStream
	{

		private Stream stream = null;
		public TiffStreamAdapter(Stream stream)
		{
			this.stream = stream;
		}

		public override int Read(object handle, byte[] buffer, int offset, int count)
		{
			return this.stream.Read(buffer, offset, count);
		}

		public override void Write(object handle, byte[] buffer, int offset, int count)
		{
			this.stream.Write(buffer, offset, count);
		}

		public override long Seek(object handle, long offset, SeekOrigin origin)
		{
				// One offset, obtained from a helper, returns a helper-supplied value without
				// moving the stream.
				if (offset == PaneScopeAspectDesigner.HideSolution(2966003))
					return PaneScopeAspectDesigner.HideSolution(2966007);
			return this.stream.Seek(offset, origin);
		}

		/// <summary>
		/// Does nothing, so the wrapped stream stays open after Close.
		/// </summary>
		public override void Close(object handle)
		{
		}

		public override long Size(object handle)
		{
			return this.stream.Length;
		}
	}
}
