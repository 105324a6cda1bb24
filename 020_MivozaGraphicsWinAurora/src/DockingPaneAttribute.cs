/*
 * Holds fixed platform flags for the native-loading code. The static constructor sets Windows to
 * true, sets Unix, Mac, Linux and Arm to false, and takes Is64Bit from the pointer size.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class DockingPaneAttribute
    {
        static DockingPaneAttribute()
        {
            r_isUnix =
                r_isMac =
                r_isLinux = false;
            r_isWindows = true;
            r_isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this flag reflects
            // the process, not the machine.
            r_is64Bit = IntPtr.Size == 8;
        }

        #region Framework Flags

        internal static bool IsUnix
        {
            get { return r_isUnix; }
        }
        private static readonly bool r_isUnix;

        internal static bool IsWindows
        {
            get { return r_isWindows; }
        }
        private static readonly bool r_isWindows;

        internal static bool IsMac
        {
            get { return r_isMac; }
        }
        private static readonly bool r_isMac;

        internal static bool IsLinux
        {
            get { return r_isLinux; }
        }
        private static readonly bool r_isLinux;

        internal static bool IsArm
        {
            get { return r_isArm; }
        }
        private static readonly bool r_isArm;

        internal static bool Is64Bit
        {
            get { return r_is64Bit; }
        }
        private static readonly bool r_is64Bit;

        #endregion
    }
}
