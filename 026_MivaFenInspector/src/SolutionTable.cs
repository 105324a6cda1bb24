/*
 * Assembles a font from a NetworkDictionary's tables, optionally reduced to the used glyphs. The
 * constructor records every table key, the keys left after a fixed drop list, the offset format
 * and the glyph count. FreeView writes a 12-byte header, a 16-byte directory entry per table and
 * the table data, all big-endian. When HidePartition is set, DisposeGroup first adds the component
 * glyphs that the used glyphs reach, rebuilds the glyph data and offset table from them and stores
 * a used-glyph bitmap in DetachStore.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	internal partial class SolutionTable
	{
		private NetworkDictionary lineAvailable;

		/// <summary>
		/// Every table key in enumeration order; written when the font is not reduced.
		/// </summary>
		private int[] managerInitialized;

		/// <summary>
		/// Starts as the keys to drop; the constructor replaces it with the font's keys absent from
		/// that list.
		/// </summary>
		private int[] activeMessage;

		/// <summary>
		/// Used glyph indices as keys. Shared with the caller, so removing glyph 0 and adding
		/// components change the caller's dictionary.
		/// </summary>
		private Dictionary<int, int[]> lastPropStore;

		/// <summary>
		/// Selector values for table counts 0 to 5.
		/// </summary>
		private int[] childVariable;

		/// <summary>
		/// Component flag bits: 1 widens the arguments from 2 to 4 bytes, 8, 64 and 128 add 2, 4
		/// and 8 bytes, and 32 means another component follows.
		/// </summary>
		private const int messageCollection = 1;

		private const int activeManager = 8;

		private const int addressAvailable = 32;

		private const int lockMap = 64;

		private const int rootUri = 128;

		/// <summary>
		/// Offset format from the font; 4 selects halved 16-bit offsets, anything else 32-bit.
		/// </summary>
		private int currentName;

		/// <summary>
		/// Glyph count from table 7; sizes the offset table at count + 1 entries and the bitmap.
		/// </summary>
		private int categoryEnabled;

		private byte[] childAddress;

		private byte[] logHeader;

		private bool sessionEnabled;

		private DirectoryContext dataHeader;

		internal bool HidePartition
		{
			get
			{
				return this.sessionEnabled;
			}
			set
			{
				this.sessionEnabled = value;
			}
		}

		internal DirectoryContext DetachStore
		{
			get
			{
				return this.dataHeader;
			}
		}

		/// <summary>
		/// Glyph 0 is removed from the used set here, and reduction stays off until HidePartition
		/// is set.
		/// </summary>
		internal SolutionTable(NetworkDictionary font, Dictionary<int, int[]> usedGlyphs)
		{
			int[] listed = new int[8];
			listed[0] = 160;
			listed[1] = 58;
			listed[2] = 298;
			listed[3] = 247;
			listed[4] = 128;
			listed[5] = 47;
			listed[6] = 234;
			listed[7] = 204;
			this.activeMessage = listed;
			int[] selectors = new int[6];
			selectors[0] = 127;
			selectors[1] = 147;
			selectors[2] = 235;
			selectors[3] = -181;
			selectors[4] = -2;
			selectors[5] = 257;
			this.childVariable = selectors;
			List<int> allTables = new List<int>();
			List<int> keptTables = new List<int>();
			foreach (KeyValuePair<int, ViewCollection> table in font.DisposeGroup)
			{
				allTables.Add(table.Key);
				if (Array.IndexOf<int>(this.activeMessage, table.Key) < 0)
				{
					keptTables.Add(table.Key);
				}
			}
			this.managerInitialized = allTables.ToArray();
			this.activeMessage = keptTables.ToArray();
			this.lineAvailable = font;
			this.currentName = font.EditBuilder.CleanCondition;
			FunctionDesigner profile = this.lineAvailable.DisposeGroup[7] as FunctionDesigner;
			this.categoryEnabled = profile.OpenBitmap;
			if (usedGlyphs.ContainsKey(0))
			{
				usedGlyphs.Remove(0);
			}
			this.lastPropStore = usedGlyphs;
			this.sessionEnabled = false;
		}

		/// <summary>
		/// Writes the low 16 bits big-endian; higher bits are dropped.
		/// </summary>
		private void PublishReference(Stream stream, int value)
		{
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)value);
		}

		private void ProcessMenu(Stream stream, int value)
		{
			stream.WriteByte((byte)(value >> 24));
			stream.WriteByte((byte)(value >> 16));
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)value);
		}

		private void SelectMenuItem(Stream stream, string text)
		{
			byte[] bytes = TreeNodeQueue.AddAssembly.DetachStore(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Sums big-endian 32-bit words by adding each byte column apart and shifting the sums into
		/// place, which wraps the same way as word-by-word addition. Bytes past a multiple of four
		/// are ignored, so callers pass padded data. E.g. 00 00 01 02 00 00 00 03 gives sum2 1 and
		/// sum3 5, so 261, which is 258 + 3.
		/// </summary>
		private int DisableAssistant(byte[] data)
		{
			int count = data.Length / 4;
			int sum3 = 0;
			int sum2 = 0;
			int sum1 = 0;
			int sum0 = 0;
			int index = 0;
			int word = 0;
			while (word < count)
			{
				sum0 += data[index++] & 255;
				sum1 += (data[index++] & 255);
				sum2 += (data[index++] & 255);
				sum3 += (data[index++] & 255);
				word += 1;
			}
			return sum3 + (sum2 << 8) + (sum1 << 16) + (sum0 << 24);
		}

		/// <summary>
		/// Repeats passes over a snapshot of the keys until a pass adds none, so nested components
		/// are reached; e.g. 5 using 9 using 12 adds 9, then 12, then stops. The snapshot is needed
		/// because CopyMethod adds to the dictionary.
		/// </summary>
		private void AddAssembly(uint[] offsets)
		{
			ToolboxSite glyphTable = this.lineAvailable.ClearResource(2) as ToolboxSite;
			int previous = -1;
			while (previous != this.lastPropStore.Count)
			{
				previous = this.lastPropStore.Count;
				int[] glyphs = new int[this.lastPropStore.Count];
				this.lastPropStore.Keys.CopyTo(glyphs, 0);
				for (int i = 0; i < glyphs.Length; i += 1)
				{
					this.CopyMethod(glyphs[i], glyphTable.OpenOutline, offsets);
				}
			}
		}

		/// <summary>
		/// Skips glyph 0, indices out of range, empty glyphs and glyphs shorter than the 10-byte
		/// header.
		/// </summary>
		private void CopyMethod(int glyph, byte[] data, uint[] offsets)
		{
			if (glyph <= 0 || glyph + 1 >= offsets.Length)
			{
				return;
			}
			uint start = offsets[glyph];
			if (start == offsets[glyph + 1])
			{
				return;
			}
			if ((long)start + 10L > data.Length)
			{
				return;
			}
			uint position = start;
			int contours = (short)((data[(int)position] << 8) + data[(int)position + 1]);
			// A non-negative count in the first two bytes means the glyph has no components.
			if (contours >= 0)
			{
				return;
			}
			// Each component record holds 2 bytes of flags and 2 of glyph index, then arguments
			// sized by the flags.
			position = position + 10;
			while (true)
			{
				if ((long)position + 4L > data.Length)
				{
					break;
				}
				int flags = (ushort)((data[(int)position] << 8) + data[(int)position + 1]);
				position += 2U;
				int component = (ushort)((data[(int)position] << 8) + data[(int)position + 1]);
				position += 2U;
				if (!this.lastPropStore.ContainsKey(component))
				{
					int[] entry = new int[1];
					entry[0] = 0;
					this.lastPropStore.Add(component, entry);
				}
				if ((flags & addressAvailable) == 0)
				{
					break;
				}
				uint skip;
				if ((uint)(flags & messageCollection) > 0U)
				{
					skip = 4U;
				}
				else
				{
					skip = 2U;
				}
				if ((uint)(flags & rootUri) > 0U)
				{
					skip += 8U;
				}
				else
				{
					if ((uint)(flags & lockMap) > 0U)
					{
						skip += 4U;
					}
				}
				if ((uint)(flags & activeManager) > 0U)
				{
					skip += 2U;
				}
				// E.g. flags 0x21 skip 4 argument bytes and go on; 0x29 skip 6.
				position += skip;
			}
		}

		/// <summary>
		/// Components are added before sorting, because the walk below relies on ascending order to
		/// step through the used glyphs with next.
		/// </summary>
		private void DisposeGroup()
		{
			int[] locations = new int[this.categoryEnabled + 1];
			DomainType offsetTable = this.lineAvailable.ClearResource(3) as DomainType;
			uint[] offsets = offsetTable.JoinActivity;
			this.AddAssembly(offsets);
			int[] glyphs = new int[this.lastPropStore.Count];
			this.lastPropStore.Keys.CopyTo(glyphs, 0);
			Array.Sort<int>(glyphs);
			this.SaveAspect(glyphs);
			ToolboxSite glyphTable = this.lineAvailable.ClearResource(2) as ToolboxSite;
			byte[] glyphData = glyphTable.OpenOutline;
			MemoryStream output = new MemoryStream();
			uint written = 0U;
			int next = 0;
			int glyph = 0;
			uint start;
			uint length;
			for (; glyph < locations.Length; glyph += 1)
			{
				// Each entry is the output length before glyph i, so unused glyphs get zero
				// length; e.g. used glyphs 3 (40 bytes) and 5 (60 bytes) give 0 up to 3, 40 for 4
				// and 5, and 100 from 6 on.
				locations[glyph] = (int)written;
				if (next < glyphs.Length && glyphs[next] == glyph)
				{
					next += 1;
					if (glyph + 1 >= offsets.Length)
					{
						continue;
					}
					start = offsets[glyph];
					length = offsets[glyph + 1] - start;
					if (length > 0U && (long)start + (long)length <= glyphData.Length)
					{
						output.Write(glyphData, (int)start, (int)length);
						written += length;
					}
				}
			}
			this.logHeader = output.ToArray();
			output = null;
			MemoryStream locationStream = new MemoryStream();
			for (int i = 0; i < locations.Length; i += 1)
			{
				// E.g. offset 100 is written as 50.
				if (this.currentName == 4)
				{
					this.PublishReference(locationStream, locations[i] / 2);
				}
				else
				{
					this.ProcessMenu(locationStream, locations[i]);
				}
			}
			this.childAddress = locationStream.ToArray();
			locationStream = null;
		}

		private void SaveAspect(int[] glyphs)
		{
			// One bit per glyph rounded up to whole bytes; e.g. glyph 10 sets 0x20 in byte 1.
			int size = (this.categoryEnabled + 7) / 8;
			byte[] bits = new byte[size];
			int mask = 1;
			for (int i = 0; i < glyphs.Length; i += 1)
			{
				// Each used glyph sets its own bit, the first glyph of a byte in the high bit.
				if (glyphs[i] >= 0 && glyphs[i] < this.categoryEnabled)
				{
					bits[glyphs[i] >> 3] |= (byte)((mask << 7) >> (glyphs[i] & 7));
				}
			}
			this.dataHeader = new DirectoryContext();
			this.dataHeader.Write(bits, 0, bits.Length);
		}

		private void OrderComponent(Stream stream)
		{
			if (this.lineAvailable.DisposeGroup.ContainsKey(1))
			{
				this.ProcessMenu(stream, 1);
			}
			else
			{
				this.ProcessMenu(stream, 0);
			}
			int tableCount = this.sessionEnabled ? this.activeMessage.Length : this.managerInitialized.Length;
			this.PublishReference(stream, tableCount);
			// The selector array is indexed by table count; larger counts use the largest power
			// of two not above the count.
			int selector;
			if (tableCount < this.childVariable.Length)
			{
				selector = this.childVariable[tableCount];
			}
			else
			{
				selector = 0;
				while ((2 << selector) <= tableCount)
				{
					selector += 1;
				}
			}
			// E.g. 12 tables end the loop at selector 3, writing 48, 3 and 24; these 12 header
			// bytes are what ExitToolbar's offsets assume.
			this.PublishReference(stream, (1 << (selector & 255)) * 6);
			this.PublishReference(stream, selector);
			this.PublishReference(stream, (tableCount - (1 << (selector & 255))) * 6);
		}

		/// <summary>
		/// Writes the table directory after the header: for each table (the kept ones when the
		/// font is reduced) its key, checksum, offset and length. The offsets follow one another
		/// from the end of the directory, each table padded to four bytes as EditBuilder writes
		/// them.
		/// </summary>
		private void ExitToolbar(Stream stream)
		{
			int[] tables = this.sessionEnabled ? this.activeMessage : this.managerInitialized;
			// Data starts after the header and 16 bytes per entry, e.g. at 60 for three tables.
			// The checksum covers padded bytes; the stored length is unpadded.
			int offset = 12 + 16 * tables.Length;
			for (int i = 0; i < tables.Length; i++)
			{
				// TableBytes must return the same bytes here and in EditBuilder, or offsets would
				// not match the data.
				byte[] data = this.TableBytes(tables[i]);
				byte[] padded = new byte[(data.Length + 3) & ~3];
				Array.Copy(data, padded, data.Length);
				this.ProcessMenu(stream, tables[i]);
				this.ProcessMenu(stream, this.DisableAssistant(padded));
				this.ProcessMenu(stream, offset);
				this.ProcessMenu(stream, data.Length);
				offset += padded.Length;
			}
		}

		/// <summary>
		/// Writes the table data in directory order, each padded with zeros to four bytes.
		/// </summary>
		private void EditBuilder(Stream stream)
		{
			int[] tables = this.sessionEnabled ? this.activeMessage : this.managerInitialized;
			for (int i = 0; i < tables.Length; i++)
			{
				byte[] data = this.TableBytes(tables[i]);
				stream.Write(data, 0, data.Length);
				// E.g. 5 bytes get 3 zeros.
				for (int pad = data.Length; (pad & 3) != 0; pad++)
				{
					stream.WriteByte(0);
				}
			}
		}

		/// <summary>
		/// A table's bytes; a reduced font uses the rebuilt glyph data and offset table in place of
		/// its own.
		/// </summary>
		private byte[] TableBytes(int key)
		{
			ViewCollection table = this.lineAvailable.ClearResource(key);
			// Matched by reference to tables 2 and 3, the ones DisposeGroup rebuilt.
			if (this.sessionEnabled && table == this.lineAvailable.ClearResource(2))
			{
				return this.logHeader;
			}
			if (this.sessionEnabled && table == this.lineAvailable.ClearResource(3))
			{
				return this.childAddress;
			}
			return table.OpenOutline ?? new byte[0];
		}

		internal DirectoryContext FreeView()
		{
			DirectoryContext result = new DirectoryContext();
			// A font with table 4 is always written in full, and the flag stays cleared afterward.
			if (this.lineAvailable.DisposeGroup.ContainsKey(4))
			{
				this.sessionEnabled = false;
			}
			if (this.sessionEnabled)
			{
				// Must run before the directory, since TableBytes returns the arrays it builds.
				this.DisposeGroup();
			}
			this.OrderComponent(result);
			this.ExitToolbar(result);
			this.EditBuilder(result);
			return result;
		}
	}
}
