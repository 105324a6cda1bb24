using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Base type with overridable coordinate callbacks.
	/// </summary>
	internal class SymbolSite
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolSite"/> class.
		/// </summary>
		public SymbolSite()
		{
		}

		/// <summary>
		/// The base does nothing and returns 0; x and y are left unchanged.
		/// </summary>
		internal virtual int TestActivator(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void CloseDatabase(int value)
		{
			;
		}
	}
}
