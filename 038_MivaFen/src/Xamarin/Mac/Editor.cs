/*
 * Parses a table that maps each input value located by an ImageLayout to a sequence of replacement
 * values, and applies that mapping in LoadDomain. The header gives a format value, the ImageLayout
 * offset, and a count of sequence offsets, all relative to the stream position at entry. Each
 * sequence is stored as its own count followed by its values.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class Editor: SolutionScope
	{
		internal ushort ProcessTeltanex
		{
			get { return pathCollection; }
			set { pathCollection = value; }
		}
		private ushort pathCollection;

		internal ushort InsertToolbar
		{
			get { return parentValues; }
			set { parentValues = value; }
		}
		private ushort parentValues;

		internal ImageLayout IncreaseSymbol
		{
			get { return lockDisposed; }
			set { lockDisposed = value; }
		}
		private ImageLayout lockDisposed;

		internal int[][] FormatVector
		{
			get { return filterCache; }
			set { filterCache = value; }
		}
		private int[][] filterCache;

		internal static Editor FreeDrive (Stream optionsDisposed)
		{
			long tableStart = optionsDisposed.Position;
			Editor dataSources = new Editor ();
			dataSources.pathCollection = OtfTable.UncheckAssistant (optionsDisposed, ref dataSources.isValid);
			dataSources.parentValues = OtfTable.UncheckAssistant (optionsDisposed, ref dataSources.isValid);
			ushort sequenceCount = OtfTable.UncheckAssistant (optionsDisposed, ref dataSources.isValid);
			ushort[] sequenceOffsets = new ushort[sequenceCount];
			OtfTable.DeleteMemory (optionsDisposed, sequenceOffsets, ref dataSources.isValid);
			// A zero offset leaves lockDisposed null, which makes LoadDomain return its input
			// untouched.
			if (dataSources.parentValues > 0) {
				long offset = optionsDisposed.Seek (tableStart + dataSources.parentValues, SeekOrigin.Begin);
				dataSources.lockDisposed = ImageLayout.FreeDrive (optionsDisposed);
			}
			dataSources.filterCache = new int[sequenceCount][];
			// Sequence i is stored at index i, so the position returned by ListPackage indexes
			// filterCache directly.
			for (int number = 0; number < sequenceCount; number++) {
				long offset2 = optionsDisposed.Seek (tableStart + sequenceOffsets[number], SeekOrigin.Begin);
				ushort glyphCount = OtfTable.UncheckAssistant (optionsDisposed, ref dataSources.isValid);
				dataSources.filterCache[number] = new int[glyphCount];
				OtfTable.DeleteMemory (optionsDisposed, dataSources.filterCache[number], ref dataSources.isValid);
			}
			return dataSources;
		}

		internal override bool RegisterDatabase (int optionsDisposed)
		{
			return lockDisposed.RegisterDatabase (optionsDisposed);
		}

		internal override ushort[] LoadDomain (params ushort[] optionsDisposed)
		{
			if (lockDisposed != null) {
				List<ushort> list = new List<ushort> ();
				for (int i = 0; i < optionsDisposed.Length; i++) {
					// ListPackage gives the position of the value, or a negative number when it is
					// absent; positions beyond filterCache are treated as absent too.
					int coverageIndex = lockDisposed.ListPackage (optionsDisposed[i]);
					if (coverageIndex >= 0 && coverageIndex < filterCache.Length) {
						// The value is replaced by its whole sequence, so the output can grow or
						// shrink. With 5 mapped to [7, 8] and 9 not found, input [5, 9] becomes
						// [7, 8, 9]; an empty sequence drops the value.
						for (int j = 0; j < filterCache[coverageIndex].Length; j++) {
							list.Add ((ushort)filterCache[coverageIndex][j]);
						}
					}
					else {
						list.Add (optionsDisposed[i]);
					}
				}
				// A new array is returned here, while the caller's array is left as it was.
				optionsDisposed = list.ToArray ();
			}
			return optionsDisposed;
		}

		public override string ToString()
		{
			return ActionProvider.InsertToolbox (131132);
		}

		public Editor()
		{
		}
	}
}
