/*
 * Holds platform facts fixed once in the static constructor. Windows is set true and Mac, Linux,
 * Unix and ARM false unconditionally, so every platform branch in LibraryLoader takes the Windows
 * path. Only the 64-bit flag is measured at run time.
 */
using System;

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class PlatformFlags
    {
        static readonly bool isUnix;
        static readonly bool isWindows;
        static readonly bool isMac;
        static readonly bool isLinux;
        static readonly bool isArm;
        static readonly bool is64Bit;

        static PlatformFlags()
        {
            isMac = false;
            isLinux = false;

            isUnix = false;
            isWindows = true;
            isArm = false;

            // IntPtr is 8 bytes in a 64-bit process and 4 in a 32-bit one.
            is64Bit = IntPtr.Size == 8;
        }

        internal static bool IsUnix { get { return isUnix; } }
        internal static bool IsWindows { get { return isWindows; } }
        internal static bool IsMac { get { return isMac; } }
        internal static bool IsLinux { get { return isLinux; } }
        internal static bool IsArm { get { return isArm; } }
        internal static bool Is64Bit { get { return is64Bit; } }
    }
}
#pragma warning restore 1591
