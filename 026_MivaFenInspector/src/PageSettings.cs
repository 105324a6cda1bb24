/*
 * Plain data holder. Its empty constructor leaves both ushort arrays null and the numbers zero.
 */
namespace MivaFen.Inspector
{
    internal class PageSettings
  {
    internal short logID;
    internal int firstContainer;
    internal int nodeInstance;
    internal ushort[] valuesID;
    internal ushort[] windowList;

    public PageSettings()
    {
    }
  }
}
