/*
 * Holds the version strings as compile-time constants and defines an attribute whose constructor
 * takes one string and stores nothing.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
	#region VersionInfo Class

	internal class VersionInfo
	{
		private const string ProductVersion = "15.4.1";
		internal const string AssemblyVersion = "15.4.1.0";
		internal const string FileVersion = "15.4.1";
	}

	#endregion
}
namespace Mivoza.Graphics.Wpf.Skia
{
	#region AssemblyInfoAttribute Class

	#pragma warning disable CA1813 // Avoid unsealed attributes
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
	#endregion
}
