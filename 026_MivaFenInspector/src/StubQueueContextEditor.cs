/*
 * Record holding a PaneInvokerContextEditor reference, four uint values and an int array; it has
 * the same field layout as TextFileStackContextEditor.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class StubQueueContextEditor
  {
    public StubQueueContextEditor() { }

    public PaneInvokerContextEditor lineAvailable;
    public uint managerInitialized;
    public uint activeMessage;
    public int[] lastPropStore;
    public uint childVariable;
    public uint messageCollection;
  }
}
