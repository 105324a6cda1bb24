namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// Represents list of pens/shape outlines
/// </summary>
	internal class ActionOptions
	{
		/// <summary>
		/// Both members are no-ops, and ExtractImage always returns 0 without changing its
		/// arguments.
		/// </summary>
		internal virtual int ExtractImage(ref double activeValues, ref double urlDisposed)
		{
			return 0;
		}

		internal virtual void FindXmlFile(int activeValues)
		{
		}
	};
}
