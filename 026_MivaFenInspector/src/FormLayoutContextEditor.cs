using System;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>Reads and writes single bits on top of a memory stream</summary>
	internal class FormLayoutContextEditor : IDisposable
	{
		/// <summary>Number of bits in a byte</summary>
		private const int BitsPerByte = 8;

		/// <summary>Largest number of bits read or written at once</summary>
		private const int MaxBits = 32;

		/// <summary>Whether the instance has been disposed</summary>
		private bool disposed;

		/// <summary>Backing store of the bits</summary>
		private MemoryStream stream;

		/// <summary>Bit offset inside the current byte</summary>
		private int bitOffset;

		/// <summary>Number of bits held by the stream</summary>
		private int bitLength;

		/// <summary>Creates an empty bit stream</summary>
		public FormLayoutContextEditor()
		{
			// With no source bytes the backing stream can grow, so writes at its end append bytes,
			// and the bit length starts at 0.
			stream                                   = new MemoryStream();
		}

		/// <summary>Creates a bit stream over the given bytes</summary>
		/// <param name="lineAvailable">Source bytes</param>
		public FormLayoutContextEditor(byte[] lineAvailable)
			: this(
				lineAvailable,
				0,
				lineAvailable.Length
			)
		{
		}

		/// <summary>Creates a bit stream over a range of the given bytes</summary>
		/// <param name="lineAvailable">Source bytes, not <code>null</code></param>
		/// <param name="managerInitialized">Index of the first byte</param>
		/// <param name="activeMessage">Number of bytes</param>
		public FormLayoutContextEditor(byte[] lineAvailable, int managerInitialized, int activeMessage)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(96842));
			// A MemoryStream over an array cannot grow, and writes land in the caller's array.
			// Every byte of the range counts as holding bits, so 3 bytes give a bit length of 24.
			stream = new MemoryStream(lineAvailable, managerInitialized, activeMessage);
			bitLength = DisposeMethod();
		}

		/// <summary>Creates a bit stream over a copy of the given memory stream</summary>
		/// <param name="lineAvailable">Source stream, not <code>null</code></param>
		public FormLayoutContextEditor(MemoryStream lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(263));
			// ToArray copies the bytes, so the source stream is never changed. The copy has a
			// fixed size, like the array constructor.
			stream = new MemoryStream(lineAvailable.ToArray());
			bitLength = DisposeMethod();
		}

		/// <summary>Gets the length in bits</summary>
		public long aq_
		{
			get => bitLength;
		}

		/// <summary>Gets or sets the current position in bits</summary>
		public long ar_
		{
			// The position is kept as the byte holding the current bit plus bitOffset 0 to 7,
			// counted from the most significant bit. Byte 3 with offset 5 is bit 29.
			get => (int)stream.Position * 8 + bitOffset;
			set => messageCollection(value, SeekOrigin.Begin);
		}
	
		/// <summary>Creates a bit stream holding the bits of the given number</summary>
		/// <param name="lineAvailable">Number to write</param>
		public static FormLayoutContextEditor lineAvailable(ControlSerializerContextEditor lineAvailable)
		{
			// writer is cleared before every return, so the finally block disposes it only when an
			// exception leaves the method. The returned stream belongs to the caller.
			FormLayoutContextEditor writer = null;

			try
			{
				writer = new FormLayoutContextEditor();
				ControlSerializerContextEditor value = new ControlSerializerContextEditor(lineAvailable);

				if (ControlSerializerContextEditor.JoinEmulator(value, ControlSerializerContextEditor.ReplaceComponent(2)))
				{
					writer.activeMessage(0, 2);
					var emptyResult = writer;
					writer = null;
					return emptyResult;
				}

				int bitCount = 0;

				while (ControlSerializerContextEditor.CopyLine(value, ControlSerializerContextEditor.ReplaceComponent(2)))
				{
					value = ControlSerializerContextEditor.ProcessMenu(value, ControlSerializerContextEditor.ReplaceComponent(2));
					bitCount += 2;
				}

				// Nothing was counted, so an empty stream with bit length 0 is returned.
				if (bitCount == 0)
				{
					var zeroResult = writer;
					writer = null;
					return zeroResult;
				}

				for (int i = 0; i < bitCount; i += 1)
				{
					byte bit = (byte)ControlSerializerContextEditor.EditSymbol(ControlSerializerContextEditor.ExitAssistant(lineAvailable, i), bitCount - 1).CleanComponent();

					if (!writer.EditSymbol(bit)) break;
				}

				var result = writer;
				writer = null;
				return result;
			}
			finally
			{
				if (writer != null) writer.Dispose();
			}
		}

		/// <summary>Releases the backing stream</summary>
		public void Dispose()
		{
			if (disposed) return;

			if (stream != null)
			{
				stream.Dispose();
				stream = null;
			}

			disposed = true;
			System.GC.SuppressFinalize(this);
		}
	
		/// <summary>Moves the position to the next byte boundary</summary>
		public void managerInitialized()
		{
			// Skips the rest of a partly read byte. Offset 3 moves 5 bits; offset 0 stays put.
			if (bitOffset != 0) messageCollection(8 - bitOffset, SeekOrigin.Current);
		}

		/// <summary>Reads the given number of bits</summary>
		/// <param name="lineAvailable">Number of bits, not more than 32</param>
		public virtual int ToggleDatabase(int lineAvailable)
		{
			// The bound is the capacity in whole bytes, not the bit length, so padding bits after
			// the last written bit can be read. With 5 bits written, 8 may be read.
			if (ar_ + lineAvailable > DisposeMethod()) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787842));

			return ExitAssistant(lineAvailable);
		}

		/// <summary>Writes the lowest bits of a value, most significant first</summary>
		/// <param name="lineAvailable">Value to write</param>
		/// <param name="managerInitialized">Number of bits, not more than 32</param>
		/// <returns>The number of bits written</returns>
		public int activeMessage(int lineAvailable, int managerInitialized)
		{
			if (managerInitialized == 0) return 0;
			if (managerInitialized > 32) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787842));

			for (int i = 0; i < managerInitialized; i++)
			{
				// The left shift puts bit (count - 1 - i) at bit 31, and the unsigned right shift
				// brings it down as 0 or 1. Value 5 with count 3 gives 1, 0, 1.
				byte bit = (byte)((uint)(lineAvailable << (32 - (managerInitialized - i))) >> 31);

				if (!EditSymbol(bit)) return i;
			}

			return managerInitialized;
		}

		/// <summary>Appends all bits of another bit stream</summary>
		/// <param name="lineAvailable">Bit stream to copy</param>
		public void lastPropStore(FormLayoutContextEditor lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(785603));
			// Reading starts from the first bit, and the source is left positioned at its end.
			lineAvailable.ar_ = 0;

			while (lineAvailable.ar_ != lineAvailable.aq_)
			{
				int amount = Math.Min(32, (int)(lineAvailable.aq_ - lineAvailable.ar_));
				int value = lineAvailable.ToggleDatabase(amount);
				activeMessage(value, amount);
			}
		}

		/// <summary>Writes all bits to a stream, padded to whole bytes</summary>
		/// <param name="lineAvailable">Target stream</param>
		public void childVariable(Stream lineAvailable)
		{
			if (lineAvailable == null) throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(263));

			// The target is rewound and overwritten from its start, so it must be seekable. Bytes
			// past the written count keep their old values.
			lineAvailable.Position = 0;
			long position = ar_;
			ar_ = 0;
			// Rounds up to whole bytes. 13 bits give 2 bytes, and the last 3 bits of the second
			// byte come from the backing byte.
			int byteCount = (int)(aq_ + 7) / 8;
			byte[] temporary = new byte[1];

			for (int i = 0; i < byteCount; i += 1)
			{
				temporary[0] = (byte)ToggleDatabase(8);
				lineAvailable.Write(temporary, 0, 1);
			}

			ar_ = position;
		}

		/// <summary>Moves the position by a number of bits</summary>
		/// <param name="lineAvailable">Offset in bits</param>
		/// <param name="managerInitialized">Point the offset is taken from</param>
		public void messageCollection(long lineAvailable, SeekOrigin managerInitialized)
		{
			// Begin and End reject only negative targets; only Current checks the upper bound.
			switch (managerInitialized)
			{
				case SeekOrigin.Begin:
				{
					AttachNetwork((int)lineAvailable);
					break;
				}
				case SeekOrigin.Current:
				{
					ReduceDialog((int)lineAvailable);
					break;
				}
				case SeekOrigin.End:
				{
					// End is measured from the bit length, not from the capacity.
					AttachNetwork((int)(aq_ + lineAvailable));
					break;
				}
			}
		}

		/// <summary>Returns the bits as a string of 0 and 1</summary>
		public override string ToString()
		{
			long position = ar_;
			messageCollection(0, SeekOrigin.Begin);
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			for (int i = 0; i < aq_; i += 1)
			{
				builder.Append((byte)ToggleDatabase(1));
			}

			messageCollection(position, SeekOrigin.Begin);
			return builder.ToString();
		}

		/// <summary>Returns all bits as a number</summary>
		public ControlSerializerContextEditor EditConfig() => RemoveProcess(0, (int)aq_);

		/// <summary>Returns a range of bits as a number</summary>
		/// <param name="lineAvailable">Index of the first bit</param>
		/// <param name="managerInitialized">Number of bits</param>
		public ControlSerializerContextEditor RemoveProcess(int lineAvailable, int managerInitialized)
		{
			// An empty stream always fails this check, so EditConfig throws when no bits are
			// present.
			if (lineAvailable < 0 || lineAvailable >= (int)aq_) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787859));

			if (managerInitialized <= 0 || managerInitialized > (int)aq_) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787886));

			if (managerInitialized + lineAvailable > (int)aq_) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787886));

			ar_ = lineAvailable;
			int bitsRead = 0;
			ControlSerializerContextEditor result = new ControlSerializerContextEditor();
			byte[] buffer = new byte[1];

			while (bitsRead == 0 || bitsRead - bitOffset < managerInitialized)
			{
				stream.Read(buffer, 0, 1);
				if (bitsRead == 0) buffer[0] &= (byte)(0xFF >> bitOffset);
				result                        = ControlSerializerContextEditor.ExitAssistant(result, 8);
				result = ControlSerializerContextEditor.AttachDrive(result, ControlSerializerContextEditor.ReplaceComponent((int)buffer[0]));
				bitsRead += 8;
			}

			bitOffset = (bitOffset + managerInitialized) % 8;

			// When the range ends inside a byte, the stream steps back so the next read starts in
			// that byte.
			if (bitOffset != 0)
			{
				result = ControlSerializerContextEditor.EditSymbol(result, 8 - bitOffset);
				stream.Seek(-1, SeekOrigin.Current);
			}

			return result;
		}

		/// <summary>Capacity of the backing store in bits</summary>
		private int DisposeMethod() => (int)stream.Length * 8;

		/// <summary>Reads up to 32 bits from the current position</summary>
		private int ExitAssistant(int lineAvailable)
		{
			if (lineAvailable < 0 || lineAvailable > 32) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787886));
			if (lineAvailable == 0) return 0;
			int bitsRead = 0;
			long result = 0;
			byte[] buffer = new byte[1];

			// Offset 6 with 4 bits reads two bytes, leaves offset 2, shifts right by 6 to drop the
			// bits after the range, and masks to 4 bits to drop the 6 before it.
			while (bitsRead == 0 || bitsRead - bitOffset < lineAvailable)
			{
				stream.Read(buffer, 0, 1);
				result = result << 8;
				result += buffer[0];
				bitsRead                         += 8;
			}

			bitOffset = (bitOffset + lineAvailable) % 8;

			if (bitOffset != 0)
			{
				result = result >> (8 - bitOffset) % 8;
				// Steps back so the stream position again addresses the partly consumed byte.
				stream.Seek(-1, SeekOrigin.Current);
			}

			// In C# 1 << 32 is 1, because int shift counts use only their low five bits, so a
			// 32-bit mask would come out 0.
			if (lineAvailable != 32)
			{
				int mask = (1 << (lineAvailable % 32)) - 1;
				result &= mask;
			}

			return (int)result;
		}

		/// <summary>Writes a single bit at the current position</summary>
		private bool EditSymbol(byte lineAvailable)
		{
			// At the end a new byte is appended, with the bit as its most significant bit and the
			// rest zero. A stream over a fixed array cannot grow and throws NotSupportedException
			// here.
			if (stream.Position == stream.Length)
			{
				var buffer = new[] { (byte)(lineAvailable << 7) };
				stream.Write(buffer, 0, 1);
				stream.Seek(-1, SeekOrigin.Current);
			}
			else
			{
				// Otherwise the byte is read, merged and written back in place. OR can set a bit
				// but leaves a bit that is already 1 unchanged.
				var buffer = new byte[1];
				stream.Read(buffer, 0, 1);
				stream.Seek(-1, SeekOrigin.Current);
				int shift = 0;
				// Offset 0 maps to the most significant bit. Offset 2 gives shift 5, so a 1 bit
				// gives mask 0x20.
				shift = (8 - bitOffset - 1) % 8;
				byte mask = (byte)(lineAvailable << (shift % 8));
				buffer[0] |= mask;
				stream.Write(buffer, 0, 1);
				stream.Seek(-1, SeekOrigin.Current);
			}

			messageCollection(1, SeekOrigin.Current);
			int position = (int)ar_;
			// The bit length only grows, so overwriting earlier bits leaves it unchanged.
			if (position > bitLength) bitLength = position;
			return true;
		}

		/// <summary>Sets the position in bits from the start</summary>
		/// <param name="lineAvailable">Position, not less than 0</param>
		private void AttachNetwork(int lineAvailable)
		{
			if (lineAvailable < 0) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787905));
			// Bit 29 becomes byte 3, offset 5. There is no upper bound, since MemoryStream accepts
			// positions past its end.
			int byteIndex = lineAvailable / 8;
			stream.Seek(byteIndex, SeekOrigin.Begin);
			int bitIndex = lineAvailable - byteIndex * 8;
			bitOffset = bitIndex;
		}

		/// <summary>Moves the position in bits relative to the current one</summary>
		/// <param name="lineAvailable">Offset in bits</param>
		private void ReduceDialog(int lineAvailable)
		{
			int target = (int)ar_ + lineAvailable;
			// The target may equal the capacity, which is the position just past the last bit.
			if (target < 0 || target > DisposeMethod()) throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(787905));
			AttachNetwork(target);
		}
	}
}
