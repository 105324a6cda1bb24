using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfTable
	{
		
		internal OtfTable()
		{
			isValid = true;	
		}

		[ThreadStatic]
		private static byte[] optionsInstance;
		protected static byte[] WorkBuffer
		{
			get
			{
				if (optionsInstance == null)
					optionsInstance = new byte[1024 * 256]; //256kb

				return optionsInstance;
			}
		}

		protected bool isValid;

		[EditorBrowsable(EditorBrowsableState.Never)]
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

		protected int tag;

		internal int DisableLine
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

		protected byte[] tableData;

		[EditorBrowsable(EditorBrowsableState.Never)]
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

		protected uint checkSum;

		internal uint InsertResource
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

		internal static double DisposeStore(Stream stream, ref bool success)
		{
			ushort rawValue = QuoteFile(stream, ref success);
			
			ushort intPart = (ushort)(rawValue >> 14);
			if ((intPart & 0x02) == 0x02)
				intPart |= (0x02 | 0xFFFC);
			
			return (short)intPart + ((rawValue & 0x3FFF) / 16384.0f);
		}

		internal static uint BuildReference(Stream stream, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, 4);
			success = success && bytesRead == 4;
			uint value = (uint)(buffer[0] << 24) + (uint)(buffer[1] << 16) + (uint)(buffer[2] << 8) + buffer[3];

			return value;
		}

		internal static uint IncreaseMenu(Stream stream, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, 3);
			success = success && bytesRead == 3;
			uint value = (uint)(buffer[0] << 16) + (uint)(buffer[1] << 8) + buffer[2];

			return value;
		}

		internal static double LoadTreeNode(Stream stream, ref bool success)
		{
			return (float) BuildReference(stream, ref success)/65536.0f;
		}

		internal static ushort QuoteFile(Stream stream, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, 2);
			success = success && bytesRead == 2;

			return (ushort)((buffer[0] << 8) + buffer[1]);
		}

		internal static short ProcessStore(Stream stream, ref bool success)
		{
			return (short)QuoteFile(stream, ref success);
		}

		internal static byte BatchBuildXmlFile(Stream stream, ref bool success)
		{
			int value = stream.ReadByte();
			success = success && value != -1;

			return (byte)value;
		}

		internal static void DisconnectResource(Stream stream, byte[] buffer, ref bool success)
		{
			DisconnectResource(stream, buffer, 0, buffer.Length, ref success);
		}

		internal static void DisconnectResource(Stream stream, byte[] buffer, int offset, int count, ref bool success)
		{
			var allRead = stream.Read(buffer, offset, count) == count;
			success = success && allRead;
		}

		internal static void DisconnectOptions(Stream stream, ushort[] values, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, values.Length*2);
			success = success && bytesRead == values.Length*2;
			
			for (int i = 0; i < values.Length; i++)
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
		}

		internal static void DisconnectOptions(Stream stream, int[] values, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, values.Length*2);
			success = success && bytesRead == values.Length*2;

			for (int i = 0; i < values.Length; i++)
				values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
		}

		internal static void SortForm(Stream stream, short[] values, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, values.Length*2);
			success = success && bytesRead == values.Length*2;

			for (int i = 0; i < values.Length; i++)
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
		}

		internal static void SortForm(Stream stream, int[] values, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, values.Length*2);
			success = success && bytesRead == values.Length*2;

			for (int i = 0; i < values.Length; i++)
				values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
		}

		internal static void IncreaseOptions(Stream stream, uint[] values, ref bool success)
		{
			var buffer = WorkBuffer;
			var bytesRead = stream.Read(buffer, 0, values.Length*4);
			success = success && bytesRead == values.Length*4;

			int index = 0;
			for (int i = 0; i < values.Length; i++)
			{
				index = 4 * i;
				values[i] = (uint)(buffer[index] << 24) + (uint)(buffer[index + 1] << 16) + (uint)(buffer[index + 2] << 8) + buffer[index + 3];
			}
		}

		internal static OtfTable OrderDirectory(Stream stream, uint length)
		{
			var startPosition = stream.Position;

			OtfTable table = new OtfTable();

			//some fonts contain 0 length CFF1 table (Arial Narrow Bold Italic), so even if file stream has enough lenght, this check should always be done.
			if (length > 0)
				table.IsValid = startPosition + length <= stream.Length;

			var available = Math.Max(0, stream.Length - startPosition);
			table.tableData = new byte[Math.Min(length, available)];
			stream.Read(table.tableData, 0, table.tableData.Length);

			return table;
		}
	}
}
