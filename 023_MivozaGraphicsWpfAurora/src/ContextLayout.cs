namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Platform flags are fixed constants here: Windows only, never ARM. Only bitness is detected,
    /// from the pointer size (8 bytes means 64-bit).
    /// </summary>
    internal static class ContextLayout
    {
        private static readonly bool isUnix = false;
        private static readonly bool isWindows = true;
        private static readonly bool isMac = false;
        private static readonly bool isLinux = false;
        private static readonly bool isArm = false;
        private static readonly bool is64Bit = (System.IntPtr.Size == 8);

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
