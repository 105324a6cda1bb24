/*
 * Reports the platform as fixed values: Windows is always true and Mac, Linux, Unix and Arm always
 * false, so only Is64Bit varies.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class OptionsOptions
    {
        static readonly bool isMac = false;
        static readonly bool isLinux = false;
        static readonly bool isUnix = false;
        static readonly bool isWindows = true;
        static readonly bool isArm = false;
        /// <summary>
        /// Follows the process, not the OS: a 32-bit process on a 64-bit system reports false.
        /// </summary>
        static readonly bool is64Bit = IntPtr.Size == 8;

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
