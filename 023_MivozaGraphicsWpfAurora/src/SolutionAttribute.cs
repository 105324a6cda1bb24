/*
 * Owns a native handle that GroupSet.TestDialog creates from two ints. Its methods forward pairs
 * or sets of doubles, or byte and double arrays with their lengths, to GroupSet. The handle is
 * released once with GroupSet.CopyIcon. ConfigService passes its handle in FreeQueue, ListTeltanex
 * and InsertServer.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class SolutionAttribute : IDisposable
  {
    internal SolutionAttribute(int activeColor, int firstCancel)
    {
      this.activeColor = GroupSet.TestDialog(activeColor, firstCancel);
      if (this.activeColor == IntPtr.Zero)
      {
        // A zero handle is reported as OutOfMemoryException.
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(194));
      }
    }
    
    internal void FreeBuilder(double activeColor, double firstCancel)
    {
      GroupSet.UncheckBitmap(this.activeColor, activeColor, firstCancel);
    }

    internal void LoadDisk(double activeColor, double firstCancel)
    {
      GroupSet.ToggleAction(this.activeColor, activeColor, firstCancel);
    }

    internal void CleanDevice(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
      GroupSet.OpenOptions(this.activeColor, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    /// <summary>
    /// No parameter hides the field here, so the handle is what gets passed.
    /// </summary>
    internal void DetachVector()
    {
      GroupSet.ProcessReference(activeColor);
    }

    /// <summary>
    /// Both arrays must be non-null because their lengths are read before the call; each is sent
    /// together with its own length.
    /// </summary>
    internal void CloneCondition(byte[] activeColor, double[] firstCancel)
    {
      GroupSet.GenerateReference(this.activeColor, activeColor, activeColor.Length, firstCancel, firstCancel.Length);
    }

    /// <summary>
    /// Flag-guarded so CopyIcon is not repeated; the bool argument is unused.
    /// </summary>
    protected virtual void QuoteTeltanex(bool activeColor)
    {
      if (!this.firstCancel)
      {
        if (this.activeColor != IntPtr.Zero)
        {
          GroupSet.CopyIcon(this.activeColor);
        }
        this.firstCancel = true;
      }
    }

    ~SolutionAttribute()
    {
      QuoteTeltanex(false);
    }
    
    public void Dispose()
    {
      QuoteTeltanex(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Raw handle; nonzero after construction.
    /// </summary>
    internal IntPtr activeColor;
    private bool firstCancel;
  }
}
