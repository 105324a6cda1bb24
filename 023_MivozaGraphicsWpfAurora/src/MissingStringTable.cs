// Stand-in: the Aurora backend (AuroraRenderer, the native wrappers in AuroraGraphics.cs/AuroraPen.cs and
// AuroraNative, which binds the native library's entry points) reads the library file name, the entry-point
// names, the capability keys and its messages through a hidden string table by number. That table and its
// reader WindowProvider are not shipped with this part; the call throws instead.
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal static class WindowProvider
	{
		internal static string BatchBuildMethod(int id)
		{
			throw new NotSupportedException("The string table " + id + " reads from is not shipped with this part.");
		}
	}
}
