using System;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Static class that provides information about
    /// operating system and process architecture.
    /// </summary>
    internal static class DirectoryAttribute
    {

		private static readonly bool isUnix;

		private static readonly bool isWindows;

		private static readonly bool isMac;

		/// <summary>
		/// Platform values are fixed at type initialization and never change afterwards.
		/// </summary>
		static DirectoryAttribute()
		{
			isMac = false;
			isLinux = false;
			isUnix = false;
			isWindows = true;
			isArm = false;
			// Pointer size of 8 bytes means a 64-bit process; 4 means 32-bit.
			is64Bit = ((System.IntPtr.Size == 8) == true);
		}

		/// <summary>
		/// Returns a boolean value that indicates if the current OS is a Unix-based OS.
		/// </summary>
		internal static bool IsUnix
    	{
        	get { return isUnix; }
    	}

		/// <summary>
		/// Returns a boolean value that indicates if the current OS is Windows.
		/// </summary>
		internal static bool IsWindows
    	{
        	get { return isWindows; }
    	}

		/// <summary>
		/// Returns a boolean value that indicates if the current OS is Mac OS.
		/// </summary>
		internal static bool IsMac
    	{
        	get { return isMac; }
    	}

		/// <summary>
		/// Returns a boolean value that indicates if the current OS is Linux.
		/// </summary>
		internal static bool IsLinux
    	{
        	get { return isLinux; }
    	}

		/// <summary>
		/// Returns a boolean value that indicates if the current process is arm.
		/// </summary>
		internal static bool IsArm
    	{
        	get { return isArm; }
    	}

		private static readonly bool isLinux;

		private static readonly bool isArm;

		private static readonly bool is64Bit;

		/// <summary>
		/// Returns a boolean value that indicates if the current process is 64 bits.
		/// </summary>
		internal static bool Is64Bit
    	{
        	get { return is64Bit; }
    	}
    }
}
