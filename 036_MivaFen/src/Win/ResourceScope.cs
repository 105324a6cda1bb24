/*
 * Runs the pair-value pass for each matching OutlineDictionary held by a ReferenceSerializer.
 * SelectSolution starts the pass only when the first dictionary has SearchSymbol 0.
 * DisconnectMemory resets the ConfigCollection, filters the dictionaries by the collection's
 * ProcessFactory value, brackets reversed ones with SortStream calls and dispatches on
 * SearchSymbol. Type 0 goes through DirectoryDesigner.
 */
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Win
{
  internal partial class ResourceScope
  {
    private ControlType lastFont;
    private OtfFont lastPath;
    private ConfigCollection wrapperCount;
    /// <summary>
    /// Index of the dictionary being visited; it counts every dictionary, whether it matched or
    /// not.
    /// </summary>
    private int propStoreHeader;
    public ResourceScope(ControlType lastFont, OtfFont lastPath, ConfigCollection wrapperCount)
    {
      this.lastFont = lastFont;
      this.lastPath = lastPath;
      this.wrapperCount = wrapperCount;
      this.propStoreHeader = 0;
    }
    internal void SelectSolution(ReferenceSerializer lastFont)
    {
      if (lastFont.OpenPartition.Length > 0)
      {
        if (lastFont.OpenPartition[0].SearchSymbol == 0)
        {
          this.DisconnectMemory(lastFont);
        }
      }
    }
    private bool DisconnectMemory(ReferenceSerializer lastFont)
    {
      this.wrapperCount.RebuildResource(0, -1);
      bool changed = false;
      bool directionSet = false;
      this.propStoreHeader = 0;
      for (int count = lastFont.OpenPartition.Length, index = 0; index < count; index++)
      {
        OutlineDictionary partition = lastFont.OpenPartition[index];
        // Only dictionaries whose ProcessActivator equals NodeContext.ReduceGroup of the
        // collection's value are applied, which is the same test DirectoryDesigner uses to choose
        // its vertical fields.
        if (NodeContext.ReduceGroup(this.wrapperCount.LoadOptions.lastPath) == partition.ProcessActivator)
        {
          // The != between two bools acts as an exclusive or, so the factory check and
          // AllocateConfig cancel out when both are true.
          bool reversed = (this.wrapperCount.LoadOptions.lastPath == ProcessFactory.wrapperCount || this.wrapperCount.LoadOptions.lastPath == ProcessFactory.handlerHandle) != partition.AllocateConfig;
          if (!directionSet)
          {
            // Only the first matching dictionary with RebuildActivity resets every position
            // record, setting DisconnectFile to 2 and OpenRegistry to -1 or 1 according to the
            // factory value.
            if (partition.RebuildActivity)
            {
              directionSet = true;
              MethodCollection[] entries = this.wrapperCount.ReplaceStream;
              for (int entryCount = this.wrapperCount.SortControl, entryIndex = 0; entryIndex < entryCount; entryIndex++)
              {
                entries[entryIndex].DisconnectFile = 2;
                entries[entryIndex].OpenRegistry = (short)((this.wrapperCount.LoadOptions.lastPath == ProcessFactory.lastPath || this.wrapperCount.LoadOptions.lastPath == ProcessFactory.propStoreHeader) ? -1 : 1);
              }
            }
          }
          // SortStream is called once before and once after, so each reversed dictionary is
          // applied between a matched pair of calls.
          if (reversed)
          {
            this.wrapperCount.SortStream();
          }
          changed |= this.DisconnectMemory(partition);
          if (reversed)
          {
            this.wrapperCount.SortStream();
          }
        }
        this.propStoreHeader++;
      }
      return changed;
    }

    private bool DisconnectMemory(OutlineDictionary lastFont)
    {
      switch (lastFont.SearchSymbol)
      {
        case 0:
          return this.GenerateToolbar(lastFont);
        case 2:
          return this.FindTemplate(lastFont);
      }
      return false;
    }
    /// <summary>
    /// Requires SearchMenu on the ControlType and AllocateConfig clear. It returns true once the
    /// designer has run, whether or not any pair value was nonzero.
    /// </summary>
    private bool GenerateToolbar(OutlineDictionary lastFont)
    {
      if (!this.lastFont.SearchMenu)
      {
        return false;
      }
      if (lastFont.AllocateConfig)
      {
        return false;
      }
      DirectoryDesigner designer = new DirectoryDesigner(lastFont, lastFont.RebuildActivity);
      designer.RegisterClient(this.lastPath, this.wrapperCount, this.lastFont.LoadOptions, true);
      return true;
    }
  }

  internal class FormLayout
  {
    internal const int lastFont = 0;
    internal const int lastPath = 1;
    internal const int wrapperCount = 2;
  }
}
