/*
 * Exposes platform and bitness as read-only static flags. The operating-system and architecture
 * flags are fixed at type initialization. The 64-bit flag is measured from the running process.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class ActivityLoader
    {
        private static readonly bool isUnix = false;
        private static readonly bool isWindows = true;
        private static readonly bool isMac = false;
        private static readonly bool isLinux = false;
        private static readonly bool isArm = false;

        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this describes the
        /// process rather than the machine.
        /// </summary>
        private static readonly bool is64Bit = IntPtr.Size == 8;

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
