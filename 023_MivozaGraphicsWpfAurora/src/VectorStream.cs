/*
 * Reports platform facts through read-only static properties whose values are fixed once in the
 * static constructor. The operating-system flags are constant, with Windows true and Unix, Mac and
 * Linux false. The Arm flag is always false. Only the 64-bit flag is measured at run time, so
 * callers can branch on pointer width.
 */
using System.Runtime.CompilerServices;
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class VectorStream
    {
        private static readonly bool isUnix; 
        private static readonly bool isWindows;

        private static readonly bool isMac; 
        private static readonly bool isLinux; 
        private static readonly bool isArm;

        private static readonly bool is64Bit;

        static VectorStream()
        {
            #region UnixOrWindows

            // These values are assigned directly rather than detected, so they stay the same on
            // every machine.
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;

            #endregion

            #region Arm

            isArm = false;

            #endregion

            #region X32X64

            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. The flag therefore
            // reflects the running process, not the operating system.
            is64Bit = (System.IntPtr.Size == 8);

            #endregion
        }

        #region UnixOrWindows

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

        #endregion

        #region Arm

        internal static bool IsArm
        {
            get { return isArm; }
        }

        #endregion

        #region X32X64

        internal static bool Is64Bit
        {
            get { return is64Bit; }
        }

        #endregion
    }
}
