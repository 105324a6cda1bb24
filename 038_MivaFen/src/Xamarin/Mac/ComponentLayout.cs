/*
 * Applies the groups of a ControlContext to the layout's glyph records. Only groups whose
 * ToggleFile matches the direction derived from queryHeader are used. The first such group with
 * ToggleActivator resets PrintActivity and ListDatabase on every glyph. Each used group is
 * dispatched by its AllocateDirectory, and value 0 hands it to a BuilderService.
 */
namespace MivaFen.Xamarin.Mac
{
  using MivaFen.Graphics.Fonts.Otf;

  internal partial class ComponentLayout
  {
    private IconScope instance;

    private OtfFont font;

    private OutlineStack layout;

    private int currentBlockIndex;

    public ComponentLayout(IconScope instance, OtfFont font, OutlineStack layout)
    {
      this.instance = instance;
      this.font = font;

      this.layout = layout;

      currentBlockIndex = 0;
    }

    internal void PrintDockingPane(ControlContext div)
    {
      // Nothing runs unless there is at least one group and the first group has AllocateDirectory
      // 0.
      if (div.JoinTreeNode.Length > 0)
      {
        if (div.JoinTreeNode[0].AllocateDirectory == 0)
        {
          ChangeNode(div);
        }
      }
    }

    private bool ChangeNode(ControlContext div)
    {
      layout.AttachOptions(0, -1);

      bool result = false;
      bool directionApplied = false;

      currentBlockIndex = 0;

      for (int len = div.JoinTreeNode.Length, i = 0; i < len; i++)
      {
        GroupDictionary group = div.JoinTreeNode[i];

        if (ToolbarLoader.DisconnectCommand(layout.RegisterCondition.queryHeader) == group.ToggleFile)
        {
          // reorder is true when ConnectSymbol differs from whether queryHeader equals
          // currentCategory or lockHeader, and the two UpdateOptions calls then bracket the
          // group's work.
          bool reorder = !(group.ConnectSymbol == (layout.RegisterCondition.queryHeader == ServerConverter.currentCategory || layout.RegisterCondition.queryHeader == ServerConverter.lockHeader));

          if (!directionApplied)
          {
            if (group.ToggleActivator)
            {
              directionApplied = true;

              PartitionSet[] glyphs = layout.QuoteImage;
              for (int count = layout.CheckDatabase, j = 0; j < count; j++)
              {
                glyphs[j].PrintActivity = 2;

                PartitionSet glyph = glyphs[j];
                glyph.ListDatabase = (short)(layout.RegisterCondition.queryHeader != ServerConverter.queryHeader && layout.RegisterCondition.queryHeader != ServerConverter.urlHandle ? 1 : -1);
              }
            }
          }

          if (reorder)
          {
            layout.UpdateOptions();
          }

          // result becomes true if any group reports a change.
          result |= ChangeNode(group);

          if (reorder)
          {
            layout.UpdateOptions();
          }
        }

        currentBlockIndex++;
      }

      return result;
    }

    private bool ChangeNode(GroupDictionary group)
    {
      switch (group.AllocateDirectory)
      {
        case 0:
          return PrintServer(group);
        case 2:
          return ConnectActivity(group);
        default:
          return false;
      }
    }

    private bool PrintServer(GroupDictionary group)
    {
      // A BuilderService runs only when OpenView is set and ConnectSymbol is clear, with units
      // converted and values written directly when ToggleActivator is set.
      if (!instance.OpenView)
        return false;

      if (group.ConnectSymbol)
      {
        return false;
      }

      BuilderService service = new BuilderService(group, group.ToggleActivator);
      service.ExtractWindow(font, layout, instance.RegisterCondition, true);

      return true;
    }
  }
}
