/*
 * Exposes platform flags as read-only static properties; Is64Bit is computed once in the static
 * constructor, the rest come from fixed initializers.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class ResourceOptions
    {
        static ResourceOptions()
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this reflects process
            // bitness, not the OS.
            is_64_bit = IntPtr.Size == 8;
        }

        internal static bool IsUnix
        {
            get { return is_unix; }
        }

        internal static bool IsWindows
        {
            get { return is_windows; }
        }

        internal static bool IsMac
        {
            get { return is_macosx; }
        }

        internal static bool IsLinux
        {
            get { return is_linux; }
        }
        internal static bool IsArm
        {
            get { return is_arm; }
        }

        internal static bool Is64Bit
        {
            get { return is_64_bit; }
        }

        /// <summary>
        /// These values are constant, so IsWindows is true and the other flags are false on any
        /// machine.
        /// </summary>
        private static readonly bool is_unix = false;
        private static readonly bool is_windows = true;
        private static readonly bool is_macosx = false;
        private static readonly bool is_linux = false;
        private static readonly bool is_arm = false;

        private static readonly bool is_64_bit;
    }
}
