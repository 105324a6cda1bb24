/*
 * A list of FileScope entries, adding only an internal constructor.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class ActivatorSerializer : List<FileScope>
	{
		internal ActivatorSerializer()
		{
		}
	}
}
