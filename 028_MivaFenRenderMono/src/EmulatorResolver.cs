/*
 * Holds a static helper that sets count bytes of an array, starting at offset, to one value.
 */
namespace MivaFen.Render.Mono
{
  internal class EmulatorResolver
  {
    public EmulatorResolver()
    {

    }

    internal static void BatchBuildTeltanex(byte[] data, int offset, byte value, int count)
    {
      for (int k = 0; k < count; k++)
      {
        data[offset + k] = value;
      }
    }
  }
}
