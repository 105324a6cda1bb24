/*
 * Decodes CCITT fax-compressed bitmap data into packed rows of bits, using the parameter set of
 * the PDF CCITTFaxDecode filter; encodingK selects one-dimensional, two-dimensional or mixed
 * coding. Each row is held as changing-element positions in codingLine. In two-dimensional mode
 * the previous row, copied into referenceLine, guides how the next row is coded. DecodeNextByte
 * decodes a new row only after the current one has been fully emitted, then hands out its pixels
 * eight at a time. PeekBits and SkipBits form the bit reader, and the Read methods turn codes into
 * runs or modes through the FormEditor tables.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Fdf;
using MivaFen.Core.Primitives;
using MivaFen.Core.Security;
using MivaFen.Security;

namespace MivaFen.Win
{
	internal class Project
	{
		/// <summary>
		/// In each table entry, previousWindow holds the code's bit length and childManager holds
		/// the decoded value.
		/// </summary>
		private FormEditor codeTables;

		private byte[] data;

		private int dataPosition;

		/// <summary>
		/// A negative value makes every row two-dimensional and zero makes every row
		/// one-dimensional. A positive value puts a tag bit before each row to choose its mode.
		/// </summary>
		private int encodingK;

		private bool endOfLine;

		private bool encodedByteAlign;

		private int columns;

		private int rows;

		private bool endOfBlock;

		private bool blackIs1;

		private bool finished;

		private bool twoDimensional;

		private int rowIndex;

		/// <summary>
		/// Unconsumed bits sit in the low bitCount bits; higher bits are stale and are masked off
		/// on every read.
		/// </summary>
		private int bitBuffer;

		private int bitCount;

		/// <summary>
		/// Holds the previous row's changing elements, ended by two copies of columns so that
		/// lookups of the next element never run off the end.
		/// </summary>
		private short[] referenceLine;

		private int referenceIndex;

		/// <summary>
		/// Holds positions where the colour changes, starting at 0 and ending at columns. Even
		/// indices start runs decoded with the white tables, and odd indices start runs decoded
		/// with the black tables.
		/// </summary>
		private short[] codingLine;

		private int codingIndex;

		private int outputRun;

		private int lastByte;

		internal Project(byte[] data, int encodingK, bool endOfLine, bool encodedByteAlign, int columns, int rows, bool endOfBlock, bool blackIs1)
		{
			this.data = data;
			this.encodingK = encodingK;
			this.endOfLine = endOfLine;
			this.encodedByteAlign = encodedByteAlign;
			this.columns = columns;
			// columns is forced to at least 1. A value large enough that columns + 4 overflows
			// falls back to 4, which keeps both array sizes positive.
			if (this.columns < 1)
			{
				this.columns = 1;
			}
			if (this.columns + 4 <= 0)
			{
				this.columns = 4;
			}
			this.rows = rows;
			this.endOfBlock = endOfBlock;
			this.blackIs1 = blackIs1;
			this.referenceLine = new short[this.columns + 3];
			this.codingLine = new short[this.columns + 2];
			this.finished = false;
			this.rowIndex = 0;
			this.twoDimensional = (this.encodingK < 0);
			this.bitCount = 0;
			this.codingLine[0] = 0;
			this.codingLine[1] = (this.referenceLine[2] = (short)this.columns);
			this.codingIndex = 1;
			this.lastByte = -1;
			this.codeTables = new FormEditor();
			this.dataPosition = 0;
			this.Reset();
		}

		/// <summary>
		/// Only the buffer is swapped. dataPosition and any buffered bits stay, so reading
		/// continues at the same offset in the new array.
		/// </summary>
		internal void FindAspect(byte[] data)
		{
			this.data = data;
		}

		/// <summary>
		/// The output size is rows times bytes per row, rounded up; columns 10 and rows 3 give 6
		/// bytes. An end-of-data -1 becomes 255 through the byte cast.
		/// </summary>
		internal byte[] ResolvePartition()
		{
			int length = this.rows * ((this.columns + 7) / 8);
			byte[] result = new byte[length];
			for (int i = 0; i < length; i++)
			{
				int value = this.UpdateDatabase();
				result[i] = (byte)value;
			}
			return result;
		}

		private void SkipBits(int count)
		{
			if ((this.bitCount -= count) < 0)
			{
				this.bitCount = 0;
			}
		}

		/// <summary>
		/// Skips leading zero fill bits one at a time and consumes a first end-of-line code (12-bit
		/// value 1) if one is present. When encodingK is positive, it then reads the tag bit, where
		/// 0 selects two-dimensional coding. At end of data PeekBits returns -1, which ends the
		/// fill loop.
		/// </summary>
		private void Reset()
		{
			this.finished = false;
			this.rowIndex = 0;
			this.twoDimensional = (this.encodingK < 0);
			this.bitCount = 0;
			this.codingLine[0] = 0;
			this.codingLine[1] = (short)this.columns;
			this.codingIndex = 1;
			this.lastByte = -1;
			short code;
			while ((code = this.PeekBits(12)) == 0)
			{
				this.SkipBits(1);
			}
			if (code == 1)
			{
				this.SkipBits(12);
			}
			if (this.encodingK > 0)
			{
				this.twoDimensional = (this.PeekBits(1) == 0);
				this.SkipBits(1);
			}
		}

		/// <summary>
		/// Returns the next output byte, or -1 once decoding has finished and the current row is
		/// used up.
		/// </summary>
		private int DecodeNextByte()
		{
			if (this.finished)
			{
				if (this.codingIndex >= this.codingLine.Length || this.codingLine[this.codingIndex] >= this.columns)
				{
					return -1;
				}
			}
			// A row ends when its current changing element reaches columns; only then is the next
			// row decoded.
			if (this.codingLine[this.codingIndex] >= this.columns)
			{
				bool misaligned = false;
				short code;
				short secondRun;
				short part;
				if (this.twoDimensional)
				{
					// The old row becomes the reference line, closed by two columns markers. The
					// search for the next reference change starts at index 1.
					int i = 0;
					while (this.codingLine[i] < this.columns)
					{
						this.referenceLine[i] = this.codingLine[i];
						i++;
					}
					this.referenceLine[i + 1] = (short)this.columns;
					this.referenceLine[i] = (short)this.columns;
					this.referenceIndex = 1;
					this.codingIndex = 0;
					this.codingLine[0] = 0;
					int position = 0;
					do
					{
						code = this.ReadMode();
						switch (code)
						{
						// Pass mode moves a0 to the reference element after the current one and
						// advances the reference index by two; no change is added.
						case 0:
							if (this.referenceLine[this.referenceIndex] < this.columns)
							{
								position = this.referenceLine[this.referenceIndex + 1];
								this.referenceIndex += 2;
							}
							break;
						// Horizontal mode reads two runs: white then black when a0 is at an even
						// index, and black then white otherwise. Codes of 64 or more are makeup
						// codes and are summed with the code that follows, so 128 then 2 give 130.
						// Both new positions are clamped to columns.
						case 1:
							code = 0;
							secondRun = 0;
							if ((this.codingIndex & 1) == 0)
							{
								do
								{
									part = this.ReadWhiteRun();
									code = (short)(code + part);
								}
								while (part >= 64);
								do
								{
									part = this.ReadBlackRun();
									secondRun = (short)(secondRun + part);
								}
								while (part >= 64);
							}
							else
							{
								do
								{
									part = this.ReadBlackRun();
									code = (short)(code + part);
								}
								while (part >= 64);
								do
								{
									part = this.ReadWhiteRun();
									secondRun = (short)(secondRun + part);
								}
								while (part >= 64);
							}
							if (code > 0 || secondRun > 0)
							{
								if (position + code <= this.columns)
								{
									this.codingLine[this.codingIndex + 1] = (short)(position + code);
								}
								else
								{
									this.codingLine[this.codingIndex + 1] = (short)this.columns;
								}
								this.codingIndex++;
								if (this.codingLine[this.codingIndex] + secondRun <= this.columns)
								{
									this.codingLine[this.codingIndex + 1] = (short)(this.codingLine[this.codingIndex] + secondRun);
								}
								else
								{
									this.codingLine[this.codingIndex + 1] = (short)this.columns;
								}
								this.codingIndex++;
								position = this.codingLine[this.codingIndex];
								// The reference index advances by two, keeping its colour, until
								// it points past a0 or reaches the end marker.
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							break;
						// The vertical modes place the next change relative to the reference
						// element. Case 2 places it on the element, cases 3, 5 and 7 place it 1, 2
						// and 3 to the right, and cases 4, 6 and 8 place it 1, 2 and 3 to the
						// left. A rightward position that would reach columns ends the row at
						// columns.
						case 2:
							if (this.referenceLine[this.referenceIndex] < this.columns)
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = this.referenceLine[this.referenceIndex];
								position = this.codingLine[this.codingIndex];
								this.referenceIndex++;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							else
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)this.columns;
								position = this.codingLine[this.codingIndex];
							}
							break;
						case 3:
							if (this.referenceLine[this.referenceIndex] + 1 < this.columns)
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] + 1);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex++;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							else
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)this.columns;
								position = this.codingLine[this.codingIndex];
							}
							break;
						case 4:
							// A leftward position must stay past a0, except at the start of a row,
							// where it may land on pixel 0. The reference index steps back one
							// before the forward search, because the earlier element may now be
							// the next one past a0.
							if (this.referenceLine[this.referenceIndex] - 1 > position || (this.codingIndex == 0 && this.referenceLine[this.referenceIndex] == 1))
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] - 1);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex--;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							break;
						case 5:
							if (this.referenceLine[this.referenceIndex] + 2 < this.columns)
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] + 2);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex++;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							else
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)this.columns;
								position = this.codingLine[this.codingIndex];
							}
							break;
						case 6:
							if (this.referenceLine[this.referenceIndex] - 2 > position || (this.codingIndex == 0 && this.referenceLine[this.referenceIndex] == 2))
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] - 2);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex--;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							break;
						case 7:
							if (this.referenceLine[this.referenceIndex] + 3 < this.columns)
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] + 3);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex++;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							else
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)this.columns;
								position = this.codingLine[this.codingIndex];
							}
							break;
						case 8:
							if (this.referenceLine[this.referenceIndex] - 3 > position || (this.codingIndex == 0 && this.referenceLine[this.referenceIndex] == 3))
							{
								this.codingIndex++;
								this.codingLine[this.codingIndex] = (short)(this.referenceLine[this.referenceIndex] - 3);
								position = this.codingLine[this.codingIndex];
								this.referenceIndex--;
								while (this.referenceLine[this.referenceIndex] <= position && this.referenceLine[this.referenceIndex] < this.columns)
								{
									this.referenceIndex += 2;
								}
							}
							break;
						// No mode code matched, which includes end of data. Decoding stops and the
						// row is left empty.
						case -1:
							this.finished = true;
							this.codingIndex = 0;
							this.codingLine[0] = (short)this.columns;
							return -1;
						default:
							this.finished = true;
							break;
						}
					}
					while (this.codingLine[this.codingIndex] < this.columns);
				}
				else
				{
					// One-dimensional rows alternate white and black runs from 0 until the row
					// reaches columns. The length check keeps a row with too many changes from
					// overrunning codingLine.
					this.codingIndex = 0;
					this.codingLine[0] = 0;
					do
					{
						code = 0;
						do
						{
							part = this.ReadWhiteRun();
							code = (short)(code + part);
						}
						while (part >= 64);
						this.codingLine[this.codingIndex + 1] = (short)(this.codingLine[this.codingIndex] + code);
						this.codingIndex++;
						if (this.codingLine[this.codingIndex] >= this.columns)
						{
							break;
						}
						secondRun = 0;
						do
						{
							part = this.ReadBlackRun();
							secondRun = (short)(secondRun + part);
						}
						while (part >= 64);
						if (this.codingIndex + 1 >= this.codingLine.Length)
						{
							break;
						}
						this.codingLine[this.codingIndex + 1] = (short)(this.codingLine[this.codingIndex] + secondRun);
						this.codingIndex++;
					}
					while (this.codingLine[this.codingIndex] < this.columns);
				}
				// A row that overshot is cut back to its last element within columns, closed at
				// columns, and flagged so that an end-of-line resync can follow.
				if (this.codingLine[this.codingIndex] != this.columns)
				{
					while (this.codingLine[this.codingIndex] > this.columns)
					{
						this.codingIndex--;
					}
					if (this.codingIndex + 1 < this.codingLine.Length)
					{
						this.codingIndex++;
						this.codingLine[this.codingIndex] = (short)this.columns;
					}
					misaligned = true;
				}
				if (this.encodedByteAlign)
				{
					// Drops the bits left in the current byte so the next row starts on a byte
					// boundary; a bitCount of 13 becomes 8.
					this.bitCount &= -8;
				}
				bool foundEndOfLine = false;
				// Without endOfBlock, the last declared row ends decoding. Otherwise zero fill
				// bits are skipped and a 12-bit value of 1 counts as an end-of-line code, while -1
				// means the data ran out.
				if (!this.endOfBlock && this.rowIndex == this.rows - 1)
				{
					this.finished = true;
				}
				else
				{
					code = this.PeekBits(12);
					while (code == 0)
					{
						this.SkipBits(1);
						code = this.PeekBits(12);
					}
					if (code == 1)
					{
						this.SkipBits(12);
						foundEndOfLine = true;
					}
					else if (code == -1)
					{
						this.finished = true;
					}
				}
				if (!this.finished && this.encodingK > 0)
				{
					this.twoDimensional = (this.PeekBits(1) == 0);
					this.SkipBits(1);
				}
				// A second end-of-line right after the first ends the data. When encodingK is 0 or
				// more, four further 12-bit codes are consumed without checking, each followed by
				// a tag bit if encodingK is positive.
				if (this.endOfBlock && foundEndOfLine)
				{
					code = this.PeekBits(12);
					if (code == 1)
					{
						this.SkipBits(12);
						if (this.encodingK > 0)
						{
							this.PeekBits(1);
							this.SkipBits(1);
						}
						if (this.encodingK >= 0)
						{
							for (int i = 0; i < 4; i++)
							{
								code = this.PeekBits(12);
								this.SkipBits(12);
								if (this.encodingK > 0)
								{
									this.PeekBits(1);
									this.SkipBits(1);
								}
							}
						}
						this.finished = true;
					}
				}
				else if (misaligned && this.endOfLine)
				{
					// Resync skips bits one at a time until the top 12 of 13 peeked bits form an
					// end-of-line code. The low bit of those 13 is the tag that chooses the next
					// row's mode.
					do
					{
						if (code == -1)
						{
							this.finished = true;
							return -1;
						}
						this.SkipBits(1);
						code = this.PeekBits(13);
					}
					while ((code >> 1) != 1);
					this.SkipBits(12);
					if (this.encodingK > 0)
					{
						this.SkipBits(1);
						this.twoDimensional = ((code & 1) == 0);
					}
				}
				// A row that starts with black has a zero-length first run, so emission starts at
				// index 1.
				this.codingIndex = 0;
				this.outputRun = this.codingLine[1] - this.codingLine[0];
				if (this.outputRun == 0)
				{
					this.codingIndex = 1;
					this.outputRun = this.codingLine[2] - this.codingLine[1];
				}
				this.rowIndex++;
			}
			int result;
			// A run of 8 or more pixels fills a whole byte with one colour: 255 for even indices
			// and 0 for odd.
			if (this.outputRun >= 8)
			{
				result = (((this.codingIndex & 1) == 0) ? 255 : 0);
				this.outputRun -= 8;
				if (this.outputRun == 0)
				{
					this.codingIndex++;
					if (this.codingLine[this.codingIndex] < this.columns)
					{
						this.outputRun = this.codingLine[this.codingIndex + 1] - this.codingLine[this.codingIndex];
					}
				}
			}
			else
			{
				// Shorter runs are packed from the high bit down. With codingLine 0, 3, 10, the 3
				// white pixels give 224 and 5 of the 7 black pixels fill the byte, leaving an
				// outputRun of 2 for the next call.
				int bitsLeft = 8;
				result = 0;
				do
				{
					if (this.outputRun > bitsLeft)
					{
						int taken = bitsLeft;
						bitsLeft = 0;
						if ((this.codingIndex & 1) == 0)
						{
							result |= 255 >> (8 - taken);
						}
						this.outputRun -= taken;
					}
					else
					{
						int taken = this.outputRun;
						bitsLeft -= this.outputRun;
						if ((this.codingIndex & 1) == 0)
						{
							result |= (255 >> (8 - taken)) << bitsLeft;
						}
						this.outputRun = 0;
						this.codingIndex++;
						if (this.codingIndex + 1 < this.codingLine.Length && this.codingLine[this.codingIndex] < this.columns)
						{
							this.outputRun = this.codingLine[this.codingIndex + 1] - this.codingLine[this.codingIndex];
						}
					}
				}
				while (bitsLeft > 0 && this.codingIndex < this.codingLine.Length && this.codingLine[this.codingIndex] < this.columns);
			}
			this.lastByte = (this.blackIs1 ? (result ^ 255) : result);
			return this.lastByte;
		}

		/// <summary>
		/// With endOfBlock set, 7 bits are peeked at once and the entry's length decides how many
		/// to consume. Otherwise prefixes of 1 to 7 bits are tried, each shifted into a 7-bit index
		/// and accepted when the entry's length matches. If nothing matches, the method returns -1.
		/// </summary>
		private short ReadMode()
		{
			short code = 0;
			AspectInfo entry;
			if (this.endOfBlock)
			{
				code = this.PeekBits(7);
				entry = this.codeTables.previousWindow[code];
				if (entry.previousWindow > 0)
				{
					this.SkipBits(entry.previousWindow);
					return entry.childManager;
				}
			}
			else
			{
				for (int i = 1; i <= 7; i++)
				{
					code = this.PeekBits(i);
					if (i < 7)
					{
						code = (short)(code << (7 - i));
					}
					entry = this.codeTables.previousWindow[code];
					if (entry.previousWindow == i)
					{
						this.SkipBits(i);
						return entry.childManager;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// With endOfBlock set, 12 bits are peeked. If their top 7 bits are zero, the 12-bit table
		/// is used; otherwise the top 9 bits index the short-code table. Without endOfBlock,
		/// lengths 1 to 9 and then 11 to 12 are tried as left-aligned prefixes. When nothing
		/// matches, one bit is dropped and a run of 1 is returned so that decoding keeps moving.
		/// </summary>
		private short ReadWhiteRun()
		{
			short code = 0;
			AspectInfo entry;
			if (this.endOfBlock)
			{
				code = this.PeekBits(12);
				if (code == -1)
				{
					code = 0;
				}
				if (code >> 5 == 0)
				{
					entry = this.codeTables.childManager[code];
				}
				else
				{
					entry = this.codeTables.firstId[code >> 3];
				}
				if (entry.previousWindow > 0)
				{
					this.SkipBits(entry.previousWindow);
					return entry.childManager;
				}
			}
			else
			{
				for (int i = 1; i <= 9; i++)
				{
					code = this.PeekBits(i);
					if (i < 9)
					{
						code = (short)(code << (9 - i));
					}
					if (code < 0)
					{
						code = 0;
					}
					entry = this.codeTables.firstId[code];
					if (entry.previousWindow == i)
					{
						this.SkipBits(i);
						return entry.childManager;
					}
				}
				for (int i = 11; i <= 12; i++)
				{
					code = this.PeekBits(i);
					if (i < 12)
					{
						code = (short)(code << (12 - i));
					}
					if (code < 0)
					{
						code = 0;
					}
					entry = this.codeTables.childManager[code];
					if (entry.previousWindow == i)
					{
						this.SkipBits(i);
						return entry.childManager;
					}
				}
			}
			this.SkipBits(1);
			return 1;
		}

		/// <summary>
		/// Works like ReadWhiteRun over three tables. One holds 13-bit codes whose top 6 bits are
		/// zero, one holds 12-bit codes of 64 and above starting at index 0, and one holds 6-bit
		/// codes for the rest.
		/// </summary>
		private short ReadBlackRun()
		{
			short code = 0;
			AspectInfo entry;
			if (this.endOfBlock)
			{
				code = this.PeekBits(13);
				if (code < 0)
				{
					code = 0;
				}
				if (code >> 7 == 0)
				{
					entry = this.codeTables.categoryToken[code];
				}
				else if (code >> 9 == 0)
				{
					entry = this.codeTables.activeFont[(code >> 1) - 64];
				}
				else
				{
					entry = this.codeTables.versionEnabled[code >> 7];
				}
				if (entry.previousWindow > 0)
				{
					this.SkipBits(entry.previousWindow);
					return entry.childManager;
				}
			}
			else
			{
				for (int i = 2; i <= 6; i++)
				{
					code = this.PeekBits(i);
					if (i < 6)
					{
						code = (short)(code << (6 - i));
					}
					if (code < 0)
					{
						code = 0;
					}
					entry = this.codeTables.versionEnabled[code];
					if (entry.previousWindow == i)
					{
						this.SkipBits(i);
						return entry.childManager;
					}
				}
				for (int i = 7; i <= 12; i++)
				{
					code = this.PeekBits(i);
					if (i < 12)
					{
						code = (short)(code << (12 - i));
					}
					if (code >= 64)
					{
						entry = this.codeTables.activeFont[code - 64];
						if (entry.previousWindow == i)
						{
							this.SkipBits(i);
							return entry.childManager;
						}
					}
				}
				for (int i = 10; i <= 13; i++)
				{
					code = this.PeekBits(i);
					if (i < 13)
					{
						code = (short)(code << (13 - i));
					}
					if (code < 0)
					{
						code = 0;
					}
					entry = this.codeTables.categoryToken[code];
					if (entry.previousWindow == i)
					{
						this.SkipBits(i);
						return entry.childManager;
					}
				}
			}
			this.SkipBits(1);
			return 1;
		}

		/// <summary>
		/// Returns the next count bits, at most 16, without consuming them, loading whole bytes
		/// into bitBuffer as needed. Near the end of data the missing low bits are filled with
		/// zeros, and with no bits left it returns -1. With 10 bits buffered, count 7 gives bits 9
		/// down to 3.
		/// </summary>
		private short PeekBits(int count)
		{
			while (this.bitCount < count)
			{
				int value;
				if ((value = this.ReadDataByte()) == -1)
				{
					if (this.bitCount == 0)
					{
						return -1;
					}
					return (short)((this.bitBuffer << (count - this.bitCount)) & (65535 >> (16 - count)));
				}
				else
				{
					this.bitBuffer = (this.bitBuffer << 8) + value;
					this.bitCount += 8;
				}
			}
			return (short)((this.bitBuffer >> (this.bitCount - count)) & (65535 >> (16 - count)));
		}

		/// <summary>
		/// Any exception raised while decoding gives 0 for that byte.
		/// </summary>
		internal int UpdateDatabase()
		{
			int result = 0;
			try
			{
				result = this.DecodeNextByte();
			}
			catch
			{
			}
			this.lastByte = -1;
			return result;
		}

		private int ReadDataByte()
		{
			int result = -1;
			if (this.dataPosition < this.data.Length)
			{
				result = (int)this.data[this.dataPosition];
				this.dataPosition++;
			}
			return result;
		}
	}
}
