/*
 * Sets count bytes of buffer, starting at offset, to one value.
 */
namespace MivaFen.Render.Win
{
  internal class DeploymentInvoker
  {
    internal static void JoinMemory(byte[] buffer, int offset, byte value, int count)
    {
      // A zero or negative count writes nothing.
      for (int i = 0; i < count; i++)
      {
        buffer[offset + i] = value;
      }
    }
  }
}
