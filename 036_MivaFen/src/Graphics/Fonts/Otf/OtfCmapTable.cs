/*
 * Parses a character-to-glyph mapping table into OtfCmapTable, whose Read fills one
 * OtfEncodingRecordTable per encoding record with a dictionary from character code to glyph index.
 * Read works in two passes from the stream position on entry. First it reads the version, the
 * record count and every record header in sequence. Then it seeks to each record's offset, reads a
 * format number and decodes format 0, 2, 4, 6 or 12 into that record's EncodingMap.
 * FindEncodingRecord and FindOtherEncodingRecord pick a record by its platform and encoding IDs,
 * so Read must have run first.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCmapTable : OtfTable
	{
		#region Constructor

		internal OtfCmapTable()
		{
			tag = 1668112752;
		}

		#endregion

		#region Fields

		private ushort version;
		private ushort numTables;

		private OtfEncodingRecordTable[] encodingRecords;

		#endregion

		#region Properties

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

		#endregion

		#region Methods

		/// <summary>
		/// Linear scan in record order, so when records share an ID pair the earliest one wins;
		/// returns null when no record matches both IDs.
		/// </summary>
		internal OtfEncodingRecordTable FindEncodingRecord(ushort platformID, ushort encodingID)
		{
			for (int i = 0; i < encodingRecords.Length; i++)
			{
				if (encodingRecords[i].PlatformID == platformID)
				{
					if (encodingRecords[i].EncodingID == encodingID)
					{
						return encodingRecords[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// excludedIDs is a flat list of (platformID, encodingID) pairs taken two at a time, so its
		/// length is expected to be even; e.g. {3, 1, 0, 3} excludes (3, 1) and (0, 3). Returns the
		/// first record matching none of the pairs, or null if every record is excluded or there
		/// are none.
		/// </summary>
		internal OtfEncodingRecordTable FindOtherEncodingRecord(ushort[] excludedIDs)
		{
			for (int i = 0; i < encodingRecords.Length; i++)
			{
				bool excluded = false;
				for (int j = 0; j < excludedIDs.Length; j += 2)
				{
					if (encodingRecords[i].PlatformID == excludedIDs[j])
					{
						if (encodingRecords[i].EncodingID == excludedIDs[j + 1])
						{
							excluded = true;
						}
					}
				}
				if (!excluded)
				{
					return encodingRecords[i];
				}
			}
			return null;
		}

		internal static OtfCmapTable Read(Stream stream, uint length)
		{
			long start = stream.Position;
			OtfCmapTable table = new OtfCmapTable();
			// A length of 0 skips the bounds check and leaves IsValid unchanged; a nonzero length
			// marks the table invalid when start + length runs past the end of the stream.
			if (length > 0)
			{
				table.IsValid = (start + length) <= stream.Length;
			}
			// Every call is handed the isValid field inherited from OtfTable by reference, so one
			// flag is shared across the whole parse.
			table.version = DetachMethod(stream, ref table.isValid);
			table.numTables = DetachMethod(stream, ref table.isValid);
			// Record headers sit back to back, so all of them are read in order before any seek;
			// passing length 0 skips the per-record bounds check.
			table.encodingRecords = new OtfEncodingRecordTable[table.numTables];
			for (int i = 0; i < table.numTables; i++)
			{
				table.encodingRecords[i] = OtfEncodingRecordTable.Read(stream, 0);
			}
			for (int i = 0; i < table.NumTables; i++)
			{
				// A record whose offset is not below the stream length is skipped and keeps Format
				// 0 and an empty map.
				if (table.EncodingRecords[i].Offset < stream.Length)
				{
					// Offsets count from the table start, so the seek adds start rather than
					// continuing from the current position.
					stream.Seek(start + table.EncodingRecords[i].Offset, SeekOrigin.Begin);
					table.EncodingRecords[i].Format = DetachMethod(stream, ref table.isValid);
					// A format with no case below leaves the record with only its Format value and
					// an empty map.
					switch (table.EncodingRecords[i].Format)
					{
						case 0:
							// This value is not stored; the one after it becomes Language, and the
							// formats 2 and 6 branches follow the same pattern.
							DetachMethod(stream, ref table.isValid);
							table.EncodingRecords[i].Language = DetachMethod(stream, ref table.isValid);
							// Format 0 maps codes 0 through 255 one to one, each taking the next
							// HideMenu value as its glyph.
							for (ushort code = 0; code < 256; code++)
							{
								table.EncodingRecords[i].EncodingMap[code] = (int)HideMenu(stream, ref table.isValid);
							}
							break;
						case 2:
							{
								DetachMethod(stream, ref table.isValid);
								table.EncodingRecords[i].Language = DetachMethod(stream, ref table.isValid);
								// Each of the 256 keys belongs to one high byte, and key / 8 gives
								// a subheader index; e.g. key 16 selects subheader 2. The largest
								// index sizes the subheader arrays.
								ushort[] subHeaderKeys = new ushort[256];
								int maxSubHeader = 0;
								for (int j = 0; j < subHeaderKeys.Length; j++)
								{
									subHeaderKeys[j] = DetachMethod(stream, ref table.isValid);
									maxSubHeader = System.Math.Max(maxSubHeader, subHeaderKeys[j] / 8);
								}
								ushort[] firstCodes = new ushort[maxSubHeader + 1];
								ushort[] entryCounts = new ushort[maxSubHeader + 1];
								short[] idDeltas = new short[maxSubHeader + 1];
								ushort[] idRangeOffsets = new ushort[maxSubHeader + 1];
								long[] idRangeOffsetPositions = new long[maxSubHeader + 1];
								for (int j = 0; j <= maxSubHeader; j++)
								{
									firstCodes[j] = DetachMethod(stream, ref table.isValid);
									entryCounts[j] = DetachMethod(stream, ref table.isValid);
									idDeltas[j] = AllocateMethod(stream, ref table.isValid);
									// The position of each idRangeOffset field is kept because
									// that offset is added to it; the seek below sums the two.
									idRangeOffsetPositions[j] = stream.Position;
									idRangeOffsets[j] = DetachMethod(stream, ref table.isValid);
								}
								for (int highByte = 0; highByte < subHeaderKeys.Length; highByte++)
								{
									int j = subHeaderKeys[highByte] / 8;
									// Subheader 0 is decoded only for high byte 0; any other high
									// byte whose key is 0 is skipped and adds nothing to the map.
									if (j == 0 && highByte != 0)
									{
										continue;
									}
									int firstCode = firstCodes[j];
									stream.Seek(idRangeOffsetPositions[j] + idRangeOffsets[j], SeekOrigin.Begin);
									for (int k = 0; k < entryCounts[j]; k++)
									{
										// Example: high byte 0x81 with firstCode 0x40 and k = 2
										// gives code 0x8142; its glyph is the next value plus the
										// subheader's idDelta.
										int code = (highByte << 8) + (firstCode + k);
										ushort glyphIndex = DetachMethod(stream, ref table.isValid);
										int glyph = glyphIndex;
										glyph += idDeltas[j] % 65536;
										table.EncodingRecords[i].EncodingMap[(ushort)code] = glyph;
									}
								}
								break;
							}
						case 4:
							{
								int subtableLength = DetachMethod(stream, ref table.isValid);
								table.EncodingRecords[i].Language = DetachMethod(stream, ref table.isValid);
								// The value read here is halved to get segCount, e.g. 8 gives 4
								// segments; the three values after it are read and dropped.
								ushort segCount = (ushort)(DetachMethod(stream, ref table.isValid) / 2);
								DetachMethod(stream, ref table.isValid);
								DetachMethod(stream, ref table.isValid);
								DetachMethod(stream, ref table.isValid);
								ushort[] startCodes = new ushort[segCount];
								ushort[] endCodes = new ushort[segCount];
								int[] idDeltas = new int[segCount];
								ushort[] idRangeOffsets = new ushort[segCount];
								for (int j = 0; j < segCount; j++)
								{
									endCodes[j] = DetachMethod(stream, ref table.isValid);
								}
								// One value between the end codes and the start codes is read and
								// discarded.
								DetachMethod(stream, ref table.isValid);
								for (int j = 0; j < segCount; j++)
								{
									startCodes[j] = DetachMethod(stream, ref table.isValid);
								}
								for (int j = 0; j < segCount; j++)
								{
									idDeltas[j] = AllocateMethod(stream, ref table.isValid);
								}
								for (int j = 0; j < segCount; j++)
								{
									idRangeOffsets[j] = DetachMethod(stream, ref table.isValid);
								}
								// Subtracts the fixed header and four values per segment, leaving
								// the glyph ID array's size; e.g. length 56 with 4 segments leaves
								// 56 - 48 = 8, giving 4 entries. A negative result becomes 0 and
								// yields an empty array.
								subtableLength -= ((segCount * 8) + 16);
								if (subtableLength <= 0)
								{
									subtableLength = 0;
								}
								ushort[] glyphIdArray = new ushort[subtableLength / 2];
								for (int j = 0; j < glyphIdArray.Length; j++)
								{
									glyphIdArray[j] = DetachMethod(stream, ref table.isValid);
								}
								for (int j = 0; j < segCount; j++)
								{
									// Segments ending at 65535 are skipped entirely; for such a
									// segment the ushort loop bound could never be exceeded,
									// because code would wrap to 0.
									if (endCodes[j] != 65535)
									{
										ushort code = startCodes[j];
										for (; code <= endCodes[j]; code++)
										{
											ushort glyph = 0;
											if (idRangeOffsets[j] > 0)
											{
												// Example: segCount 4, j = 2, idRangeOffset 8 and a
												// code one past startCode give (8 + 6) / 2 - 5 + 1 =
												// 3. An index outside glyphIdArray leaves glyph 0.
												int index = (((idRangeOffsets[j] + ((j + 1) * 2)) / 2) - (segCount + 1) + (code - startCodes[j])) % 65536;
												if (index >= 0 && index < glyphIdArray.Length)
												{
													glyph = glyphIdArray[index];
													if (glyph != 0)
													{
														glyph = (ushort)((glyph + idDeltas[j]) % 65536);
													}
												}
											}
											else
											{
												// With no range offset the glyph is the code plus
												// idDelta modulo 65536; e.g. code 65 with delta -29
												// gives 36.
												glyph = (ushort)((code + idDeltas[j]) % 65536);
											}
											table.EncodingRecords[i].EncodingMap[code] = (int)glyph;
											// Codes from 61441 through 63743 are also stored under
											// their low byte, e.g. 61505 also fills key 65. This
											// happens only while that key is empty, so an earlier
											// entry is kept, though a later direct write for code
											// 65 still replaces it.
											if (code >= 61441 && code < 63744)
											{
												ushort lowByte = (ushort)(code & 0xff);
												if (!table.EncodingRecords[i].EncodingMap.ContainsKey(lowByte))
												{
													table.EncodingRecords[i].EncodingMap[lowByte] = (int)glyph;
												}
											}
										}
									}
								}
								break;
							}
						case 6:
							{
								DetachMethod(stream, ref table.isValid);
								table.EncodingRecords[i].Language = DetachMethod(stream, ref table.isValid);
								ushort firstCode = DetachMethod(stream, ref table.isValid);
								ushort entryCount = DetachMethod(stream, ref table.isValid);
								for (ushort j = 0; j < entryCount; j++)
								{
									// Codes run upward from firstCode; e.g. firstCode 32 with 3
									// entries fills 32, 33 and 34. The ushort cast wraps any code
									// past 65535 back to 0.
									table.EncodingRecords[i].EncodingMap[(ushort)(j + firstCode)] = (int)DetachMethod(stream, ref table.isValid);
								}
								break;
							}
						case 12:
							{
								DetachMethod(stream, ref table.isValid);
								// A subtable length of 0 ends the decode and leaves the map empty.
								uint subtableLength = EnableFile(stream, ref table.isValid);
								if (subtableLength > 0)
								{
									EnableFile(stream, ref table.isValid);
									uint numGroups = EnableFile(stream, ref table.isValid);
									// Each group occupies 12 bytes, so a count larger than the
									// remaining bytes can hold is cut to what remains and the
									// table is marked invalid.
									long maxGroups = System.Math.Max(0L, (stream.Length - stream.Position) / 12);
									if (numGroups > maxGroups)
									{
										table.isValid = false;
										numGroups = (uint)maxGroups;
									}
									for (int j = 0; j < numGroups; j++)
									{
										uint startCharCode = EnableFile(stream, ref table.isValid);
										uint endCode = EnableFile(stream, ref table.isValid);
										int glyphIndex = (int)EnableFile(stream, ref table.isValid);
										// Groups starting above 0x10FFFF are skipped and end codes
										// are capped there, so the int loop stays within Unicode
										// code points.
										if (startCharCode > 0x10FFFF)
										{
											continue;
										}
										int endCharCode = (int)System.Math.Min(endCode, 0x10FFFFu);
										// Glyph indices rise with the code: group 0x41 to 0x43
										// with glyph 10 maps those codes to 10, 11 and 12. An end
										// below the start adds nothing.
										for (int code = (int)startCharCode; code <= endCharCode; code++)
										{
											table.EncodingRecords[i].EncodingMap[code] = glyphIndex;
											glyphIndex++;
										}
									}
								}
								break;
							}
					}
				}
			}
			return table;
		}

		#endregion
	}
}
