/*
 * Holds two float coordinates and an int flag value in internal fields.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistrySite
	{
		/// <summary>
		/// The x
		/// </summary>
		internal float lineInstance;

		/// <summary>
		/// The y
		/// </summary>
		internal float sessionMap;

		/// <summary>
		/// The flags
		/// </summary>
		internal int versionInitialized;

		/// <summary>
		/// Prevents a default instance of the <see cref="RegistrySite"/> class from being created.
		/// </summary>
		private RegistrySite()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistrySite"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="flags">The flags.</param>
		private RegistrySite(float x, float y, int flags = 0)
		{
			// Both constructors are private and the class creates no instance itself, so code
			// outside it cannot build one; flags defaults to 0.
			this.lineInstance = x;
			this.sessionMap = y;
			this.versionInitialized = flags;
		}
	}
}
