/*
 * Reads a count and then count triples of 16-bit values (first, last, value), and skips the array
 * when the count read failed. BatchBuildContext returns the value of the first triple whose
 * inclusive range holds the key.
 */
namespace MivaFen.Mono
{
	using MivaFen.Graphics.Fonts.Otf;

	internal class SelectionTree : AddinSet
	{
		private ushort[] currentVersion;

		internal SelectionTree ()
		{
			parentData = 2;
		}

		internal static SelectionTree SelectDialog(System.IO.Stream categoryList)
		{
		    var tempData = new SelectionTree();
			var count = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);

			if(tempData.isValid)
			{
				tempData.currentVersion = new ushort[count * 3];
				OtfTable.HideVector(categoryList, tempData.currentVersion, ref tempData.isValid);
			}

			return tempData;
		}

		internal override int BatchBuildContext (int categoryList)
		{
			for(int i = 0; i < currentVersion.Length; i += 3)
			{
				if(currentVersion [i] <= categoryList && categoryList <= currentVersion [i + 1])
				{
					return currentVersion [i + 2];
				}
			}

			// With the single triple (10, 20, 3), key 15 returns 3 above while key 21 falls
			// through to here.
			return -1;
		}
	}
}
