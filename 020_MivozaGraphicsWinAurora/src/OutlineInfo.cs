using System;
#if !MIVOZA_UWP
namespace Mivoza.Graphics.Win.Aurora
{
  /// <summary>
  /// Represents operating system information.
  /// </summary>
  internal static class OutlineInfo
  {
    private static readonly bool isUnix;
    private static readonly bool isWindows;
    private static readonly bool isMac;
    private static readonly bool isLinux;
    private static readonly bool isArm;
    private static readonly bool is64Bit;
    /// <summary>
    /// Static constructor of the <see cref="T:OutlineInfo" /> class.
    /// </summary>
    static OutlineInfo()
    {
      isMac = false;
      isLinux = false;
      isUnix = false;
      isWindows = true;
      isArm = false;
      is64Bit = IntPtr.Size == 8;
    }

    /// <summary>
    /// Indicates whether the current platform is UNIX based. Always returns true for Mac OS.
    /// </summary>
    /// <value>Indicates whether the current platform is UNIX based.</value>
    internal static bool IsUnix
    {
      get
      {
        return isUnix;
      }
    }

    /// <summary>
    /// Indicates whether the current platform is Windows.
    /// </summary>
    internal static bool IsWindows
    {
      get
      {
        return isWindows;
      }
    }

    /// <summary>
    /// Indicates whether the current platform is Mac.
    /// </summary>
    internal static bool IsMac
    {
      get
      {
        return isMac;
      }
    }

    /// <summary>
    /// Indicates whether the current platform is Linux.
    /// </summary>
    internal static bool IsLinux
    {
      get
      {
        return isLinux;
      }
    }

    /// <summary>
    /// Indicates whether the current platform is ARM based.
    /// </summary>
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
#endif
