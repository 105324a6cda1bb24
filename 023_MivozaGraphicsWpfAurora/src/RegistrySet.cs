/*
 * Reports platform flags fixed once in the static constructor. Windows always reads true and Unix,
 * Mac, Linux and ARM always read false, while Is64Bit is measured at run time.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    using System;
    
    
    internal static class RegistrySet {
        
        private static readonly bool isUnix;
        
        private static readonly bool isWindows;
        
        private static readonly bool isMac;
        
        private static readonly bool isLinux;
        
        private static readonly bool isArm;
        
        private static readonly bool is64Bit;
        
        static RegistrySet() {
            isMac = false;
            isLinux = false;
            isUnix = false;
            isWindows = true;
            isArm = false;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this flag reflects
            // the running process rather than the operating system.
            is64Bit = (IntPtr.Size == 8);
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
