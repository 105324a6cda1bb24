/*
 * Owns a native handle created in one of three ways: from four corner coordinates, from an
 * external pointer plus coordinates, or from another ImageSite plus coordinates. Each constructor
 * stores two spans, the differences between the third and first and between the fourth and second
 * coordinate, along with a code of 4 or 1 chosen by a bool. Other wrappers read the handle field,
 * and the handle is freed once with GroupSet.SplitReference.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class ImageSite : IDisposable
  {
    /// <summary>
    /// Defaults the flag to true, so the handle comes from LoadDrive and the code is 4.
    /// </summary>
    internal ImageSite(int activeColor, int firstCancel, int logLength, int timerCount)
      : this(activeColor, firstCancel, logLength, timerCount, true)
    {
    }

    internal ImageSite(int activeColor, int firstCancel, int logLength, int timerCount, bool wrapperInstance)
    {
      // The spans come from the corners: (0, 0, 640, 480) stores logLength 640 and timerCount 480.
      this.logLength = logLength - activeColor;
      this.timerCount = timerCount - firstCancel;

      if (wrapperInstance)
      {
        this.activeColor = 4;
        this.firstCancel = GroupSet.LoadDrive(activeColor, firstCancel, logLength, timerCount);
      }
      else
      {
        this.activeColor = 1;
        this.firstCancel = GroupSet.SearchStream(activeColor, firstCancel, logLength, timerCount);
      }
      if (this.firstCancel == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(381));
      }
    }

    /// <summary>
    /// The pointer argument reaches only AllocateBookmark; when windowHeader is false it is ignored
    /// and SearchStream gets the four ints.
    /// </summary>
    internal ImageSite(IntPtr activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance, bool windowHeader)
    {
      this.logLength = timerCount - firstCancel;
      this.timerCount = wrapperInstance - logLength;

      if (windowHeader)
      {
        this.activeColor = 4;
        this.firstCancel = GroupSet.AllocateBookmark(activeColor, firstCancel, logLength, timerCount, wrapperInstance);
      }
      else
      {
        this.activeColor = 1;
        this.firstCancel = GroupSet.SearchStream(firstCancel, logLength, timerCount, wrapperInstance);
      }
      
      if (this.firstCancel == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(381));
      }
    }

    /// <summary>
    /// The source ImageSite must be non-null. Its code is copied, and the new handle comes from
    /// AddSelection on the source's handle.
    /// </summary>
    internal ImageSite(ImageSite activeColor, int firstCancel, int logLength, int timerCount, int wrapperInstance)
    {
      this.activeColor = activeColor.activeColor;
      this.logLength = timerCount - firstCancel;
      this.timerCount = wrapperInstance - logLength;

      this.firstCancel = GroupSet.AddSelection(activeColor.firstCancel, firstCancel, logLength, timerCount, wrapperInstance);
      if (this.firstCancel == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(381));
      }
    }

    /// <summary>
    /// Sends the stored spans as the last two arguments, whereas CloneCondition lets the caller
    /// supply them to the same ProcessComponent call.
    /// </summary>
    internal void DetachVector(int activeColor, int firstCancel)
    {
      GroupSet.ProcessComponent(this.firstCancel, activeColor, firstCancel, logLength, timerCount);
    }

    internal void CloneCondition(int activeColor, int firstCancel, int logLength, int timerCount)
    {
      GroupSet.ProcessComponent(this.firstCancel, activeColor, firstCancel, logLength, timerCount);
    }

    /// <summary>
    /// The byte array goes to ViewPage unchanged; its length is not checked here.
    /// </summary>
    internal void RemoveVector(byte[] activeColor)
    {
      GroupSet.ViewPage(firstCancel, activeColor);
    }

    internal void ClearLine(byte[] activeColor)
    {
      GroupSet.CloseView(firstCancel, activeColor);
    }

    /// <summary>
    /// The wrapperInstance field is the released flag; the bool argument is not read.
    /// </summary>
    protected virtual void CleanDevice(bool activeColor)
    {
      if (!this.wrapperInstance)
      {
        if (this.firstCancel != IntPtr.Zero)
        {
          GroupSet.SplitReference(this.firstCancel);
        }
        this.wrapperInstance = true;
      }
    }

    ~ImageSite()
    {
      CleanDevice(false);
    }
    
    public void Dispose()
    {
      CleanDevice(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 4 on the default path and 1 otherwise; the copy constructor carries it over.
    /// </summary>
    private int activeColor;
    internal IntPtr firstCancel;
    /// <summary>
    /// Spans computed by the constructors; ConfigService reads the handle, and DetachVector sends
    /// these spans.
    /// </summary>
    internal int logLength, timerCount;
    private bool wrapperInstance;
  }
}
