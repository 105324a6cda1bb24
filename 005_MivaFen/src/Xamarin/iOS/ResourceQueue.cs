/*
 * Subclasses OptionsDesigner so AttachServer ignores its argument and returns 2*length-1 of the
 * inherited byte array, e.g. 5 for three bytes, or 0 when null.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  internal class ResourceQueue : OptionsDesigner
  {
    internal ResourceQueue()
    {
    }

    internal ResourceQueue(char sessionCount, int activePath, byte[] filterInitialized)
      : base(sessionCount, activePath, filterInitialized)
    {
    }

    internal override double AttachServer(double sessionCount)
    {
      double num = 0.0;

      if (filterInitialized != null)
        num = (double) (2 * filterInitialized.Length - 1);

      return num;
    }
  }
}
