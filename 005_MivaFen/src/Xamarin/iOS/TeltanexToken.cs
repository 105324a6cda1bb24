using MivaFen.Core.Security;
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Security handler that leaves PDF document data unchanged.
	/// </summary>
	internal class TeltanexToken : PdfSecurityHandler
	{
		/// <summary>
		/// Initializes new instance of TeltanexToken class.
		/// </summary>
		public TeltanexToken() { }

		/// <summary>
		/// Returns data unchanged.
		/// </summary>
		/// <param name="data">Byte array of data.</param>
		/// <param name="offset">The zero-based byte offset in data from which to begin.</param>
		/// <param name="count">The number of bytes.</param>
		/// <returns>The same data.</returns>
		internal override byte[] EditDevice(byte[] data, int offset, int count)
		{
			// The same array instance is returned, not a copy, so offset and count are ignored and
			// the caller gets the whole array. Writing to the result changes the input.
			return data;
		}

		/// <summary>
		/// Returns data unchanged.
		/// </summary>
		/// <param name="data">Byte array of data.</param>
		/// <param name="offset">The zero-based byte offset in data from which to begin.</param>
		/// <param name="count">The number of bytes.</param>
		/// <returns>The same data.</returns>
		internal override byte[] BuildSymbol(byte[] data, int offset, int count)
		{
			// The same array instance comes back, so offset and count have no effect here either.
			return data;
		}


		/// <summary>
		/// Copies all remaining data of the source stream to the destination stream unchanged.
		/// </summary>
		/// <param name="sourceStream">Source stream of data.</param>
		/// <param name="destinationStream">Destination stream where data are written.</param>
		/// <param name="length">Not used.</param>
		/// <param name="count">Not used.</param>
		internal override void ExitEditor(Stream sourceStream, Stream destinationStream, int length, int count)
		{
			// The copy goes in 64 KiB chunks. Length and count are never consulted, so copying
			// always runs from the current position to the end of the source.
			var buffer = new byte[65536];

			// Read may return fewer bytes than asked for, and zero marks end of stream. An empty
			// source therefore writes nothing.
			var readBytesCount = sourceStream.Read(buffer, 0, buffer.Length);

			while (readBytesCount > 0)
			{
				// Only readBytesCount bytes are written, because the rest of the buffer may still
				// hold bytes from an earlier read.
				destinationStream.Write(buffer, 0, readBytesCount);
				readBytesCount = sourceStream.Read(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Returns the source stream unchanged.
		/// </summary>
		/// <param name="sourceStream">Source stream of data.</param>
		/// <param name="offset">The zero-based byte offset in data from which to begin.</param>
		/// <param name="count">The number of bytes.</param>
		/// <returns>The same stream.</returns>
		internal override Stream EditDevice(Stream sourceStream, int offset, int count)
		{
			// The same stream object is returned, so disposing or seeking the result affects the
			// source.
			return sourceStream;
		}

		/// <summary>
		/// Returns the source stream unchanged.
		/// </summary>
		/// <param name="sourceStream">Source stream of data.</param>
		/// <param name="offset">The zero-based byte offset in data from which to begin.</param>
		/// <param name="count">The number of bytes.</param>
		/// <returns>The same stream.</returns>
		internal override Stream BuildSymbol(Stream sourceStream, int offset, int count)
		{
			return sourceStream;
		}
	}
}
