/*
 * Reads two ushorts, exposed read-only as ShowDomain and AddView, after an optional check that a
 * declared byte size fits in the stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class RegistryLayout : OtfTable
  {
    private ushort idHandle;

    private ushort colorToken;

    internal ushort ShowDomain
    {
      get
      {
        return this.idHandle;
      }
    }

    internal ushort AddView
    {
      get
      {
        return this.colorToken;
      }
    }

    internal static RegistryLayout ViewToolbox(Stream previousName, uint nextLog)
    {
      RegistryLayout registryLayout = new RegistryLayout();
      // The check runs only for a positive size; for example, position 50 with size 8 needs a
      // stream length of at least 58. Both values are read even when the check fails.
      if (nextLog > 0U)
      {
        registryLayout.IsValid = (previousName.Position + (long)((ulong)nextLog)) <= previousName.Length;
      }
      registryLayout.idHandle = OtfTable.PrintBookmark(previousName, ref registryLayout.isValid);
      registryLayout.colorToken = OtfTable.PrintBookmark(previousName, ref registryLayout.isValid);
      return registryLayout;
    }
  }
}
