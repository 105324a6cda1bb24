/*
 * Holds the product, assembly and file version strings as compile-time constants; the assembly
 * version has four parts.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class VersionInfo
    {
		#region Assembly Attribute Methods
private const String ProductVersion = "14.0.6"; internal const String AssemblyVersion = "14.0.6.0"; internal const String FileVersion = "14.0.6";
		#endregion
    }
}
