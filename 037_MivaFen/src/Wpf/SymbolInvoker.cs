/*
 * Parses and applies a chained context substitution table whose backtrack, input and lookahead
 * positions are each matched by their own coverage. AddDatabase reads the counts, coverage offsets
 * and lookup records, then seeks to each coverage relative to the table start. AttachAssembly
 * walks a glyph array; wherever all three sequences match, it runs the listed lookups on the input
 * glyphs and copies the other glyphs through.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	internal class SymbolInvoker : AspectOptions
	{
		private PartitionStack[] backtrackCoverages;

		private PartitionStack[] inputCoverages;

		private PartitionStack[] lookaheadCoverages;

		private int[] lookupRecords;

		internal SymbolInvoker()
		{
		}

		internal PartitionStack[] ReplaceNode
		{
			get
			{
				return this.backtrackCoverages;
			}
		}

		internal PartitionStack[] SortBitmap
		{
			get
			{
				return this.inputCoverages;
			}
		}

		internal PartitionStack[] CleanStream
		{
			get
			{
				return this.lookaheadCoverages;
			}
		}

		internal int[] ResolveAssembly
		{
			get
			{
				return this.lookupRecords;
			}
		}

		internal static SymbolInvoker AddDatabase(Stream stream)
		{
			long start = stream.Position;
			SymbolInvoker table = new SymbolInvoker();
			table.filterList = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort backtrackCount = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort[] backtrackOffsets = new ushort[(int)backtrackCount];
			OtfTable.DetachPane(stream, backtrackOffsets, ref table.isValid);
			table.backtrackCoverages = new PartitionStack[(int)backtrackCount];
			ushort inputCount = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort[] inputOffsets = new ushort[(int)inputCount];
			OtfTable.DetachPane(stream, inputOffsets, ref table.isValid);
			table.inputCoverages = new PartitionStack[(int)inputCount];
			ushort lookaheadCount = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort[] lookaheadOffsets = new ushort[(int)lookaheadCount];
			OtfTable.DetachPane(stream, lookaheadOffsets, ref table.isValid);
			table.lookaheadCoverages = new PartitionStack[(int)lookaheadCount];
			ushort lookupCount = OtfTable.UpdateAddin(stream, ref table.isValid);
			// Each record is two ints, a sequence index and a lookup index, so the array is twice
			// the record count.
			table.lookupRecords = new int[(int)(lookupCount * 2)];
			OtfTable.UpdateFunction(stream, table.lookupRecords, ref table.isValid);
			for (int i = 0; i < (int)backtrackCount; i++)
			{
				// An offset of 0 leaves that coverage null.
				if (backtrackOffsets[i] > 0)
				{
					stream.Seek(start + (long)((ulong)backtrackOffsets[i]), SeekOrigin.Begin);
					table.backtrackCoverages[i] = PartitionStack.UncheckProject(stream);
				}
			}
			for (int j = 0; j < (int)inputCount; j++)
			{
				if (inputOffsets[j] > 0)
				{
					stream.Seek(start + (long)((ulong)inputOffsets[j]), SeekOrigin.Begin);
					table.inputCoverages[j] = PartitionStack.UncheckProject(stream);
				}
			}
			for (int k = 0; k < (int)lookaheadCount; k++)
			{
				if (lookaheadOffsets[k] > 0)
				{
					stream.Seek(start + (long)((ulong)lookaheadOffsets[k]), SeekOrigin.Begin);
					table.lookaheadCoverages[k] = PartitionStack.UncheckProject(stream);
				}
			}
			return table;
		}

		/// <summary>
		/// The input sequence is tested first, starting at i, then the backtrack and lookahead
		/// sequences; a glyph fails a coverage when UncheckPartition returns -1.
		/// </summary>
		internal override ushort[] AttachAssembly(params ushort[] glyphs)
		{
			List<ushort> list = new List<ushort>(glyphs.Length);
			int i = 0;
			while (i < glyphs.Length)
			{
				bool substituted = false;
				int matched = 0;
				int position = i;
				while (position < glyphs.Length && matched < this.inputCoverages.Length)
				{
					if (this.inputCoverages[matched].UncheckPartition(glyphs[position]) == -1)
					{
						break;
					}
					matched++;
					position++;
				}
				if (matched == this.inputCoverages.Length)
				{
					matched = 0;
					// Backtrack is matched outward: the first backtrack coverage checks glyph i -
					// 1, the second checks i - 2, and so on.
					position = i - 1;
					while (position >= 0 && matched < this.backtrackCoverages.Length)
					{
						if (this.backtrackCoverages[matched].UncheckPartition(glyphs[position]) == -1)
						{
							break;
						}
						matched++;
						position--;
					}
					if (matched == this.backtrackCoverages.Length)
					{
						matched = 0;
						// Lookahead starts right after the input sequence, at i plus the input
						// length.
						position = i + this.inputCoverages.Length;
						while (position < glyphs.Length && matched < this.lookaheadCoverages.Length)
						{
							if (this.lookaheadCoverages[matched].UncheckPartition(glyphs[position]) == -1)
							{
								break;
							}
							matched++;
							position++;
						}
						if (matched == this.lookaheadCoverages.Length)
						{
							matched = 0;
							ushort[] sequence = new ushort[this.inputCoverages.Length];
							// Lookups act on a copy of the input glyphs, so later records see the
							// results of earlier ones within the same match.
							System.Array.Copy(glyphs, i, sequence, 0, sequence.Length);
							while (matched < this.lookupRecords.Length)
							{
								// Only the low 16 bits of each record value are used. A record is
								// skipped if it names a position past the input, a lookup index
								// outside an IList of lookups, or an entry that is not an
								// OutlineEventArgs.
								int sequenceIndex = this.lookupRecords[matched] & 65535;
								int lookupIndex = this.lookupRecords[matched + 1] & 65535;
								matched += 2;
								if (sequenceIndex >= this.inputCoverages.Length || i + sequenceIndex >= glyphs.Length)
								{
									continue;
								}
								IList lookups = (object)FreeAction.QuoteMemory.ReduceDrive as IList;
								if (lookups != null && lookupIndex >= lookups.Count)
								{
									continue;
								}
								OutlineEventArgs lookup = FreeAction.QuoteMemory.ReduceDrive[lookupIndex] as OutlineEventArgs;
								if (lookup == null)
								{
									continue;
								}
								int glyph = (int)sequence[sequenceIndex];
								// The substituted glyph is cut to 16 bits.
								glyph = (int)((ushort)lookup.BuildDialog(glyph));
								sequence[sequenceIndex] = (ushort)glyph;
							}
							list.AddRange(sequence);
							substituted = true;
							// With the increment below, i moves past the whole input sequence: a
							// 3-glyph match at i = 5 resumes at 8.
							i += this.inputCoverages.Length - 1;
						}
					}
				}
				if (!substituted)
				{
					// Glyphs outside a full match are copied unchanged.
					list.Add(glyphs[i]);
				}
				i++;
			}
			return list.ToArray();
		}

		internal override bool EnableTeltanex(int glyph)
		{
			// Only the first input coverage is consulted.
			return this.inputCoverages[0].EnableTeltanex(glyph);
		}

		public override string ToString()
		{
			return AssemblyDictionary.ExtractEditor(93926);
		}
	}
}
