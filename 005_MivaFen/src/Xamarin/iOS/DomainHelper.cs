/*
 * Compresses data into a stream by passing it, in 16 KB chunks or as given, to a FileStack writer
 * built on that stream.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class DomainHelper
	{
		private Stream stream;

		private FileStack compressor;

		private byte[] chunk = new byte[16384];

		internal DomainHelper(Stream stream)
		{
			this.stream = stream;
			compressor = new FileStack(stream, ActionHelper.activeValues, ToolbarAttribute.namesSet);
		}

		internal void CopyPackage(Stream source)
		{
			for (int read = source.Read(chunk, 0, chunk.Length); read > 0; read = source.Read(chunk, 0, chunk.Length))
			{
				compressor.ExtractImage(chunk, 0, read);
			}
		}

		internal void CopyPackage(byte[] buffer, int offset, int count)
		{
			compressor.ExtractImage(buffer, offset, count);
		}

		internal void DisconnectWindow()
		{
			compressor.JoinVector();
			compressor.EditIcon();
			// Rewinds the target after finishing so it can be read from the start; the stream must
			// be seekable.
			stream.Position = 0L;
		}
	}
}
