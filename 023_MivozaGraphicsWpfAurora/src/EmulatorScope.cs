/*
 * Owns a native handle that GroupSet.ViewStream creates from a SymbolEditor's colour struct. It
 * forwards four doubles or a DirectoryProvider's handle to GroupSet, and releases the handle once
 * with GroupSet.EnablePage.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class EmulatorScope : IDisposable
  {
    /// <summary>
    /// Set after the first release so EnablePage is not called twice.
    /// </summary>
    private bool firstCancel;
    
    internal EmulatorScope(SymbolEditor activeColor)
    {
      this.activeColor = GroupSet.ViewStream(activeColor.activeColor);
      if (this.activeColor == IntPtr.Zero)
      {
        // A zero handle is reported as OutOfMemoryException.
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(1));
      }
    }
    
    internal void FreeBuilder(double activeColor, double firstCancel, double logLength, double timerCount)
    {
      GroupSet.LoadMenu(this.activeColor, activeColor, firstCancel, logLength, timerCount);
    }

    /// <summary>
    /// The DirectoryProvider must be non-null.
    /// </summary>
    internal void LoadDisk(DirectoryProvider activeColor)
    {
      GroupSet.ReduceNetwork(this.activeColor, activeColor.activeColor);
    }

    /// <summary>
    /// The bool argument is unused; both Dispose and the finalizer take the same path.
    /// </summary>
    protected virtual void QuoteTeltanex(bool activeColor)
    {
      if (!this.firstCancel)
      {
        if (this.activeColor != IntPtr.Zero)
        {
          GroupSet.EnablePage(this.activeColor);
        }
        this.firstCancel = true;
      }
    }

    ~EmulatorScope()
    {
      QuoteTeltanex(false);
    }
    
    public void Dispose()
    {
      QuoteTeltanex(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Raw handle read by ConfigService.ListTeltanex.
    /// </summary>
    internal IntPtr activeColor;
  }
}
