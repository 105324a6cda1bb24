/*
 * Feeds bytes to a ProcessSet created over the wrapped stream; ProcessDeployment completes it with
 * ReduceToolbox then ChangeDomain and rewinds the stream to its start, so it must come last and
 * the stream must be seekable.
 */
using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class ImageManager
	{
		private Stream _stream;
		private ProcessSet _processor;
		private byte[] _buffer = new byte[16384];
		internal ImageManager(Stream stream)
		{
			_stream = stream;
			_processor = new ProcessSet(stream, ActionContext.wrapperMap, PathSerializer.rootName);
		}
		internal void PrintServer(Stream input)
		{
			// Reads in 16 KB chunks until Read returns 0.
			int bytesRead = input.Read(_buffer, 0, _buffer.Length);
			while (bytesRead > 0)
			{
				_processor.SearchControl(_buffer, 0, bytesRead);
				bytesRead = input.Read(_buffer, 0, _buffer.Length);
			}
		}
		internal void PrintServer(byte[] data, int offset, int count)
		{
			_processor.SearchControl(data, offset, count);
		}
		internal void ProcessDeployment()
		{
			_processor.ReduceToolbox();
			_processor.ChangeDomain();
			_stream.Position = 0L;
		}
	}
}
