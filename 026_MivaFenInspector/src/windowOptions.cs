using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// An ordered collection of EmulatorFactory items, constructible only within this assembly.
	/// </summary>
	public class WindowOptions : Collection<EmulatorFactory>
	{
		internal WindowOptions()
		{
		}
	}
}
