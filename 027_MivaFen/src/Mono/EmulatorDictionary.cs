using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class EmulatorDictionary : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		// Context and Chaining substitutions use similar rules for formatting. The glyph sequences
		// can be defined with glyph IDs or as classes or glyph Coverage to handle the sequence.

		/// <summary>
		/// Array of numbers of glyphs to be matched
		/// </summary>
		private int[] categoryLength;

		/// <summary>
		/// Backtrack glyphs, read in the order they are stored.
		/// </summary>
		internal int[] HidePage
		{
			get { return categoryLength; }
		}
		/// <summary>
		/// Number of glyphs in the input glyph sequence
		/// </summary>
		private ushort lockEnabled;

		/// <summary>
		/// Array of input glyph IDs-starting at the second glyph
		/// </summary>
		private int[] parentCategory;

		/// <summary>
		/// Holds one fewer glyph than the input count, because the first input glyph is the one
		/// matched by coverage.
		/// </summary>
		internal int[] ReduceAspect
		{
			get { return parentCategory; }
		}

		/// <summary>
		/// Array of lookahead glyphs that follow input sequence
		/// </summary>
		private int[] syncObject;

		internal int[] ExitOutline
		{
			get { return syncObject; }
		}

		private int[] variableCount;

		internal int[] AddView
		{
			get { return variableCount; }
		}

		internal static EmulatorDictionary AllocateMenu(Stream stream)
		{
			EmulatorDictionary chainSubClassRule = new EmulatorDictionary();

			ushort backtrackGlyphCount = OtfTable.JoinImage(stream, ref chainSubClassRule.isValid);

			chainSubClassRule.categoryLength = new int[backtrackGlyphCount];

			OtfTable.RegisterBitmap(stream, chainSubClassRule.categoryLength, ref chainSubClassRule.isValid);

			chainSubClassRule.lockEnabled = OtfTable.JoinImage(stream, ref chainSubClassRule.isValid);

			// An input count of zero cannot contain the covered glyph, so the rule is marked
			// invalid while reading still continues.
			if (chainSubClassRule.lockEnabled == 0)
			{
				chainSubClassRule.isValid = false;
			}

			chainSubClassRule.parentCategory = new int[chainSubClassRule.lockEnabled > 0 ? chainSubClassRule.lockEnabled - 1 : 0];

			OtfTable.RegisterBitmap(stream, chainSubClassRule.parentCategory, ref chainSubClassRule.isValid);

			ushort lookaheadGlyphCount = OtfTable.JoinImage(stream, ref chainSubClassRule.isValid);

			chainSubClassRule.syncObject = new int[lookaheadGlyphCount];

			OtfTable.RegisterBitmap(stream, chainSubClassRule.syncObject, ref chainSubClassRule.isValid);

			ushort substCount = OtfTable.JoinImage(stream, ref chainSubClassRule.isValid);

			// Each substitution record holds two values, a sequence index and a lookup index, so
			// the count is doubled.
			chainSubClassRule.variableCount = new int[substCount * 2];

			OtfTable.RegisterBitmap(stream, chainSubClassRule.variableCount, ref chainSubClassRule.isValid);

			return chainSubClassRule;
		}
	}
}
