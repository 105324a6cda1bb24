/*
 * Opens a JPEG 2000 stream by trying a J2k decoder first and then a Jp2 one, each on a freshly
 * rewound stream wrapped in a 1 MiB buffer. The attempt that reads the header successfully fixes
 * the Codec and leaves its decoder, buffer and Image in the fields that the decode methods then
 * reuse. Decoder messages are routed to a J2kLogger. Dispose releases the buffer and then the
 * decoder.
 */
namespace BitMiracle.Jpeg2k
{
	using System;
	using System.IO;

	internal class OpenJpegCodecWrapper : IDisposable
	{
	    private static readonly J2kLogger Log = new J2kLogger("OpenJpegCodecWrapper");
		private bool disposed;
		private CodecStream bufferedStream;
		private Image image;
		private readonly CodecFormat codec;
		private am decoder;

		public OpenJpegCodecWrapper(Stream stream, J2kOpenOptions openOptions, int threadsCount)
		{
			// When the J2k attempt fails, the next attempt rewinds and rebuffers the stream before
			// trying Jp2; if both fail, the constructor throws.
			if (CreateDecoder(stream, CodecFormat.J2k, openOptions, threadsCount))
			{
				codec = CodecFormat.J2k;
				return;
			}

			if (CreateDecoder(stream, CodecFormat.Jp2, openOptions, threadsCount))
			{
				codec = CodecFormat.Jp2;
				return;
			}

			throw new J2kException("Unsupported JPEG 2000 codec.");
		}

		public CodecFormat Codec
		{
			get
			{
				return codec;
			}
		}

		public Image Image
		{
			get
			{
				return image;
			}
		}

		public am Decoder
		{
			get
			{
				return decoder;
			}

			private set
			{
				decoder = value;
			}
		}

		public void Dispose()
		{
			// Repeated calls do nothing.
			if (disposed)
			{
				return;
			}

			if (bufferedStream != null)
			{
				bufferedStream.Dispose();
				bufferedStream = null;
			}

			if (Decoder != null)
			{
				Decoder.Dispose();
				Decoder = null;
			}

			disposed = true;
			GC.SuppressFinalize(this);
		}

		public bool DecodeTile(int tileIndex)
		{
			// The index is cast to uint, so a negative index becomes a very large tile number.
			return Decoder.amv(bufferedStream, image, (uint)tileIndex);
		}

		public bool Decode()
		{
			// Decode is DecodeArea with all bounds zero.
			return DecodeArea(0, 0, 0, 0);
		}

		public bool DecodeArea(int x, int y, int width, int height)
		{
			// The area is passed as its two corners, e.g. x 10, y 20, width 100, height 50 give
			// the corners (10, 20) and (110, 70).
			if (!Decoder.amt(image, x, y, x + width, y + height))
			{
				return false;
			}

			return Decoder.amu(bufferedStream, image);
		}

		private bool CreateDecoder(Stream stream, CodecFormat codec, J2kOpenOptions openOptions, int threadsCount)
		{
			// Disposes the previous attempt's buffer before making a new one.
			if (bufferedStream != null)
			{
				bufferedStream.Dispose();
			}

			WrappedStream wrapped = new WrappedStream(stream);
			// Rewinds to the start so every attempt reads the header from byte zero.
			wrapped.alj(0L);
			bufferedStream = new CodecStream(wrapped, WrappedStream.BufferSize, true);

			return InitDecoder(codec, openOptions, threadsCount);
		}

		private bool InitDecoder(CodecFormat codec, J2kOpenOptions openOptions, int threadsCount)
		{
			Decoder = am.amn(codec);
			Decoder.amk(new au.lt(InfoHandler), null);
			Decoder.aml(new au.lt(WarningHandler), null);
			Decoder.amm(new au.lt(ErrorHandler), null);

			// Threads are set only when more than one is requested.
			if (threadsCount > 1)
			{
				Decoder.amq(threadsCount);
			}

			DecompressionParameters parameters = new DecompressionParameters
			{
				ard = (uint)openOptions.ResolutionLevelsToDiscard,
				are = (uint)openOptions.QualityLayersToKeep,
				arq = (uint)(openOptions.IgnoreColorInformation ? 1 : 0)
			};

			Decoder.amp(parameters);

			// Reads the header and fills the image field; a false result makes the constructor try
			// the next codec.
			if (!Decoder.amr(bufferedStream, out image))
			{
				return false;
			}

			return true;
		}

		private void ErrorHandler(string message, object clientData)
		{
		    Log.Error(message);
		}

		private void WarningHandler(string message, object clientData)
		{
		    Log.Warning(message);
		}

		private void InfoHandler(string message, object clientData)
		{
		    Log.Info(message);
		}
	}
}
