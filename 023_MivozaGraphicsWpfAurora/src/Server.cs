/*
 * Base type whose virtual members do nothing, so an instance of Server itself silently accepts
 * every call. ConfigService overrides each of them to reach native code. The only non-empty
 * defaults are the two PdfMatrix getters and DisableVector, which zeroes its size outputs.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using MivaFen.Graphics;

  internal class Server
  {
    internal object activeColor;

    internal Server()
    {
    }

    /// <summary>
    /// Server does not implement IDisposable, but ConfigService does, and its override of this
    /// method serves as the interface member.
    /// </summary>
    public virtual void Dispose()
    {
    }

    /// <summary>
    /// Six doubles, received in the same order that ConfigService forwards them to
    /// GroupSet.InsertDomain.
    /// </summary>
    internal virtual void FreeBuilder(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
    }

    internal virtual void LoadDisk(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
    }

    internal virtual void CleanDevice(double activeColor, double firstCancel, double logLength, double timerCount)
    {
    }

    /// <summary>
    /// The ConfigService override throws when GroupSet reports a nonzero result; this base version
    /// never throws.
    /// </summary>
    internal virtual void DetachVector(int activeColor)
    {
    }

    internal virtual void CloneCondition(int activeColor)
    {
    }

    internal virtual void RemoveVector(int activeColor)
    {
    }

    internal virtual void ClearLine(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
    }

    /// <summary>
    /// Returns a PdfMatrix from its parameterless constructor rather than the 1,0,0,1,0,0 starting
    /// values that ConfigService seeds before asking GroupSet.
    /// </summary>
    internal virtual PdfMatrix OrderOutline()
    {
      return new PdfMatrix();
    }

    /// <summary>
    /// Same default as OrderOutline.
    /// </summary>
    internal virtual PdfMatrix AllocateAssistant()
    {
      return new PdfMatrix();
    }

    /// <summary>
    /// The wrapper arguments are not read here, so nulls pass without error, unlike in the
    /// ConfigService override.
    /// </summary>
    internal virtual void FreeQueue(DriveFactory activeColor, SolutionAttribute firstCancel)
    {
    }

    internal virtual void ListTeltanex(EmulatorScope activeColor, SolutionAttribute firstCancel, int logLength, int timerCount)
    {
    }

    internal virtual void DisableStore(DirectoryProvider activeColor, double firstCancel)
    {
    }

    /// <summary>
    /// The override maps a null DriveFactory to IntPtr.Zero; this base version ignores both
    /// arguments.
    /// </summary>
    internal virtual void InsertServer(SolutionAttribute activeColor, DriveFactory firstCancel, byte logLength, byte timerCount)
    {
    }

    /// <summary>
    /// Arguments are position plus size; the override turns them into corners.
    /// </summary>
    internal virtual void OpenOutline(int activeColor, int firstCancel, int logLength, int timerCount)
    {
    }

    internal virtual void UnregisterIcon(ImageSite activeColor)
    {
    }
    
    /// <summary>
    /// Leaves the first two ref values as given and sets both sizes to 0, so callers always get
    /// defined outputs.
    /// </summary>
    internal virtual void DisableVector(ref int activeColor, ref int firstCancel, ref int logLength, ref int timerCount)
    {
      logLength = 0;
      timerCount = 0;
    }

    internal virtual void RegisterPlugin(ImageSite activeColor, int firstCancel, int logLength)
    {
    }

    /// <summary>
    /// Each ConnectContext, ToggleDrive, BatchBuildFunction, BuildGroup and ClearPane comes as a
    /// byte[] and an IntPtr pair, with identical trailing parameters.
    /// </summary>
    internal virtual void ConnectContext(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void ConnectContext(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void ToggleDrive(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void ToggleDrive(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    /// <summary>
    /// Has only the IntPtr form.
    /// </summary>
    internal virtual void PublishFunction(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void BatchBuildFunction(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void BatchBuildFunction(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
    }

    internal virtual void BuildGroup(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, uint windowHeader, double activeName)
    {
    }

    internal virtual void BuildGroup(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, uint windowHeader, double activeName)
    {
    }

    internal virtual void ClearPane(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, double windowHeader)
    {
    }

    internal virtual void ClearPane(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, double windowHeader)
    {
    }

    /// <summary>
    /// The override packs both SymbolEditor colours through RemoveMethod; here they may be null.
    /// </summary>
    internal virtual void ClearIcon(double activeColor, double firstCancel, double logLength, double timerCount, SymbolEditor wrapperInstance, SymbolEditor windowHeader, bool activeName)
    {
    }

    /// <summary>
    /// The override reads the ImageSite's handle, so it needs a non-null argument there.
    /// </summary>
    internal virtual void ClearPath(ImageSite activeColor, double firstCancel)
    {
    }
  }
}
