/*
 * A plain list of ConfigSerializer entries that Client fills with flattened FDF fields.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class ResourceList : List<ConfigSerializer>
	{
		internal ResourceList()
		{

		}
	}
}
