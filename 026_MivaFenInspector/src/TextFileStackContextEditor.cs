/*
 * Record with the same six fields as StubQueueContextEditor, declared here before its constructor;
 * it has no logic.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class TextFileStackContextEditor
  {
    public PaneInvokerContextEditor lineAvailable;
    public uint managerInitialized;
    public uint activeMessage;
    public int[] lastPropStore;
    public uint childVariable;
    public uint messageCollection;

    public TextFileStackContextEditor() { }
  }
}
