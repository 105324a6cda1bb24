/*
 * Unwraps an indirect child record. It reads a 16-bit value, the real child category and a 32-bit
 * offset. It then seeks that offset from the wrapper's start and hands the stream to the same
 * readers that AssemblyCollection uses for categories 1 to 8. The category goes back through the
 * out parameter so the caller can tag the child with it.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class BitmapDesigner : TeltanexToken
	{
    #region Methods

    internal static TeltanexToken AllocateMenu(Stream syncObjectHandle, PluginInfo firstNode, out UInt16 nodeInstance)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      bool isValid = true;

      UInt16 format = OtfTable.JoinImage(syncObjectHandle, ref isValid);

      nodeInstance = OtfTable.JoinImage(syncObjectHandle, ref isValid);

      // Unlike the 16-bit offsets used elsewhere, this 32-bit offset lets the target lie more than
      // 65535 bytes past the wrapper's start.
      UInt32 dataOffset = OtfTable.DisableControl(syncObjectHandle, ref isValid);

      Int64 offset = syncObjectHandle.Seek(startingOffset + dataOffset, SeekOrigin.Begin);

      // Any category outside 1 to 8 returns null, and that includes a nested 9. nodeInstance still
      // holds the value that was read.
      switch (nodeInstance)
      {
        case 1:
          return PaneResolver.AllocateMenu(syncObjectHandle);
        case 2:
          return DeviceProvider.AllocateMenu(syncObjectHandle);
        case 3:
          return ProcessOptions.AllocateMenu(syncObjectHandle);
        case 4:
          return DirectorySite.AllocateMenu(syncObjectHandle);
        case 5:
          return IconTable.AllocateMenu(syncObjectHandle);
        case 6:
          return ActionCollection.AllocateMenu(syncObjectHandle);
        case 7:
          return NetworkResolver.AllocateMenu(syncObjectHandle, null);
        case 8:
          return OptionsInfo.AllocateMenu(syncObjectHandle, null);
      }

      return null;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(131675);
    }

    #endregion
  }


}
