/*
 * Version constants: LibraryVersion appends a fourth part to the shared string, and
 * AssemblyFileVersion uses it as is.
 */
using System.Reflection;
using System.Runtime.CompilerServices;


namespace MivaFen.Render.Xamarin.Android
{
	///<summary>
	/// Manages the MivaFen.Render.Xamarin.Android assembly version.
	///</summary>
	class SymbolLoader
	{
		const string MajorMinorVersion = "15.2.0";
		internal const string LibraryVersion = MajorMinorVersion + ".0";
		internal const string AssemblyFileVersion = MajorMinorVersion;
	}
}
