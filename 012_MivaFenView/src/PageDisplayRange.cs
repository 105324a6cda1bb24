/*
 * Holds an inclusive first and last page index for display.
 */
namespace MivaFen.View
{
	internal class PageDisplayRange
	{	
		internal int Start;
		internal int End;

		internal PageDisplayRange(int start, int end)
		{
			this.Start = start;
			this.End = end;
		}
	}
}
