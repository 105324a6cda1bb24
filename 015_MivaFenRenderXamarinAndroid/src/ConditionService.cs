/*
 * A base of empty virtual hooks for subclasses to override; each does nothing, and
 * GenerateBookmark returns 0 without changing x or y.
 */
namespace MivaFen.Render.Xamarin.Android
{
  internal class ConditionService
  {
    #region Inernal methods

    internal virtual void ExtractMethod(double x, double y, int value)
    {
    }

    internal virtual void UnregisterDeployment(int value)
    {
    }

    internal virtual int GenerateBookmark(ref double x, ref double y)
    {
      return 0;
    }
    internal virtual void ViewDomain()
    {}

    #endregion
  }
}
