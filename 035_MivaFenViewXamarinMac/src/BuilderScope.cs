using CoreGraphics;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Holds some useful constant values
	/// </summary>
	internal class BuilderScope
	{
		private const string Version = "14.0.6";

		internal const string VersionRevision = "14.0.6.0";

		internal const string VersionRevisionBuild = "14.0.6";
	}
}
