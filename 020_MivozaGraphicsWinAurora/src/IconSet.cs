/*
 * Holds platform flags that are set once in the static constructor and exposed through read-only
 * properties. Only the 64-bit flag is measured at run time.
 */
using System;


namespace Mivoza.Graphics.Win.Aurora
{
    internal static class IconSet
    {
        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;
        /// <summary>
        /// Every flag except is64Bit is a literal, so IsWindows always returns true and IsUnix,
        /// IsMac, IsLinux and IsArm always return false.
        /// </summary>
        static IconSet()
        {
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;
            isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this reports the
            // process's bitness.
            is64Bit = IntPtr.Size == 8;
        }

        internal static bool IsUnix
        {
            get
            {
                return isUnix;
            }
        }

        internal static bool IsWindows
        {
            get
            {
                return isWindows;
            }
        }

        internal static bool IsMac
        {
            get
            {
                return isMac;
            }
        }

        internal static bool IsLinux
        {
            get
            {
                return isLinux;
            }
        }

        internal static bool IsArm
        {
            get
            {
                return isArm;
            }
        }

        internal static bool Is64Bit
        {
            get
            {
                return is64Bit;
            }
        }
    }
}
