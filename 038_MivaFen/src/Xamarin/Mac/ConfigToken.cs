/*
 * Adds font-converted offsets from an EmulatorOptions record to one glyph, one field per flag bit.
 * Bits 1 and 2 always apply, bit 4 applies only when isHorizontal is true, and bit 8, which
 * subtracts, applies only when it is false.
 */
namespace MivaFen.Xamarin.Mac
{
  using MivaFen.Graphics.Fonts.Otf;

  internal class ConfigToken
  {
    public ConfigToken()
    {
    }

    internal static bool GeneratePlugin(PageCollection collection, EmulatorOptions format, PartitionSet glyph)
    {
      bool result = false;
      short flags = format.AllocateDirectory;

      OtfFont font = collection.CloseResource;
      bool isHorizontal = ToolbarLoader.DisconnectCommand(collection.NavigateConnection.RegisterCondition.queryHeader);

      // For flags 5 with isHorizontal true, DisconnectCommand and ProcessLine change.
      if ((flags & 1) == 1)
      {
        glyph.DisconnectCommand += font.DeployActivity(format.DisposeTreeNode);
      }

      if ((flags & 2) == 2)
      {
        glyph.DisconnectPlugin += font.DetachConnection(format.NavigateOptions);
      }

      if ((flags & 4) == 4)
      {
        if (isHorizontal)
        {
          glyph.ProcessLine += font.DeployActivity(format.AddGroup);
        }
      }

      if ((flags & 8) == 8)
      {
        if (!isHorizontal)
        {
          glyph.BuildActivity -= font.DetachConnection(format.InsertAspect);
        }
      }

      // result is never set, so the method returns false.
      return result;
    }
  }
}
