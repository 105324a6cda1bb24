/*
 * Base holder for a RegistryInfo, fixed at construction and read through RegisterSymbol, plus one
 * untyped object slot that callers may read and replace.
 */
namespace MivaFen.View.Wpf
{
	internal class DatabaseStack
	{
		internal DatabaseStack(RegistryInfo registryInfo)
		{
			this.currentManager = registryInfo;
		}

		internal RegistryInfo RegisterSymbol
		{
			get
			{
				return this.currentManager;
			}
		}

		internal object RemoveStream
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}

		protected RegistryInfo currentManager;

		protected object parentAddress;
	}
}
