/*
 * Reads a header at the stream's current position and jumps to a 32-bit offset measured from that
 * position. It then hands the stream to one of six parsers, chosen by the second 16-bit value,
 * which is also returned through generatorList.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class BitmapLoader : StoreToken
  {
    internal static StoreToken FindEditor(Stream currentState, OptionsService firstColor, out UInt16 generatorList)
    {
      long initialPosition = currentState.Position;

      bool isValid = true;

      UInt16 templateToRootId = OtfTable.AddDevice(currentState, ref isValid);
      generatorList = OtfTable.AddDevice(currentState, ref isValid);
      
      UInt32 offset = OtfTable.ConnectForm(currentState, ref isValid);

      // The offset counts from the header start, so a header at 1000 with offset 8 sends parsing
      // to 1008.
      long position = currentState.Seek(initialPosition + offset, SeekOrigin.Begin);

      // Value 7 and any unlisted value return null. generatorList has already been set, so the
      // caller still learns which value was met.
      switch (generatorList)
      {
        case 1:
          return FunctionEventArgs.FindEditor(currentState);
        case 2:
          return StoreTable.FindEditor(currentState);
        case 3:
          return PluginProvider.FindEditor(currentState);
        case 4:
          return ServerTable.FindEditor(currentState);
        case 5:
          return TemplateStack.FindEditor(currentState, firstColor);
        case 6:
          return AssistantOptions.FindEditor(currentState, firstColor);
        case 7:
          return null;
      }

      return null;
    }

    public override string ToString()
    {
      return "feature lookup";
    }
  }
}
