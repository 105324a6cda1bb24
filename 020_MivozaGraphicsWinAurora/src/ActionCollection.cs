using System;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Provides helper methods related to native OS.
    /// </summary>
    internal static class ActionCollection
    {
        /// <summary>
        /// Each flag is set once in the static constructor and is never changed afterwards.
        /// </summary>
        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;

        /// <summary>
        /// The operating system and processor flags are fixed for this Windows build. Only the
        /// 64-bit flag is computed at run time.
        /// </summary>
        static ActionCollection()
        {
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;
            isArm = false;

            // IntPtr.Size is 8 only in a 64-bit process, so a 32-bit process on 64-bit Windows
            // keeps the default false.
            if (IntPtr.Size == 8)
            {
                is64Bit = true;
            }
        }

        /// <summary>
        /// Identifies Unix OS.
        /// </summary>
        internal static bool IsUnix
        {
            get
            {
                return isUnix;
            }
        }

        /// <summary>
        /// Identifies Windows OS.
        /// </summary>
        internal static bool IsWindows
        {
            get
            {
                return isWindows;
            }
        }

        /// <summary>
        /// Identifies Mac OS.
        /// </summary>
        internal static bool IsMac
        {
            get
            {
                return isMac;
            }
        }

        /// <summary>
        /// Identifies Linux OS.
        /// </summary>
        internal static bool IsLinux
        {
            get
            {
                return isLinux;
            }
        }

        /// <summary>
        /// Indentifies ARM architecture.
        /// </summary>
        internal static bool IsArm
        {
            get
            {
                return isArm;
            }
        }

        /// <summary>
        /// Indentifies 64-bit architecture.
        /// </summary>
        internal static bool Is64Bit
        {
            get
            {
                return is64Bit;
            }
        }
    }
}
