/*
 * Reports fixed platform flags for this Windows build; only Is64Bit is worked out at run time.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class BitmapManager
    {
        internal static bool IsUnix { get { return false; } }
        internal static bool IsWindows { get { return true; } }
        internal static bool IsMac { get { return false; } }

        internal static bool IsLinux { get { return false; } }
        internal static bool IsArm { get { return false; } }
        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
        /// </summary>
        internal static bool Is64Bit { get { return IntPtr.Size == 8; } }
    }
}
