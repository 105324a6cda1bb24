/*
 * A sealed List of DomainContext whose constructor takes a DialogLoader without storing it.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal sealed class OutlineDictionary : List<DomainContext>
	{
		internal OutlineDictionary(DialogLoader currentErrors) {}
	}
}
