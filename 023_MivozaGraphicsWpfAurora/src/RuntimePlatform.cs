/*
 * Holds platform and architecture flags, set once in the static constructor. Only Is64Bit is
 * measured, from the pointer size; the rest are constants (Windows true, Unix, Mac, Linux and ARM
 * false), so callers always take their Windows branches.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class RuntimePlatform
    {
        private static readonly bool IsUnixFlag;
        private static readonly bool IsWindowsFlag;
        private static readonly bool IsMacFlag;
        private static readonly bool IsLinuxFlag;
        private static readonly bool IsArmFlag;
        private static readonly bool Is64BitFlag;

        static RuntimePlatform()
        {
            IsMacFlag = false;
            IsLinuxFlag = false;
            IsUnixFlag = false;
            IsWindowsFlag = true;
            IsArmFlag = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            Is64BitFlag = IntPtr.Size == 8;
        }

        internal static bool IsUnix { get { return IsUnixFlag; } }
        internal static bool IsWindows { get { return IsWindowsFlag; } }
        internal static bool IsMac { get { return IsMacFlag; } }
        internal static bool IsLinux { get { return IsLinuxFlag; } }
        internal static bool IsArm { get { return IsArmFlag; } }
        internal static bool Is64Bit { get { return Is64BitFlag; } }
    }
}
