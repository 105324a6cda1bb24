/*
 * Base type for parsed font tables, and home of the big-endian readers the table loaders share.
 * Fixed-size and array reads go through a per-thread scratch buffer. Each reader folds a short
 * read into a valid flag passed by ref, so a loader can run many reads and test the flag once.
 * Load builds a table that holds only raw bytes.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfTable
	{
		/// <summary>
		/// One scratch buffer per thread of 64 * 1024 * 4 = 262144 bytes, so readers on different
		/// threads never share it. ThreadStatic fields are not initialized per thread, which is why
		/// WorkBuffer creates it lazily. Bytes in it hold only until the next read on the same
		/// thread.
		/// </summary>
		[ThreadStatic]
		private static byte[] workBuffer;

		protected bool isValid;
		protected int tag;
		protected byte[] tableData;
		protected uint checkSum;

		internal OtfTable()
		{
			isValid = true;
		}

		protected static byte[] WorkBuffer
		{
			get
			{
				if (workBuffer == null)
					workBuffer = new byte[64 * 1024 * 4];

				return workBuffer;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsValid
		{
			get { return isValid; }
			set { isValid = value; }
		}

		internal int Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] TableData
		{
			get { return tableData; }
			internal set { tableData = value; }
		}

		internal uint CheckSum
		{
			get { return checkSum; }
			set { checkSum = value; }
		}

		internal static double ReadF2Dot14(Stream stream, ref bool valid)
		{
			ushort version = ReadUInt16(stream, ref valid);
			// The top two bits are a signed integer part and the low 14 bits a fraction of 16384.
			// For 0x7000 the top bits give 1 and the low bits 0x3000 give 12288 / 16384 = 0.75, so
			// the result is 1.75. For 0xC000 the top bits are 3 and bit 1 is set, so the OR makes
			// 0xFFFF, which as a short is -1, giving -1.0.
			ushort integerPart = (ushort)((version) >> 14);

			if ((integerPart & 0x2) == 0x2)
				integerPart |= 0xFFFE;

			return (short)integerPart + ((int)(version & 0x3FFF) / 16384f);
		}

		internal static uint ReadUInt32(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, (sizeof(uint)));

			// valid only goes from true to false: after one short read it stays false for every
			// later read sharing the flag. Bytes combine high first, so 00 01 00 00 gives
			// 0x00010000.
			valid = valid && count == (sizeof(uint));

			return (uint)((buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3]);
		}

		internal static uint ReadUInt24(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, 3);

			valid = valid && count == 3;

			return (uint)((buffer[0] << 16) + (buffer[1] << 8) + buffer[2]);
		}

		/// <summary>
		/// A 16.16 value, divided by 65536: 0x00018000 gives 1.5. The value is treated as signed,
		/// so negative fixed values are sign-extended.
		/// </summary>
		internal static double ReadFixed(Stream stream, ref bool valid)
		{
			uint longD = ReadUInt32(stream, ref valid);

			return (float)(int)longD / (1 << 16);
		}

		internal static ushort ReadUInt16(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, sizeof(ushort));

			valid = valid && count == sizeof(ushort);

			return (ushort)((buffer[0] << 8) + buffer[1]);
		}

		internal static short ReadInt16(Stream stream, ref bool valid)
		{
			return (short)ReadUInt16(stream, ref valid);
		}

		internal static byte ReadByte(Stream stream, ref bool valid)
		{
			// At end of stream ReadByte returns -1, which clears valid and casts to 255.
			int value = stream.ReadByte();

			valid = valid && value != -1;

			return (byte)value;
		}

		internal static void ReadBytes(Stream stream, byte[] data, ref bool valid)
		{
			ReadBytes(stream, data, 0, data.Length, ref valid);
		}

		internal static void ReadBytes(Stream stream, byte[] data, int offset, int length, ref bool valid)
		{
			int count = stream.Read(data, offset, length);

			valid = valid && count == length;
		}

		internal static void ReadUInt16Array(Stream stream, ushort[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			// The whole array is read in one call into WorkBuffer, so values.Length * 2 must not
			// exceed its 262144 bytes. That allows at most 131072 entries here, and 65536 in the
			// 32-bit variant.
			int count = stream.Read(buffer, 0, values.Length * 2);

			valid = valid && count == values.Length * 2;

			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		/// <summary>
		/// Entries stay in 0 to 65535 here, whereas ReadInt16Array with int values sign-extends:
		/// bytes FF FF give 65535 here and -1 there.
		/// </summary>
		internal static void ReadUInt16Array(Stream stream, int[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, values.Length * 2);

			valid = valid && count == values.Length * 2;

			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void ReadInt16Array(Stream stream, short[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, values.Length * 2);

			valid = valid && count == values.Length * 2;

			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void ReadInt16Array(Stream stream, int[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, values.Length * 2);

			valid = valid && count == values.Length * 2;

			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void ReadUInt32Array(Stream stream, uint[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;

			int count = stream.Read(buffer, 0, values.Length * 4);

			valid = valid && count == values.Length * 4;

			int offset = 0;

			for (int i = 0; i < values.Length; i++)
			{
				offset = 4 * i;

				values[i] = (uint)((buffer[offset] << 24) + (buffer[offset + 1] << 16) + (buffer[offset + 2] << 8) + buffer[offset + 3]);
			}
		}

		internal static OtfTable Load(Stream stream, uint tableLength)
		{
			long headStart = stream.Position;
			OtfTable table = new OtfTable();

			if (tableLength > 0)
			{
				// A declared length that runs past the stream end clears IsValid. A zero length
				// keeps it true and yields an empty array.
				table.IsValid = (headStart + tableLength) <= stream.Length;
			}

			long available = Math.Max(0L, stream.Length - headStart);

			// The copy is clamped to the bytes left in the stream, and the stream is left
			// positioned after them.
			table.tableData = new byte[Math.Min((long)tableLength, available)];

			int count = stream.Read(table.tableData, 0, table.tableData.Length);

			return table;
		}
	}
}
