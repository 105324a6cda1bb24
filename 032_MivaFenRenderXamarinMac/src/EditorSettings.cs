/*
 * Declares overridable hooks with empty default bodies, so a subclass overrides only the calls it
 * needs and calling them on this base type does nothing.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class EditorSettings
	{
		/// <summary>
		/// Curves to.
		/// </summary>
		/// <param name="x2">The x2.</param>
		/// <param name="y2">The y2.</param>
		/// <param name="c">The c.</param>
		internal virtual void OrderDialog(double x2, double y2, int c)
		{
		}

		/// <summary>
		/// Closes this instance.
		/// </summary>
		/// <param name="c">The c.</param>
		internal virtual void ConnectAssembly(int c)
		{
		}

		/// <summary>
		/// Gets the next.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		internal virtual int AttachEmulator(ref double x, ref double y)
		{
			// The default returns 0 and leaves x and y untouched.
			return 0;
		}

		/// <summary>
		/// Starts this instance.
		/// </summary>
		internal virtual void IncreaseStub()
		{
		}
	}
}
