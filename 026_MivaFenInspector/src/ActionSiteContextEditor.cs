/*
 * Data holder that pairs an EventWaitHandle with a reference to another instance of this type.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class ActionSiteContextEditor
  {
    public ActionSiteContextEditor() { }

    public System.Threading.EventWaitHandle lineAvailable;
    public ActionSiteContextEditor managerInitialized;
  }
}
