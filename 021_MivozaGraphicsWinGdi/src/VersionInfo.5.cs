/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class VersionInfo
	{
		const string ProductVersion = "15.0.0";

		internal const string AssemblyVersion = "15.0.0.0";

		internal const string FileVersion = "15.0.0";
	}
}
