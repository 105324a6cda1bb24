/*
 * Reports fixed platform flags: Windows is always true and Unix, Mac, Linux and Arm are always
 * false. Only Is64Bit is checked when the program runs.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    static class ToolboxFactory
    {
        internal static bool IsUnix
        {
            get
            {
                return false;
            }
        }

        internal static bool IsWindows
        {
            get
            {
                return true;
            }
        }

        internal static bool IsMac
        {
            get
            {
                return false;
            }
        }

        internal static bool IsLinux
        {
            get
            {
                return false;
            }
        }

        internal static bool IsArm
        {
            get
            {
                return false;
            }
        }

        internal static bool Is64Bit
        {
            get
            {
                // A pointer is 8 bytes in a 64-bit process and 4 in a 32-bit one.
                return IntPtr.Size == 8;
            }
        }
    }
}
