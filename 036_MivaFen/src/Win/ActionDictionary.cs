/*
 * Holds five internal integer fields and has no methods or logic.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class ActionDictionary
	{
		internal int namesList = 0;

		internal int nextUri;

		internal int nameInstance;

		internal int lineHeader;

		internal int outputID = 0;
    }
}
