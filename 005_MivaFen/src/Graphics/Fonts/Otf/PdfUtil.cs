/*
 * Parses a character-to-glyph mapping table from a stream positioned at its start. It reads a
 * header holding a record count, then a list of platform/encoding records, then for each record
 * the subtable at its offset. Each subtable is decoded by its format (0, 2, 4, 6 or 12) into that
 * record's EncodingMap, a dictionary of character code to glyph index. OtfCmapTable.CopyTreeNode
 * drives the whole read and calls OtfEncodingRecordTable.CopyTreeNode for each record, which also
 * derives a PdfFontEncoding from the two IDs. Every read goes through OtfTable helpers that
 * receive the table's isValid flag by reference; afterwards AddView and CopyClient pick one record
 * by its IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCmapTable : OtfTable
	{
		internal OtfCmapTable()
		{
			// Tag set in the constructor, so every instance built by CopyTreeNode carries it.
			this.tag = 1668112752;
		}

		internal ushort ProcessFunction
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}
		private ushort parentAddress;

		/// <summary>
		/// Number of encoding records. CopyTreeNode sizes EncodingRecords from it and loops over it
		/// twice, so the two must stay equal.
		/// </summary>
		internal ushort PrintReference
		{
			get
			{
				return this.filterAvailable;
			}
			set
			{
				this.filterAvailable = value;
			}
		}
		private ushort filterAvailable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable[] EncodingRecords
		{
			get
			{
				return this.parentSession;
			}
			set
			{
				this.parentSession = value;
			}
		}
		private OtfEncodingRecordTable[] parentSession;

		/// <summary>
		/// Returns the first record whose PlatformID and EncodingID both equal the arguments, or
		/// null when none does. With duplicate pairs the earlier record wins. EncodingRecords must
		/// be set, as it is after CopyTreeNode.
		/// </summary>
		internal OtfEncodingRecordTable AddView(ushort nodeInitialized, ushort nextData)
		{
			for (int count = 0; count < this.parentSession.Length; count++)
			{
				if (this.parentSession[count].PlatformID == nodeInitialized)
				{
					if (this.parentSession[count].EncodingID == nextData)
					{
						return this.parentSession[count];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Treats the argument as flattened (PlatformID, EncodingID) pairs and returns the first
		/// record matching none of them, or null if every record matches one. Example: with {3, 1,
		/// 0, 3} and records (3,1), (1,0), the (3,1) record is skipped and (1,0) is returned. An
		/// empty array returns the first record, and the array length must be even because the
		/// inner loop reads index searchReference + 1.
		/// </summary>
		internal OtfEncodingRecordTable CopyClient(ushort[] nodeInitialized)
		{
			for (int count = 0; count < this.parentSession.Length; count++)
			{
				// Set when the current record equals any listed pair; the scan over the pairs does
				// not stop early.
				bool _continue = false;

				for (int searchReference = 0; searchReference < nodeInitialized.Length; searchReference += 2)
				{
					if (this.parentSession[count].PlatformID == nodeInitialized[searchReference])
					{
						if (this.parentSession[count].EncodingID == nodeInitialized[searchReference + 1])
						{
							_continue = true;
						}
					}
				}

				if (!_continue)
				{
					return this.parentSession[count];
				}
			}

			return null;
		}

		/// <summary>
		/// Reads the table from the stream's current position. nextData is the table length and is
		/// used only for the bounds check, with 0 skipping it. Records are read first and
		/// contiguously, then each subtable is reached by seeking to table start plus its stored
		/// offset. The stream must therefore be seekable, and it is left wherever the last subtable
		/// read ended.
		/// </summary>
		internal static OtfCmapTable CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			// Table start; every record's subtable offset is added to it.
			long nodeSet = nodeInitialized.Position;

			var table = new OtfCmapTable();

			if (nextData > 0)
			{
				table.IsValid = nodeSet + nextData <= nodeInitialized.Length;
			}

			table.parentAddress = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.filterAvailable = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.parentSession = new OtfEncodingRecordTable[table.filterAvailable];

			for (int count = 0; count < table.filterAvailable; count++)
			{
				// Each record reads its own fields in sequence without seeking, so records must
				// follow the header contiguously.
				table.parentSession[count] = OtfEncodingRecordTable.CopyTreeNode(nodeInitialized, 0);
			}

			for (int count = 0; count < table.PrintReference; count++)
			{
				// A record whose offset is not below the stream length is left with format 0 and
				// an empty map.
				if (table.EncodingRecords[count].SelectProject >= 0 && table.EncodingRecords[count].SelectProject < nodeInitialized.Length)
				{
					nodeInitialized.Seek(nodeSet + table.EncodingRecords[count].SelectProject, SeekOrigin.Begin);
					// The first field of the subtable is its format, which selects the decoder
					// below; formats not listed leave EncodingMap empty.
					table.EncodingRecords[count].ExitComponent = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

					switch (table.EncodingRecords[count].ExitComponent)
					{
						case 0:
							{
								// Skips the subtable length; the field after it is stored in
								// BatchBuildMenuItem.
								OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								table.EncodingRecords[count].BatchBuildMenuItem = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

								// Codes 0 to 255 each receive one value in order, so this format
								// always fills all 256 keys.
								for (ushort endpointFactory = 0; endpointFactory < 256; endpointFactory++)
								{
									table.EncodingRecords[count].EncodingMap[endpointFactory] = OtfTable.ConnectDockingPane(nodeInitialized, ref table.isValid);
								}
							}
							break;

						case 2:
							{
								OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								table.EncodingRecords[count].BatchBuildMenuItem = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								// Each of the 256 high-byte keys is a sub-header index times 8, so
								// the largest key divided by 8 gives the last sub-header index,
								// and cmoduleMap + 1 sub-headers follow. Example: keys 0, 8 and 16
								// give cmoduleMap 2 and three sub-headers.
								ushort[] endpointFilter = new ushort[256];
								int cmoduleMap = 0;
								for (int index = 0; index < endpointFilter.Length; index++)
								{
									endpointFilter[index] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
									cmoduleMap = Math.Max(cmoduleMap, endpointFilter[index] / 8);
								}

								ushort[] userDocument = new ushort[cmoduleMap + 1];
								ushort[] loggerValue = new ushort[cmoduleMap + 1];
								short[] workerSet = new short[cmoduleMap + 1];
								ushort[] directoryNodes = new ushort[cmoduleMap + 1];
								long[] consumerFactory = new long[cmoduleMap + 1];

								for (int index = 0; index <= cmoduleMap; index++)
								{
									userDocument[index] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
									loggerValue[index] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
									workerSet[index] = OtfTable.ClearResource(nodeInitialized, ref table.isValid);
									// Saves the position of the range-offset field, because that
									// offset counts from the field itself; the seek below starts
									// from this position.
									consumerFactory[index] = nodeInitialized.Position;
									directoryNodes[index] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								}

								for (int index = 0; index <= cmoduleMap; index++)
								{
									int acceptAddListener = userDocument[index];

									for (int highByte = 0; highByte < endpointFilter.Length; highByte++)
									{
										// Sub-header 0 serves only high byte 0, which covers
										// single-byte codes. Any other sub-header serves every
										// high byte whose key selects it, and its glyph run is
										// re-read once for each such high byte.
										if (index == 0 ? highByte > 0 : endpointFilter[highByte] / 8 != index)
										{
											continue;
										}

										nodeInitialized.Seek(consumerFactory[index] + directoryNodes[index], SeekOrigin.Begin);

										for (int instanceRemove = 0; instanceRemove < loggerValue[index]; instanceRemove++)
										{
											// Code = high byte shifted left by 8, plus firstCode,
											// plus the position in the run. Example: high byte
											// 0x81, firstCode 0x40 and position 2 give 0x8142.
											var domainMap = (highByte << 8) + (acceptAddListener + instanceRemove);
											var indexNamespace = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

											int viewSort = indexNamespace;
											// Glyph 0 stays 0; any other glyph adds the signed
											// delta modulo 65536. Example: glyph 10 with delta -3
											// gives (10 - 3 + 65536) % 65536 = 7, and glyph 65535
											// with delta 5 wraps to 4.
											if (viewSort != 0)
											{
												viewSort = (viewSort + workerSet[index] + 65536) % 65536;
											}
											table.EncodingRecords[count].EncodingMap[(ushort)domainMap] = viewSort;
										}
									}
								}
							}
							break;

						case 4:
							{
								// The first field is the subtable length in bytes, used below to
								// size the glyph array.
								var sessionLength = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								int editorSet = sessionLength;
								table.EncodingRecords[count].BatchBuildMenuItem = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								ushort nodesCache = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								// The segment count is stored doubled, so halving it gives the
								// size of the four per-segment arrays.
								ushort searchState = (ushort)(nodesCache / 2);
								OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								ushort viewSessionList = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								ushort createdNames = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								ushort[] loadedSet = new ushort[searchState];
								ushort[] treeSet = new ushort[searchState];
								int[] autoPrefix = new int[searchState];
								ushort[] modelFile = new ushort[searchState];

								for (int count2 = 0; count2 < searchState; count2++)
								{
									// End codes come first, then one padding field, then start
									// codes, deltas and range offsets, each searchState long and
									// in that order.
									treeSet[count2] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								}

								var displayEnabled = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								ushort defaultReference = 0;
								for (int count2 = 0; count2 < searchState; count2++)
								{
									loadedSet[count2] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);

									if (treeSet[count2] != 0xFFFF)
									{
										defaultReference += (ushort)(treeSet[count2] - loadedSet[count2] + 1);
									}
								}

								for (int count2 = 0; count2 < searchState; count2++)
								{
									autoPrefix[count2] = OtfTable.ClearResource(nodeInitialized, ref table.isValid);
								}

								for (int count2 = 0; count2 < searchState; count2++)
								{
									modelFile[count2] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								}

								// Bytes left for the glyph array = length minus 16 header bytes
								// minus 8 bytes per segment (four two-byte arrays). Example:
								// length 56 with 4 segments leaves 56 - 48 = 8 bytes, so 4 glyph
								// IDs. A length too small for the arrays clamps to an empty glyph
								// array.
								editorSet = editorSet - (((searchState * 8) + 16));

								if (editorSet <= 0)
								{
									editorSet = 0;
								}

								ushort[] viewsLogger = new ushort[editorSet / 2];

								for (int count2 = 0; count2 < viewsLogger.Length; count2++)
								{
									viewsLogger[count2] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								}

								int consumeInstance = 0;
								for (int index = 0; index < searchState; index++)
								{
									// Segments ending at 0xFFFF are skipped entirely. This also
									// keeps the ushort loop below from wrapping forever, since its
									// bound is then at most 0xFFFE.
									if (treeSet[index] != 0xFFFF)
									{
										for (ushort rendererFile = loadedSet[index]; rendererFile <= treeSet[index]; rendererFile++)
										{
											ushort namespaceLines = 0;
											if (modelFile[index] > 0)
											{
												// Index into the glyph array, equal to rangeOffset/2
												// + (code - start) - (searchState - index). Example:
												// 4 segments, segment 1, range offset 6 and code
												// start+2 give (6 + 4) / 2 - 5 + 2 = 2. An index
												// outside the array leaves glyph 0.
												int renderValue = ((modelFile[index] + (index + 1) * 2) / 2 - (searchState + 1) + (rendererFile - loadedSet[index])) % 65536;

												if (renderValue >= 0 && renderValue < viewsLogger.Length)
												{
													namespaceLines = viewsLogger[renderValue];
													if (namespaceLines != 0)
													{
														namespaceLines = (ushort)((namespaceLines + autoPrefix[index] + 65536) % 65536);
													}
												}
											}
											else
											{
												// With range offset 0 the glyph is code plus delta.
												// A negative sum, such as code 10 with delta -20,
												// becomes 65526 through the ushort cast in the
												// default unchecked context.
												namespaceLines = (ushort)((rendererFile + autoPrefix[index]) % 65536);
											}

											table.EncodingRecords[count].EncodingMap[rendererFile] = namespaceLines;

											// Codes 61441 through 63743 are also entered under
											// their low byte unless that key already exists; for
											// example, 61505 also fills key 65. A direct mapping
											// for the low byte, made earlier or later, takes
											// precedence.
											if (rendererFile >= 61441 && rendererFile < 63744)
											{
												var indexNamespace = (ushort)(rendererFile & 0xFF);
												if (!table.EncodingRecords[count].EncodingMap.ContainsKey(indexNamespace))
												{
													table.EncodingRecords[count].EncodingMap[indexNamespace] = namespaceLines;
												}
											}

											consumeInstance = consumeInstance + 1;
										}
									}
								}
							}
							break;

						case 6:
							{
								// After the length and language fields come a first code and a
								// count. Codes from firstCode onward receive the following values
								// in order, and the key wraps past 65535 through the ushort cast.
								var displayHistory = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								table.EncodingRecords[count].BatchBuildMenuItem = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								var viewListener = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								var tempTransaction = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								var endpointName = tempTransaction;

								for (ushort boxMenu = 0; boxMenu < endpointName; boxMenu++)
								{
									table.EncodingRecords[count].EncodingMap[(ushort)(boxMenu + viewListener)] = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								}
							}
							break;

						case 12:
							{
								// Skips one field, then reads the length; a length of zero means
								// no groups are read and the map stays empty.
								OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
								if (OtfTable.JoinLine(nodeInitialized, ref table.isValid) > 0)
								{
									// Kept only in a local; unlike the other formats,
									// BatchBuildMenuItem is not set here.
									var queryDocument = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
									var recordEditor = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
									var doublesRequest = recordEditor;

									// Each group maps codes start through end to consecutive
									// glyphs beginning at its start glyph. Example: start 0x4E00,
									// end 0x4E02 and glyph 100 give 100, 101, 102. An end below
									// start maps nothing, and later groups overwrite earlier keys.
									for (int currentLength = 0; currentLength < doublesRequest; currentLength++)
									{
										var recordFile = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
										var userGenerator = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
										int endpointAction = (int)userGenerator;
										var clientMap = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
										int enableExit = (int)clientMap;

										int index = (int)recordFile;
										while (index <= endpointAction)
										{
											table.EncodingRecords[count].EncodingMap[index] = enableExit;

											enableExit = enableExit + 1;
											index = index + 1;
										}
									}
								}
							}
							break;
					}
				}
			}

			return table;
		}
	}

	/// <summary>
	/// One platform/encoding record, holding its subtable format, its decoded code-to-glyph map and
	/// the PdfFontEncoding implied by its IDs.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfEncodingRecordTable : OtfTable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable()
		{
			// The map starts empty so the subtable decoders can add entries directly; formats that
			// are not decoded leave it empty.
			this.currentCancel = new Dictionary<int, int>();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort PlatformID
		{
			get
			{
				return this.valuesList;
			}
			set
			{
				this.valuesList = value;
			}
		}
		private ushort valuesList;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort EncodingID
		{
			get
			{
				return this.childNames;
			}
			set
			{
				this.childNames = value;
			}
		}
		private ushort childNames;

		/// <summary>
		/// Offset of this record's subtable from the start of the whole table, not from the record.
		/// </summary>
		internal uint SelectProject
		{
			get
			{
				return this.logID;
			}
			set
			{
				this.logID = value;
			}
		}
		private uint logID;

		/// <summary>
		/// Subtable format, filled in by OtfCmapTable.CopyTreeNode after seeking to the subtable; 0
		/// until then.
		/// </summary>
		internal ushort ExitComponent
		{
			get
			{
				return this.rootNames;
			}
			set
			{
				this.rootNames = value;
			}
		}
		private ushort rootNames;

		/// <summary>
		/// Field read right after the subtable length for formats 0, 2, 4 and 6.
		/// </summary>
		internal ushort BatchBuildMenuItem
		{
			get
			{
				return this.lineHandle;
			}
			set
			{
				this.lineHandle = value;
			}
		}
		private ushort lineHandle;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFontEncoding Encoding
		{
			get
			{
				return this.userDataInstance;
			}
			set
			{
				this.userDataInstance = value;
			}
		}
		private PdfFontEncoding userDataInstance;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<int, int> EncodingMap
		{
			get
			{
				return this.currentCancel;
			}
			set
			{
				this.currentCancel = value;
			}
		}
		private Dictionary<int, int> currentCancel;

		/// <summary>
		/// Reads the platform ID, encoding ID and subtable offset in sequence without seeking,
		/// leaving the stream at the next record. The subtable itself is read later by the owning
		/// table.
		/// </summary>
		internal static OtfEncodingRecordTable CopyTreeNode(Stream nodeInitialized, int nextData)
		{
			long nodeSet = nodeInitialized.Position;
			var table = new OtfEncodingRecordTable();
			if (nextData > 0)
			{
				table.IsValid = nodeSet + nextData <= nodeInitialized.Length;
			}

			table.valuesList = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.childNames = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.logID = OtfTable.JoinLine(nodeInitialized, ref table.isValid);
			table.Encoding = ViewDeployment(table.valuesList, table.childNames);

			return table;
		}

		/// <summary>
		/// Maps platform/encoding pairs to a PdfFontEncoding. 1/0 gives MacRoman, and platform 3
		/// maps encodings 0 to 6 and 10, with both 1 and 10 giving Unicode. Platforms 0 and 2 give
		/// Unicode only when the encoding argument is -1, and every other pair gives None.
		/// </summary>
		internal static PdfFontEncoding ViewDeployment(int nodeInitialized, int nextData)
		{
			if (nodeInitialized == 2)
			{
				if (nextData == -1)
				{
					return PdfFontEncoding.Unicode;
				}
			}

			if (nodeInitialized == 0 && nextData == -1)
			{
				return PdfFontEncoding.Unicode;
			}

			if (nodeInitialized == 1 && nextData == 0)
			{
				return PdfFontEncoding.MacRoman;
			}

			if (nodeInitialized == 3 && nextData == 0)
			{
				return PdfFontEncoding.MicrosoftSymbol;
			}

			if (nodeInitialized == 3 && nextData == 10)
			{
				return PdfFontEncoding.Unicode;
			}

			if (nodeInitialized == 3 && nextData == 1)
			{
				return PdfFontEncoding.Unicode;
			}

			if (nodeInitialized == 3 && nextData == 2)
			{
				return PdfFontEncoding.ShiftJis;
			}

			if (nodeInitialized == 3 && nextData == 3)
			{
				return PdfFontEncoding.GB2312;
			}

			if (nodeInitialized == 3 && nextData == 4)
			{
				return PdfFontEncoding.Big5;
			}

			if (nodeInitialized == 3 && nextData == 5)
			{
				return PdfFontEncoding.Wansung;
			}

			if (nodeInitialized == 3 && nextData == 6)
			{
				return PdfFontEncoding.Johab;
			}

			return PdfFontEncoding.None;
		}
	}
}
