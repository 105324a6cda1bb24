/*
 * Record of five int fields with no logic; ActivitySettingsContextEditor keeps an array of them.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class QueueQueueContextEditor
  {
    public QueueQueueContextEditor() { }

    public int lineAvailable;
    public int managerInitialized;
    public int activeMessage;
    public int lastPropStore;
    public int childVariable;
  }
}
