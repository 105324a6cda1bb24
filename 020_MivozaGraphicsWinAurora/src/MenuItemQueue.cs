/*
 * Holds platform flags that are fixed once in the static constructor. Windows is always true, and
 * Unix, Mac, Linux and Arm are always false. Only the 64-bit flag is worked out at run time.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal static class MenuItemQueue
	{
		private static readonly bool isUnix;
		private static readonly bool isWindows;
		private static readonly bool isMac;
		private static readonly bool isLinux;
		private static readonly bool isArm;
		private static readonly bool is64Bit;

		static MenuItemQueue ()
		{
			isMac = false;
			isLinux = false;
			isUnix = false;
			isWindows = true;
			isArm = false;
			// Pointer size is 8 bytes in a 64-bit process, so this flag reflects the running
			// process rather than the machine.
			is64Bit = System.IntPtr.Size == 8;
		}

		internal static bool IsUnix {
			get { return isUnix; }
		}

		internal static bool IsWindows {
			get { return isWindows; }
		}

		internal static bool IsMac {
			get { return isMac; }
		}

		internal static bool IsLinux {
			get { return isLinux; }
		}

		internal static bool IsArm {
			get { return isArm; }
		}

		internal static bool Is64Bit {
			get { return is64Bit; }
		}
	}
}
