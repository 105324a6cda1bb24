using Mivoza.Graphics.Wpf.Skia;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// The three constants hold the same version; change them together.
	/// </summary>
	internal class ToolbarConverter
	{
		private const string shortVersion = "14.0.1";
		internal const string nextNode = "14.0.1.0";
internal const string currentData = "14" + "." + "0" + "." + "1";
	}
}
