/*
 * Reads several OpenType font tables from a stream into objects: the GSUB header with its script,
 * feature and lookup lists, avar axis maps, COLR glyph layers, CPAL palettes, and the CBLC index
 * and CBDT bitmap data, which are used together to fetch a glyph's bitmap. Each class has a static
 * UncheckOutline that reads fields in file order through OtfTable helpers, passing isValid by ref
 * so a failed read can mark the table invalid. A nonzero length first checks that the table fits
 * in the stream; nested records pass 0 and skip that check. Offsets inside a table are resolved
 * against the position where its parsing began.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class PaneManager : OtfTable
	{
		private ushort majorVersion;
		private ushort minorVersion;
		private ushort scriptListOffset;
		private ushort featureListOffset;
		private ushort lookupListOffset;
		private SolutionSettings scriptList;
		private LineScope featureList;
		private XmlFileProvider lookupList;

		internal PaneManager()
		{
			tag = 0x47535542; /* GSUB */
		}

		internal ushort TestToolbar
		{
			get { return majorVersion; }
			set { majorVersion = value; }
		}

		internal ushort SelectDrive
		{
			get { return minorVersion; }
			set { minorVersion = value; }
		}

		internal ushort OrderVector
		{
			get { return scriptListOffset; }
			set { scriptListOffset = value; }
		}

		internal ushort SaveFunction
		{
			get { return featureListOffset; }
			set { featureListOffset = value; }
		}

		internal ushort ClearPackage
		{
			get { return lookupListOffset; }
			set { lookupListOffset = value; }
		}

		internal SolutionSettings ExitSolution
		{
			get { return scriptList; }
			set { scriptList = value; }
		}

		internal LineScope CloseDevice
		{
			get { return featureList; }
			set { featureList = value; }
		}

		internal XmlFileProvider ResolveAssistant
		{
			get { return lookupList; }
			set { lookupList = value; }
		}

		/// <summary>
		/// The stream must sit at the start of the GSUB table. The three 16-bit offsets are added
		/// to that start, and each list is parsed after seeking there, so the stream is left
		/// wherever the lookup list parser stops rather than after the header. The lookup list
		/// parser receives this table itself.
		/// </summary>
		internal static PaneManager UncheckOutline(Stream stream, uint length,Graphics.PdfTrueTypeFontFeatures features)
		{
			long valuesPos = stream.Position;

			PaneManager pane = new PaneManager();
			if (length > 0)
			{
				pane.IsValid = valuesPos + length <= stream.Length;
			}

			// Five 16-bit header fields, read in file order.
			pane.majorVersion = OtfTable.BuildTreeNode(stream, ref pane.isValid);
			pane.minorVersion = OtfTable.BuildTreeNode(stream, ref pane.isValid);
			pane.scriptListOffset = OtfTable.BuildTreeNode(stream, ref pane.isValid);
			pane.featureListOffset = OtfTable.BuildTreeNode(stream, ref pane.isValid);
			pane.lookupListOffset = OtfTable.BuildTreeNode(stream, ref pane.isValid);

			long transferPos = stream.Seek(valuesPos + pane.scriptListOffset, SeekOrigin.Begin);
			pane.scriptList = SolutionSettings.UncheckOutline(stream, 0);

			transferPos = stream.Seek(valuesPos + pane.featureListOffset, SeekOrigin.Begin);
			pane.featureList = LineScope.UncheckOutline(stream, 0, features);

			transferPos = stream.Seek(valuesPos + pane.lookupListOffset, SeekOrigin.Begin);
			pane.lookupList = XmlFileProvider.UncheckOutline(stream, 0, null, pane);

			return pane;
		}
	}

	internal class ActivitySite : OtfTable
	{
		private ushort majorVersion;
		private ushort minorVersion;
		private ushort reserved;
		private ushort axisCount;
		private StubDesigner[] segmentMaps;

		internal ActivitySite()
		{
			tag = 0x61766172; /* avar */
		}

		internal ushort TestToolbar
		{
			get { return majorVersion; }
			set { majorVersion = value; }
		}

		internal ushort SelectDrive
		{
			get { return minorVersion; }
			set { minorVersion = value; }
		}

		internal ushort AllocateSymbol
		{
			get { return reserved; }
			set { reserved = value; }
		}

		internal ushort ReplacePage
		{
			get { return axisCount; }
			set { axisCount = value; }
		}

		internal StubDesigner[] AllocateOptions
		{
			get { return segmentMaps; }
			set { segmentMaps = value; }
		}

		/// <summary>
		/// Reads a header of four 16-bit fields, then axisCount segment maps back to back; an
		/// axisCount of 0 gives an empty array.
		/// </summary>
		internal static ActivitySite UncheckOutline(Stream stream, uint length)
		{
			ActivitySite table = new ActivitySite();
			if (length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.majorVersion = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.minorVersion = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.reserved = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.axisCount = OtfTable.BuildTreeNode(stream, ref table.isValid);

			table.segmentMaps = new StubDesigner[table.axisCount];
			for (int i = 0; i < table.axisCount; i++)
			{
				table.segmentMaps[i] = StubDesigner.UncheckOutline(stream, 0);
			}

			return table;
		}
	}

	internal class StubDesigner : OtfTable
	{
		private ushort positionMapCount;
		private NetworkSettings[] axisValueMaps;

		internal StubDesigner()
		{ }

		internal ushort SortDirectory
		{
			get { return positionMapCount; }
			set { positionMapCount = value; }
		}

		internal NetworkSettings[] RemoveSolution
		{
			get { return axisValueMaps; }
			set { axisValueMaps = value; }
		}

		/// <summary>
		/// Reads positionMapCount and then that many NetworkSettings entries directly after it.
		/// </summary>
		internal static StubDesigner UncheckOutline(Stream stream, int length)
		{
			StubDesigner table = new StubDesigner();
			if (length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.positionMapCount = OtfTable.BuildTreeNode(stream, ref table.isValid);

			table.axisValueMaps = new NetworkSettings[table.positionMapCount];
			for (int i = 0; i < table.positionMapCount; i++)
			{
				table.axisValueMaps[i] = NetworkSettings.UncheckOutline(stream, 0);
			}

			return table;
		}
	}

	internal class TextFileType : OtfTable
	{
		private ushort version;
		private Dictionary<ushort, OutlineSite> baseGlyphRecords;
		private DirectoryService[] layerRecords;

		internal TextFileType()
		{
			tag = 0x434F4C52; /* COLR */
			baseGlyphRecords = new Dictionary<ushort, OutlineSite>();
		}

		internal Dictionary<ushort, OutlineSite> ChangePane
		{
			get { return baseGlyphRecords; }
		}

		internal DirectoryService[] DisposePartition
		{
			get { return layerRecords; }
		}

		/// <summary>
		/// The header holds version, base glyph record count, two 32-bit offsets from the table
		/// start, and layer record count. Base glyph records are keyed by glyph id, so a repeated
		/// id keeps the last record read. In the COLR layout, a record's first layer index and
		/// layer count select a range of layer records.
		/// </summary>
		internal static TextFileType UncheckOutline(Stream stream, uint length)
		{
			long tablePos = stream.Position;

			TextFileType table = new TextFileType();
			if (length > 0)
			{
				table.IsValid = tablePos + length <= stream.Length;
			}

			table.version = OtfTable.BuildTreeNode(stream, ref table.isValid);
			ushort numBaseGlyphRecords = OtfTable.BuildTreeNode(stream, ref table.isValid);
			uint baseGlyphRecordsOffset = OtfTable.UnregisterDialog(stream, ref table.isValid);
			uint layerRecordsOffset = OtfTable.UnregisterDialog(stream, ref table.isValid);
			ushort numLayerRecords = OtfTable.BuildTreeNode(stream, ref table.isValid);

			long baseGlyphPos = stream.Seek(tablePos + baseGlyphRecordsOffset, SeekOrigin.Begin);

			for (int i = 0; i < numBaseGlyphRecords; i++)
			{
				OutlineSite record = OutlineSite.UncheckOutline(stream, 0);
				table.baseGlyphRecords[record.BuildImage] = record;
			}

			table.layerRecords = new DirectoryService[numLayerRecords];
			long layerPos = stream.Seek(tablePos + layerRecordsOffset, SeekOrigin.Begin);

			for (int i = 0; i < numLayerRecords; i++)
			{
				table.layerRecords[i] = DirectoryService.UncheckOutline(stream, 0);
			}

			return table;
		}
	}

	internal class OutlineSite : OtfTable
	{
		private ushort glyphId;
		private ushort firstLayerIndex;
		private ushort numLayers;

		internal OutlineSite()
		{ }

		internal ushort BuildImage
		{
			get { return glyphId; }
		}

		internal ushort OpenTemplate
		{
			get { return firstLayerIndex; }
		}

		internal ushort ShowAction
		{
			get { return numLayers; }
		}

		/// <summary>
		/// Reads three 16-bit fields in order: glyph id, first layer index, layer count.
		/// </summary>
		internal static OutlineSite UncheckOutline(Stream stream, uint length)
		{
			OutlineSite table = new OutlineSite();
			if (length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.glyphId = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.firstLayerIndex = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.numLayers = OtfTable.BuildTreeNode(stream, ref table.isValid);

			return table;
		}
	}

	internal class DirectoryService : OtfTable
	{
		private ushort glyphId;
		private ushort paletteIndex;

		internal DirectoryService()
		{ }

		internal ushort BuildImage
		{
			get { return glyphId; }
		}

		internal ushort UncheckImage
		{
			get { return paletteIndex; }
		}

		/// <summary>
		/// Reads the glyph id, then the palette index, 16 bits each.
		/// </summary>
		internal static DirectoryService UncheckOutline(Stream stream, uint length)
		{
			DirectoryService table = new DirectoryService();
			if (length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.glyphId = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.paletteIndex = OtfTable.BuildTreeNode(stream, ref table.isValid);

			return table;
		}
	}

	internal class ConfigHelper : OtfTable
	{
		private ushort version;
		private ushort numPaletteEntries;
		private uint[] colorRecords;
		private ushort[] colorRecordIndices;

		internal ConfigHelper()
		{
			tag = 0x4350414C; /* CPAL */
		}

		internal uint[] RegisterMethod
		{
			get { return colorRecords; }
		}

		/// <summary>
		/// The palette start indices follow the 32-bit color record offset directly, so they are
		/// read before seeking to the color records; reading them after the seek would take them
		/// from the wrong place. Colors are kept as raw 32-bit values.
		/// </summary>
		internal static ConfigHelper UncheckOutline(Stream stream, uint length)
		{
			long tablePos = stream.Position;

			ConfigHelper table = new ConfigHelper();
			if (length > 0)
			{
				table.IsValid = tablePos + length <= stream.Length;
			}

			table.version = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.numPaletteEntries = OtfTable.BuildTreeNode(stream, ref table.isValid);
			ushort numPalettes = OtfTable.BuildTreeNode(stream, ref table.isValid);

			table.colorRecordIndices = new ushort[numPalettes];
			ushort numColorRecords = OtfTable.BuildTreeNode(stream, ref table.isValid);

			table.colorRecords = new uint[numColorRecords];
			uint colorRecordsArrayOffset = OtfTable.UnregisterDialog(stream, ref table.isValid);

			OtfTable.EnableMethod(stream, table.colorRecordIndices, ref table.isValid);
			long colorsPos = stream.Seek(tablePos + colorRecordsArrayOffset, SeekOrigin.Begin);
			OtfTable.TestProcess(stream, table.colorRecords, ref table.isValid);

			return table;
		}

		/// <summary>
		/// Palette start index plus entry: palette 1 starting at record 4 with entry 2 returns
		/// colorRecords[6]. Indexes outside the arrays throw IndexOutOfRangeException.
		/// </summary>
		internal uint DisposeStub(int paletteIndex, int entryIndex)
		{
			int colorIndex = colorRecordIndices[paletteIndex] + entryIndex;
			return colorRecords[colorIndex];
		}
	}

	internal class ConditionDesigner : OtfTable
	{
		private const int firstVersion = 4;
		private MemoryStream dataStream;

		internal ConditionDesigner()
		{
			tag = 0x43424454; /* CBDT */
		}

		/// <summary>
		/// Copies the table into memory so ProcessMethod can seek by offsets relative to the table
		/// start. The copy is length bytes, clamped to what remains in the stream; a length of 0
		/// copies nothing.
		/// </summary>
		internal static ConditionDesigner UncheckOutline(Stream stream, uint length)
		{
			// ヘッダー
			long valuesPos = stream.Position;

			ConditionDesigner table = new ConditionDesigner();
			if (length > 0)
			{
				table.IsValid = valuesPos + length <= stream.Length;
			}

			long available = System.Math.Max(0L, stream.Length - valuesPos);
			long dataSize = System.Math.Min((long)length, available);
			table.tableData = new byte[dataSize];
			int readDataSize = stream.Read(table.tableData, 0, (int)dataSize);
			table.dataStream = new MemoryStream(table.tableData);

			return table;
		}

		/// <summary>
		/// Reads one glyph's data by image format: 17 reads MenuInvoker metrics first, 18 reads
		/// ClientResolver metrics first, and 19 has no metrics; each is followed by a 32-bit data
		/// length and that many bytes. Any other format, including the 0 left by a failed CBLC
		/// lookup, returns null with both metrics null.
		/// </summary>
		internal byte[] ProcessMethod(uint offset, ushort imageFormat, out MenuInvoker smallMetrics, 
			out ClientResolver bigMetrics)
		{
			smallMetrics = null;
			bigMetrics = null;
			byte[] values = null;

			bool isValidOffset = true;
			// The offset counts from the table start because dataStream holds only this table's
			// bytes.
			long dataPos = dataStream.Seek(offset, SeekOrigin.Begin);
			switch (imageFormat)
			{
				case 17:
					smallMetrics = MenuInvoker.UncheckOutline(dataStream, 0);
					values = new byte[ReadDataLength(ref isValidOffset)];
					dataStream.Read(values, 0, values.Length);
					break;

				case 18:
					bigMetrics = ClientResolver.UncheckOutline(dataStream, 0);
					values = new byte[ReadDataLength(ref isValidOffset)];
					int readDataSize = dataStream.Read(values, 0, values.Length);
					break;

				case 19:
					values = new byte[ReadDataLength(ref isValidOffset)];
					int readDataSize0 = dataStream.Read(values, 0, values.Length);
					break;
			}
			return values;
		}

		/// <summary>
		/// Clamps the stored length to the bytes left in the copy: a length of 5000 with 1200 bytes
		/// remaining returns 1200 and clears isValidOffset.
		/// </summary>
		private uint ReadDataLength(ref bool isValidOffset)
		{
			uint dataLen = OtfTable.UnregisterDialog(dataStream, ref isValidOffset);
			long remaining = System.Math.Max(0L, dataStream.Length - dataStream.Position);
			if (dataLen > remaining)
			{
				isValidOffset = false;
				dataLen = (uint)remaining;
			}
			return dataLen;
		}
	}

	internal class AssistantScope : OtfTable
	{
		private ushort majorVersion;
		private ushort minorVersion;
		private DomainManager[] bitmapSizes;

		internal AssistantScope()
		{
			tag = 0x43424C43; /* CBLC */
		}

		/// <summary>
		/// Reads the version and a 32-bit size count, then that many bitmap size records. Each size
		/// record receives the table start so its subtable offsets can be resolved from it.
		/// </summary>
		internal static AssistantScope UncheckOutline(Stream stream, uint length)
		{
			// ヘッダーセクションの先頭アドレス
			long headerStartPosition = stream.Position;

			AssistantScope table = new AssistantScope();
			if (length > 0)
			{
				table.IsValid = headerStartPosition + length <= stream.Length;
			}

			table.majorVersion = OtfTable.BuildTreeNode(stream, ref table.isValid);
			table.minorVersion = OtfTable.BuildTreeNode(stream, ref table.isValid);
			uint numSizes = OtfTable.UnregisterDialog(stream, ref table.isValid);
			// A count larger than the number of remaining bytes cannot fit, so the table is marked
			// invalid and no sizes are read.
			if (numSizes > stream.Length - stream.Position)
			{
				table.isValid = false;
				numSizes = 0;
			}

			table.bitmapSizes = new DomainManager[numSizes];
			for (int i = 0; i < numSizes; i++)
			{
				table.bitmapSizes[i] = DomainManager.UncheckOutline(stream, 0, (uint)headerStartPosition);
			}

			return table;
		}

		/// <summary>
		/// Finds the data for glyphId in the first bitmap size whose glyph range holds it, then in
		/// the first index subtable of that size that covers it. The offset is that subtable's
		/// CleanConfig plus what DetachFunction returns for the glyph and the subtable's first
		/// glyph. If a size covers the glyph but none of its subtables does, the search moves on to
		/// the next size. Without any match both outputs stay 0, for which ProcessMethod returns
		/// null.
		/// </summary>
		internal void DisableMemory(ushort glyphId, out uint imageDataOffset, out ushort imageFormat)
		{
			imageDataOffset = 0;
			imageFormat = 0;
			for (int i = 0; i < bitmapSizes.Length; i++)
			{
				if (bitmapSizes[i].CleanStore <= glyphId && glyphId <= bitmapSizes[i].EditStub)
				{
					ViewTree[] indexSubtables = bitmapSizes[i].RebuildFile;
					for (int j = 0; j < indexSubtables.Length; j++)
					{
						if (indexSubtables[j].CheckBitmap <= glyphId)
						{
							if (glyphId <= indexSubtables[j].DisposeDirectory)
							{
								imageDataOffset = indexSubtables[j].ReplaceConnection.DeployPlugin.CleanConfig
									+ indexSubtables[j].ReplaceConnection.DetachFunction(glyphId, indexSubtables[j].CheckBitmap);
								imageFormat = indexSubtables[j].ReplaceConnection.DeployPlugin.RemoveSelection;
								return;
							}
						}
					}
				}
			}
		}
	}
}
