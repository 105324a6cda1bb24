using System;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Version information of the assembly.
	/// </summary>
	internal class VersionInfo
	{
		/// <summary>
		/// Kept in step with AssemblyVersion and FileVersion below; only the first three parts
		/// appear here.
		/// </summary>
		private const string Version = "15.3.0";

		internal const string AssemblyVersion = "15.3.0.0";

		internal const string FileVersion = "15.3.0";
	}
}
