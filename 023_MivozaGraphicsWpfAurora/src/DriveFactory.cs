/*
 * Owns a native handle that GroupSet.OrderDirectory builds from a SymbolEditor's four-double
 * struct and one double. Its methods forward that handle, plus numbers, arrays or another
 * wrapper's handle, to GroupSet. The handle is released once with GroupSet.ChangeOptions.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class DriveFactory : IDisposable
  {
    /// <summary>
    /// The AssistantManager struct is passed by value, so later changes to the SymbolEditor do not
    /// reach this handle through this call.
    /// </summary>
    internal DriveFactory(SymbolEditor activeColor, double firstCancel)
    {
      this.activeColor = GroupSet.OrderDirectory(activeColor.activeColor, firstCancel);
      if (this.activeColor == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(322));
      }
    }

    internal void FreeBuilder(double activeColor, double firstCancel, double logLength, double timerCount)
    {
      GroupSet.ReplaceClient(this.activeColor, activeColor, firstCancel, logLength, timerCount);
    }

    internal void LoadDisk(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader, double[] activeName, int pathToken, int firstCaption, double managerToken)
    {
      // The length is computed here so that a null array is sent with count 0; the array itself is
      // passed on unchanged, null or not.
      int rootFont = activeName != null ? activeName.Length : 0;
      GroupSet.BuildIcon(this.activeColor, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName, rootFont, pathToken, firstCaption, managerToken);
    }

    /// <summary>
    /// The DirectoryProvider must be non-null, since its handle field is read directly.
    /// </summary>
    internal void CleanDevice(DirectoryProvider activeColor)
    {
      GroupSet.QuoteAssembly(this.activeColor, activeColor.activeColor);
    }
    
    /// <summary>
    /// Flag-guarded release: ChangeOptions runs at most once and never with a zero handle.
    /// </summary>
    protected virtual void QuoteTeltanex(bool activeColor)
    {
      if (!this.firstCancel)
      {
        if (this.activeColor != IntPtr.Zero)
        {
          GroupSet.ChangeOptions(this.activeColor);
        }
        this.firstCancel = true;
      }
    }

    ~DriveFactory()
    {
      QuoteTeltanex(false);
    }
    
    public void Dispose()
    {
      QuoteTeltanex(true);
      GC.SuppressFinalize(this);
    }   

    /// <summary>
    /// Raw handle read by ConfigService.FreeQueue and ConfigService.InsertServer.
    /// </summary>
    internal IntPtr activeColor;
    private bool firstCancel;
  }
}
