/*
 * Parses a table made of a version word, a count and two Int32 arrays read straight after them.
 * The array sizes come from those two header values, and the ViewCondition and InsertReference
 * properties expose the arrays.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class PartitionConverter : OtfTable
	{
		private UInt16 rootVersion;
		private int[] uriLength;
		private int[] categoryID;

		public PartitionConverter()
		{
		}

		internal Int32[] ViewCondition
		{
			get
			{
				return this.uriLength;
			}
		}

		internal Int32[] InsertReference
		{
			get
			{
				return this.categoryID;
			}
		}

		internal static new PartitionConverter CleanQueue(Stream currentWindow)
		{
			PartitionConverter physReader = new PartitionConverter();

			physReader.rootVersion = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);
			UInt16 nNestingCount = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);

			// A version of zero marks the table invalid, but parsing continues.
			if (physReader.rootVersion == 0)
			{
				physReader.isValid = false;
			}

			// Holds version minus one entries, and Math.Max keeps a zero version from giving a
			// size of -1. With version 3 and count 2 the arrays get 2 and 4 entries.
			physReader.uriLength = new Int32[Math.Max(0, physReader.rootVersion - 1)];
			OtfTable.UnregisterAddin(currentWindow, physReader.uriLength, ref physReader.isValid);

			// There are two entries for each counted item.
			physReader.categoryID = new Int32[nNestingCount * 2];
			OtfTable.UnregisterAddin(currentWindow, physReader.categoryID, ref physReader.isValid);

			return physReader;
		}
	}
}
