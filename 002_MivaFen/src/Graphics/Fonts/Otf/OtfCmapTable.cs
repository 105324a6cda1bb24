using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCmapTable : OtfTable
	{
		private ushort version;

		private ushort numTables;

		private OtfEncodingRecordTable[] encodingRecords;

		internal OtfCmapTable()
		{
			tag = 0x636D6170; // 'cmap'
		}

		internal ushort Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		internal ushort NumTables
		{
			get
			{
				return numTables;
			}
			set
			{
				numTables = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable[] EncodingRecords
		{
			get
			{
				return encodingRecords;
			}
			set
			{
				encodingRecords = value;
			}
		}

		internal OtfEncodingRecordTable FindEncodingRecord(ushort platformID, ushort encodingID)
		{
			for (int i = 0; i < encodingRecords.Length; i++)
			{
				if (encodingRecords[i].PlatformID == platformID && encodingRecords[i].EncodingID == encodingID)
				{
					return encodingRecords[i];
				}
			}
			return null;
		}

		internal OtfEncodingRecordTable FindOtherEncodingRecord(ushort[] excludedIDs)
		{
			for (int i = 0; i < encodingRecords.Length; i++)
			{
				bool flag = false;
				for (int j = 0; j < excludedIDs.Length; j += 2)
				{
					if (encodingRecords[i].PlatformID == excludedIDs[j] && encodingRecords[i].EncodingID == excludedIDs[j + 1])
					{
						flag = true;
					}
				}
				if (!flag)
				{
					return encodingRecords[i];
				}
			}
			return null;
		}

		internal static OtfCmapTable Read(Stream stream, uint tableLength)
		{
			long tableStart = stream.Position;
			OtfCmapTable otfCmapTable = new OtfCmapTable();
			if (tableLength > 0)
			{
				otfCmapTable.IsValid = tableStart + tableLength <= stream.Length;
			}
			otfCmapTable.version = ReadUInt16(stream, ref otfCmapTable.isValid);
			otfCmapTable.numTables = ReadUInt16(stream, ref otfCmapTable.isValid);
			otfCmapTable.encodingRecords = new OtfEncodingRecordTable[otfCmapTable.numTables];
			for (int i = 0; i < otfCmapTable.numTables; i++)
			{
				otfCmapTable.encodingRecords[i] = OtfEncodingRecordTable.Read(stream, 0);
			}
			for (int i = 0; i < (int)otfCmapTable.NumTables; i++)
			{
				if (otfCmapTable.EncodingRecords[i].Offset >= 0 && otfCmapTable.EncodingRecords[i].Offset < stream.Length)
				{
					stream.Seek(tableStart + otfCmapTable.EncodingRecords[i].Offset, SeekOrigin.Begin);
					otfCmapTable.EncodingRecords[i].Format = ReadUInt16(stream, ref otfCmapTable.isValid);
					switch (otfCmapTable.EncodingRecords[i].Format)
					{
					case 0:
					{
						_ = ReadUInt16(stream, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].Language = ReadUInt16(stream, ref otfCmapTable.isValid);
						for (ushort code = 0; code < 256; code = (ushort)(code + 1))
						{
							otfCmapTable.EncodingRecords[i].EncodingMap[code] = ReadByte(stream, ref otfCmapTable.isValid);
						}
						break;
					}
					case 2:
					{
						_ = ReadUInt16(stream, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].Language = ReadUInt16(stream, ref otfCmapTable.isValid);
						ushort[] subHeaderKeys = new ushort[256];
						int maxSubHeader = 0;
						for (int key = 0; key < subHeaderKeys.Length; key++)
						{
							subHeaderKeys[key] = ReadUInt16(stream, ref otfCmapTable.isValid);
							maxSubHeader = Math.Max(maxSubHeader, subHeaderKeys[key] / 8);
						}
						ushort[] firstCodes = new ushort[maxSubHeader + 1];
						ushort[] entryCounts = new ushort[maxSubHeader + 1];
						short[] idDeltas = new short[maxSubHeader + 1];
						ushort[] idRangeOffsets = new ushort[maxSubHeader + 1];
						long[] rangeOffsetPositions = new long[maxSubHeader + 1];
						for (int subHeader = 0; subHeader <= maxSubHeader; subHeader++)
						{
							firstCodes[subHeader] = ReadUInt16(stream, ref otfCmapTable.isValid);
							entryCounts[subHeader] = ReadUInt16(stream, ref otfCmapTable.isValid);
							idDeltas[subHeader] = ReadInt16(stream, ref otfCmapTable.isValid);
							rangeOffsetPositions[subHeader] = stream.Position;
							idRangeOffsets[subHeader] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						for (int highByte = 0; highByte < subHeaderKeys.Length; highByte++)
						{
							int subHeader = subHeaderKeys[highByte] / 8;
							if (subHeader == 0 && highByte != 0)
							{
								continue;
							}
							int firstCode = firstCodes[subHeader];
							stream.Seek(rangeOffsetPositions[subHeader] + idRangeOffsets[subHeader], SeekOrigin.Begin);
							for (int entry = 0; entry < entryCounts[subHeader]; entry++)
							{
								int code = (highByte << 8) + firstCode + entry;
								int glyph = ReadUInt16(stream, ref otfCmapTable.isValid);
								glyph = glyph == 0 ? 0 : (glyph + idDeltas[subHeader] + 65536) % 65536;
								otfCmapTable.EncodingRecords[i].EncodingMap[(ushort)code] = glyph;
							}
						}
						break;
					}
					case 4:
					{
						int subtableLength = ReadUInt16(stream, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].Language = ReadUInt16(stream, ref otfCmapTable.isValid);
						ushort segCount = (ushort)(ReadUInt16(stream, ref otfCmapTable.isValid) / 2);
						ReadUInt16(stream, ref otfCmapTable.isValid);
						ReadUInt16(stream, ref otfCmapTable.isValid);
						ReadUInt16(stream, ref otfCmapTable.isValid);
						ushort[] startCodes = new ushort[segCount];
						ushort[] endCodes = new ushort[segCount];
						int[] segmentDeltas = new int[segCount];
						ushort[] rangeOffsets = new ushort[segCount];
						for (int k = 0; k < segCount; k++)
						{
							endCodes[k] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						ReadUInt16(stream, ref otfCmapTable.isValid);
						for (int l = 0; l < segCount; l++)
						{
							startCodes[l] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						for (int m = 0; m < segCount; m++)
						{
							segmentDeltas[m] = ReadInt16(stream, ref otfCmapTable.isValid);
						}
						for (int n = 0; n < segCount; n++)
						{
							rangeOffsets[n] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						subtableLength -= segCount * 8 + 16;
						if (subtableLength <= 0)
						{
							subtableLength = 0;
						}
						ushort[] glyphIds = new ushort[subtableLength / 2];
						for (int index = 0; index < glyphIds.Length; index++)
						{
							glyphIds[index] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						for (int segment = 0; segment < segCount; segment++)
						{
							if (endCodes[segment] != 65535)
							{
								for (ushort code = startCodes[segment]; code <= endCodes[segment]; code++)
								{
									ushort glyph = 0;
									if (rangeOffsets[segment] > 0)
									{
										int glyphIndex = ((rangeOffsets[segment] + ((segment + 1) * 2)) / 2 - (segCount + 1) + (code - startCodes[segment])) % 65536;
										if (glyphIndex >= 0 && glyphIndex < glyphIds.Length)
										{
											glyph = glyphIds[glyphIndex] == 0 ? (ushort)0 : (ushort)((glyphIds[glyphIndex] + segmentDeltas[segment]) % 65536);
										}
									}
									else
									{
										glyph = (ushort)((code + segmentDeltas[segment]) % 65536);
									}
									otfCmapTable.EncodingRecords[i].EncodingMap[code] = glyph;
									if (code >= 61441 && code < 63744)
									{
										ushort key = (ushort)(code & 0xFF);
										if (!otfCmapTable.EncodingRecords[i].EncodingMap.ContainsKey(key))
										{
											otfCmapTable.EncodingRecords[i].EncodingMap[key] = glyph;
										}
									}
								}
							}
						}
						break;
					}
					case 6:
					{
						ReadUInt16(stream, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].Language = ReadUInt16(stream, ref otfCmapTable.isValid);
						ushort firstCode = ReadUInt16(stream, ref otfCmapTable.isValid);
						ushort entryCount = ReadUInt16(stream, ref otfCmapTable.isValid);
						for (ushort entry = 0; entry < entryCount; entry = (ushort)(entry + 1))
						{
							otfCmapTable.EncodingRecords[i].EncodingMap[(ushort)(entry + firstCode)] = ReadUInt16(stream, ref otfCmapTable.isValid);
						}
						break;
					}
					case 12:
					{
						_ = ReadUInt16(stream, ref otfCmapTable.isValid);
						uint subtableLength = ReadUInt32(stream, ref otfCmapTable.isValid);
						if (subtableLength > 0)
						{
							_ = ReadUInt32(stream, ref otfCmapTable.isValid);
							uint groupCount = ReadUInt32(stream, ref otfCmapTable.isValid);
							for (int group = 0; group < (long)groupCount; group++)
							{
								uint startCode = ReadUInt32(stream, ref otfCmapTable.isValid);
								int endCode = (int)ReadUInt32(stream, ref otfCmapTable.isValid);
								int glyph = (int)ReadUInt32(stream, ref otfCmapTable.isValid);
								for (int code = (int)startCode; code <= endCode; code++)
								{
									otfCmapTable.EncodingRecords[i].EncodingMap[code] = glyph;
									glyph++;
								}
							}
						}
						break;
					}
					}
				}
			}
			return otfCmapTable;
		}
	}
}
