using System.Collections.Generic;

namespace MivaFen.View.Win
{
	class MemoryOptions : IComparer<ToolboxDictionary>
	{
		/// <summary>
		/// Orders by captionID, ascending. Plain comparisons are used rather than subtraction, so
		/// large values cannot overflow.
		/// </summary>
		public int Compare(ToolboxDictionary x, ToolboxDictionary y)
		{
			if (x.captionID < y.captionID)
				return -1;
			if (x.captionID > y.captionID)
				return 1;

			return 0;
		}
	}
}
