/*
 * Holds three long values; lineAvailable copies all three from another instance into this one, so
 * its argument must not be null.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class CommandServiceContextEditor
  {
    public CommandServiceContextEditor() { }

    public void lineAvailable(CommandServiceContextEditor lineAvailable)
    {
      this.startValue         = lineAvailable.startValue;
      this.managerInitialized = lineAvailable.managerInitialized;
      this.activeMessage     = lineAvailable.activeMessage;
    }

    public long startValue;
    public long managerInitialized;
    public long activeMessage;
  }
}
