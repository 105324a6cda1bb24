using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Base type with overridable coordinate callbacks.
	/// </summary>
	internal class ConfigScope
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ConfigScope()
		{
		}

		#endregion

		#region public

		/// <summary>
		/// The base implementations do nothing and return 0; derived types override the hooks they
		/// need.
		/// </summary>
		internal virtual void SaveDisk(double x, double y, int value)
		{
			;
		}
		
		internal virtual void DisableTextFile(int value)
		{
			;
		}

		internal virtual int RemoveIcon(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void CopyPane()
		{
			;
		}

		#endregion
	}
}
