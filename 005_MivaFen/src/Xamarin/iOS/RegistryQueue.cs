/*
 * A security handler that leaves data unchanged. Byte arrays and streams are returned as given,
 * the object and generation numbers are ignored, and the stream-to-stream method only copies.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	#region RegistryQueue Class

	class RegistryQueue : MivaFen.Core.Security.PdfSecurityHandler
	{
		#region Constructor

		public RegistryQueue()
		{
		}

		#endregion

		#region Internal Methods

        internal override byte[] DisposeTextFile(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

        internal override byte[] QuoteContext(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

        internal override void RegisterToolbar(Stream source, Stream destination, int objectNumber, int generationNumber)
		{
			byte[] buffer = new byte[65536];

			// Copies in chunks of up to 65536 bytes until Read returns 0. The destination is
			// neither flushed nor rewound.
			int length = source.Read(buffer, 0, buffer.Length);
			while (length > 0)
			{
				destination.Write(buffer, 0, length);
				length = source.Read(buffer, 0, buffer.Length);
			}
		}

        internal override Stream DisposeTextFile(Stream source, int objectNumber, int generationNumber)
		{
			return source;
		}

        internal override Stream QuoteContext(Stream source, int objectNumber, int generationNumber)
		{
			return source;
		}

		#endregion
	}

	#endregion

}
