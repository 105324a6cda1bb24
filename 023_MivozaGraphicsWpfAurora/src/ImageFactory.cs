/*
 * Holds fixed platform flags, set once in the static constructor and exposed through read-only
 * properties. Every flag is a constant describing a Windows, non-ARM host except the 64-bit flag,
 * which is measured at run time.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class ImageFactory
    {
        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;

        static ImageFactory()
        {
            isMac = false;
            isLinux = false;
            isUnix = false; // assume Windows
            isWindows = true;
            isArm = false;
            // A native pointer is 8 bytes only in a 64-bit process, so this flag reflects the
            // bitness of the running process rather than that of the operating system.
            is64Bit = (System.IntPtr.Size == 8);
        }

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
