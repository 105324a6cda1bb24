/*
 * Exposes platform flags through read-only static properties. The static constructor sets them
 * once, before first use.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class ComponentDictionary
    {
        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;

        /// <summary>
        /// All flags except Is64Bit are fixed values describing Windows on a non-ARM processor.
        /// Is64Bit is the only one read at run time.
        /// </summary>
        static ComponentDictionary()
        {
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;
            isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this flag reflects
            // the running process, not the machine.
            is64Bit = System.IntPtr.Size == 8;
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
