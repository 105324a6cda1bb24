/*
 * A number object whose AddControl override does nothing for any settings or offset.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
  internal class CommandProvider : PdfCosNumber
  {
    internal CommandProvider(double number) : base(number)
    {
    }

    internal override void AddControl(PluginSettings settings, long offset)
    {
    }
  }
}
