/*
 * Reads a counted list of AssemblyLayout records: a 16-bit count followed by the entries. Each
 * entry is read by AssemblyLayout.AllocateMenu, which is given the list's start position. A count
 * of zero returns an empty array.
 */
using System;

namespace MivaFen.Mono
{
  internal class PluginInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
  {
    #region Constructors

    public PluginInvoker()
    {
    }

    #endregion

    #region Methods

    internal static AssemblyLayout[] AllocateMenu(System.IO.Stream syncObjectHandle)
    {
      AssemblyLayout[] value = null;

      bool isValid = true;

      // Captured before the count is read, so every entry receives the position of the count
      // itself.
      uint startingOffset = (uint)syncObjectHandle.Position;

      UInt16 count = PluginInvoker.JoinImage(syncObjectHandle, ref isValid);

      value = new AssemblyLayout[count];

      for (UInt16 i = 0; i < count; i++)
      {
        value[i] = AssemblyLayout.AllocateMenu(syncObjectHandle, startingOffset);
      }

      return value;
    }

    #endregion
  }
}
