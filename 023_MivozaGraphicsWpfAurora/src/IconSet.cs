/*
 * Exposes fixed platform flags as static read-only properties: the static constructor reports
 * Windows only, with no Unix, Mac, Linux or ARM, and sets the 64-bit flag when pointers are eight
 * bytes wide.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal static class IconSet
	{
		private static readonly bool isUnix;

		private static readonly bool isWindows;

		private static readonly bool isMac;

		private static readonly bool isLinux;

		private static readonly bool isArm;

		private static readonly bool is64Bit;

		internal static bool IsUnix => isUnix;

		internal static bool IsWindows => isWindows;

		internal static bool IsMac => isMac;

		internal static bool IsLinux => isLinux;

		internal static bool IsArm => isArm;

		internal static bool Is64Bit => is64Bit;

		static IconSet()
		{
			isMac = false;
			isLinux = false;
			isUnix = false;
			isWindows = true;
			isArm = false;
			is64Bit = IntPtr.Size == 8;
		}
	}
}
