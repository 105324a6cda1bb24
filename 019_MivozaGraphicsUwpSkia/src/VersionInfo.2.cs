using System;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	///     Version numbers of this assembly.
	/// </summary>
	internal class VersionInfo
	{
		private const string ProductVersion = "13.2.2";
		internal const string AssemblyVersion = "13.2.2.0";
		internal const string FileVersion = "13.2.2";
	}
}
