/*
 * Maps input byte sequences to integer values using tables built either from a parsed stream or
 * from one full range. RemoveTemplate decides how many bytes make up one code by checking the
 * byte-length ranges in NavigateSelection. EditPath and IncreaseNode then binary-search the
 * entries in JoinGroup and fall back to the Pane held in ChangeDialog. CheckBookmark and ShowIcon
 * add entries, and FormatBuilder must then sort and merge them before any lookup; both static
 * builders do this. Entries whose values cannot be stored inline point into the shared
 * GenerateRegistry pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
  internal partial class Pane
  {
    /// <summary>
    /// Name of the table, set by SplitResource from two looked-up strings chosen by its flag.
    /// </summary>
    private string firstFont;
    /// <summary>
    /// Fallback table that EditPath and IncreaseNode search when no entry here covers the code.
    /// </summary>
    private Pane categoryMap;
    /// <summary>
    /// Flag exposed as TestGroup; SplitResource copies its argument here and RebuildCondition
    /// always sets it to true.
    /// </summary>
    private bool fontInstance;
    /// <summary>
    /// Code-length ranges that RemoveTemplate uses to decide how many bytes form one code.
    /// </summary>
    private List<ActivityDesigner> childNode;
    /// <summary>
    /// Mapping entries; once FormatBuilder has run, lookups rely on this list being sorted by start
    /// code.
    /// </summary>
    private List<PackageEditor> rootFilter;
    /// <summary>
    /// Value pool that pool-kind entries index into, and where multi-value entries keep a count
    /// followed by that many values.
    /// </summary>
    private List<ushort> activeFont;

    internal Pane()
    {
      this.childNode = new List<ActivityDesigner>();
      this.rootFilter = new List<PackageEditor>();
      this.activeFont = new List<ushort>();
    }

    internal string NavigateDialog
    {
      get
      {
        return this.firstFont;
      }
      set
      {
        this.firstFont = value;
      }
    }

    internal Pane ChangeDialog
    {
      get
      {
        return this.categoryMap;
      }
      set
      {
        this.categoryMap = value;
      }
    }

    internal bool TestGroup
    {
      get
      {
        return this.fontInstance;
      }
      set
      {
        this.fontInstance = value;
      }
    }

    internal List<ActivityDesigner> NavigateSelection
    {
      get
      {
        return this.childNode;
      }
    }

    internal List<PackageEditor> JoinGroup
    {
      get
      {
        return this.rootFilter;
      }
    }

    internal List<ushort> GenerateRegistry
    {
      get
      {
        return this.activeFont;
      }
    }

    /// <summary>
    /// Appends a value to the pool. It refuses once the pool holds 65536 values, so every pool
    /// index still fits in the ushort stored in an entry.
    /// </summary>
    private bool RemoveTreeNode(ushort firstFont)
    {
      if (this.activeFont.Count >= 65536)
        return false;
      this.activeFont.Add(firstFont);
      return true;
    }

    /// <summary>
    /// Adds an entry covering codes firstFont through categoryMap (inclusive), with the given kind
    /// and starting value. A reversed range is ignored. Each stored entry spans at most 16383
    /// codes.
    /// </summary>
    internal void CheckBookmark(ushort firstFont, ushort categoryMap, TextFileQueue fontInstance, ushort childNode)
    {
      if ((int) firstFont > (int) categoryMap)
        return;
      // Long ranges are split in two recursively, and the second part's starting value is moved
      // forward by the same 16383. Example: 0..40000 with value 0 gives 0..16383 at 0, then
      // 16383..32766 at 16383, then 32766..40000 at 32766.
      if ((int) categoryMap - (int) firstFont > 16383)
      {
        this.CheckBookmark(firstFont, (ushort) ((uint) firstFont + 16383U), fontInstance, childNode);
        this.CheckBookmark((ushort) ((uint) firstFont + 16383U), categoryMap, fontInstance, (ushort) ((uint) childNode + 16383U));
      }
      else
      {
        PackageEditor packageEditor = new PackageEditor();
        packageEditor.NavigateServer = firstFont;
        // Stores the span as end minus start, so a single code has length 0; the merge and lookup
        // code adds this back to the start.
        packageEditor.CheckProcess = (ushort) ((int) categoryMap - (int) firstFont);
        packageEditor.ChangeDialog = fontInstance;
        packageEditor.TestGroup = childNode;
        this.rootFilter.Add(packageEditor);
      }
    }

    /// <summary>
    /// A call with start equal to end becomes a single-code entry (TextFileQueue.firstFont);
    /// anything longer becomes a range entry (TextFileQueue.categoryMap).
    /// </summary>
    internal void ShowIcon(ushort firstFont, ushort categoryMap, ushort fontInstance)
    {
      this.CheckBookmark(firstFont, categoryMap, (int) categoryMap - (int) firstFont != 0 ? TextFileQueue.categoryMap : TextFileQueue.firstFont, fontInstance);
    }

    internal void FormatBuilder()
    {
      if (this.rootFilter.Count <= 1)
        return;
      // Sorting comes first because the merge below only looks at neighbours, and the binary
      // searches need entries ordered by start code.
      this.rootFilter.Sort(new Comparison<PackageEditor>(PackageEditor.NavigateSelection));
      int index1 = 0;
      int index2 = 1;
      // Compacts the list in place. index1 is the last kept entry and index2 scans ahead; when two
      // entries are merged, the later one is absorbed into index1 and not copied forward.
      while (index2 < this.rootFilter.Count)
      {
        // Entries of kind childNode are never merged; they are only moved forward.
        if (this.rootFilter[index2].ChangeDialog == TextFileQueue.childNode)
          this.rootFilter[++index1] = this.rootFilter[index2];
        else if ((int) this.rootFilter[index1].NavigateDialog + 1 == (int) this.rootFilter[index2].NavigateServer)
        {
          // Tests whether the next entry's value continues the previous one. Example: single 10→5
          // followed by single 11→6 gives 5 + (10 − 10) + 1 = 6, which matches.
          if ((int) this.rootFilter[index1].NavigateDialog - (int) this.rootFilter[index1].NavigateServer + (int) this.rootFilter[index1].TestGroup + 1 == (int) this.rootFilter[index2].TestGroup)
          {
            // A single or range entry absorbs a continuing neighbour by becoming a range, as long
            // as the merged span stays within 16383. In the example above the result is 10..11
            // with value 5 and length 1.
            if ((this.rootFilter[index1].ChangeDialog == TextFileQueue.firstFont || this.rootFilter[index1].ChangeDialog == TextFileQueue.categoryMap) && (int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer <= 16383)
            {
              this.rootFilter[index1].ChangeDialog = TextFileQueue.categoryMap;
              this.rootFilter[index1].CheckProcess = (ushort) ((int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer);
            }
            else if (this.rootFilter[index1].ChangeDialog == TextFileQueue.fontInstance && this.rootFilter[index2].ChangeDialog == TextFileQueue.firstFont && (int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer <= 16383)
            {
              // A pool-kind entry absorbs a following single by appending its value to the pool.
              // If the pool is full, the single is kept as its own entry.
              if (this.RemoveTreeNode(this.rootFilter[index2].TestGroup))
                this.rootFilter[index1].CheckProcess = (ushort) ((int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer);
              else
                this.rootFilter[++index1] = this.rootFilter[index2];
            }
            else
              this.rootFilter[++index1] = this.rootFilter[index2];
          }
          else if (this.rootFilter[index1].ChangeDialog == TextFileQueue.firstFont && this.rootFilter[index2].ChangeDialog == TextFileQueue.firstFont)
          {
            // Two adjacent singles whose values do not continue, such as 10→5 and 11→9, have both
            // values pushed to the pool. The first entry turns into a pool entry whose TestGroup
            // points at the first of those two pool slots.
            if (this.RemoveTreeNode(this.rootFilter[index1].TestGroup) && this.RemoveTreeNode(this.rootFilter[index2].TestGroup))
            {
              this.rootFilter[index1].ChangeDialog = TextFileQueue.fontInstance;
              this.rootFilter[index1].CheckProcess = (ushort) ((int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer);
              this.rootFilter[index1].TestGroup = (ushort) (this.activeFont.Count - 2);
            }
            else
              this.rootFilter[++index1] = this.rootFilter[index2];
          }
          else if (this.rootFilter[index1].ChangeDialog == TextFileQueue.fontInstance && this.rootFilter[index2].ChangeDialog == TextFileQueue.firstFont && (int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer <= 16383)
          {
            // Extends an existing pool entry even when the next value does not continue the
            // previous one, because each code has its own pool slot.
            if (this.RemoveTreeNode(this.rootFilter[index2].TestGroup))
              this.rootFilter[index1].CheckProcess = (ushort) ((int) this.rootFilter[index2].NavigateDialog - (int) this.rootFilter[index1].NavigateServer);
            else
              this.rootFilter[++index1] = this.rootFilter[index2];
          }
          else
            this.rootFilter[++index1] = this.rootFilter[index2];
        }
        else
          this.rootFilter[++index1] = this.rootFilter[index2];
        ++index2;
      }
    }

    /// <summary>
    /// Reads a big-endian code of one to four bytes starting at offset categoryMap. After each byte
    /// it checks for a range whose byte count equals the bytes read so far and whose bounds contain
    /// the value; the shortest match wins.
    /// </summary>
    internal int RemoveTemplate(byte[] firstFont, int categoryMap, out int fontInstance)
    {
      int num1 = 0;
      int length = firstFont.Length - categoryMap;
      // Stops at four bytes or at the end of the buffer. If the offset is past the end, the count
      // is negative and the loop never runs.
      for (int index1 = Math.Min(length, 4), index2 = 0; index2 < index1; ++index2)
      {
        // Example: bytes 0x81 0x40 give 0x81 after the first step and 0x8140 after the second, and
        // the second value is checked against the two-byte ranges.
        num1 = num1 << 8 | (int) firstFont[index2 + categoryMap];
        int index3 = 0;
        while (index3 < this.childNode.Count)
        {
          if (this.childNode[index3].PublishStub == index2 + 1 && num1 >= this.childNode[index3].NavigateServer && num1 <= this.childNode[index3].CheckProcess)
          {
            fontInstance = index2 + 1;
            return num1;
          }
          ++index3;
        }
      }
      // If nothing matches, one byte is reported as consumed and 0 is returned, so the caller
      // still moves forward.
      fontInstance = 1;
      return 0;
    }

    /// <summary>
    /// Returns the single value for a code, or -1 when neither this table nor any table in its
    /// fallback chain has the code.
    /// </summary>
    internal int EditPath(int firstFont)
    {
      int index1 = 0;
      int index2 = this.rootFilter.Count - 1;
      while (index1 <= index2)
      {
        // Binary search on start codes. It works because the sorted, merged entries are checked
        // against their inclusive end NavigateDialog.
        int index3 = index1 + index2 >> 1;
        if (firstFont < (int) this.rootFilter[index3].NavigateServer)
        {
          index2 = index3 - 1;
        }
        else
        {
          if (firstFont <= (int) this.rootFilter[index3].NavigateDialog)
          {
            // For inline entries, the offset into the range added to the starting value is the
            // result itself. For pool entries, it is the pool index to read.
            int index4 = firstFont - (int) this.rootFilter[index3].NavigateServer + (int) this.rootFilter[index3].TestGroup;
            if (this.rootFilter[index3].ChangeDialog == TextFileQueue.fontInstance)
              return (int) this.activeFont[index4];
            // Multi-value entries cannot give a single value, so -1 is returned here and
            // IncreaseNode must be used instead.
            if (this.rootFilter[index3].ChangeDialog == TextFileQueue.childNode)
              return -1;
            return index4;
          }
          index1 = index3 + 1;
        }
      }
      if (this.categoryMap != null)
        return this.categoryMap.EditPath(firstFont);
      return -1;
    }

    /// <summary>
    /// Writes all values for a code into categoryMap and returns how many there are; 0 means the
    /// code is not mapped anywhere in the fallback chain. The caller's array must be large enough
    /// for the longest multi-value entry.
    /// </summary>
    internal int IncreaseNode(int firstFont, int[] categoryMap)
    {
      int index1 = 0;
      int index2 = this.rootFilter.Count - 1;
      while (index1 <= index2)
      {
        int index3 = index1 + index2 >> 1;
        if (firstFont < (int) this.rootFilter[index3].NavigateServer)
        {
          index2 = index3 - 1;
        }
        else
        {
          if (firstFont <= (int) this.rootFilter[index3].NavigateDialog)
          {
            int index4 = firstFont - (int) this.rootFilter[index3].NavigateServer + (int) this.rootFilter[index3].TestGroup;
            if (this.rootFilter[index3].ChangeDialog == TextFileQueue.fontInstance)
            {
              categoryMap[0] = (int) this.activeFont[index4];
              return 1;
            }
            if (this.rootFilter[index3].ChangeDialog == TextFileQueue.childNode)
            {
              // For multi-value entries, TestGroup points at a pool slot holding the count, and
              // the values follow it directly.
              int index5 = (int) this.rootFilter[index3].TestGroup;
              for (int index6 = 0; index6 < (int) this.activeFont[index5]; ++index6)
                categoryMap[index6] = (int) this.activeFont[index5 + index6 + 1];
              return (int) this.activeFont[index5];
            }
            categoryMap[0] = index4;
            return 1;
          }
          index1 = index3 + 1;
        }
      }
      if (this.categoryMap != null)
        return this.categoryMap.IncreaseNode(firstFont, categoryMap);
      return 0;
    }

    /// <summary>
    /// Builds a table whose code-length range is categoryMap bytes wide over the full 0..65535
    /// span, and maps every code to itself. After CheckBookmark splits the range, each chunk's
    /// starting value equals its start code, so code minus start plus value gives the code back.
    /// </summary>
    internal static Pane SplitResource(bool firstFont, int categoryMap)
    {
      Pane pane = new Pane();
      pane.NavigateDialog = DirectoryStream.DisconnectOutline(606014) + (firstFont ? DirectoryStream.DisconnectOutline(31158) : DirectoryStream.DisconnectOutline(127353));
      pane.TestGroup = firstFont;
      pane.NavigateSelection.Add(new ActivityDesigner((ushort) categoryMap, (ushort) 0, ushort.MaxValue));
      pane.ShowIcon((ushort) 0, ushort.MaxValue, (ushort) 0);
      pane.FormatBuilder();
      return pane;
    }

    /// <summary>
    /// Builds a table by reading tokens from the stream's decoded content. Six marker tokens switch
    /// three modes on and off: code-length ranges, single mappings and range mappings. Every other
    /// token in an active mode is collected as data.
    /// </summary>
    internal static Pane RebuildCondition(PdfCosStream firstFont)
    {
      Pane pane = new Pane();
      pane.TestGroup = true;
      // Token buffer; JoinGroup fills it and returns the token length, and parsing stops on a
      // negative length or the end state.
      byte[] categoryMap = new byte[16384];
      bool isSolution = false;
      bool imageContainer = false;
      bool flag1 = false;
      PdfBlockStream decodedStream = firstFont.DecodedStream as PdfBlockStream;
      bool flag2 = false;
      int j = 0;
      int num1 = 0;
      ushort[] numArray = new ushort[128];
      XmlFileSettings fileSettings = new XmlFileSettings(decodedStream);
      ConditionSite state = ConditionSite.activeSyncObject;
      while (!flag2)
      {
        j = fileSettings.JoinGroup(categoryMap, out state);
        if (j < 0 || state == ConditionSite.activeSyncObject)
        {
          flag2 = true;
          break;
        }
        string str = Encoding.UTF8.GetString(categoryMap, 0, j).Trim();
        // Each mode-opening marker resets num1 so that data starts at slot 0. numArray stores two
        // slots per token, the decoded value followed by the token's byte length.
        if (str == DirectoryStream.DisconnectOutline(606033))
        {
          flag1 = true;
          num1 = 0;
        }
        else if (str == DirectoryStream.DisconnectOutline(606072))
          flag1 = false;
        else if (str == DirectoryStream.DisconnectOutline(606107))
        {
          isSolution = true;
          num1 = 0;
        }
        else if (str == DirectoryStream.DisconnectOutline(606132))
        {
          imageContainer = true;
          num1 = 0;
        }
        else if (str == DirectoryStream.DisconnectOutline(606159))
          isSolution = false;
        else if (str == DirectoryStream.DisconnectOutline(606180))
          imageContainer = false;
        else if (flag1)
        {
          // In code-length mode, a pair of tokens gives the first token's byte length together
          // with both values, and these become one range for RemoveTemplate.
          numArray[num1++] = Pane.EditRegistry(categoryMap, j);
          numArray[num1++] = (ushort) j;
          if (num1 == 4)
          {
            pane.NavigateSelection.Add(new ActivityDesigner(numArray[1], numArray[0], numArray[2]));
            num1 = 0;
          }
        }
        else if (isSolution || imageContainer)
        {
          // Tokens in handlerHeader state are read as raw big-endian bytes; any other token is
          // read as a decimal number.
          numArray[num1++] = state == ConditionSite.handlerHeader ? Pane.EditRegistry(categoryMap, j) : (ushort) Pane.HideXmlFile(categoryMap, j);
          numArray[num1++] = (ushort) j;
          if (num1 == 4)
          {
            if (isSolution)
            {
              // A pair of tokens (code, value) becomes a single-code entry.
              pane.CheckBookmark(numArray[0], numArray[0], TextFileQueue.firstFont, numArray[2]);
              num1 = 0;
            }
            else if (!imageContainer)
              num1 = 0;
          }
          if (num1 == 6)
          {
            if (imageContainer)
              pane.CheckBookmark(numArray[0], numArray[2], TextFileQueue.categoryMap, numArray[4]);
            num1 = 0;
          }
        }
      }
      pane.FormatBuilder();
      return pane;
    }

    /// <summary>
    /// Skips leading space, LF, CR and tab bytes, then copies bytes until the next whitespace, the
    /// end of the stream, or a full buffer. It returns the number of bytes copied, which is 0 at
    /// the end of the stream.
    /// </summary>
    private static int CopyReference(Stream firstFont, byte[] categoryMap)
    {
      int index = 0;
      int num1 = 0;
      bool flag = false;
      while (index < categoryMap.Length && (num1 = firstFont.ReadByte()) != -1)
      {
        if (num1 != 32 && num1 != 10 && (num1 != 13 && num1 != 9))
        {
          categoryMap[index++] = (byte) num1;
          flag = true;
        }
        else if (flag)
          break;
      }
      return index;
    }

    /// <summary>
    /// Reads a one- or two-byte token as a big-endian value; tokens of any other length give 0.
    /// </summary>
    private static ushort EditRegistry(byte[] firstFont, int categoryMap)
    {
      ushort num = 0;
      if (categoryMap == 1)
        num = (ushort) firstFont[0];
      else if (categoryMap == 2)
        num = (ushort) (256 * (int) firstFont[0] + (int) firstFont[1]);
      return num;
    }

    /// <summary>
    /// Parses ASCII decimal digits from the last byte back to the first, so "123" gives 3 + 20 +
    /// 100. Each byte has 48 subtracted from it, with no check that it is a digit.
    /// </summary>
    private static int HideXmlFile(byte[] firstFont, int categoryMap)
    {
      int num1 = 0;
      int num2 = 1;
      for (int index = categoryMap - 1; index >= 0; --index)
      {
        num1 += ((int) firstFont[index] - 48) * num2;
        num2 *= 10;
      }
      return num1;
    }

    /// <summary>
    /// Resolves a table name to a factory method and returns null for a null name. The checks on
    /// length and one character only narrow the choices; the full string comparison decides the
    /// match.
    /// </summary>
    internal static Pane ChangeStream(string firstFont)
    {
      if (firstFont == null)
        return (Pane) null;
      // Several names lead to the same factory, for example both names in the length-8 branch call
      // DeployCondition.
      switch (firstFont.Length)
      {
        case 8:
          switch (firstFont[7])
          {
            case 'H':
              if (firstFont == DirectoryStream.DisconnectOutline(606714))
                return Pane.DeployCondition();
              break;
            case 'V':
              if (firstFont == DirectoryStream.DisconnectOutline(606731))
                return Pane.DeployCondition();
              break;
          }
          break;
        case 10:
          switch (firstFont[1])
          {
            case 'E':
              if (firstFont == DirectoryStream.DisconnectOutline(606628))
                return Pane.CheckStore();
              if (firstFont == DirectoryStream.DisconnectOutline(606649))
                return Pane.UpdateDomain();
              break;
            case 'G':
              if (firstFont == DirectoryStream.DisconnectOutline(606607))
                return Pane.ViewImage();
              break;
            case 'K':
              if (firstFont == DirectoryStream.DisconnectOutline(606670))
                return Pane.DisposeDomain();
              break;
          }
          break;
        case 11:
          if (firstFont == DirectoryStream.DisconnectOutline(606691))
            return Pane.ViewImage();
          break;
        case 12:
          switch (firstFont[4])
          {
            case 'm':
              if (firstFont == DirectoryStream.DisconnectOutline(606441))
                return Pane.AddAddin();
              break;
            case 'p':
              if (firstFont == DirectoryStream.DisconnectOutline(606416))
                return Pane.ConnectToolbox();
              break;
            case 's':
              if (firstFont == DirectoryStream.DisconnectOutline(606366) || firstFont == DirectoryStream.DisconnectOutline(606391))
                return Pane.AttachSymbol();
              break;
            case 'v':
              if (firstFont == DirectoryStream.DisconnectOutline(606341))
                return Pane.TestRegistry();
              break;
          }
          break;
        case 13:
          switch (firstFont[4])
          {
            case 'G':
              if (firstFont == DirectoryStream.DisconnectOutline(70742))
                return Pane.RebuildStream();
              if (firstFont == DirectoryStream.DisconnectOutline(606493))
                return Pane.ResolveStore();
              break;
            case 'K':
              if (firstFont == DirectoryStream.DisconnectOutline(70686))
                return Pane.UncheckForm();
              break;
            case 's':
              if (firstFont == DirectoryStream.DisconnectOutline(606466))
                return Pane.BatchBuildSymbol();
              break;
          }
          break;
        case 14:
          switch (firstFont[4])
          {
            case 'C':
              if (firstFont == DirectoryStream.DisconnectOutline(70713))
                return Pane.BuildAssembly();
              break;
            case 'G':
              if (firstFont == DirectoryStream.DisconnectOutline(606520))
                return Pane.DisconnectToolbar();
              break;
            case 'J':
              if (firstFont == DirectoryStream.DisconnectOutline(70626))
                return Pane.FormatConfig();
              if (firstFont == DirectoryStream.DisconnectOutline(606549))
                return Pane.AllocateTeltanex();
              break;
            case 'K':
              if (firstFont == DirectoryStream.DisconnectOutline(606578))
                return Pane.ResolveDirectory();
              break;
          }
          break;
        case 15:
          switch (firstFont[4])
          {
            case 'C':
              if (firstFont == DirectoryStream.DisconnectOutline(606236))
                return Pane.ViewConnection();
              break;
            case 'J':
              if (firstFont == DirectoryStream.DisconnectOutline(70655))
                return Pane.FormatConfig();
              break;
            case 'b':
              if (firstFont == DirectoryStream.DisconnectOutline(605946))
                return Pane.UncheckFile();
              break;
          }
          break;
        case 16:
          if (firstFont == DirectoryStream.DisconnectOutline(606203))
            return Pane.ViewActivity();
          break;
        case 17:
          if (firstFont == DirectoryStream.DisconnectOutline(606748))
            return Pane.OrderClient();
          break;
        case 18:
          switch (firstFont[7])
          {
            case 'J':
              if (firstFont == DirectoryStream.DisconnectOutline(605977) || firstFont == DirectoryStream.DisconnectOutline(606267))
                return Pane.ToggleGroup();
              break;
            case 'K':
              if (firstFont == DirectoryStream.DisconnectOutline(606304))
                return Pane.SearchDisk();
              break;
          }
          break;
      }
      // A name that passes no full comparison, including one whose length and character checks
      // succeed, ends up here and the exception message includes it.
      throw new NotSupportedException(DirectoryStream.DisconnectOutline(606783) + firstFont + DirectoryStream.DisconnectOutline(606802));
    }
  }
}
