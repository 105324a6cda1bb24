/*
 * Wraps an IntPtr handle that PageQueue.OpenDeployment creates from a BitmapTable's handle, and
 * passes it to other PageQueue calls. Dispose or the finalizer hands it to
 * PageQueue.CloneDockingPane once, and then the object must not be used again.
 */
using System;
using Mivoza.Graphics.Wpf.Aurora;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurityAttribute()]
    class BuilderHelper : IDisposable
    {
        internal IntPtr valuesEnabled;
        bool optionsCollection;

        // constructors

        internal BuilderHelper(BitmapTable valuesEnabled)
        {
           this.valuesEnabled = PageQueue.OpenDeployment(valuesEnabled.valuesEnabled);

            // A zero handle means creation failed, so the constructor throws instead of leaving an
            // unusable object.
            if (this.valuesEnabled == IntPtr.Zero)
        throw new OutOfMemoryException(XmlFileList.ViewDomain(1));
        }

        // methods

        protected virtual void SearchTextFile(bool valuesEnabled)
        {
            // The flag makes the release run at most once, however often Dispose is called; the
            // bool argument is ignored.
            if (!optionsCollection)
{
                if (this.valuesEnabled != IntPtr.Zero)
                    PageQueue.CloneDockingPane(this.valuesEnabled);

                optionsCollection = true;
            }
        }

        ~BuilderHelper()
        {
           SearchTextFile(false);
        }

 public void Dispose()
        {
            SearchTextFile(true);
            // The handle is already released, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        internal void ExtractIcon(double valuesEnabled, double optionsCollection, double currentMessage, double currentLog)
        {
   PageQueue.ReplaceConfig(this.valuesEnabled, valuesEnabled, optionsCollection, currentMessage, currentLog);
        }

        internal void AddDatabase(DockingPaneLayout valuesEnabled)
        {
            PageQueue.ToggleCommand(this.valuesEnabled, valuesEnabled.valuesEnabled);
        }
    }
}
