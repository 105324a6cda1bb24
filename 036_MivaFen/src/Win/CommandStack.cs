/*
 * Walks a collection's items when a flag on the control's component is set, retagging each item
 * that passes its check and marking the collection.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Content;
namespace MivaFen.Win
{
    class CommandStack : ConnectionSettings
	{
		public bool RegisterClient(ControlType lastFont, OtfFont lastPath, ConfigCollection wrapperCount)
		{
			// The component is cast to StreamResolver; a false SelectSolution leaves everything
			// untouched.
			bool flag = !((StreamResolver)lastFont.ListComponent).SelectSolution;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				int sortControl = wrapperCount.SortControl;
				OutlineDesigner[] attachStream = wrapperCount.AttachStream;
				// The bound is SortControl, not the array length, so SortControl must not exceed
				// it.
				for (int i = 0; i < sortControl; i++)
				{
					bool flag2 = attachStream[i].QuoteDeployment();
					if (flag2)
					{
						int num = attachStream[i].ExtractBookmark();
						// Even results store 8 and odd ones store 9 (for example 7 gives 9); bit
						// 24 of sessionPosition is then set.
						attachStream[i].AttachStream = (byte)((num % 2 == 0) ? 8 : 9);
						wrapperCount.sessionPosition |= 16777216;
					}
				}
				// Both branches return false, so the result carries no information; only the item
				// and collection changes matter.
				result = false;
			}
			return result;
		}
	}
}
