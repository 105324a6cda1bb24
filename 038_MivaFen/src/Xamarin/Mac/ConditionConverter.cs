/*
 * Keeps a stack of at most 63 reused ClientStream pairs: BatchBuildSelection pushes a pair,
 * PrintStore pops, and Attach reads an entry counted back from the top.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ConditionConverter
	{
		private ClientStream[] entries;
		private int count;

		internal ConditionConverter()
		{
			entries = new ClientStream[63];
			count = 0;
		}


		internal int BatchBuildSelection(int first, int second)
		{
			if (count < 63)
			{
				if (entries[count] == null)
				{
					entries[count] = new ClientStream();
				}
				entries[count].BatchBuildSelection = first;
				entries[count].PrintStore = second;
				count++;
				return 1;
			}
			return 0;
		}


		internal void PrintStore(int removed)
		{
			if (count > removed)
			{
				count -= removed;
			}
			else
			{
				count = 0;
			}
		}


		internal int Attach(ref ClientStream entry, int offset)
		{
			// With count 5, offset 1 reads entries[4], the latest push; an offset above count
			// returns 0 and leaves entry as it was.
			int index = count - offset;
			if (index >= 0)
			{
				entry = entries[index];
				return 1;
			}
			return 0;
		}
	}
}
