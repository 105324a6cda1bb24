/*
 * Reports fixed platform facts through read-only properties. The static constructor sets each
 * backing field once, hard-coding Windows as true and Unix, Mac, Linux and Arm as false, so those
 * answers do not depend on the machine the code runs on.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Platform and operating system detection.
    /// </summary>
    internal static class PartitionOptions
    {
        private static readonly bool addressDisposed;
        private static readonly bool parentSession;
        private static readonly bool urlDisposed;
        private static readonly bool categoryPosition;
        private static readonly bool addressLength;
        private static readonly bool versionDisposed;

        static PartitionOptions()
        {
            urlDisposed = false;
            categoryPosition = false;
            addressDisposed = false;
            parentSession = true;

            addressLength = false;

            // This is the only value measured at run time. A pointer is 8 bytes in a 64-bit
            // process, so Is64Bit reflects the process bitness, and a 32-bit process on a 64-bit
            // OS reports false.
            versionDisposed = System.IntPtr.Size == 8;
        }

        internal static bool IsUnix
        {
            get
            {
                return addressDisposed;
            }
        }

        internal static bool IsWindows
        {
            get
            {
                return parentSession;
            }
        }

        internal static bool IsMac
        {
            get
            {
                return urlDisposed;
            }
        }

        internal static bool IsLinux
        {
            get
            {
                return categoryPosition;
            }
        }

        internal static bool IsArm
        {
            get
            {
                return addressLength;
            }
        }

        internal static bool Is64Bit
        {
            get
            {
                return versionDisposed;
            }
        }
    }
}
