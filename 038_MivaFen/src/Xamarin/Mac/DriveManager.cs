/*
 * Parses a table with a six-field header. The header holds a format value, two ImageLayout
 * offsets, a per-record column count, an offset to a list read by SolutionList, and an offset to a
 * three-level set of LineDesigner records. Every header offset is relative to the stream position
 * at entry, and a zero offset leaves the matching field null. After parsing, ShowDomain fetches
 * one record by set, record and column, and RegisterDatabase asks the first ImageLayout.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DriveManager: SolutionScope
	{
		internal ushort ProcessTeltanex
		{ 
			get { return pathCollection; }
			set { pathCollection = value; }
		}
		protected ushort pathCollection;

		internal int UpdateFile
		{ 
			get { return firstValues; }
			set { firstValues = value; }
		}
		protected int firstValues;

		internal ImageLayout UncheckActivator
		{ get { return urlToken; } }
		private ImageLayout urlToken;

		internal ImageLayout LoadBitmap
		{ get { return addressSet; } }
		private ImageLayout addressSet;

		internal ActionOptions[] ViewWindow
		{ get { return filterList; } }
		private ActionOptions[] filterList;

		internal LineDesigner[][][] ReduceView
		{ get { return reasonLength; } }
		private LineDesigner[][][] reasonLength;

		internal static DriveManager FreeDrive (Stream optionsDisposed)
		{
			// Captured before any read, because every header offset is measured from here.
			long tableStart = optionsDisposed.Position;
			DriveManager aspects = new DriveManager ();
			aspects.pathCollection = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			ushort firstCoverageOffset = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			ushort secondCoverageOffset = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			// This column count sizes every innermost record array built below.
			aspects.firstValues = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			ushort listOffset = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			ushort setListOffset = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
			if (firstCoverageOffset > 0) {
				long offset = optionsDisposed.Seek (tableStart + firstCoverageOffset, SeekOrigin.Begin);
				aspects.urlToken = ImageLayout.FreeDrive (optionsDisposed);
			}
			if (secondCoverageOffset > 0) {
				long offset2 = optionsDisposed.Seek (tableStart + secondCoverageOffset, SeekOrigin.Begin);
				aspects.addressSet = ImageLayout.FreeDrive (optionsDisposed);
			}
			if (listOffset > 0) {
				long offset3 = optionsDisposed.Seek (tableStart + listOffset, SeekOrigin.Begin);
				aspects.filterList = SolutionList.FreeDrive (optionsDisposed);
			}
			if (setListOffset > 0) {
				long offset4 = optionsDisposed.Seek (tableStart + setListOffset, SeekOrigin.Begin);
				// The set list begins with its own count and that many offsets, which are relative
				// to the set list start rather than the table start.
				ushort setCount = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
				ushort[] array = new ushort[setCount];
				OtfTable.DeleteMemory (optionsDisposed, array, ref aspects.isValid);
				aspects.reasonLength = new LineDesigner[setCount][][];
				for (ushort setIndex = 0; setIndex < setCount; setIndex += 1) {
					long offset5 = optionsDisposed.Seek (tableStart + setListOffset + array[setIndex], SeekOrigin.Begin);
					// Each set starts with a record count, followed by recordCount × firstValues
					// offsets laid out record by record.
					ushort recordCount = OtfTable.UncheckAssistant (optionsDisposed, ref aspects.isValid);
					aspects.reasonLength[setIndex] = new LineDesigner[recordCount][];
					// The flat array is indexed as recordIndex * firstValues + i; with firstValues
					// 3, record 1 column 2 is entry 5.
					ushort[] array2 = new ushort[recordCount * aspects.firstValues];
					OtfTable.DeleteMemory (optionsDisposed, array2, ref aspects.isValid);
					for (ushort recordIndex = 0; recordIndex < recordCount; recordIndex += 1) {
						aspects.reasonLength[setIndex][recordIndex] = new LineDesigner[aspects.firstValues];
						for (int i = 0; i < aspects.firstValues; i++) {
							// A zero entry means no record, so that slot stays null; non-zero
							// entries are offsets from the start of the current set.
							if (array2[recordIndex * aspects.firstValues + i] != 0) {
								long offset6 = optionsDisposed.Seek (tableStart + setListOffset + array[setIndex] + array2[recordIndex * aspects.firstValues + i], SeekOrigin.Begin);
								aspects.reasonLength[setIndex][recordIndex][i] = LineDesigner.FreeDrive (optionsDisposed);
							}
						}
					}
				}
			}
			// The stream is left wherever the last read ended, not at the end of the table.
			return aspects;
		}

		internal LineDesigner ShowDomain (int optionsDisposed, int nextOptions, int pathMap)
		{
			LineDesigner result = null;
			// An index past the end of any level, or a record row left null, yields null instead
			// of throwing.
			if (optionsDisposed < reasonLength.Length) {
				if (nextOptions < reasonLength[optionsDisposed].Length && reasonLength[optionsDisposed][nextOptions] != null && pathMap < reasonLength[optionsDisposed][nextOptions].Length) {
					result = reasonLength[optionsDisposed][nextOptions][pathMap];
				}
			}
			return result;
		}

		internal override bool RegisterDatabase (int optionsDisposed)
		{
			// Only the first ImageLayout is consulted; the second plays no part here.
			return urlToken.RegisterDatabase(optionsDisposed);
		}

		public override string ToString()
		{
			return ActionProvider.InsertToolbox (131403);
		}

		public DriveManager()
		{
		}
	}
}
