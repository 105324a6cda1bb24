/*
 * Parses a rule table from a font stream and applies its rules to glyph arrays.
 * FunctionQueue.CheckDialog peeks the leading format number, rewinds, and hands the stream to one
 * of three parsers. It then stores the given LineToken on the result, and the subclasses reach
 * their lookup list through that object when rules fire. QueueResolver matches glyph ids after a
 * covered glyph and ClientStack matches classes; both read PageSerializer rule records arranged by
 * coverage index or class. A matched run is emitted with chosen positions rewritten through
 * lookups, and any other glyph passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	#region GDEF

	/// <summary>
	/// Base of the rule tables; holds the format number and the LineToken that supplies lookups.
	/// </summary>
	internal class FunctionQueue : GroupDesigner
	{
		/// <summary>
		/// Format number; each subclass parser re-reads it from the stream into this field.
		/// </summary>
		protected ushort rootVariable;

		private LineToken firstHandler;

		public FunctionQueue()
		{

		}

		internal ushort SearchSymbol
		{
			get { return rootVariable; }
			set { rootVariable = value; }
		}

		internal LineToken DeleteTeltanex
		{
			get { return firstHandler; }
			set { firstHandler = value; }
		}

		/// <summary>
		/// Expects the stream at the table start. The local flag collects the result of the single
		/// peek read, and a parser is picked only if it stays true. Formats 1, 2 and 3 pick
		/// QueueResolver, ClientStack and BitmapAttribute; any other value, or a failed read,
		/// returns null. lastPath is attached only to a non-null result.
		/// </summary>
		internal static FunctionQueue CheckDialog(Stream lastFont, LineToken lastPath)
		{
			long startingOffset = lastFont.Position;

            Boolean flag = true;

			FunctionQueue ruleCollection = null;

            ushort majorVersion = OtfTable.DetachMethod(lastFont, ref flag);

            if (flag)
			{
				// Rewinds over the 2-byte format so the chosen parser starts at the table start
				// and its offsets line up.
				long t = lastFont.Seek(-2, SeekOrigin.Current);

				switch (majorVersion)
				{
					case 0x1:
						{
							ruleCollection = QueueResolver.Deploy(lastFont);
							break;
						}

					case 0x2:
						{
							ruleCollection = ClientStack.DeleteFunction(lastFont);
							break;
						}

					case 0x3:
						{
							ruleCollection = BitmapAttribute.InsertActivator(lastFont);
							break;
						}
				}				
			}

			if (ruleCollection != null)
			{
				// Subclasses read their lookup list through DeleteTeltanex, so a table needs this
				// set before AttachConnection runs.
				ruleCollection.firstHandler = lastPath;
			}

			return ruleCollection;
		}

		internal override ushort[] AttachConnection(params ushort[] lastFont)
		{
			// The base applies no rules and returns null; the parsed subclasses override this.
			return null;
		}

		public override String ToString()
		{
			return ActivatorEditor.ConnectActivity(164552);
		}
	}

	/// <summary>
	/// Rule table matched by raw glyph ids; rule sets are indexed by the current glyph's coverage
	/// index.
	/// </summary>
	internal class QueueResolver : FunctionQueue
	{
		#region Constructors

		internal QueueResolver()
		{

		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Reads the format, the coverage offset, then a counted array of rule-set offsets, all
		/// before any seek. Each nonzero rule-set offset is added to the table start, and each
		/// record offset in a set is added to that set's start. Zero set offsets leave null rows.
		/// </summary>
		internal static QueueResolver Deploy(Stream lastFont)
		{
			long startingOffset = lastFont.Position;

			QueueResolver ruleCollection = new QueueResolver();

			ruleCollection.rootVariable = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort classDefOffset = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort lookupGlyphClassDefs = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort[] lookupGlyphClassDefOffsets = new ushort[lookupGlyphClassDefs];
			ReduceImage(lastFont, lookupGlyphClassDefOffsets, ref ruleCollection.isValid);

			if (classDefOffset > 0)
			{
				lastFont.Seek(startingOffset + classDefOffset, SeekOrigin.Begin);
				ruleCollection.queryPosition = ContextToken.CheckDialog(lastFont);
			}			

			// One row per set offset, so the row count equals the count read above.
			ruleCollection.logInstance = new PageSerializer[lookupGlyphClassDefs][];

			for (int i = 0; i < lookupGlyphClassDefs; i++)
			{
				if (lookupGlyphClassDefOffsets[i] != 0)
				{
					long markSetTableHeaderStart = lastFont.Seek(startingOffset + lookupGlyphClassDefOffsets[i], SeekOrigin.Begin);

					ushort markItemCount = DetachMethod(lastFont, ref ruleCollection.isValid);
					ushort[] markItemDataOffsets = new ushort[markItemCount];
					ReduceImage(lastFont, markItemDataOffsets, ref ruleCollection.isValid);

					ruleCollection.logInstance[i] = new PageSerializer[markItemCount];

					for (int j = 0; j < markItemCount; j++)
					{
						long markSetDataStartOffset = lastFont.Seek(startingOffset + lookupGlyphClassDefOffsets[i] + markItemDataOffsets[j], SeekOrigin.Begin);

						ruleCollection.logInstance[i][j] = PageSerializer.CheckDialog(lastFont);
					}
				}
			}

			return ruleCollection;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Coverage of first glyphs; its index selects the row of logInstance.
		/// </summary>
		private ContextToken queryPosition;

		/// <summary>
		/// Rule records per coverage index; the first matching record in a row wins.
		/// </summary>
		private PageSerializer[][] logInstance;

		#endregion

		#region Properties

		internal ContextToken CheckAssistant
		{
			get { return queryPosition; }
		}

		internal PageSerializer[][] NavigateActivator
		{
			get { return logInstance; }
		}

        #endregion

        internal override Boolean EnableTreeNode(int lastFont)
		{
			return queryPosition.EnableTreeNode(lastFont);
		}

		internal override ushort[] AttachConnection(params ushort[] lastFont)
		{
			List<ushort> results = new List<ushort>(lastFont.Length);

			for (int i = 0; i < lastFont.Length; i++)
			{
				bool substituted = false;

				// The coverage index itself picks the row. A value of -1, or an index beyond the
				// rows, copies the glyph unchanged.
				int index = queryPosition.LoadServer(lastFont[i]);

				if (index != -1 && index < logInstance.Length && logInstance[index] != null)
				{
					PageSerializer[] markSets = logInstance[index];

					foreach (PageSerializer markSet in markSets)
					{
						int j = 0;
						// Compares raw glyph ids after i with the record's input array. If the
						// text runs out, j stays short and the record fails.
						for (int offset = i + 1; offset < lastFont.Length && j < markSet.BatchBuildNetwork.Length; offset++, j++)
						{
							if (lastFont[offset] != markSet.BatchBuildNetwork[j])
							{
								break;
							}
						}

						if (j == markSet.BatchBuildNetwork.Length)
						{
							int[] substitutes = markSet.ExitPartition;

							// Copy of the current glyph and its matched followers; the match loop
							// already proved they exist.
							ushort[] span = new ushort[markSet.BatchBuildNetwork.Length + 1];
							Array.Copy(lastFont, i, span, 0, span.Length);

							j = 0;

							System.Collections.ICollection lookups = DeleteTeltanex.EnableTeltanex.IncreaseForm;

							for (; j + 1 < substitutes.Length; j += 2)
							{
								int marySetOffset = substitutes[j];
								
								int substituteIndex = substitutes[j + 1];
								if (marySetOffset < 0 || marySetOffset > markSet.BatchBuildNetwork.Length)
								{
									continue;
								}
								// Reads the original glyph, not span, so two pairs for one
								// position do not chain and the later pair's result overwrites the
								// earlier. Since the match was by id, BatchBuildNetwork[k-1]
								// equals the text glyph at i+k.
								int glyphIndex = (marySetOffset == 0 ? lastFont[i] : markSet.BatchBuildNetwork[marySetOffset - 1]);
								TextFileStream lookup = (substituteIndex >= 0 && substituteIndex < lookups.Count) ? (DeleteTeltanex.EnableTeltanex.IncreaseForm[substituteIndex]) as TextFileStream : null;
								if (lookup != null)
								{
									glyphIndex = lookup.AllocateControl((ushort)(glyphIndex));
								}
								span[marySetOffset] = (ushort)(glyphIndex);
							}

							results.AddRange(span);

							substituted = true;
							// Example: with 2 input entries at i = 5, the next glyph tested is 8.
							i += markSet.BatchBuildNetwork.Length; //skip all next processed glyphs
							break;
						}
					}
				}

				if (!substituted)
				{
					results.Add(lastFont[i]);
				}
			}

			return results.ToArray();
		}

		#region Overrides

		public override String ToString()
		{
			return ActivatorEditor.ConnectActivity(164581);
		}

		#endregion
	}

	/// <summary>
	/// Rule table that gates on coverage but picks rule sets and matches followers by class from
	/// outputEnabled.
	/// </summary>
	internal class ClientStack : FunctionQueue
	{
		#region Constructors

		internal ClientStack()
		{

		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Same layout as QueueResolver.Deploy with one more offset, to a class table read into
		/// outputEnabled. Offsets are relative to the table start, and zero offsets leave fields or
		/// rows null.
		/// </summary>
		internal static ClientStack DeleteFunction(Stream lastFont)
		{
			long startingOffset = lastFont.Position;

			ClientStack ruleCollection = new ClientStack();

			ruleCollection.rootVariable = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort classDefOffset = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort inputClassDefOffset = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort lookupGlyphClassDefs = DetachMethod(lastFont, ref ruleCollection.isValid);
			ushort[] lookupGlyphClassDefOffsets = new ushort[lookupGlyphClassDefs];
			ReduceImage(lastFont, lookupGlyphClassDefOffsets, ref ruleCollection.isValid);

			if (classDefOffset > 0)
			{
				long ligatureCaretListStart = lastFont.Seek(startingOffset + classDefOffset, SeekOrigin.Begin);
				ruleCollection.queryPosition = ContextToken.CheckDialog(lastFont);
			}

			if (inputClassDefOffset > 0)
			{
				long markGlyphSetsDefStart = lastFont.Seek(startingOffset + inputClassDefOffset, SeekOrigin.Begin);
				ruleCollection.outputEnabled = TextFileDictionary.CheckDialog(lastFont);
			}

			ruleCollection.logInstance = new PageSerializer[lookupGlyphClassDefs][];

			for (int i = 0; i < lookupGlyphClassDefs; i++)
			{
				if (lookupGlyphClassDefOffsets[i] != 0)
				{
					long markSetTableHeaderStart = lastFont.Seek(startingOffset + lookupGlyphClassDefOffsets[i], SeekOrigin.Begin);

					ushort markItemCount = DetachMethod(lastFont, ref ruleCollection.isValid);
					ushort[] markItemDataOffsets = new ushort[markItemCount];
					ReduceImage(lastFont, markItemDataOffsets, ref ruleCollection.isValid);

					ruleCollection.logInstance[i] = new PageSerializer[markItemCount];

					for (int j = 0; j < markItemCount; j++)
					{
						long markSetDataStartOffset = lastFont.Seek(startingOffset + lookupGlyphClassDefOffsets[i] + markItemDataOffsets[j], SeekOrigin.Begin);

						ruleCollection.logInstance[i][j] = PageSerializer.CheckDialog(lastFont);
					}
				}
			}

			return ruleCollection;
		}

		#endregion

		#region Fields

		private ContextToken queryPosition;

		/// <summary>
		/// Class table used both to pick the rule set for the current glyph and to compare the
		/// glyphs after it.
		/// </summary>
		private TextFileDictionary outputEnabled;

		private PageSerializer[][] logInstance;

		#endregion

		#region Properties

		internal TextFileDictionary SplitNetwork
		{
			get { return outputEnabled; }
		}

		internal PageSerializer[][] NavigateActivator
		{
			get { return logInstance; }
		}

		#endregion

		#region Public Methods

		internal override bool EnableTreeNode(int lastFont)
		{
			return queryPosition.EnableTreeNode(lastFont);
		}

		internal override ushort[] AttachConnection(params ushort[] lastFont)
		{
			List<ushort> results = new List<ushort>(lastFont.Length);

			for (int i = 0; i < lastFont.Length; i++)
			{
				bool substituted = false;

				int index = queryPosition.LoadServer(lastFont[i]);

				// Coverage only gates here; its index is bounded but does not pick the row.
				if (index != -1 && index < logInstance.Length)
				{
					// The class of the current glyph picks the row. A class of -1, or one out of
					// range, copies the glyph unchanged.
					int classIndex = outputEnabled.ExtractAspect(lastFont[i]);
					
					if (classIndex != -1 && classIndex < logInstance.Length && logInstance[classIndex] != null)
					{
						PageSerializer[] markSets = logInstance[classIndex];

						foreach (PageSerializer markSet in markSets)
						{
							int j = 0;
							// Compares classes, not ids, so any glyph of the right class matches;
							// text that ends too soon fails the record.
							for (int offset = i + 1; offset < lastFont.Length && j < markSet.BatchBuildNetwork.Length; offset++, j++)
							{
								classIndex = outputEnabled.ExtractAspect(lastFont[offset]);

								if (classIndex != markSet.BatchBuildNetwork[j])
								{
									break;
								}
							}

							if (j == markSet.BatchBuildNetwork.Length)
							{
								int[] substitutes = markSet.ExitPartition;

								ushort[] span = new ushort[markSet.BatchBuildNetwork.Length + 1];
								Array.Copy(lastFont, i, span, 0, span.Length);

								j = 0;

								System.Collections.ICollection lookups = DeleteTeltanex.EnableTeltanex.IncreaseForm;

								// Each pair reads from lastFont, so pairs for the same position do
								// not chain and the last pair for a position decides it. A
								// position outside 0 to the input length is skipped.
								for (; j + 1 < substitutes.Length; j += 2)
								{
									int k = substitutes[j];
									int substituteIndex = substitutes[j + 1];
									if (k < 0 || k > markSet.BatchBuildNetwork.Length)
									{
										continue;
									}
									// This takes the glyph from the text at that position.
									int glyphIndex = lastFont[i + k];
									TextFileStream lookup = (substituteIndex >= 0 && substituteIndex < lookups.Count) ? (DeleteTeltanex.EnableTeltanex.IncreaseForm[substituteIndex]) as TextFileStream : null;
									if (lookup != null)
									{
										glyphIndex = lookup.AllocateControl((ushort)(glyphIndex));
									}
									span[k] = (ushort)(glyphIndex);
								}

								results.AddRange(span);

								substituted = true;
								i += markSet.BatchBuildNetwork.Length; //skip all next processed glyphs
								break;
							}
						}
					}
				}

				if (!substituted)
				{
					results.Add(lastFont[i]);
				}
			}

			return results.ToArray();
		}

		#endregion

		#region Overrides

		public override String ToString()
		{
			return ActivatorEditor.ConnectActivity(164632);
		}

		#endregion
	}

	/// <summary>
	/// Rule record read from the current stream position with no seeks.
	/// </summary>
	internal class PageSerializer : OtfTable
	{
		public PageSerializer()
			: base()
		{

		}

		/// <summary>
		/// Both counts come first, then the arrays: input values, then pairs. The input count
		/// includes the current glyph, so counts of 3 and 1 read 2 input ints and then 2 pair ints.
		/// Math.Max turns an input count of 0 into an empty array.
		/// </summary>
		internal static PageSerializer CheckDialog(Stream lastFont)
		{
			PageSerializer coverage = new PageSerializer();

			coverage.activeVariable = DetachMethod(lastFont, ref coverage.isValid);

			ushort valueCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.nameList = new Int32[Math.Max(0, coverage.activeVariable - 1)];
			ReduceImage(lastFont, coverage.nameList, ref coverage.isValid);

			coverage.previousWindow = new int[valueCount * 2];
			ReduceImage(lastFont, coverage.previousWindow, ref coverage.isValid);

			return coverage;
		}

		#region Fields

		private ushort activeVariable;

		private int[] nameList;

		private int[] previousWindow;

		#endregion

		#region Properties

		/// <summary>
		/// Glyph ids or classes of the glyphs after the current one, depending on which table reads
		/// the record.
		/// </summary>
		internal int[] BatchBuildNetwork
		{
			get { return nameList; }
		}

		/// <summary>
		/// Flat (position, lookup index) pairs.
		/// </summary>
		internal int[] ExitPartition
		{
			get { return previousWindow; }
		}

		#endregion
	}

	#endregion
}
