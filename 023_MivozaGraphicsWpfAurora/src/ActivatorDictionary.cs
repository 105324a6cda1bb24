/*
 * Reports fixed platform facts that the loader code branches on. The static constructor hard-codes
 * Windows as the only platform and marks the others false, so only the pointer width is measured
 * at run time. The properties are read-only views of these values, which are set once per process.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
  internal static class ActivatorDictionary
  {
      private static readonly bool isUnix;
      private static readonly bool isWindows;
      private static readonly bool isMac;
      private static readonly bool isLinux;
      private static readonly bool isArm;
      private static readonly bool is64Bit;
		static ActivatorDictionary()
		{
      isMac = false;
      isLinux = false;
      isUnix = false;
      isWindows = true;
      isArm = false;
      // A pointer size of 8 bytes means a 64-bit process. Any other size, such as 4, leaves this
      // false.
      is64Bit = IntPtr.Size == 8;
		}

        internal static bool IsUnix
        {
            get { return isUnix; }
        }

        internal static bool IsWindows
        {
            get { return isWindows; }
        }

        internal static bool IsMac
        {
            get { return isMac; }
        }

        internal static bool IsLinux
        {
            get { return isLinux; }
        }

        internal static bool IsArm
        {
            get { return isArm; }
        }

        internal static bool Is64Bit
        {
            get { return is64Bit; }
        }
  }
}
