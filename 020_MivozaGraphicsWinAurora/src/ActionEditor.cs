/*
 * Reports fixed platform flags for the rest of the assembly: it always reports Windows and never
 * Unix, Mac, Linux or Arm. Only the 64-bit flag is measured, once, when the process loads the
 * type.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class ActionEditor
    {
        static readonly bool isUnix = false;

        static readonly bool isWindows = true;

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

        static readonly bool isMac = false;
        static readonly bool isLinux = false;
        static readonly bool isArm = false;

        /// <summary>
        /// A pointer size of 8 bytes means a 64-bit process, so this is false in a 32-bit process
        /// even on a 64-bit system.
        /// </summary>
        static readonly bool is64Bit = System.IntPtr.Size == 8;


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
