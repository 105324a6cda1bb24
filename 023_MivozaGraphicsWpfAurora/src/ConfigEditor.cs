/*
 * Owns a handle obtained from MethodAttribute.AllocateNode and forwards each operation to a
 * MethodAttribute call, passing that handle first. Dispose or the finalizer releases it once
 * through ReduceLine.
 */
namespace Mivoza.Graphics.Wpf.Aurora;
using System;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal class ConfigEditor : IDisposable
{
    internal IntPtr urlPosition;
    /// <summary>
    /// Becomes true once the handle has been released, so later release attempts do nothing.
    /// </summary>
    private bool filterEnabled;

    internal ConfigEditor(int urlPosition, int filterEnabled) {
        this.urlPosition = MethodAttribute.AllocateNode(urlPosition, filterEnabled);
        // A zero handle means allocation failed, so no instance is created.
        if (this.urlPosition == IntPtr.Zero)
            throw new OutOfMemoryException(CommandLayout.SearchPackage(194));
    }

    protected virtual void OrderActivity(
      bool urlPosition)
    {
        // This guard keeps ReduceLine from running twice when Dispose is followed by finalization.
        if (filterEnabled)
            return;
        if (this.urlPosition != IntPtr.Zero)
            MethodAttribute.ReduceLine(this.urlPosition);
        filterEnabled = true;
    }

    ~ConfigEditor() => OrderActivity(false);

    public void Dispose() {
        OrderActivity(true);
        // The handle is already released, so the finalizer is skipped.
        GC.SuppressFinalize(this);
    }

    internal void OpenPackage(double urlPosition, double filterEnabled) => MethodAttribute.ReduceActivator(this.urlPosition, urlPosition, filterEnabled);

    internal void ShowSymbol(double urlPosition, double filterEnabled) => MethodAttribute.CloneFile(this.urlPosition, urlPosition, filterEnabled);

    internal void CleanResource(
      double urlPosition,
      double filterEnabled,
      double rootReason,
      double versionID,
      double keywordsInstance,
      double captionEnabled)
    {
      MethodAttribute.ListTextFile(this.urlPosition, urlPosition, filterEnabled, rootReason, versionID, keywordsInstance, captionEnabled);
    }

    internal void FreeConnection() => MethodAttribute.HideDrive(urlPosition);

    /// <summary>
    /// Array lengths are read here, so a null array throws before MethodAttribute.UpdateGroup is
    /// called.
    /// </summary>
    internal void ClearDeployment(byte[] urlPosition, double[] filterEnabled) => MethodAttribute.UpdateGroup(this.urlPosition, urlPosition, urlPosition.Length, filterEnabled, filterEnabled.Length);
}
