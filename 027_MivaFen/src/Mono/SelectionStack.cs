/*
 * Parses a table whose start position anchors all offsets: one 16-bit value is skipped, and an
 * offset leads to a counted list of IconManager records, each parsed with that offset as base.
 * FreeDockingPane returns the bytes of the first record whose inclusive range holds the key, or
 * null when none does.
 */
namespace MivaFen.Mono
{
	using System.Linq;
	using MivaFen.Core;
	using MivaFen.Core.Filters;
	using MivaFen.Graphics.Fonts.Otf;

	internal class SelectionStack : OtfTable
	{
		private IconManager[] urlMap;

		internal SelectionStack ()
		{
			tag = 0x53564720;
		}

		internal static SelectionStack UncheckGroup(System.IO.Stream categoryList, uint parentValues)
		{
			var start = categoryList.Position;

		    var tempData = new SelectionStack();

			if(parentValues > 0)
			{
				tempData.IsValid = (start + parentValues) <= categoryList.Length;
			}
			
			OtfTable.DisposeProcess(categoryList, ref tempData.isValid);
			var offset = OtfTable.ClearPartition(categoryList, ref tempData.isValid);
			categoryList.Seek(start + offset, System.IO.SeekOrigin.Begin);
			var count = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);
			tempData.urlMap = new IconManager[(int) count];

			for(int i = 0; i < count; i++)
			{
				tempData.urlMap [i] = IconManager.UncheckGroup(categoryList, 0, (uint)(start + offset));
			}

			return tempData;
		}

		internal byte[] FreeDockingPane (ushort categoryList)
		{
			for(int i = 0; i < urlMap.Length; i++)
			{
				if(urlMap [i].SortToolbox <= categoryList && categoryList <= urlMap [i].ConnectReference)
				{
					var data = urlMap [i].RegisterNode;

                    // Data opening with the gzip signature 1F 8B 08 is passed through
                    // Filter.UncheckQueue and the result is stored back, so later lookups return
                    // it without repeating the step.
                    if(data != null && data.Length > 3 && data [0] == 0x1F && data [1] == 0x8B && data [2] == 0x08)
					{
						data = Filter.UncheckQueue(new System.IO.MemoryStream(data)).ToArray();
					    urlMap[i].RegisterNode = data;
					}

					return data;
				}
			}

			return null;
		}
	}
}
