/*
 * Pairs a uint with a RegistryTree; both are set once in the constructor and are only read
 * afterwards through the two getters.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ContextDictionary
	{
		private uint activeOptions;
		private RegistryTree parentFilter;
		internal ContextDictionary( uint updateOptions, RegistryTree addOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
		}
		internal uint UpdateSelection
		{
			get
			{
				return this.activeOptions;
			}
		}

		internal RegistryTree IncreaseDevice
		{
			get
			{
				return this.parentFilter;
			}
		}
	}

}
