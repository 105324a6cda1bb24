using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Core;

[EditorBrowsable(EditorBrowsableState.Never)]
public class PdfArgbStream : PdfStream
{
	/// <summary>
	/// Bytes per pixel
	/// </summary>
	private const int BytesPerPixel = 4;

	private int[] data;

	private long position;

	/// <summary>
	/// Each int pixel is exposed as four bytes, so the byte length is four times the pixel count,
	/// e.g. 100 pixels give 400 bytes.
	/// </summary>
	public override long Length => data.Length * 4;

	public override long Position
	{
		get
		{
			return position;
		}
		set
		{
			// Positions past the end are clamped to the byte length; negative values are stored as
			// given.
			position = ((value > data.Length * 4) ? (data.Length * 4) : value);
		}
	}

	/// <summary>
	/// Raw data buffer
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public int[] Buffer => data;

	public override bool CanRead => true;

	public override bool CanWrite => true;

	public override bool CanSeek => true;

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfArgbStream" /> class.
	/// </summary>
	/// <param name="size">The size.</param>
	public PdfArgbStream(int size)
	{
		data = new int[size];
		position = 0L;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PdfArgbStream" /> class.
	/// </summary>
	/// <param name="data">The data.</param>
	public PdfArgbStream(int[] data)
	{
		this.data = data;
		position = 0L;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		// An empty pixel array or a position at the end both report end of stream.
		if (data.Length == 0 || position == data.Length * 4)
		{
			return 0;
		}
		// Copies at most the bytes left before the end, e.g. 6 left and count 10 copies 6.
		int bytesToRead = (int)Math.Min(data.Length * 4 - position, count);
		System.Buffer.BlockCopy(data, (int)position, buffer, offset, bytesToRead);
		position += bytesToRead;
		return bytesToRead;
	}

	public override int ReadByte()
	{
		if (position == data.Length * 4)
		{
			return -1;
		}
		return System.Buffer.GetByte(data, (int)position++);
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
	/// Offsets from the end are added, so a negative offset moves back from the end.
	/// </summary>
	public override long Seek(long offset, SeekOrigin origin)
	{
		switch (origin)
		{
		case SeekOrigin.Begin:
			position = offset;
			break;
		case SeekOrigin.Current:
			position += offset;
			break;
		case SeekOrigin.End:
			position = data.Length * 4 + offset;
			break;
		}
		// The result is clamped to the range from zero to the byte length.
		if (position < 0)
		{
			position = 0L;
		}
		if (position > data.Length * 4)
		{
			position = data.Length * 4;
		}
		return position;
	}

	public override int Peek()
	{
		if (position == data.Length * 4)
		{
			return -1;
		}
		return System.Buffer.GetByte(data, (int)position);
	}

	public override void WriteTo(Stream stream)
	{
	}

	public override PdfStream Clone()
	{
		// The clone shares the same pixel array and starts again at position zero.
		return new PdfArgbStream(data)
		{
			position = 0L
		};
	}
}
