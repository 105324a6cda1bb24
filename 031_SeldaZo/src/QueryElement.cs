/*
 * Exposes one-bit-per-pixel surfaces as read-only, seekable streams. SymbolOptions holds the
 * surface, the length and the position, and clamps seeks into range. ProcessLayout adds WriteTo,
 * which copies everything from the current position in 64 KiB reads. TextFileType and StubEditor
 * supply Read, the first from a single byte array and the second from an array of rows; each sets
 * Length to ((Width + 7) / 8) * Height bytes.
 */
namespace SeldaZo
{
	internal class TextFileType : global::SeldaZo.ProcessLayout
	{
		internal TextFileType(global::MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Rows are padded to whole bytes, so width 10 and height 3 give 2 * 3 = 6 bytes.
			this.currentMessage = (long)((surface.Width + 7) / 8 * surface.Height);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 for an empty surface or once the position reaches Length, which ends loops
			// such as WriteTo's.
			if (this.currentMessage == 0L || this.currentLog == this.currentMessage)
			{
				return 0;
			}
			// Reads at most count bytes and never more than remain, then advances the position by
			// that amount.
			int bytesRead = (int)global::System.Math.Min(this.currentMessage - this.currentLog, (long)count);
			global::System.Array.Copy((this.optionsCollection as global::MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface).Bitmap, (int)this.currentLog, buffer, offset, bytesRead);
			this.currentLog += (long)bytesRead;
			return bytesRead;
		}
	}

	internal class StubEditor : global::SeldaZo.ProcessLayout
	{
		private int rowLength;

		internal StubEditor(global::MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			this.currentMessage = (long)((surface.Width + 7) / 8 * surface.Height);
		}

		/// <summary>
		/// Row length in bytes, used to map the position to a row and column. It must be set before
		/// Read, or the division there throws DivideByZeroException.
		/// </summary>
		internal int PrintNode
		{
			get
			{
				return this.rowLength;
			}
			set
			{
				this.rowLength = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.currentMessage == 0L || this.currentLog == this.currentMessage)
			{
				return 0;
			}
			int bytesRead = (int)global::System.Math.Min(this.currentMessage - this.currentLog, (long)count);
			byte[][] rows = (this.optionsCollection as global::MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface).Bitmap;
			// E.g. rowLength 2 and position 5 give row 2, column 1.
			int row = (int)(this.currentLog / (long)this.rowLength);
			int column = (int)(this.currentLog % (long)this.rowLength);
			this.currentLog += (long)bytesRead;
			int remaining = bytesRead;
			while (remaining > 0)
			{
				// Copies the rest of the current row, or less if fewer bytes are wanted, then
				// continues from column 0 of the next row.
				int chunk = global::System.Math.Min(remaining, this.rowLength - column);
				global::System.Array.Copy(rows[row], column, buffer, offset, chunk);
				remaining -= this.rowLength - column;
				row++;
				column = 0;
				offset += chunk;
			}
			return bytesRead;
		}
	}

	internal abstract class ProcessLayout : global::SeldaZo.SymbolOptions
	{
		internal ProcessLayout(global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(global::System.IO.Stream stream)
		{
			byte[] buffer = new byte[65536];
			int bytesRead = buffer.Length;
			long position = this.Position;
			// Stops after the first read shorter than the buffer. From position 0, a length of
			// 70000 is written as 65536 then 4464, and exactly 65536 ends with a 0-byte read.
			while (bytesRead == buffer.Length)
			{
				bytesRead = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}
			// Restores the starting position, so WriteTo leaves the stream where it found it.
			this.Position = position;
		}
	}

	internal abstract class SymbolOptions : global::MivaFen.Core.PdfStream
	{
		protected global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface optionsCollection;

		/// <summary>
		/// Length in bytes, set by the subclasses; currentLog is the read position.
		/// </summary>
		protected long currentMessage;

		protected long currentLog;

		internal SymbolOptions(global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface)
		{
			this.optionsCollection = surface;
			this.currentLog = 0L;
		}

		internal global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface TestProcess
		{
			get
			{
				return this.optionsCollection;
			}
		}

		public override long Length
		{
			get
			{
				return this.currentMessage;
			}
		}

		public override long Position
		{
			get
			{
				return this.currentLog;
			}
			set
			{
				// Values above Length are clamped to Length, and the assignment is ignored while
				// Length is 0.
				if (this.currentMessage > 0L)
				{
					this.currentLog = ((value > this.currentMessage) ? this.currentMessage : value);
				}
			}
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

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

		public override long Seek(long offset, global::System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
			case global::System.IO.SeekOrigin.Begin:
				this.currentLog = offset;
				break;
			case global::System.IO.SeekOrigin.Current:
				this.currentLog += offset;
				break;
			case global::System.IO.SeekOrigin.End:
				// SeekOrigin.End counts back from the end with a negative offset, as with
				// Stream.Seek's usual sign; the result is clamped to 0..Length.
				this.currentLog = this.currentMessage + offset;
				break;
			}
			// Begin and Current results are clamped into 0..Length the same way.
			if (this.currentLog < 0L)
			{
				this.currentLog = 0L;
			}
			if (this.currentLog > this.currentMessage)
			{
				this.currentLog = this.currentMessage;
			}
			return this.currentLog;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
