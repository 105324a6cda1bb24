/*
 * Parses a header of three 16-bit values, where the third is a flags word whose low four bits back
 * the boolean properties and whose high byte is SortPane. Only when SortPane is 0 are (left,
 * right, value) records read, scaled and stored in previousNames under the pair packed into one
 * int. RegisterCondition rebuilds that packed key to look values up and returns 0 for unknown
 * pairs.
 */
namespace MivaFen.Mono
{
	using System.Collections.Generic;
	using MivaFen.Graphics.Fonts.Otf;

	internal class DirectorySettings : OtfTable
	{
	    private ushort syncObjectToken;
		private ushort wrapperInstance;
		private ushort containerPosition;
		private Dictionary<int, short> previousNames;

		internal DirectorySettings ()
		{
			previousNames = new Dictionary<int, short> ();
		}

		internal ushort AllocateProcess
		{
			get
			{
				return containerPosition;
			}
		}

		internal bool ChangeImage
		{
			get
			{
				return (containerPosition & 1) == 1;
			}
		}

		internal bool ConnectOptions
		{
			get
			{
				return (containerPosition & 2) == 2;
			}
		}

		internal bool DeployWindow
		{
			get
			{
				return (containerPosition & 4) == 4;
			}
		}

		internal bool ExtractQueue
		{
			get
			{
				return (containerPosition & 8) == 8;
			}
		}

		internal bool OrderDeployment
		{
			get
			{
				return false;
			}
		}

		internal bool SelectPartition
		{
			get
			{
				return false;
			}
		}

		internal byte SortPane
		{
			get
			{
				return (byte) (containerPosition >> 8);
			}
		}

		internal Dictionary<int, short> LoadAssistant
		{
			get
			{
				return previousNames;
			}
			set
			{
				previousNames = value;
			}
		}

		internal short RegisterCondition (int categoryList, int parentValues)
		{
			// Example: 1 and 2 pack to 65538, the same key that (left << 16) + right builds for
			// stored pairs.
			var tempData = (categoryList << 16) | (parentValues & 0xFFFF);

			if(previousNames.ContainsKey(tempData))
			{
				return previousNames [tempData];
			}

			return 0;
		}

		internal static DirectorySettings UncheckGroup(System.IO.Stream categoryList, uint parentValues, ushort nodeCache)
		{
			var syncSetting = categoryList.Position;
            var target = new DirectorySettings();

            if(parentValues > 0)
			{
				// When a length is given, validity requires the whole table to fit between the
				// current position and the end of the stream.
				target.IsValid = (syncSetting + parentValues) <= categoryList.Length;
			}

			target.syncObjectToken = OtfTable.DisposeProcess(categoryList, ref target.isValid);
			target.wrapperInstance = OtfTable.DisposeProcess(categoryList, ref target.isValid);
			target.containerPosition = OtfTable.DisposeProcess(categoryList, ref target.isValid);

			if(target.SortPane == 0)
			{
				// Caps the record count by the declared length: a length of 26 gives (26 - 14) / 6
				// = 2 records at most.
				var maxPairs = (ushort) ((target.wrapperInstance - 14) / 6);
				var pairCount = OtfTable.DisposeProcess(categoryList, ref target.isValid);

				if(pairCount > maxPairs)
				{
					pairCount = maxPairs;
				}

			    // Skips the 6 bytes that follow the record count, before the first record.
			    categoryList.Seek(6, System.IO.SeekOrigin.Current);

				for(int i = 0; i < pairCount; i++)
				{
					var left = OtfTable.DisposeProcess(categoryList, ref target.isValid);
					var right = OtfTable.DisposeProcess(categoryList, ref target.isValid);
					var value = OtfTable.BuildPackage(categoryList, ref target.isValid);
					// Rescales to 1000 units per nodeCache with rounding: a value of 100 with
					// nodeCache 2048 gives 48.83 + 0.5, truncated to 49.
					value = (short) (value * 1000.0 / nodeCache + 0.5);

					target.LoadAssistant [(left << 16) + right] = value;
				}
			}

			return target;
		}
	}
}
