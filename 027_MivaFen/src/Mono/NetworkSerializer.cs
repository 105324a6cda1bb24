/*
 * Keeps EmulatorConverter items in order; AddCondition sums their ListSolution values as a double
 * and gives 0 when the collection is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Mono
{
	class NetworkSerializer : Collection<EmulatorConverter>
	{
		internal double AddCondition
		{
			get
			{
				double length = 0d;
				for (int i = 0; i < Count; i++)
				{
					length += this[i].ListSolution;
				}
				return length;
			}
		}
	}
}
