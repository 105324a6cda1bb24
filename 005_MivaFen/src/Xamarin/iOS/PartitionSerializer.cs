/*
 * Carries five settable values, two object references, an unsigned integer, a double and an int,
 * with no behaviour of its own.
 */
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class PartitionSerializer
	{
		// Constructors
		internal PartitionSerializer()
		{
		}

		// Properties
		internal AssemblyList SortVector { get; set; }
		internal ViewSettings AddIcon { get; set; }
		internal uint InsertMenu { get; set; }
		internal double ToggleToolbox { get; set; }
		internal int DisableTemplate { get; set; }
	}
}
