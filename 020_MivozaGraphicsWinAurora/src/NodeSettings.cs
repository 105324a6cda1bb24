/*
 * Exposes fixed platform flags, with Windows set and the Mac, Linux, Unix and ARM flags set false,
 * plus a 64-bit flag computed once when the type is first used.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class NodeSettings
    {
        static readonly bool isMac = false;
        static readonly bool isLinux = false;
        static readonly bool isUnix = false;
        static readonly bool isWindows = true;
        static readonly bool isArm = false;
        static readonly bool is64Bit;

        static NodeSettings()
        {
            // A pointer is 8 bytes in a 64-bit process and 4 in a 32-bit one, so this reports the
            // running process, not the machine.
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
