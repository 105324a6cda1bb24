/*
 * Wraps one native handle, created by GroupSet.OrderMenu from an ImageSite's handle, and
 * implements every Server virtual operation by forwarding the call to a GroupSet function with
 * that handle as the first argument. Arguments that are other wrapper objects (DriveFactory,
 * SolutionAttribute, EmulatorScope, DirectoryProvider, ImageSite) are reduced to their raw handle
 * fields before the call. Two getters seed six doubles, let GroupSet overwrite them by reference,
 * and return them as a PdfMatrix. The handle is released at most once through QuoteVector, from
 * either Dispose or the finalizer.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System;
  using MivaFen.Graphics;
  using System.Security;

  [SuppressUnmanagedCodeSecurity]
  internal class ConfigService : Server, IDisposable
  {
    /// <summary>
    /// Becomes true once QuoteVector has run, so GroupSet.CopyPage is reached at most once for this
    /// handle.
    /// </summary>
    private bool logLength;
    /// <summary>
    /// Native handle owned by this object; it is nonzero once the constructor returns, and other
    /// code reads it directly.
    /// </summary>
    internal IntPtr firstCancel;
    
    /// <summary>
    /// The ImageSite argument must be non-null; only its handle field is passed to OrderMenu.
    /// </summary>
    internal ConfigService(ImageSite activeColor)
    {
      this.firstCancel = GroupSet.OrderMenu(activeColor.firstCancel);
      // A zero handle is reported as OutOfMemoryException. If the constructor throws, the
      // finalizer can still run on the half-built object, and QuoteVector's zero check keeps
      // CopyPage from getting a zero handle.
      if (this.firstCancel == IntPtr.Zero)
      {
        throw new OutOfMemoryException(StreamSettings.RemoveMethod(125));
      }
    }

    /// <summary>
    /// Parameters named activeColor, firstCancel and logLength hide the fields of the same name, so
    /// this.firstCancel is the handle while the bare firstCancel is the second number.
    /// </summary>
    internal override void FreeBuilder(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
      GroupSet.InsertDomain(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    internal override void LoadDisk(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
      GroupSet.ListActivator(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    internal override void CleanDevice(double activeColor, double firstCancel, double logLength, double timerCount)
    {
      GroupSet.DisableMenuItem(this.firstCancel, activeColor, firstCancel, logLength, timerCount);
    }

    /// <summary>
    /// Unlike the other forwarders, this one checks the GroupSet result: any nonzero value becomes
    /// an InvalidOperationException.
    /// </summary>
    internal override void DetachVector(int activeColor)
    {
      // No parameter is named firstCancel here, so the bare name is the handle field.
      if (GroupSet.ExtractPackage(firstCancel, activeColor) != 0)
      {
        throw new InvalidOperationException(StreamSettings.RemoveMethod(64));
      }
    }

    internal override void CloneCondition(int activeColor)
    {
      GroupSet.ExitToolbar(firstCancel, activeColor);
    }

    internal override void RemoveVector(int activeColor)
    {
      GroupSet.ChangePage(firstCancel, activeColor);
    }

    internal override void ClearLine(double activeColor, double firstCancel, double logLength, double timerCount, double wrapperInstance, double windowHeader)
    {
      GroupSet.CloneEmulator(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    /// <summary>
    /// The six values start as 1,0,0,1,0,0; any value that GroupSet.CheckBitmap does not write
    /// keeps its starting value in the returned PdfMatrix.
    /// </summary>
    internal override PdfMatrix OrderOutline()
    {
      double activeColor = 1.0;
      double firstCancel = 0.0;
      double logLength = 0.0;
      double timerCount = 1.0;
      double wrapperInstance = 0.0;
      double windowHeader = 0.0;
      
      GroupSet.CheckBitmap(this.firstCancel, ref activeColor, ref firstCancel, ref logLength, ref timerCount, ref wrapperInstance, ref windowHeader);

      return new PdfMatrix(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    /// <summary>
    /// Same seed-and-overwrite pattern as OrderOutline, filled by GroupSet.IncreaseCommand instead.
    /// </summary>
    internal override PdfMatrix AllocateAssistant()
    {
      double activeColor = 1.0;
      double firstCancel = 0.0;
      double logLength = 0.0;
      double timerCount = 1.0;
      double wrapperInstance = 0.0;
      double windowHeader = 0.0;

      GroupSet.IncreaseCommand(this.firstCancel, ref activeColor, ref firstCancel, ref logLength, ref timerCount, ref wrapperInstance, ref windowHeader);

      return new PdfMatrix(activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    /// <summary>
    /// Both wrappers must be non-null, because their handle fields are read without a check.
    /// </summary>
    internal override void FreeQueue(DriveFactory activeColor, SolutionAttribute firstCancel)
    {
      GroupSet.InsertDrive(this.firstCancel, activeColor.activeColor, firstCancel.activeColor);
    }

    internal override void ListTeltanex(EmulatorScope activeColor, SolutionAttribute firstCancel, int logLength, int timerCount)
    {
      GroupSet.JoinBitmap(this.firstCancel, activeColor.activeColor, firstCancel.activeColor, logLength, timerCount);
    }

    internal override void DisableStore(DirectoryProvider activeColor, double firstCancel)
    {
      GroupSet.OpenProject(this.firstCancel, activeColor.activeColor, firstCancel);
    }

    /// <summary>
    /// Only the DriveFactory may be null, and it is then sent as IntPtr.Zero; the SolutionAttribute
    /// must be non-null.
    /// </summary>
    internal override void InsertServer(SolutionAttribute activeColor, DriveFactory firstCancel, byte logLength, byte timerCount)
    {
      IntPtr wrapperInstance = firstCancel != null ? firstCancel.activeColor : IntPtr.Zero;
      GroupSet.SelectQueue(this.firstCancel, activeColor.activeColor, wrapperInstance, logLength, timerCount);
    }

    /// <summary>
    /// Turns a position and a size into two corners. For example, (10, 20, 30, 40) reaches
    /// ToggleBitmap as 10, 20, 40, 60.
    /// </summary>
    internal override void OpenOutline(int activeColor, int firstCancel, int logLength, int timerCount)
    {
      GroupSet.ToggleBitmap(this.firstCancel, activeColor, firstCancel, activeColor + logLength, firstCancel + timerCount);
    }

    /// <summary>
    /// A null ImageSite is sent as IntPtr.Zero instead of throwing.
    /// </summary>
    internal override void UnregisterIcon(ImageSite activeColor)
    {
      if (activeColor != null)
      {
        GroupSet.SearchDatabase(this.firstCancel, activeColor.firstCancel);
      }
      else
      {
        GroupSet.SearchDatabase(this.firstCancel, IntPtr.Zero);
      }
    }
    
    /// <summary>
    /// The reverse of OpenOutline. GroupSet fills two corners, and the outputs become sizes:
    /// corners (10, 20) and (40, 60) give logLength 30 and timerCount 40. The incoming logLength
    /// and timerCount values are ignored.
    /// </summary>
    internal override void DisableVector(ref int activeColor, ref int firstCancel, ref int logLength, ref int timerCount)
    {
      int wrapperInstance = 0;
      int windowHeader = 0;
      GroupSet.DisconnectTextFile(this.firstCancel, ref activeColor, ref firstCancel, ref wrapperInstance, ref windowHeader);
      logLength = wrapperInstance - activeColor;
      timerCount = windowHeader - firstCancel;
    }

    internal override void RegisterPlugin(ImageSite activeColor, int firstCancel, int logLength)
    {
      GroupSet.ExtractBuilder(this.firstCancel, activeColor.firstCancel, firstCancel, logLength);
    }

    /// <summary>
    /// The byte[] overload and the IntPtr overload of each operation route to different GroupSet
    /// functions, so the managed-array and raw-pointer callers follow separate native paths.
    /// </summary>
    internal override void ConnectContext(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.AttachStore(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void ConnectContext(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.ProcessQueue(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void ToggleDrive(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.BuildBitmap(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void ToggleDrive(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.LoadNode(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void PublishFunction(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.BatchBuildIcon(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void BatchBuildFunction(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.CopyDomain(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    internal override void BatchBuildFunction(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, double wrapperInstance)
    {
      GroupSet.AttachBuilder(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance);
    }

    /// <summary>
    /// Same overload split as ConnectContext. The second buffer is always a byte[], with its own
    /// uint companion before the final double.
    /// </summary>
    internal override void BuildGroup(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, uint windowHeader, double activeName)
    {
      GroupSet.UpdateDeployment(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
    }

    internal override void BuildGroup(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, uint windowHeader, double activeName)
    {
      GroupSet.SortPane(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader, activeName);
    }

    internal override void ClearPane(byte[] activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, double windowHeader)
    {
      GroupSet.ListDirectory(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    internal override void ClearPane(IntPtr activeColor, uint firstCancel, uint logLength, int timerCount, byte[] wrapperInstance, double windowHeader)
    {
      GroupSet.UnregisterPlugin(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance, windowHeader);
    }

    /// <summary>
    /// Both SymbolEditor colours are packed into uints by their RemoveMethod and must be non-null;
    /// the bool is sent as 1 or 0.
    /// </summary>
    internal override void ClearIcon(double activeColor, double firstCancel, double logLength, double timerCount, SymbolEditor wrapperInstance, SymbolEditor windowHeader, bool activeName)
    {
      GroupSet.ShowCondition(this.firstCancel, activeColor, firstCancel, logLength, timerCount, wrapperInstance.RemoveMethod(), windowHeader.RemoveMethod(), activeName ? 1 : 0);
    }

    internal override void ClearPath(ImageSite activeColor, double firstCancel)
    {
      GroupSet.ViewDirectory(this.firstCancel, activeColor.firstCancel, firstCancel);
    }

    /// <summary>
    /// Overrides the empty Server.Dispose, which also satisfies IDisposable. The finalizer is
    /// suppressed after the handle is released.
    /// </summary>
    public override void Dispose()
    {
      QuoteVector(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The bool argument is not read, so the Dispose path and the finalizer path do the same work.
    /// </summary>
    protected virtual void QuoteVector(bool activeColor)
    {
      if (!this.logLength)
      {
        if (this.firstCancel != IntPtr.Zero)
        {
          GroupSet.CopyPage(this.firstCancel);
        }
        this.logLength = true;
      }
    }

    /// <summary>
    /// Runs only when Dispose was never called.
    /// </summary>
    ~ConfigService()
    {
      QuoteVector(false);
    }
  }
}
