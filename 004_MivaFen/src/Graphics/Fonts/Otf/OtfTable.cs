/*
 * Base class for parsed font tables, holding the big-endian readers that table parsers share. Most
 * readers fill a per-thread scratch buffer from the stream and assemble the value most significant
 * byte first. Each one clears the caller's ref flag when fewer bytes arrive than requested. The
 * flag is only ever cleared, never set, so a parser can pass one validity field through a sequence
 * of reads and check it once at the end. UnregisterAssembly is the generic table reader, which
 * keeps only the raw bytes.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using MivaFen.Core;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfTable
	{
		/// <summary>
		/// One 256 KB scratch buffer per thread, created on first use and reused by the readers. A
		/// value must be taken out of it before the next read on the same thread overwrites it.
		/// </summary>
		[ThreadStatic]
		static byte[] keywordsID;

		/// <summary>
		/// Starts true and is cleared by short reads or by a table that runs past the stream end.
		/// </summary>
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
				if (keywordsID == null)
				{
					keywordsID = new byte[256 * 1024];
				}

				return OtfTable.keywordsID;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsValid
		{
			get { return isValid; }
			set { isValid = value; }
		}

		internal int ExitStore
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

		/// <summary>
		/// Holds the checksum from the table directory, which the stream parser sets after parsing.
		/// </summary>
		internal uint LoadDatabase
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

		/// <summary>
		/// Reads a 2.14 signed fixed value: the top two bits are a two's complement integer and the
		/// low 14 bits are a fraction. For 0x7000 the top bits are 01, giving 1 + 0x3000/16384 =
		/// 1.75; for 0xC000 the top bits 11 extend to -1, giving -1.0.
		/// </summary>
		internal static double AddDialog(Stream versionCache, ref bool rootContainer)
		{
			ushort information_secret = OtfTable.ToggleEmulator(versionCache, ref rootContainer);
			short connection = (short)(information_secret >> 14);
			if ((connection & 0x2) == 2)
			{
				// Sign-extends the 2-bit integer part when its high bit is set.
				connection |= unchecked((short)~0x1);
			}

			return connection + (information_secret & 0x3FFF) / ((1 << 14) * 1f);
		}

		/// <summary>
		/// Big-endian 32-bit unsigned read; the bytes 00 01 00 00 give 0x00010000.
		/// </summary>
		internal static uint QuoteGroup(Stream versionCache, ref bool rootContainer)
		{
			byte[] event_params = OtfTable.WorkBuffer;
			int dB = versionCache.Read(event_params, 0, 4);
			rootContainer &= (dB == 4);

			return (uint)event_params[0] << 24 | (uint)event_params[1] << 16 | (uint)event_params[2] << 8 | event_params[3];
		}

		/// <summary>
		/// Big-endian 24-bit read from three bytes.
		/// </summary>
		internal static uint CheckCommand(Stream versionCache, ref bool rootContainer)
		{
			byte[] asset = OtfTable.WorkBuffer;
			int go_hide = versionCache.Read(asset, 0, 3);
			rootContainer &= (go_hide == 3);

			return (uint)asset[0] << 16 | (uint)asset[1] << 8 | asset[2];
		}

		/// <summary>
		/// Reads a 16.16 signed fixed value: 0x00018000 is 98304/65536 = 1.5, and 0xFFFF0000
		/// becomes -65536/65536 = -1.0.
		/// </summary>
		internal static double DisposeImage(Stream versionCache, ref bool rootContainer)
		{
			return unchecked((int)OtfTable.QuoteGroup(versionCache, ref rootContainer)) / (65536 * 1f);
		}

		internal static ushort ToggleEmulator(Stream versionCache, ref bool rootContainer)
		{
			byte[] dataConst = OtfTable.WorkBuffer;
			int parser_setting = versionCache.Read(dataConst, 0, 2);
			rootContainer &= (parser_setting == 2);

			return (ushort)(dataConst[0] << 8 | dataConst[1]);
		}

		/// <summary>
		/// Reinterprets the 16 bits as signed, so 0xFFFF gives -1.
		/// </summary>
		internal static short CloseGroup(Stream versionCache, ref bool rootContainer)
		{
			return (short)OtfTable.ToggleEmulator(versionCache, ref rootContainer);
		}

		internal static byte ClearDirectory(Stream versionCache, ref bool rootContainer)
		{
			// At the end of the stream ReadByte returns -1, which clears the flag and makes this
			// return 255.
			int re_delete = versionCache.ReadByte();
			rootContainer &= (re_delete != -1);

			return (byte)re_delete;
		}

		internal static void DeleteBitmap(Stream versionCache, byte[] rootContainer, ref bool containerCache)
		{
			OtfTable.DeleteBitmap(versionCache, rootContainer, 0, rootContainer.Length, ref containerCache);
		}

		/// <summary>
		/// Reads straight into the caller's array, not into the scratch buffer.
		/// </summary>
		internal static void DeleteBitmap(Stream versionCache, byte[] rootContainer, int containerCache, int cancelEnabled, ref bool outputList)
		{
			int c = versionCache.Read(rootContainer, containerCache, cancelEnabled);
			outputList &= (c == cancelEnabled);
		}

		internal static void ExtractPartition(Stream versionCache, ushort[] rootContainer, ref bool containerCache)
		{
			byte[] configLoader = OtfTable.WorkBuffer;
			int root = versionCache.Read(configLoader, 0, rootContainer.Length * 2);
			containerCache &= (root == rootContainer.Length * 2);

			for (int i = 0; i < rootContainer.Length; i++)
			{
				rootContainer[i] = (ushort)(configLoader[2 * i] << 8 | configLoader[2 * i + 1]);
			}
		}

		/// <summary>
		/// Stores unsigned 16-bit values in ints, so 0xFFFF stays 65535, unlike the int overload of
		/// ViewPane.
		/// </summary>
		internal static void ExtractPartition(Stream versionCache, int[] rootContainer, ref bool containerCache)
		{
			byte[] configLoader = OtfTable.WorkBuffer;
			int root = versionCache.Read(configLoader, 0, rootContainer.Length * 2);
			containerCache &= (root == rootContainer.Length * 2);

			for (int i = 0; i < rootContainer.Length; i++)
			{
				rootContainer[i] = (ushort)(configLoader[2 * i] << 8 | configLoader[2 * i + 1]);
			}
		}

		internal static void ViewPane(Stream versionCache, short[] rootContainer, ref bool containerCache)
		{
			byte[] configLoader = OtfTable.WorkBuffer;
			int root = versionCache.Read(configLoader, 0, rootContainer.Length * 2);
			containerCache &= (root == rootContainer.Length * 2);

			for (int i = 0; i < rootContainer.Length; i++)
			{
				rootContainer[i] = (short)(configLoader[2 * i] << 8 | configLoader[2 * i + 1]);
			}
		}

		/// <summary>
		/// Widens signed 16-bit values to int, so 0xFFFF becomes -1.
		/// </summary>
		internal static void ViewPane(Stream versionCache, int[] rootContainer, ref bool containerCache)
		{
			byte[] configLoader = OtfTable.WorkBuffer;
			int root = versionCache.Read(configLoader, 0, rootContainer.Length * 2);
			containerCache &= (root == rootContainer.Length * 2);

			for (int i = 0; i < rootContainer.Length; i++)
			{
				rootContainer[i] = (short)(configLoader[2 * i] << 8 | configLoader[2 * i + 1]);
			}
		}

		/// <summary>
		/// Each element is built from four big-endian bytes at offset 4*i of the buffer.
		/// </summary>
		internal static void QuoteTextFile(Stream versionCache, uint[] rootContainer, ref bool containerCache)
		{
			byte[] configLoader = OtfTable.WorkBuffer;
			int root = versionCache.Read(configLoader, 0, rootContainer.Length * 4);
			containerCache &= (root == rootContainer.Length * 4);

			int offset = 0;
			for (int i = 0; i < rootContainer.Length; i++)
			{
				offset = 4 * i;
				rootContainer[i] = (uint)configLoader[offset] << 24 | (uint)configLoader[offset + 1] << 16 | (uint)configLoader[offset + 2] << 8 | configLoader[offset + 3];
			}
		}

		/// <summary>
		/// Reads a table as raw bytes of the given length from the current position. IsValid is
		/// cleared when the table would run past the stream end; a zero length leaves it true with
		/// an empty array.
		/// </summary>
		internal static OtfTable UnregisterAssembly(Stream versionCache, uint rootContainer)
		{
			long thankRate = versionCache.Position;
			OtfTable generator = new OtfTable();
			if (rootContainer > 0)
			{
				generator.IsValid = thankRate + rootContainer <= versionCache.Length;
			}

			generator.tableData = new byte[rootContainer];
			int disinvited_count = versionCache.Read(generator.tableData, 0, (int)rootContainer);

			return generator;
		}
	}
}
