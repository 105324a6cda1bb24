/*
 * Owns a native handle that GroupSet.DeployDevice creates from an ImageSite's handle, twelve
 * doubles and an int. The handle is freed once with GroupSet.UpdateGroup, from Dispose or from the
 * finalizer.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class DirectoryProvider : IDisposable
  {
    internal DirectoryProvider(ImageSite activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double activeName, double pathToken, double firstCaption, double managerToken, double rootFont, double messageToken, double indicatorToken, int outputID)
    {
      this.activeColor = GroupSet.DeployDevice(activeColor.firstCancel, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, pathToken, firstCaption, managerToken, rootFont, messageToken, indicatorToken, outputID);
      // A zero handle from DeployDevice is reported as OutOfMemoryException.
      if (this.activeColor == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(255));
      }
    }

    /// <summary>
    /// The firstCancel flag keeps UpdateGroup to one call; the bool argument is not read.
    /// </summary>
    protected virtual void QuoteTeltanex(bool activeColor)
    {
      if (!this.firstCancel)
      {
        if (this.activeColor != IntPtr.Zero)
        {
          GroupSet.UpdateGroup(this.activeColor);
        }
        this.firstCancel = true;
      }
    }

    ~DirectoryProvider()
    {
      QuoteTeltanex(false);
    }
    
    public void Dispose()
    {
      QuoteTeltanex(true);
      GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Raw handle read by ConfigService.DisableStore, DriveFactory.CleanDevice and
    /// EmulatorScope.LoadDisk.
    /// </summary>
    internal IntPtr activeColor;
    private bool firstCancel;
  }
}
