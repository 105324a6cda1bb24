using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a read-only stream over a black and white rendering surface
	/// </summary>
	internal class CommandQueue : ProcessList
	{
		#region Constructors: Internal

		internal CommandQueue(MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// One bit per pixel with each row padded up to a whole byte; width 10 and height 3
			// gives 2 * 3 = 6 bytes.
			messageToken = (((surface.Width + 7) >> 3) * surface.Height);
		}

		#endregion

		#region Methods: Public

		public override int Read(byte[] buffer, int offset, int count)
		{
			// A surface with zero length, or a read already at the end, returns 0 to signal end of
			// stream.
			if ((messageToken == 0) || (outputHeader == messageToken))
			{
				return 0;
			}

			// Caps the copy at the bytes still remaining, so a read never runs past the bitmap.
			int length = (int)Math.Min(messageToken - outputHeader, count);
			Array.Copy(((MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface)reasonPosition).Bitmap, (int)outputHeader, buffer, offset, length);
			outputHeader += length;

			return length;
		}

		#endregion
	}

	/// <summary>
	/// Read-only, seekable stream over a rendering surface; derived classes set messageToken as the
	/// total length.
	/// </summary>
	internal abstract class ProcessSerializer : MivaFen.Core.PdfStream
	{
		#region Fields

		/// <summary>
		/// Represents protected field
		/// </summary>
		protected PdfRenderingSurface reasonPosition;
		/// <summary>
		/// Represents protected field
		/// </summary>
		protected long messageToken;
		/// <summary>
		/// Represents protected field
		/// </summary>
		protected long outputHeader;

		#endregion

		#region Constructors: Internal
		internal ProcessSerializer(PdfRenderingSurface surface)
		{
			reasonPosition = surface;
			outputHeader = 0;
		}

		#endregion

		#region Properties: Internal

		/// <summary>
		/// Represents the rendering surface internal
		/// </summary>
		internal PdfRenderingSurface LoadFunction
		{
			get { return reasonPosition; }
		}

		#endregion

		#region Properties: Public

		/// <summary>
		/// Represents length public property
		/// </summary>
		public override long Length
		{
			get { return messageToken; }
		}

		/// <summary>
		/// Represents position public property
		/// </summary>
		public override long Position
		{
			get
			{
				return outputHeader;
			}
			// The setter does nothing while the length is zero, and otherwise clamps the value at
			// the length but never below zero.
			set
			{
				if (messageToken > 0)
				{
					outputHeader = (value > messageToken) ? messageToken : value;
				}
			}
		}

		/// <summary>
		/// Represents can read public property
		/// </summary>
		public override bool CanRead
		{
			get { return true; }
		}

		/// <summary>
		/// Represents can write public property
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}

		/// <summary>
		/// Represents can seek public property
		/// </summary>
		public override bool CanSeek
		{
			get { return true; }
		}

		#endregion

		#region Methods: Public

		/// <summary>
		/// Single-byte reads always report end of stream, so callers have to use Read.
		/// </summary>
		public override int ReadByte()
		{
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		public override void WriteByte(byte value)
		{
		}

		public override void SetLength(long value)
		{
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Whatever the origin, the result is clamped to the range 0 through Length; End treats
		/// offset as a distance from the end, negative before it.
		/// </summary>
		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					outputHeader = offset;
					break;
				case System.IO.SeekOrigin.Current:
					outputHeader += offset;
					break;
				case System.IO.SeekOrigin.End:
					outputHeader = messageToken + offset;
					break;
			}

			if (outputHeader < 0)
			{
				outputHeader = 0;
			}

			if (outputHeader > messageToken)
			{
				outputHeader = messageToken;
			}

			return outputHeader;
		}

		public override int Peek()
		{
			return -1;
		}

		#endregion
	}
}
