/*
 * Reports fixed platform flags: Windows is always true and Mac, Linux, Unix and Arm are always
 * false. Only the 64-bit flag is computed, once, during type initialization.
 */
using System;
using Microsoft.Win32;


namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Contains information about the OS and Bit version.
	/// </summary>
  internal static class StoreInfo
  {
    #region Privates

    static readonly bool isWindows = true;
    static readonly bool isMac = false;
    static readonly bool isLinux = false;
    static readonly bool isUnix = false;
    static readonly bool isArm = false;
    /// <summary>
    /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this describes the running
    /// process rather than the OS.
    /// </summary>
    static readonly bool is64Bit = IntPtr.Size == 8;
    #endregion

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
