/*
 * Reads a 32-bit multiplier, a DriveStream and a counted list of ushorts; EditStub returns a
 * value's position in the list multiplied by that multiplier.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class WindowSettings : PackageSettings
  {
    private uint windowInitialized;

    private DriveStream nodeToken;

    private ushort[] activeOptions;

    internal static WindowSettings ViewToolbox(Stream previousName)
    {
      WindowSettings windowSettings = new WindowSettings();
      windowSettings.windowInitialized = OtfTable.CleanServer(previousName, ref windowSettings.isValid);
      windowSettings.nodeToken = DriveStream.ViewToolbox(previousName, 0U);
      // The 32-bit count is converted to int to size the array.
      uint count = OtfTable.CleanServer(previousName, ref windowSettings.isValid);
      windowSettings.activeOptions = new ushort[(int)count];
      OtfTable.SearchSelection(previousName, windowSettings.activeOptions, ref windowSettings.isValid);
      return windowSettings;
    }

    internal override uint EditStub(ushort previousName, ushort nextLog)
    {
      // Example: with list 5, 9 and multiplier 12, id 9 gives 12 and id 5 gives 0, which is the
      // same result as an id missing from the list.
      int index = Array.IndexOf<ushort>(this.activeOptions, previousName);
      return (uint)((index == -1) ? 0L : ((long)index * (long)((ulong)this.windowInitialized)));
    }
  }
}
