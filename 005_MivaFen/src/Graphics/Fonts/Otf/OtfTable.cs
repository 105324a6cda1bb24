/*
 * Base type for a parsed font table, holding its tag, raw bytes, directory checksum and a flag
 * that stays true only while every read of it was complete. The static helpers read big-endian
 * integers and fixed-point numbers. Each takes a ref valid flag and ANDs in whether the full byte
 * count arrived, so one short read latches it false. Multi-byte reads go through a per-thread
 * scratch buffer, and CopyTreeNode is the generic reader that only copies the table bytes.
 */
using System;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents a table in an Otf font.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfTable
	{
		/// <summary>
		/// ThreadStatic gives each thread its own buffer. A field initializer would run only for
		/// the first thread, so the getter allocates on demand.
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
				{
					// The size caps the array readers at 131072 16-bit or 65536 32-bit values per
					// call; beyond that, Stream.Read throws.
					workBuffer = new byte[262144];
				}
				return workBuffer;
			}
		}

		/// <summary>
		/// Gets or sets whether the table was read completely.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsValid
		{
			get
			{
				return isValid;
			}
			set
			{
				isValid = value;
			}
		}

		internal int RebuildDockingPane
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Gets the raw table content.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public byte[] TableData
		{
			get
			{
				return tableData;
			}
			internal set
			{
				tableData = value;
			}
		}

		internal uint ResolveImage
		{
			get
			{
				return checkSum;
			}
			set
			{
				checkSum = value;
			}
		}

		internal static double OpenStream(Stream stream, ref bool valid)
		{
			ushort value = ProcessEditor(stream, ref valid);
			// Reads a signed 2.14 fixed-point number. The top two bits are the integer part,
			// sign-extended by OR-ing 0xFFFE when the high bit is set, and the low 14 bits over
			// 16384 give the fraction. For example, 0x7000 gives 1 + 12288/16384 = 1.75, and
			// 0xC000 gives -1.
			ushort integerPart = (ushort)(value >> 14);
			if ((integerPart & 2) == 2)
			{
				integerPart |= 0xFFFE;
			}
			return (short)integerPart + (value & 0x3FFF) / 16384f;
		}

		internal static uint JoinLine(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, 4);
			// After a short read the result includes leftover buffer bytes, so it is meaningful
			// only while valid stays true.
			valid = valid && count == 4;
			return ((uint)buffer[0] << 24) + ((uint)buffer[1] << 16) + ((uint)buffer[2] << 8) + buffer[3];
		}

		internal static uint DetachNode(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, 3);
			valid = valid && count == 3;
			return ((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + buffer[2];
		}

		internal static double ShowConnection(Stream stream, ref bool valid)
		{
			// 16.16 fixed point; for example, 0x00018000 gives 1.5.
			return (float)JoinLine(stream, ref valid) / 65536f;
		}

		internal static ushort ProcessEditor(Stream stream, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, 2);
			valid = valid && count == 2;
			return (ushort)((buffer[0] << 8) + buffer[1]);
		}

		internal static short ClearResource(Stream stream, ref bool valid)
		{
			// Reinterprets the 16 bits as signed, so 0xFFFF gives -1.
			return (short)ProcessEditor(stream, ref valid);
		}

		internal static byte ConnectDockingPane(Stream stream, ref bool valid)
		{
			int value = stream.ReadByte();
			valid = valid && value != -1;
			return (byte)value;
		}

		internal static void FindGroup(Stream stream, byte[] data, ref bool valid)
		{
			FindGroup(stream, data, 0, data.Length, ref valid);
		}

		internal static void FindGroup(Stream stream, byte[] data, int offset, int count, ref bool valid)
		{
			int readCount = stream.Read(data, offset, count);
			valid = valid && readCount == count;
		}

		internal static void OpenDeployment(Stream stream, ushort[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, values.Length * 2);
			valid = valid && count == values.Length * 2;
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void OpenDeployment(Stream stream, int[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, values.Length * 2);
			valid = valid && count == values.Length * 2;
			for (int i = 0; i < values.Length; i++)
			{
				// Stores values unsigned (0 to 65535), whereas SelectAction sign-extends into the
				// same int array type.
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void SelectAction(Stream stream, short[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, values.Length * 2);
			valid = valid && count == values.Length * 2;
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void SelectAction(Stream stream, int[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, values.Length * 2);
			valid = valid && count == values.Length * 2;
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
			}
		}

		internal static void ExitStream(Stream stream, uint[] values, ref bool valid)
		{
			byte[] buffer = WorkBuffer;
			int count = stream.Read(buffer, 0, values.Length * 4);
			valid = valid && count == values.Length * 4;
			int index = 0;
			for (int i = 0; i < values.Length; i++)
			{
				index = 4 * i;
				values[i] = ((uint)buffer[index] << 24) + ((uint)buffer[index + 1] << 16) + ((uint)buffer[index + 2] << 8) + buffer[index + 3];
			}
		}

		/// <summary>
		/// Generic reader that copies length bytes from the current position. A length of 0 skips
		/// the bounds check. A length past the stream end marks the table invalid and is cut down:
		/// position 100, length 50 and stream length 120 keep 20 bytes.
		/// </summary>
		internal static OtfTable CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;
			OtfTable table = new OtfTable();

			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length;
			}

			long available = stream.Length - startIndex;
			if (available < 0)
			{
				available = 0;
			}
			if (length > available)
			{
				table.IsValid = false;
				length = (uint)available;
			}

			table.tableData = new byte[length];
			int count = stream.Read(table.tableData, 0, (int)length);

			return table;
		}
	}
}
