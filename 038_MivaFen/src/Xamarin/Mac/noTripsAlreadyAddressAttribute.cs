/*
 * Parses binary font table records from a stream into small typed objects and applies some of them
 * as glyph lookups. Most classes expose a static AddClient (or similar) factory: when given a
 * positive length, it first checks that the length fits in the stream. It then reads fields in a
 * fixed order, passing a shared isValid flag by reference so a failed read marks the table.
 * Several parsers take a base position and seek to base plus a stored offset to parse a child
 * table. Some restore the stream position afterwards so that a caller's loop can read the next
 * record. ActionType separately measures text and builds a string from per-character lookup
 * tables.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
  /// <summary>
  /// Works only through the two static dictionaries, keyed by character. Both must be filled before
  /// ViewPackage or FreeSelection is called, and a character missing from either one makes the
  /// Dictionary indexer throw KeyNotFoundException.
  /// </summary>
  internal class ActionType
  {
    internal const double fontHeader = 0.000488;
    protected static Dictionary<char, int> reasonPosition;
    protected static Dictionary<char, string> messageToken;

    public ActionType()
    {
    }

    internal virtual double UncheckAssistant
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Walks the characters of the first argument in order and, for each one, appends the string
    /// mapped to it in messageToken, followed by the caller's separator token. The parameters
    /// shadow the static fields of the same names, which is why the fields are reached through
    /// ActionType.
    /// </summary>
    internal string ViewPackage(string fontHeader, double reasonPosition, string messageToken)
    {
      StringBuilder builder = new StringBuilder();
      builder.AppendFormat(CultureInfo.InvariantCulture, "", ActionType.fontHeader);
      StringBuilder afterSize = builder.AppendFormat(CultureInfo.InvariantCulture, "", reasonPosition);
      for (int index = 0; index < fontHeader.Length; index++)
      {
        StringBuilder afterName = builder.Append(ActionType.messageToken[fontHeader[index]] + "");
        StringBuilder afterToken = builder.Append(messageToken + "");
        _ = builder.AppendFormat(CultureInfo.InvariantCulture, "", ActionType.reasonPosition[fontHeader[index]]);
      }
      return builder.ToString();
    }

    /// <summary>
    /// Sums the integer value mapped to each character, then scales the sum by the size argument
    /// and the fontHeader constant. For example, "ab" mapped to 500 and 600 at size 10 gives 1100 *
    /// 10 * 0.000488 = 5.368. An empty string gives 0.
    /// </summary>
    internal double FreeSelection(string fontHeader, double reasonPosition)
    {
      double total = 0;
      for (int index = 0; index < fontHeader.Length; index++)
      {
        total += ActionType.reasonPosition[fontHeader[index]];
      }
      return total * reasonPosition * ActionType.fontHeader;
    }
  }

  internal class EditorSettings : OtfTable
  {
    private ushort containerPosition;
    private ushort timerList;

    internal EditorSettings()
    {
    }

    internal ushort SortQueue
    {
      get
      {
        return containerPosition;
      }
    }

    internal ushort ResolveDrive
    {
      get
      {
        return timerList;
      }
    }

    /// <summary>
    /// The stream must already be positioned at the record. The length check runs only when
    /// reasonPosition is positive, so passing 0 skips it and leaves IsValid at its default. The two
    /// ushorts are then read in order, and the stream is left just past them.
    /// </summary>
    internal static EditorSettings AddClient(Stream fontHeader, uint reasonPosition)
    {
      EditorSettings table = new EditorSettings();
      if (reasonPosition > 0)
      {
        table.IsValid = fontHeader.Position + reasonPosition <= fontHeader.Length;
      }
      table.containerPosition = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      table.timerList = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      return table;
    }
  }

  internal class TemplateAttribute : OtfTable
  {
    private sbyte lockInitialized;
    private sbyte cancelCount;
    private byte generatorCount;
    private sbyte valuesInitialized;
    private sbyte captionCache;
    private sbyte lastPropStore;
    private sbyte addressCount;
    private sbyte childFilter;
    private sbyte variableCollection;
    private sbyte wrapperInstance;

    internal TemplateAttribute()
    {
      // The tag value is assigned here so the table carries it from construction, before any
      // parsing.
      tag = 1128418371;
    }

    /// <summary>
    /// Reads twelve single bytes in a fixed order. Nine are stored as sbyte, so a byte of 200
    /// becomes -56, while generatorCount keeps the unsigned byte. The last two bytes are read only
    /// to move the stream past them and are not stored.
    /// </summary>
    internal static TemplateAttribute AddClient(Stream fontHeader, uint reasonPosition)
    {
      long start = fontHeader.Position;
      TemplateAttribute table = new TemplateAttribute();
      if (reasonPosition > 0)
      {
        table.IsValid = start + reasonPosition <= fontHeader.Length;
      }
      table.lockInitialized = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.cancelCount = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.generatorCount = OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.valuesInitialized = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.captionCache = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.lastPropStore = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.addressCount = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.childFilter = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.variableCollection = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      table.wrapperInstance = (sbyte)OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      byte reserved1 = OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      byte reserved2 = OtfTable.AllocatePlugin(fontHeader, ref table.isValid);
      return table;
    }
  }

  internal class DiskSite : OtfTable
  {
    private ushort rootHandler;
    private ushort nextUrl;
    private IconService activeQuery;

    internal DiskSite()
    {
    }

    internal ushort AttachReference
    {
      get
      {
        return rootHandler;
      }
    }

    internal ushort JoinFunction
    {
      get
      {
        return nextUrl;
      }
    }

    internal IconService UncheckDevice
    {
      get
      {
        return activeQuery;
      }
    }

    /// <summary>
    /// Reads a first and a last ushort, then a uint offset. It seeks to messageToken + offset from
    /// the start of the stream and parses an IconService with last - first + 1 entries, so first 32
    /// and last 126 give 95. The stream is left wherever IconService stops and is not restored.
    /// </summary>
    internal static DiskSite AddClient(Stream fontHeader, uint reasonPosition, uint messageToken)
    {
      long start = fontHeader.Position;
      DiskSite table = new DiskSite();
      if (reasonPosition > 0)
      {
        table.IsValid = (start + reasonPosition) <= fontHeader.Length;
      }
      table.rootHandler = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      table.nextUrl = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      uint offset = OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      // The seek is absolute, so messageToken must be the absolute position that the stored offset
      // is relative to.
      _ = fontHeader.Seek(messageToken + offset, SeekOrigin.Begin);
      table.activeQuery = IconService.AddClient(fontHeader, (uint)table.nextUrl - (uint)table.rootHandler + 1);
      return table;
    }
  }

  internal class SolutionScope : OtfTable
  {
    private uint nodeInstance;
    private uint messageInstance;
    private uint previousData;
    private SymbolDictionary reasonCollection;

    internal SolutionScope()
    {
    }

    internal uint ExitDevice
    {
      get
      {
        return nodeInstance;
      }
      set
      {
        nodeInstance = value;
      }
    }

    internal uint CheckClient
    {
      get
      {
        return messageInstance;
      }
      set
      {
        messageInstance = value;
      }
    }

    internal uint CopyTemplate
    {
      get
      {
        return previousData;
      }
      set
      {
        previousData = value;
      }
    }

    internal SymbolDictionary ListReference
    {
      get
      {
        return reasonCollection;
      }
      set
      {
        reasonCollection = value;
      }
    }

    /// <summary>
    /// Reads three uints and then jumps to messageToken + previousData to parse the
    /// SymbolDictionary. The stream is not moved back, so after return it sits after the
    /// dictionary's data, not after the three header fields.
    /// </summary>
    internal static SolutionScope AddClient(Stream fontHeader, int reasonPosition, long messageToken)
    {
      SolutionScope table = new SolutionScope();
      if (reasonPosition > 0)
      {
        table.IsValid = (fontHeader.Position + reasonPosition) <= fontHeader.Length;
      }
      table.nodeInstance = OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      table.messageInstance = OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      table.previousData = OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      _ = fontHeader.Seek(messageToken + table.previousData, SeekOrigin.Begin);
      // The length argument of 0 skips the SymbolDictionary length check, leaving its only guard
      // the comparison of urlCount with the remaining bytes.
      table.reasonCollection = SymbolDictionary.AddClient(fontHeader, 0);
      return table;
    }
  }

  internal class SymbolDictionary : OtfTable
  {
    private ushort sessionCount;
    private ushort messageLength;
    private uint urlCount;
    private byte[] previousLock;

    internal SymbolDictionary()
    {
    }

    internal ushort ExtractXmlFile
    {
      get
      {
        return sessionCount;
      }
      set
      {
        sessionCount = value;
      }
    }

    internal ushort CloneCommand
    {
      get
      {
        return messageLength;
      }
      set
      {
        messageLength = value;
      }
    }

    internal uint ToggleCondition
    {
      get
      {
        return urlCount;
      }
      set
      {
        urlCount = value;
      }
    }

    internal byte[] CopyXmlFile
    {
      get
      {
        return previousLock;
      }
      set
      {
        previousLock = value;
      }
    }

    /// <summary>
    /// Reads two ushorts and a uint byte count, then reads that many bytes into previousLock
    /// through ChangeCondition.
    /// </summary>
    internal static SymbolDictionary AddClient(Stream fontHeader, int reasonPosition)
    {
      SymbolDictionary table = new SymbolDictionary();
      if (reasonPosition > 0)
      {
        table.IsValid = fontHeader.Position + reasonPosition <= fontHeader.Length;
      }
      table.sessionCount = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      table.messageLength = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      table.urlCount = OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      // Compares the stated byte count with the bytes actually left, so an oversized count cannot
      // allocate a huge array. For example, a count of 100 with 40 bytes remaining marks the table
      // invalid and returns an empty array without reading further.
      long remaining = fontHeader.Length - fontHeader.Position;
      if (table.urlCount > remaining)
      {
        table.IsValid = false;
        table.previousLock = new byte[0];
        return table;
      }
      table.previousLock = new byte[table.urlCount];
      OtfTable.ChangeCondition(fontHeader, table.previousLock, ref table.isValid);
      return table;
    }
  }

  internal class MemoryHelper : OtfTable
  {
    private PluginManager windowCount;
    private ushort keywordsSet;
    private ToolbarSettings parentGenerator;

    internal MemoryHelper()
    {
    }

    internal PluginManager LoadDirectory
    {
      get
      {
        return windowCount;
      }
      set
      {
        windowCount = value;
      }
    }

    internal ushort CloseForm
    {
      get
      {
        return keywordsSet;
      }
      set
      {
        keywordsSet = value;
      }
    }

    internal ToolbarSettings RegisterStore
    {
      get
      {
        return parentGenerator;
      }
      set
      {
        parentGenerator = value;
      }
    }

    /// <summary>
    /// Reads one six-byte record: a uint cast to PluginManager, then a ushort offset. The
    /// ToolbarSettings it points to is parsed at messageToken + offset.
    /// </summary>
    internal static MemoryHelper AddClient(Stream fontHeader, int reasonPosition, long messageToken)
    {
      MemoryHelper table = new MemoryHelper();
      if (reasonPosition > 0)
      {
        table.IsValid = fontHeader.Position + reasonPosition <= fontHeader.Length;
      }
      table.windowCount = (PluginManager)OtfTable.AttachBookmark(fontHeader, ref table.isValid);
      table.keywordsSet = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      // The position after the record is saved and restored after the jump. This lets
      // BuilderSerializer read its MemoryHelper records back to back; without the restore, the
      // next record would be read from inside the ToolbarSettings data.
      long position = fontHeader.Position;
      long seekResult = fontHeader.Seek(messageToken + table.keywordsSet, SeekOrigin.Begin);
      table.parentGenerator = ToolbarSettings.AddClient(fontHeader, 0);
      fontHeader.Position = position;
      return table;
    }
  }

  internal class BuilderSerializer : OtfTable
  {
    private ushort generatorCache;
    private ToolbarSettings syncObjectEnabled;
    private ushort activeManager;
    private MemoryHelper[] sessionDisposed;

    internal BuilderSerializer()
    {
    }

    internal ushort IncreaseStore
    {
      get
      {
        return generatorCache;
      }
      set
      {
        generatorCache = value;
      }
    }

    internal ToolbarSettings DeleteOptions
    {
      get
      {
        return syncObjectEnabled;
      }
      set
      {
        syncObjectEnabled = value;
      }
    }

    internal ushort FreeResource
    {
      get
      {
        return activeManager;
      }
      set
      {
        activeManager = value;
      }
    }

    internal MemoryHelper[] CloseDatabase
    {
      get
      {
        return sessionDisposed;
      }
      set
      {
        sessionDisposed = value;
      }
    }

    /// <summary>
    /// Uses the table's own start position as the base for every offset, both its own optional
    /// ToolbarSettings offset and the offsets inside each MemoryHelper record.
    /// </summary>
    internal static BuilderSerializer AddClient(Stream fontHeader, int reasonPosition)
    {
      long start = fontHeader.Position;
      BuilderSerializer table = new BuilderSerializer();
      if (reasonPosition > 0)
      {
        table.IsValid = (start + reasonPosition) <= fontHeader.Length;
      }
      table.generatorCache = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      // An offset of 0 means no ToolbarSettings is present, and DeleteOptions stays null.
      // Otherwise the child is parsed and the position restored, so the count that follows is read
      // from the right place.
      if (table.generatorCache != 0)
      {
        long position = fontHeader.Position;
        long seekResult = fontHeader.Seek(start + table.generatorCache, SeekOrigin.Begin);
        table.syncObjectEnabled = ToolbarSettings.AddClient(fontHeader, 0);
        fontHeader.Position = position;
      }
      table.activeManager = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      // The count sizes the array exactly, so a count of 3 reads three consecutive records. A
      // count of 0 yields an empty array, not null.
      table.sessionDisposed = new MemoryHelper[table.activeManager];
      for (int index = 0; index < table.activeManager; index++)
      {
        table.sessionDisposed[index] = MemoryHelper.AddClient(fontHeader, 0, start);
      }
      return table;
    }
  }

  internal class DockingPaneProvider : OtfTable
  {
    private ActivatorOptions[] rootCancel;

    internal DockingPaneProvider()
    {
    }

    internal ActivatorOptions[] NavigateNode
    {
      get
      {
        return rootCancel;
      }
      set
      {
        rootCancel = value;
      }
    }

    /// <summary>
    /// Returns null unless the first ushort equals 1, so callers must check for null. That first
    /// read reports into a local flag and not into a table, because no table exists yet.
    /// </summary>
    internal static DockingPaneProvider AddClient(Stream fontHeader)
    {
      long start = fontHeader.Position;
      DockingPaneProvider table = null;
      bool flag = true;

      if (OtfTable.SearchWindow(fontHeader, ref flag) == 1)
      {
        table = new DockingPaneProvider();

        ushort length = OtfTable.SearchWindow(fontHeader, ref table.isValid);
        uint[] offsets = new uint[length];
        // All uint offsets are read before any seeking, because each seek moves the stream away
        // from the offset list. Every item is then parsed at start + offset, and the stream ends
        // after the last parsed item.
        OtfTable.ChangeStream(fontHeader, offsets, ref table.isValid);

        table.rootCancel = new ActivatorOptions[length];

        for (int index = 0; index < length; index++)
        {
          _ = fontHeader.Seek(start + offsets[index], SeekOrigin.Begin);
          table.rootCancel[index] = ActivatorOptions.AddClient(fontHeader);
        }
      }
      return table;
    }
  }

  internal class TemplateQueue : DirectoryTree
  {
    private ushort currentOutput;
    private ushort[] windowInitialized;

    internal TemplateQueue()
    {
      // Sets the inherited nodeInstance field to 1 for every instance.
      nodeInstance = 1;
    }

    /// <summary>
    /// Reads a starting value and a count, then that many ushorts into windowInitialized. The array
    /// is created only if the stream is still valid after the two header reads.
    /// </summary>
    internal static TemplateQueue PrintTreeNode(Stream fontHeader)
    {
      TemplateQueue table = new TemplateQueue();

      table.currentOutput = OtfTable.SearchWindow(fontHeader, ref table.isValid);

      ushort length = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      if (table.isValid)
      {
        table.windowInitialized = new ushort[length];
        OtfTable.SortAspect(fontHeader, table.windowInitialized, ref table.isValid);
      }
      return table;
    }

    /// <summary>
    /// Maps an input to an entry of windowInitialized by its distance from the starting value. With
    /// a start of 10 and entries [5, 7, 9], input 11 gives 7, while 9 and 13 both fall outside and
    /// give -1.
    /// </summary>
    internal override int ReduceAssembly(int fontHeader)
    {
      int difference = fontHeader - currentOutput;

      if (difference >= 0 && difference < windowInitialized.Length)
      {
        return windowInitialized[difference];
      }
      return -1;
    }
  }

  internal class PartitionSettings : MemorySerializer
  {
    private ushort nodeInstance;
    private ushort uriCollection;
    private ActivatorOptions lastHandler;
    private ushort[][] valuesCount;

    public PartitionSettings()
    {
    }

    internal ushort ExitDevice
    {
      get
      {
        return nodeInstance;
      }
      set
      {
        nodeInstance = value;
      }
    }

    internal ushort DisconnectFunction
    {
      get
      {
        return uriCollection;
      }
      set
      {
        uriCollection = value;
      }
    }

    internal ActivatorOptions Change
    {
      get
      {
        return lastHandler;
      }
      set
      {
        lastHandler = value;
      }
    }

    internal ushort[][] OpenSolution
    {
      get
      {
        return valuesCount;
      }
      set
      {
        valuesCount = value;
      }
    }

    /// <summary>
    /// Reports whether lastHandler finds the value, treating -1 as not found. It relies on
    /// lastHandler having been parsed, which AddClient does only for a nonzero offset.
    /// </summary>
    internal override bool CloseBitmap(int fontHeader)
    {
      return lastHandler.AddEmulator(fontHeader) != -1;
    }

    /// <summary>
    /// Reads three header ushorts and a list of ushort rule offsets, all relative to the table
    /// start.
    /// </summary>
    internal static PartitionSettings AddClient(Stream fontHeader)
    {
      long start = fontHeader.Position;
      PartitionSettings table = new PartitionSettings();

      table.nodeInstance = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      table.uriCollection = OtfTable.SearchWindow(fontHeader, ref table.isValid);
      ushort length = OtfTable.SearchWindow(fontHeader, ref table.isValid);

      ushort[] rules = new ushort[length];
      OtfTable.SortAspect(fontHeader, rules, ref table.isValid);
      // A zero offset leaves lastHandler null. RemoveContext then returns its input unchanged.
      if (table.uriCollection > 0)
      {
        _ = fontHeader.Seek(start + table.uriCollection, SeekOrigin.Begin);
        table.lastHandler = ActivatorOptions.AddClient(fontHeader);
      }
      table.valuesCount = new ushort[length][];

      // Each rule is reached by an absolute seek from the table start, so rules may lie in any
      // order. Each rule is a ushort count followed by that many ushorts.
      for (ushort index = 0; index < length; index++)
      {
        long seekResult = fontHeader.Seek(start + rules[index], SeekOrigin.Begin);

        ushort ruleGlyphCount = OtfTable.SearchWindow(fontHeader, ref table.isValid);

        table.valuesCount[index] = new ushort[ruleGlyphCount];
        OtfTable.SortAspect(fontHeader, table.valuesCount[index], ref table.isValid);
      }
      return table;
    }

    /// <summary>
    /// Replaces each input value whose lastHandler index falls inside valuesCount with that rule's
    /// whole array, and keeps any other value as it is. For example, [4, 8], with 4 mapping to
    /// index 0 holding [20, 21] and 8 not found, becomes [20, 21, 8].
    /// </summary>
    internal override ushort[] RemoveContext(params ushort[] fontHeader)
    {
      List<ushort> selectedRuleGlyphs = new List<ushort>(fontHeader.Length);
      if (lastHandler != null)
      {
        for (int i = 0; i < fontHeader.Length; i++)
        {
          int inputIndex = lastHandler.AddEmulator(fontHeader[i]);
          if (inputIndex >= 0 && inputIndex < valuesCount.Length)
          {
            selectedRuleGlyphs.AddRange(valuesCount[inputIndex]);
          }
          else
          {
            selectedRuleGlyphs.Add(fontHeader[i]);
          }
        }
        fontHeader = selectedRuleGlyphs.ToArray();
      }
      return fontHeader;
    }

    /// <summary>
    /// Returns a fixed label rather than any parsed data.
    /// </summary>
    public override string ToString()
    {
      return "OtfLookupContextSubstFormat2";
    }
  }

  internal class XmlFileTree : MemorySerializer
  {
    /// <summary>
    /// Protected so that the derived parsers chosen in AddClient can use it. AddClient overwrites
    /// it with the lookup type after they return.
    /// </summary>
    protected ushort nodeInstance;
    private MenuInfo captionHeader;

    public XmlFileTree()
    {
    }

    internal ushort ExitDevice
    {
      get
      {
        return nodeInstance;
      }
      set
      {
        nodeInstance = value;
      }
    }

    protected MenuInfo ShowMenu
    {
      get
      {
        return captionHeader;
      }
      set
      {
        captionHeader = value;
      }
    }

    /// <summary>
    /// Peeks at the leading ushort to choose which parser builds the table. Values 1 to 3 select a
    /// parser, and any other value, or a failed read, returns null. A non-null result gets the
    /// caller's MenuInfo and the type value stored on it.
    /// </summary>
    internal static XmlFileTree AddClient(Stream fontHeader, MenuInfo reasonPosition)
    {
      long start = fontHeader.Position;
      XmlFileTree table = null;
      bool flag = true;

      ushort lookupType = OtfTable.SearchWindow(fontHeader, ref flag);

      if (flag)
      {
        // Steps back two bytes, the width of the ushort just read, so the selected parser reads
        // the record from its first field.
        long seekResult = fontHeader.Seek(-2, SeekOrigin.Current);
        switch (lookupType)
        {
          case 1:
            table = DeploymentList.PrintTreeNode(fontHeader);
            break;
          case 2:
            table = ServerSerializer.NavigateContext(fontHeader);
            break;
          case 3:
            table = FormSerializer.NavigateGroup(fontHeader);
            break;
        }
      }
      if (table != null)
      {
        table.captionHeader = reasonPosition;
        table.nodeInstance = lookupType;
      }
      return table;
    }

    /// <summary>
    /// This base version always returns null, so it should not be called when a usable result is
    /// needed.
    /// </summary>
    internal override ushort[] RemoveContext(params ushort[] fontHeader)
    {
      return null;
    }

    public override string ToString()
    {
      return "OtfRule";
    }
  }

} // namespace MivaFen.Xamarin.Mac
