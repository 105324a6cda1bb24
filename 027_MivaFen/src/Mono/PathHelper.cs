/*
 * Parses a subtable from the stream: two 16-bit header values, a count, that many offsets, an
 * optional StreamFactory read at offset managerCount, and at each offset a length-prefixed array
 * of 16-bit values. PublishBuilder then expands a sequence. Each value that optionsPosition maps
 * to an index is replaced by that index's array, other values stay, and without optionsPosition
 * the input comes back as is.
 */
namespace MivaFen.Mono
{
	using System.Collections.Generic;
	using System.Linq;
	using MivaFen.Graphics.Fonts.Otf;

	internal class PathHelper : DatabaseToken
	{
		private ushort parentData;
		private ushort managerCount;
		private StreamFactory optionsPosition;
		private ushort[][] activeData;

		public PathHelper ()
		{
		}
        
		internal ushort SortPane
		{
			get
			{
				return parentData;
			}
			set
			{
				parentData = value;
			}
		}

		internal ushort FindPage
		{
			get
			{
				return managerCount;
			}
			set
			{
				managerCount = value;
			}
		}

		internal StreamFactory ListNode
		{
			get
			{
				return optionsPosition;
			}
			set
			{
				optionsPosition = value;
			}
		}

		internal ushort[][] HideEditor
		{
			get
			{
				return activeData;
			}
			set
			{
				activeData = value;
			}
		}

		internal override bool EditImage (int categoryList)
		{
			// Holds when optionsPosition maps the value to an index; false when it is null.
			return optionsPosition != null && !(optionsPosition.RegisterVector (categoryList) == -1);
		}

		internal static PathHelper UncheckGroup (System.IO.Stream categoryList)
		{
			var start = categoryList.Position;

			var tempData = new PathHelper();
			tempData.parentData = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);
			tempData.managerCount = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);
			var count = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);

			var offsets = new ushort[count];
			OtfTable.HideVector(categoryList, offsets, ref tempData.isValid);

			if(tempData.managerCount > 0)
			{
				// The offset counts from the subtable's start, and a zero offset means no
				// StreamFactory, which leaves optionsPosition null.
				categoryList.Seek (start + tempData.managerCount, System.IO.SeekOrigin.Begin);
				tempData.optionsPosition = StreamFactory.UncheckGroup(categoryList);
			}

			tempData.activeData = new ushort[count][];

			ushort length;
			for(int i = 0; i < count; i++)
			{
				// Each offset is likewise relative to the subtable start, not to the previous
				// read.
				categoryList.Seek(start + offsets [i], System.IO.SeekOrigin.Begin);
				length = OtfTable.DisposeProcess(categoryList, ref tempData.isValid);
				tempData.activeData [i] = new ushort[length];
				OtfTable.HideVector (categoryList, tempData.activeData [i], ref tempData.isValid);
			}

			return tempData;
		}

		internal override ushort[] PublishBuilder (params ushort[] categoryList)
		{
			var result = new List<ushort>(categoryList.Length);

			if(optionsPosition != null)
			{
				for(var i = 0; i < categoryList.Length; i++)
				{
					var index = optionsPosition.RegisterVector(categoryList[i]);

					// A result of -1 or an index past the arrays leaves the value unchanged. For
					// example, input [5, 9] gives [7, 8, 9] when 5 maps to index 0 holding [7, 8]
					// and 9 is unmapped.
					if(index >= 0 && index < activeData.Length)
					{
						result.AddRange(activeData[index]);
					}
					else
					{
						result.Add(categoryList[i]);
					}
				}

				categoryList = result.ToArray();
			}

			return categoryList;
		}

		public override string ToString ()
		{
			return PaneStack.CleanServer(130418);
		}
	}
}
