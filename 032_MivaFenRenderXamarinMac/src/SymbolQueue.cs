namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Linear image filter of radius 1.
	/// </summary>
	internal class SymbolQueue : ImageResolver
	{
		internal SymbolQueue()
		{
			// Radius 1 gives a diameter of 2 in GroupEditor.
			versionMap = 1.0;
		}

		internal override double AttachAction(double x)
		{
			// Weight falls from 1 at distance 0 to 0 at distance 1.
			return 1.0 - x;
		}
	}
}
