/*
 * Version strings for this assembly, kept as constants in one place.
 */
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	class DeploymentTable
	{
		const string ProductVersion = "15.3.3";
		internal const string AssemblyVersion = "15.3.3.0";
		internal const string FileVersion = "15.3.3";
	}
}
