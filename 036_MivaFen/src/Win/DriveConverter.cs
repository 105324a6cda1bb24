/*
 * A name object whose AddControl passes its value, with the settings' SaveNode, to CommandInvoker,
 * ignoring offset.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
  internal class DriveConverter : PdfCosName
  {
    public DriveConverter(string name) : base(name)
    {
    }

    internal override void AddControl(PluginSettings settings, long offset)
    {
      CommandInvoker.DeployAspect(settings.SaveNode, value);
    }
  }
}
