/*
 * Holds fixed platform flags that the static constructor sets once and read-only properties
 * expose. Every flag except the 64-bit one is a constant, so callers always see a Windows,
 * non-ARM, non-Unix environment.
 */
namespace Mivoza.Graphics.Win.Aurora {
    internal static class MenuItemSerializer {
        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;
        /// <summary>
        /// Runs once before any member is first used, so each property returns the same value for
        /// the life of the process.
        /// </summary>
        static MenuItemSerializer()
        {
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;
            isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this flag describes
            // the running process rather than the machine.
            is64Bit = (System.IntPtr.Size == 8);
        }
        internal static bool IsUnix {
            get {
                return isUnix;
            }
        }
        internal static bool IsWindows {
            get {
                return isWindows;
            }
        }
        internal static bool IsMac {
            get {
                return isMac;
            }
        }
        internal static bool IsLinux {
            get {
                return isLinux;
            }
        }
        internal static bool IsArm {
            get {
                return isArm;
            }
        }
        internal static bool Is64Bit {
            get {
                return is64Bit;
            }
        }
    }
}
