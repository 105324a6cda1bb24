/*
 * Exposes fixed platform flags through read-only static properties. The static constructor sets
 * the OS and Arm flags to constants, with Windows true and the others false, and measures only the
 * 64-bit flag at run time. Every property simply returns its readonly field, so no value changes
 * after type initialization.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class PluginLayout
    {

        private static readonly bool isMac;
        private static readonly bool isUnix;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;
        private static readonly bool isWindows;

        static PluginLayout()
        {
            isMac = false;
            isUnix = false;
            isLinux = false;
            isWindows = true;
            isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this flag reports the
            // bitness of the running process, not of the operating system.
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
