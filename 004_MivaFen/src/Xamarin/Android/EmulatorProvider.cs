using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Kern table reader that stores each pair's adjustment, scaled to a 1000-unit em, under a key
	/// packing the left glyph in the high 16 bits and the right glyph in the low 16 bits.
	/// </summary>
	internal class EmulatorProvider : OtfTable
	{
		private ushort variableInitialized;
		private ushort idID;
		private ushort currentId;
		private Dictionary<int, short> childData;

		internal EmulatorProvider()
		{
			this.childData = new Dictionary<int, short>();
		}

		#region Configuration
		internal ushort DisposeStream
		{
			get { return this.currentId; }
		}

		internal bool CopyTeltanex
		{
			// Bits 0 to 3 of the coverage word each select one flag; the high byte holds the
			// subtable format.
			get { return ((this.currentId & 0x0001) == 0x0001); }
		}

		internal bool ResolveAssistant
		{
			get { return ((this.currentId & 0x0002) == 0x0002); }
		}

		internal bool DisableStub
		{
			get { return ((this.currentId & 0x0004) == 0x0004); }
		}

		internal bool GenerateFunction
		{
			get { return ((this.currentId & 0x0008) == 0x0008); }
		}

		internal bool ExitPackage
		{
			get { return false; }
		}

		internal bool FreeTemplate
		{
			get { return false; }
		}

		internal byte DetachMenuItem
		{
			get { return (byte)(this.currentId >> 8); }
		}

		internal Dictionary<int, short> BatchBuildLine
		{
			get { return childData; }
			set { childData = value; }
		}
		#endregion Configuration

		#region Methods
		internal short AllocateStub(int keywordsInstance, int valuesID)
		{
			// Must match the key built in CleanConfig, so glyph 3 before glyph 7 becomes
			// 0x00030007. Pairs that were never read give 0, meaning no adjustment.
			int key = keywordsInstance << 16 | valuesID & 0xFFFF;
			if (childData.ContainsKey(key))
			{
				return childData[key];
			}
			return 0;
		}
		#endregion Methods

		#region Static Methods
		/// <summary>
		/// Parse kern data from the input stream.
		/// </summary>
		/// <param name="keywordsInstance">The input stream</param>
		/// <param name="valuesID">EmulatorProvider table length</param>
		/// <param name="userDataHandle">Font unit per design</param>
		internal static EmulatorProvider CleanConfig(Stream keywordsInstance, uint valuesID, ushort userDataHandle)
		{
			// KernTable Header
			long sRecord = keywordsInstance.Position;
			EmulatorProvider table = new EmulatorProvider();
			if (valuesID > 0)
			{
				// A zero length skips the bounds check, leaving validity to the reads themselves.
				table.IsValid = (sRecord + valuesID) <= keywordsInstance.Length;
			}
			// Header fields are read in stream order, so this order cannot change.
			table.variableInitialized = ChangePartition(keywordsInstance, ref table.isValid);
			table.idID = ChangePartition(keywordsInstance, ref table.isValid);
			table.currentId = ChangePartition(keywordsInstance, ref table.isValid);

			// Only format 0 holds a flat pair list, so other formats give a table with no pairs.
			if (table.DetachMenuItem == 0) // Only support version 0
			{
				// The maximum number of pairs is not stored in the table, but can be calculated
				// from the subtable length without its 14 header bytes.
				ushort maximum = (ushort)((table.idID - 6 - 8) / 6); //KernEntry is 6 bytes

				ushort numPairs = ChangePartition(keywordsInstance, ref table.isValid);
				if (numPairs > maximum)
				{
					//we have an invalid file, only read as many pairs as fit in the table
					numPairs = maximum;
				}

				// The pair records start right after these search fields.
				keywordsInstance.Seek(6, SeekOrigin.Current); //skips over three ushort search parameters

				for (int i = 0; i < numPairs; ++i)
				{
					//get pair data
					ushort left = ChangePartition(keywordsInstance, ref table.isValid);
					ushort right = ChangePartition(keywordsInstance, ref table.isValid);
					short value = OtfTable.JoinCondition(keywordsInstance, ref table.isValid); //signed

					//Need to convert from font design size to font size of 1000.
					//kern width is signed.
					value = (short)((value * 1000.0) / userDataHandle + 0.5); //round

					//add pair to table
					table.BatchBuildLine[(left << 16) + right] = value;
				}
			}
			return table;
		}
		#endregion Static Methods
	}
}
