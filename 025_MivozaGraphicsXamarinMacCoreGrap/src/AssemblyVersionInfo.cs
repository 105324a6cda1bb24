using System.Runtime.CompilerServices;
using System.Reflection;

[assembly: System.Reflection.AssemblyVersionAttribute("15.2.0.0")]
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
	/// <summary>
	/// Version strings kept as constants so other code can read them without reflection.
	/// </summary>
	internal class AssemblyVersionInfo {
		private const global::System.String ProductVersion = "15.2.0";

		internal const global::System.String AssemblyVersion = "15.2.0.0";

		internal const global::System.String InformationalVersion = "15.2.0";
	}
}
