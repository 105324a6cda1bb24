/*
 * Holds the state one pass over a ConfigCollection needs: the font, its QueueLayout, the
 * collection's ProcessFactory value, a flag mask, a count, a current index and two
 * ConditionConverter instances built from that state. The setters that change the mask or a flag
 * re-run GenerateToolbar on both converters when asked, and AllocateAssistant always does. Nested
 * calls go through WindowHelper, which swaps the index and count for the duration, while
 * ToggleAssistant limits how deep they go. DeployLine and its three wrappers edit the current
 * entry's flags before handing the index to the collection.
 */
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Win
{
  internal class ResourceResolver
  {
    internal class WindowHelper
    {
      private VectorCollection lastFont;

      internal WindowHelper(VectorCollection lastFont)
      {
        this.lastFont = lastFont;
      }
      /// <summary>
      /// Saves the resolver's count and index, points it at the invoker for lastPath, runs it, and
      /// then restores the index and the count. Restoring through AllocateAssistant also rebuilds
      /// the converters, so the caller goes on with converters built for its own count.
      /// </summary>
      internal virtual bool ConnectActivity(ResourceResolver lastFont, int lastPath)
      {
        MemoryInvoker invoker = this.lastFont.SelectSolution(lastPath);
        int savedCount = lastFont.lastManager;
        int savedIndex = lastFont.userDataCollection;
        lastFont.InsertComponent(lastPath);
        lastFont.AllocateAssistant(invoker.DisconnectMemory.GenerateMethod());
        bool result = invoker.RegisterClient(lastFont);
        lastFont.InsertComponent(savedIndex);
        lastFont.AllocateAssistant(savedCount);
        return result;
      }
    }
    private ConfigCollection lastFont;
    private OtfFont lastPath;
    private QueueLayout wrapperCount;
    private ProcessFactory propStoreHeader;
    private bool handlerHandle;
    private ConditionConverter wrapperMap;
    private ConditionConverter rootUrl;
    /// <summary>
    /// Remaining nesting depth for ToggleAssistant. Each nested call takes one unit and gives it
    /// back when it returns.
    /// </summary>
    private int lockEnabled = 64;
    private int urlHandle;
    private int previousNode;
    private bool sessionPosition = true;
    private bool fontInitialized = true;
    private bool handlerInstance;
    private int nameHandle;
    private ResourceResolver.WindowHelper pathSet;
    private int versionEnabled;
    private int userDataCollection;
    private int lastManager;
    private bool currentReason;
    private int lineHandle;
    public ResourceResolver(int lastFont, OtfFont lastPath, ConfigCollection wrapperCount, VectorCollection propStoreHeader)
    {
      this.lineHandle = lastFont;
      this.lastPath = lastPath;
      this.lastFont = wrapperCount;
      this.wrapperCount = lastPath.PrintToolbar;
      this.propStoreHeader = wrapperCount.LoadOptions.lastPath;
      this.handlerHandle = this.wrapperCount.SaveImage;
      this.wrapperMap = new ConditionConverter();
      this.rootUrl = new ConditionConverter();
      this.lastManager = 0;
      this.sessionPosition = true;
      this.fontInitialized = true;
      this.currentReason = false;
      this.versionEnabled = 1;
      // The index and both handles start at -1. DeployLine treats -1 in nameHandle as leaving the
      // entry's DisposeSymbol unchanged.
      this.userDataCollection = -1;
      this.nameHandle = -1;
      this.urlHandle = -1;
      this.previousNode = 0;
      // The converters are built last, because GenerateToolbar receives this and every field must
      // already be set.
      this.LoadOptions();
    }
    internal ConfigCollection DisposeSymbol
    {
      get
      {
        return this.lastFont;
      }
    }
    internal OtfFont UpdateTemplate
    {
      get
      {
        return this.lastPath;
      }
    }
    internal ProcessFactory FindSolution
    {
      get
      {
        return this.propStoreHeader;
      }
    }
    internal ConditionConverter RemoveAssistant
    {
      get
      {
        return this.wrapperMap;
      }
    }
    internal ConditionConverter RegisterGroup
    {
      get
      {
        return this.rootUrl;
      }
    }
    internal int PrintToolbar
    {
      get
      {
        return this.urlHandle;
      }
      set
      {
        this.urlHandle = value;
      }
    }
    internal int SortSolution
    {
      get
      {
        return this.previousNode;
      }
      set
      {
        this.previousNode = value;
      }
    }
    internal int AttachStream
    {
      get
      {
        return this.versionEnabled;
      }
    }
    internal int SortControl
    {
      get
      {
        return this.lastManager;
      }
    }
    internal bool ListComponent
    {
      get
      {
        return this.sessionPosition;
      }
      set
      {
        this.sessionPosition = value;
      }
    }
    internal bool AttachSolution
    {
      get
      {
        return this.fontInitialized;
      }
      set
      {
        this.fontInitialized = value;
      }
    }
    internal bool ReplaceStream
    {
      get
      {
        return this.currentReason;
      }
    }
    internal int EnableTemplate
    {
      get
      {
        return this.lineHandle;
      }
    }
    internal bool DisconnectPartition
    {
      get
      {
        return this.handlerInstance;
      }
      set
      {
        this.handlerInstance = value;
      }
    }
    private void LoadOptions()
    {
      this.wrapperMap.GenerateToolbar(this, false);
      this.rootUrl.GenerateToolbar(this, true);
    }
    internal void GenerateSelection(int lastFont, bool lastPath)
    {
      // A new flag mask also clears urlHandle and previousNode; the converters reload only when
      // lastPath is true.
      this.versionEnabled = lastFont;
      this.urlHandle = -1;
      this.previousNode = 0;
      if (lastPath)
      {
        this.LoadOptions();
      }
    }
    internal void SearchMenu(bool lastFont, bool lastPath)
    {
      this.fontInitialized = lastFont;
      if (lastPath)
      {
        this.LoadOptions();
      }
    }
    internal void DeployEmulator(bool lastFont, bool lastPath)
    {
      this.sessionPosition = lastFont;
      if (lastPath)
      {
        this.LoadOptions();
      }
    }
    internal void DeleteOptions(bool lastFont, bool lastPath)
    {
      this.currentReason = lastFont;
      if (lastPath)
      {
        this.LoadOptions();
      }
    }
    internal void CleanDialog(ResourceResolver.WindowHelper lastFont)
    {
      this.pathSet = lastFont;
    }
    internal void InsertComponent(int lastFont)
    {
      this.userDataCollection = lastFont;
    }
    internal void AllocateAssistant(int lastFont)
    {
      this.lastManager = lastFont;
      this.LoadOptions();
    }
    internal bool ToggleAssistant(int lastFont)
    {
      // Refuses when the depth is used up, when no WindowHelper is set, or when the collection's
      // lastPath budget is spent, and in each case sets SortSolution on the collection. The budget
      // is post-decremented only after the first two tests pass, so a value of 1 allows one more
      // call and leaves 0.
      if (this.lockEnabled == 0 || this.pathSet == null || this.lastFont.lastPath-- <= 0)
      {
        this.lastFont.SortSolution = true;
        return false;
      }
      this.lockEnabled--;
      bool result = this.pathSet.ConnectActivity(this, lastFont);
      this.lockEnabled++;
      return result;
    }
    /// <summary>
    /// Bits 2, 4 and 8 set in both the entry flags and the mask reject the entry, so flags 8 with
    /// mask 8 fails. An entry with bit 8 that passes this test goes on to FreeFile; every other
    /// entry passes.
    /// </summary>
    internal bool OrderTemplate(OutlineDesigner lastFont, int lastPath)
    {
      int flags = lastFont.ChangePlugin;
      if ((flags & lastPath & 14) != 0)
      {
        return false;
      }
      if ((flags & 8) != 0)
      {
        return this.FreeFile(lastFont.AllocatePartition, flags, lastPath);
      }
      return true;
    }
    /// <summary>
    /// With bit 16 in the mask, the upper 16 bits choose a set in QuoteImage.ReduceEditor that must
    /// contain the value. Otherwise bits 0xFF00 are compared: a mask with none of them passes
    /// everything, and mask 0x0300 passes flags 0x0308 but not 0x0508.
    /// </summary>
    internal bool FreeFile(int lastFont, int lastPath, int wrapperCount)
    {
      if ((wrapperCount & 16) != 0)
      {
        return this.wrapperCount.QuoteImage.ReduceEditor[wrapperCount >> 16].EnableTreeNode(lastFont);
      }
      return (wrapperCount & 65280) == 0 || (wrapperCount & 65280) == (lastPath & 65280);
    }
    internal void SelectToolbar(int lastFont)
    {
      this.DeployLine(lastFont, 0, false, false);
      bool added = this.lastFont.SelectProcess(lastFont);
    }
    internal void SortBookmark(int lastFont, int lastPath)
    {
      this.DeployLine(lastFont, lastPath, true, false);
      this.lastFont.SelectProcess(lastFont);
    }
    /// <summary>
    /// Adds bit 16 to the current entry, plus 32 with 64 cleared for SortBookmark, or 64 for
    /// DisableSelection. If SaveImage is set or lastPath is nonzero, only bits 16, 32 and 64 are
    /// kept, and the low part becomes FindGroup's result or lastPath. For example, flags 0x08 with
    /// 32 and lastPath 2 become 0x38 and then 0x32.
    /// </summary>
    private void DeployLine(int lastFont, int lastPath, bool wrapperCount, bool propStoreHeader)
    {
      OutlineDesigner entry = this.lastFont.QuoteDeployment();
      if (this.nameHandle != -1)
      {
        entry.DisposeSymbol = (byte)this.nameHandle;
      }
      short flags = entry.ChangePlugin;
      flags |= 16;
      if (wrapperCount)
      {
        flags |= 32;
        flags &= -65;
      }
      if (propStoreHeader)
      {
        flags |= 64;
      }
      if (this.wrapperCount.SaveImage)
      {
        flags &= 112;
        entry.ChangePlugin = (short)(flags | this.wrapperCount.FindGroup(lastFont));
        return;
      }
      if (lastPath != 0)
      {
        flags &= 112;
        entry.ChangePlugin = (short)(flags | (short)lastPath);
        return;
      }
      entry.ChangePlugin = flags;
    }
    internal void DisableSelection(int lastFont, int lastPath)
    {
      this.DeployLine(lastFont, lastPath, false, true);
      this.lastFont.ExtractCommand(lastFont);
    }
  }
}
