/*
 * Holds two boolean flags behind read-write properties, plus a provider reference and an
 * eight-element int array exposed read-only.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class RegistryList
	{
		private bool firstOption;

		private bool secondOption;

		private EmulatorProvider provider;

		private int[] values;

		// The parameterless constructor of the class MivaFen.Xamarin.Mac.RegistryList.
		internal RegistryList()
		{
			this.values = new int[8];
			this.provider = null;
		}

		internal bool FreePane
		{
			get
			{
				return this.firstOption;
			}
			set
			{
				this.firstOption = value;
			}
		}

		internal bool DeleteNetwork
		{
			get
			{
				return this.secondOption;
			}
			set
			{
				this.secondOption = value;
			}
		}

		internal EmulatorProvider ToggleBuilder
		{
			get
			{
				return this.provider;
			}
		}

		/// <summary>
		/// Returns the same array instance every time, so writes by callers change this object's
		/// state.
		/// </summary>
		internal int[] InsertNetwork
		{
			get
			{
				return this.values;
			}
		}
	}
}
