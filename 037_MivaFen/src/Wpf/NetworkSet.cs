/*
 * Feeds bytes into a DialogTable that writes to the given stream, either by draining a source
 * stream in 16 KB chunks or by passing one array slice. LoadDisk calls two methods on the
 * DialogTable in a fixed order, then rewinds the stream to position 0.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.IO;

namespace MivaFen.Wpf
{
	internal class NetworkSet
	{
		private Stream stream;
		private DialogTable compressor;
		private byte[] buffer = new byte[16384];

		internal NetworkSet(Stream stream)
		{
			this.stream = stream;
			compressor = new DialogTable(stream, AssistantInfo.handlerHeader, TreeNodeTree.currentLine);
		}

		internal void AttachEmulator(Stream source)
		{
			int bytesRead;

			// The loop stops once Read returns 0. A chunk may be shorter than the buffer, so only
			// bytesRead bytes are passed on.
			for (bytesRead = source.Read(buffer, 0, buffer.Length); bytesRead > 0; bytesRead = source.Read(buffer, 0, buffer.Length))
			{
				compressor.GenerateMenuItem(buffer, 0, bytesRead);
			}
		}

		internal void AttachEmulator(byte[] data, int offset, int count)
		{
			compressor.GenerateMenuItem(data, offset, count);
		}

		internal void LoadDisk()
		{
			compressor.EditToolbar();
			compressor.DeletePath();
			stream.Position = 0;
		}
	}
}
