/*
 * Parses a font's character-to-glyph mapping table from a stream and answers lookups over its
 * encoding records. BuildComponent reads the table header, then reads every encoding record back
 * to back through OtfEncodingRecordTable.BuildComponent. It then seeks to each record's subtable
 * and fills that record's EncodingMap according to the subtable format (0, 2, 4, 6 or 12).
 * LoadDockingPane and CleanStub choose one parsed record, so they need EncodingRecords to be set
 * first. Every read goes through the shared isValid field, and the reads must follow the on-disk
 * order exactly.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCmapTable : OtfTable
	{
		/// <summary>
		/// First header value, read before the record count and exposed as SelectStore.
		/// </summary>
		private ushort nextWindow;

		/// <summary>
		/// Number of encoding records declared in the header; BuildComponent sizes timerSet from
		/// it, and PrintSelection bounds the subtable loop.
		/// </summary>
		private ushort variableCount;

		/// <summary>
		/// One entry per declared record, in file order. BuildComponent fills each entry's
		/// EncodingMap, so a record whose subtable is skipped or has an unhandled format keeps an
		/// empty map.
		/// </summary>
		private OtfEncodingRecordTable[] timerSet;

		internal OtfCmapTable()
		{
			tag = 1668112752u;
		}

		internal ushort SelectStore
		{
			get
			{
				return nextWindow;
			}
			set
			{
				nextWindow = value;
			}
		}

		internal ushort PrintSelection
		{
			get
			{
				return variableCount;
			}
			set
			{
				variableCount = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable[] EncodingRecords
		{
			get
			{
				return timerSet;
			}
			set
			{
				timerSet = value;
			}
		}

		/// <summary>
		/// Returns the first record whose platform and encoding IDs both match, or null when none
		/// does. The scan is linear, so when pairs repeat the earliest record wins.
		/// </summary>
		internal OtfEncodingRecordTable LoadDockingPane(ushort addressInstance, ushort queryHeader)
		{
			for (int i = 0; i < timerSet.Length; i++)
			{
				if (timerSet[i].PlatformID == addressInstance && timerSet[i].EncodingID == queryHeader)
				{
					return timerSet[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first record that matches none of the given pairs, or null when every record
		/// matches one. With an empty array the first record is returned. For {3,1,3,10}, it
		/// returns the first record that is neither (3,1) nor (3,10).
		/// </summary>
		internal OtfEncodingRecordTable CleanStub(ushort[] addressInstance)
		{
			for (int i = 0; i < timerSet.Length; i++)
			{
				bool flag = false;
				// The array is a flat list of (platform, encoding) pairs, read two entries per
				// step, so it is expected to hold an even count.
				for (int j = 0; j < addressInstance.Length; j += 2)
				{
					if (timerSet[i].PlatformID == addressInstance[j] && timerSet[i].EncodingID == addressInstance[j + 1])
					{
						flag = true;
					}
				}
				if (!flag)
				{
					return timerSet[i];
				}
			}
			return null;
		}

		internal static OtfCmapTable BuildComponent(Stream addressInstance, uint queryHeader)
		{
			// Subtable offsets in the records are relative to this start position, so it must be
			// captured before any header read.
			long tableStart = addressInstance.Position;
			OtfCmapTable otfCmapTable = new OtfCmapTable();
			// The bounds check runs only when a length is given. With zero, IsValid keeps whatever
			// the base class starts with.
			if (queryHeader > 0)
			{
				otfCmapTable.IsValid = tableStart + queryHeader <= addressInstance.Length;
			}
			otfCmapTable.nextWindow = BuildStream(addressInstance, ref otfCmapTable.isValid);
			otfCmapTable.variableCount = BuildStream(addressInstance, ref otfCmapTable.isValid);
			otfCmapTable.timerSet = new OtfEncodingRecordTable[otfCmapTable.variableCount];
			for (int i = 0; i < otfCmapTable.variableCount; i++)
			{
				otfCmapTable.timerSet[i] = OtfEncodingRecordTable.BuildComponent(addressInstance, 0);
			}
			for (int i = 0; i < (int)otfCmapTable.PrintSelection; i++)
			{
				// Each record's offset is added to tableStart before seeking. After the loop, the
				// stream is left wherever the last subtable read ended, not at the end of the
				// table.
				if (otfCmapTable.EncodingRecords[i].ResolveGroup >= 0 && otfCmapTable.EncodingRecords[i].ResolveGroup < addressInstance.Length)
				{
					addressInstance.Seek(tableStart + otfCmapTable.EncodingRecords[i].ResolveGroup, SeekOrigin.Begin);
					otfCmapTable.EncodingRecords[i].AllocateDirectory = BuildStream(addressInstance, ref otfCmapTable.isValid);
					// The first value at the subtable offset selects the layout. Any format other
					// than the five handled leaves the map empty.
					switch (otfCmapTable.EncodingRecords[i].AllocateDirectory)
					{
					case 0:
					{
						// Skips the subtable length and keeps the next value in FormatToolbox.
						// Then it reads 256 entries in order, so code 0 through 255 each get a
						// glyph.
						_ = BuildStream(addressInstance, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].FormatToolbox = BuildStream(addressInstance, ref otfCmapTable.isValid);
						for (ushort code = 0; code < 256; code = (ushort)(code + 1))
						{
							otfCmapTable.EncodingRecords[i].EncodingMap[code] = FindVector(addressInstance, ref otfCmapTable.isValid);
						}
						break;
					}
					case 2:
					{
						_ = BuildStream(addressInstance, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].FormatToolbox = BuildStream(addressInstance, ref otfCmapTable.isValid);
						ushort[] subHeaderKeys = new ushort[256];
						int maxSubHeader = 0;
						for (int key = 0; key < subHeaderKeys.Length; key++)
						{
							subHeaderKeys[key] = BuildStream(addressInstance, ref otfCmapTable.isValid);
							// Each key is a byte offset into the subheader array, and a subheader
							// takes 8 bytes, so key/8 is its index. For example, key 16 selects
							// subheader 2. The largest index decides how many subheaders to read.
							maxSubHeader = Math.Max(maxSubHeader, subHeaderKeys[key] / 8);
						}
						ushort[] firstCodes = new ushort[maxSubHeader + 1];
						ushort[] entryCounts = new ushort[maxSubHeader + 1];
						short[] idDeltas = new short[maxSubHeader + 1];
						ushort[] idRangeOffsets = new ushort[maxSubHeader + 1];
						long[] rangeOffsetPositions = new long[maxSubHeader + 1];
						for (int subHeader = 0; subHeader <= maxSubHeader; subHeader++)
						{
							firstCodes[subHeader] = BuildStream(addressInstance, ref otfCmapTable.isValid);
							entryCounts[subHeader] = BuildStream(addressInstance, ref otfCmapTable.isValid);
							idDeltas[subHeader] = UncheckBuilder(addressInstance, ref otfCmapTable.isValid);
							// The position of each idRangeOffset field is stored before that field
							// is read, because the offset counts from the field itself. The seek
							// below adds the two values.
							rangeOffsetPositions[subHeader] = addressInstance.Position;
							idRangeOffsets[subHeader] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						for (int highByte = 0; highByte < subHeaderKeys.Length; highByte++)
						{
							int subHeader = subHeaderKeys[highByte] / 8;
							// High bytes that point to subheader 0 are one-byte codes. They are
							// emitted only once, under high byte 0, and are not repeated for every
							// other high byte.
							if (subHeader == 0 && highByte != 0)
							{
								continue;
							}
							int firstCode = firstCodes[subHeader];
							addressInstance.Seek(rangeOffsetPositions[subHeader] + idRangeOffsets[subHeader], SeekOrigin.Begin);
							for (int entry = 0; entry < entryCounts[subHeader]; entry++)
							{
								// The high byte and the subheader's first code combine into the
								// character code. For example, highByte 129, firstCode 64 and
								// entry 2 give 33024 + 64 + 2 = 33090.
								int code = (highByte << 8) + firstCode + entry;
								int glyph = BuildStream(addressInstance, ref otfCmapTable.isValid);
								// A zero glyph stays zero. Otherwise the signed delta is applied
								// modulo 65536. For example, 10 with delta -3 gives 7, and 2 with
								// delta -5 gives (2 - 5 + 65536) % 65536 = 65533.
								glyph = glyph == 0 ? 0 : (glyph + idDeltas[subHeader] + 65536) % 65536;
								otfCmapTable.EncodingRecords[i].EncodingMap[(ushort)code] = glyph;
							}
						}
						break;
					}
					case 4:
					{
						int subtableLength = BuildStream(addressInstance, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].FormatToolbox = BuildStream(addressInstance, ref otfCmapTable.isValid);
						// The stored value is twice the segment count, so it is halved. The three
						// reads after it are header fields this parser does not use.
						ushort segCount = (ushort)(BuildStream(addressInstance, ref otfCmapTable.isValid) / 2);
						BuildStream(addressInstance, ref otfCmapTable.isValid);
						BuildStream(addressInstance, ref otfCmapTable.isValid);
						BuildStream(addressInstance, ref otfCmapTable.isValid);
						ushort[] startCodes = new ushort[segCount];
						ushort[] endCodes = new ushort[segCount];
						int[] segmentDeltas = new int[segCount];
						ushort[] rangeOffsets = new ushort[segCount];
						for (int k = 0; k < segCount; k++)
						{
							endCodes[k] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						// Skips the padding value between the end-code array and the start-code
						// array.
						BuildStream(addressInstance, ref otfCmapTable.isValid);
						for (int l = 0; l < segCount; l++)
						{
							startCodes[l] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						for (int m = 0; m < segCount; m++)
						{
							segmentDeltas[m] = UncheckBuilder(addressInstance, ref otfCmapTable.isValid);
						}
						for (int n = 0; n < segCount; n++)
						{
							rangeOffsets[n] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						// Subtracts the fixed 16 header and padding bytes and the four 2-byte
						// arrays (8 bytes per segment), which leaves the glyph ID array. For
						// example, length 56 with 4 segments leaves 8 bytes, so 4 glyph IDs. A
						// negative remainder clamps to zero.
						subtableLength -= segCount * 8 + 16;
						if (subtableLength <= 0)
						{
							subtableLength = 0;
						}
						ushort[] glyphIds = new ushort[subtableLength / 2];
						for (int index = 0; index < glyphIds.Length; index++)
						{
							glyphIds[index] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						for (int segment = 0; segment < segCount; segment++)
						{
							// Segments that end at 65535 are skipped entirely, which also keeps
							// the ushort loop counter below from wrapping.
							if (endCodes[segment] != 65535)
							{
								for (ushort code = startCodes[segment]; code <= endCodes[segment]; code++)
								{
									ushort glyph = 0;
									if (rangeOffsets[segment] > 0)
									{
										// The range offset counts from the segment's own slot in
										// the offset array, so the expression converts it to an
										// index into glyphIds. For example, with 4 segments,
										// segment 1, offset 8 and code 2 past the start, it gives
										// (8 + 4)/2 - 5 + 2 = 3. Out-of-range indexes leave glyph
										// 0.
										int glyphIndex = ((rangeOffsets[segment] + ((segment + 1) * 2)) / 2 - (segCount + 1) + (code - startCodes[segment])) % 65536;
										if (glyphIndex >= 0 && glyphIndex < glyphIds.Length)
										{
											glyph = glyphIds[glyphIndex] == 0 ? (ushort)0 : (ushort)((glyphIds[glyphIndex] + segmentDeltas[segment]) % 65536);
										}
									}
									else
									{
										// With no range offset, the glyph is the code plus the
										// segment delta. For example, code 65 with delta -29 maps
										// to glyph 36.
										glyph = (ushort)((code + segmentDeltas[segment]) % 65536);
									}
									otfCmapTable.EncodingRecords[i].EncodingMap[code] = glyph;
									// Codes from 61441 through 63743 are also stored under their
									// low byte, unless that key is already mapped. For example,
									// 61505 is also entered as key 65.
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
						BuildStream(addressInstance, ref otfCmapTable.isValid);
						otfCmapTable.EncodingRecords[i].FormatToolbox = BuildStream(addressInstance, ref otfCmapTable.isValid);
						ushort firstCode = BuildStream(addressInstance, ref otfCmapTable.isValid);
						ushort entryCount = BuildStream(addressInstance, ref otfCmapTable.isValid);
						for (ushort entry = 0; entry < entryCount; entry = (ushort)(entry + 1))
						{
							// The table maps entryCount consecutive codes starting at firstCode,
							// one read per code, with no delta applied.
							otfCmapTable.EncodingRecords[i].EncodingMap[(ushort)(entry + firstCode)] = BuildStream(addressInstance, ref otfCmapTable.isValid);
						}
						break;
					}
					case 12:
					{
						_ = BuildStream(addressInstance, ref otfCmapTable.isValid);
						// Reads a length, a skipped value and a group count. A zero length skips
						// the groups altogether.
						uint subtableLength = DeletePackage(addressInstance, ref otfCmapTable.isValid);
						if (subtableLength > 0)
						{
							_ = DeletePackage(addressInstance, ref otfCmapTable.isValid);
							uint groupCount = DeletePackage(addressInstance, ref otfCmapTable.isValid);
							for (int group = 0; group < (long)groupCount; group++)
							{
								uint startCode = DeletePackage(addressInstance, ref otfCmapTable.isValid);
								int endCode = (int)DeletePackage(addressInstance, ref otfCmapTable.isValid);
								int glyph = (int)DeletePackage(addressInstance, ref otfCmapTable.isValid);
								// Each group maps a code range to consecutive glyphs. For example,
								// start 65, end 67 and glyph 10 give 65→10, 66→11 and 67→12.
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
