/*
 * Exposes the assembly and product version strings as compile-time constants.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class VersionInfo
	{
		private const string Version = "15.3.2";

		internal const string AssemblyVersion = "15.3.2.0";

		internal const string ProductVersion = "15.3.2";
	}
}
