/*
 * Builds and queries a map from byte-encoded character codes to integer values: a list of
 * codespace ranges decides how many bytes make one code, and a sorted list of range entries turns
 * each code into a value. Entries come from FindFile, which tokenizes a PDF stream, or from
 * Reduce, which builds a fixed two-byte identity map. Either way they are added through
 * ExitDatabase, and BatchBuildBitmap must run last. It sorts the entries, merges neighbours and
 * moves scattered targets into the shared values list. AllocatePath then splits bytes into codes,
 * and ChangeVector or UnregisterDatabase look each code up by binary search, falling back to
 * baseMap when nothing matches.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
  internal partial class AddinAttribute
  {
    private string name;
    /// <summary>
    /// Fallback map that ChangeVector and UnregisterDatabase consult when no entry of this map
    /// covers the code; each map in the chain is searched in turn.
    /// </summary>
    private AddinAttribute baseMap;
    private bool horizontal;
    /// <summary>
    /// Each range pairs a byte length with a low and high code; AllocatePath uses them to decide
    /// where one code ends.
    /// </summary>
    private List<DeviceOptions> codespaceRanges;
    /// <summary>
    /// Kept sorted and compacted by BatchBuildBitmap; both lookup methods binary-search it, so
    /// entries added later are not found reliably until it runs again.
    /// </summary>
    private List<OutlineAttribute> mappings;
    /// <summary>
    /// Shared pool of targets. A nodeSet entry indexes it per code, and a reasonPosition entry
    /// points at a count followed by that many values.
    /// </summary>
    private List<ushort> values;

    internal AddinAttribute()
    {
      codespaceRanges = new List<DeviceOptions>();
      mappings = new List<OutlineAttribute>();
      values = new List<ushort>();
    }

    internal string DeleteDisk
    {
      get { return name; }
      set { name = value; }
    }

    internal AddinAttribute NavigateComponent
    {
      get { return baseMap; }
      set { baseMap = value; }
    }

    internal bool PrintWindow
    {
      get { return horizontal; }
      set { horizontal = value; }
    }

    internal List<DeviceOptions> CheckMenuItem
    {
      get { return codespaceRanges; }
    }

    internal List<OutlineAttribute> UpdateConfig
    {
      get { return mappings; }
    }

    internal List<ushort> DeleteMenu
    {
      get { return values; }
    }

    /// <summary>
    /// Appends one target to the pool and reports whether it fit; callers keep the entry separate
    /// instead of merging when it returns false.
    /// </summary>
    private bool BatchBuildSymbol(ushort value)
    {
      // Caps the pool at 65536 entries, the count that ushort indices 0 to 65535 can address.
      if (values.Count >= 65536) return false;
      values.Add(value);
      return true;
    }

    /// <summary>
    /// Records codes first..last mapping to target and onward. The entry stores its length as last
    /// - first, so one entry covers at most 16384 codes and larger spans are cut up recursively.
    /// </summary>
    internal void ExitDatabase(ushort first, ushort last, AssistantContext kind, ushort target)
    {
      // A reversed range adds nothing.
      if (first > last) return;
      if ((last - first) > 16383)
      {
        // Example: 0..0xFFFF with target 0 gives 0..16383 with target 0, then 16383..0xFFFF with
        // target 16383, which is split again by the same rule.
        ExitDatabase(first, (ushort)(first + 16383), kind, target);
        ExitDatabase((ushort)(first + 16383), last, kind, (ushort)(target + 16383));
        return;
      }

      var range = new OutlineAttribute();
      range.DisableOptions = first;
      range.IncreaseFile = (ushort)(last - first);
      range.NavigateComponent = kind;
      range.PrintWindow = target;
      mappings.Add(range);
    }

    internal void PublishDockingPane(ushort first, ushort last, ushort target)
    {
      // A one-code span is stored as a single entry (optionsToken) and anything longer as a
      // consecutive range (variableHandle).
      ExitDatabase(first, last, (last - first) == 0 ? AssistantContext.optionsToken : AssistantContext.variableHandle, target);
    }

    /// <summary>
    /// Compacts the entries in place: i is the last entry kept and j scans forward, and each entry
    /// is either folded into mappings[i] or copied to the next slot after it.
    /// </summary>
    internal void BatchBuildBitmap()
    {
      // An empty or one-entry list is already compact.
      if (mappings.Count <= 1) return;
      // The merging below compares only neighbours, so it depends on this sort having placed
      // adjacent codes next to each other.
      mappings.Sort(OutlineAttribute.CheckMenuItem);

      int i = 0;
      int j = 1;
      OutlineAttribute previous, next, second = mappings[j];
      for (; j < mappings.Count; ++j)
      {
        next = mappings[j];
        // reasonPosition entries point into the pool in their own format, so they are never
        // merged.
        if (next.NavigateComponent == AssistantContext.reasonPosition)
        {
          mappings[i = i + 1] = mappings[j];
        }
        else
        {
          previous = mappings[i];
          // Merging is only attempted when the next entry begins at the code right after the
          // previous one ends.
          if (((previous.DeleteDisk + 1) == next.DisableOptions))
          {
            // Targets continue without a gap. Example: 10→5 followed by 11→6 passes, because 10 -
            // 10 + 5 + 1 = 6.
            if ((previous.DeleteDisk - (previous.DisableOptions) + previous.PrintWindow + 1) == next.PrintWindow)
            {
              if ((previous.NavigateComponent == AssistantContext.optionsToken || previous.NavigateComponent == AssistantContext.variableHandle))
              {
                // Keeps the merged entry within the 16383-code length that ExitDatabase also
                // enforces.
                if ((next.DeleteDisk - previous.DisableOptions) <= 16383)
                {
                  previous.NavigateComponent = AssistantContext.variableHandle;
                  previous.IncreaseFile = (ushort)(next.DeleteDisk - previous.DisableOptions);
                  continue;
                }
              }

              if ((previous.NavigateComponent == AssistantContext.nodeSet && next.NavigateComponent == AssistantContext.optionsToken))
              {
                if ((next.DeleteDisk - previous.DisableOptions) <= 16383)
                {
                  // Appends the single target to the pool, lengthening the nodeSet entry by one
                  // code.
                  if (BatchBuildSymbol(next.PrintWindow)) previous.IncreaseFile = (ushort)(next.DeleteDisk - previous.DisableOptions);
                  else mappings[i = i + 1] = mappings[j];
                  continue;
                }
              }

              if ((previous.NavigateComponent == AssistantContext.nodeSet && next.NavigateComponent == AssistantContext.variableHandle))
              {
                mappings[i = i + 1] = mappings[j];
                continue;
              }

              mappings[i = i + 1] = mappings[j];
            }
            else
            {
              // Two adjacent single codes whose targets jump, e.g. 10→5 and 11→9, become one
              // nodeSet entry whose targets 5 and 9 are stored in the pool.
              if ((previous.NavigateComponent == AssistantContext.optionsToken && next.NavigateComponent == AssistantContext.optionsToken))
              {
                // The non-short-circuit | makes both appends run even when the first reports
                // false.
                if (BatchBuildSymbol(previous.PrintWindow) | BatchBuildSymbol(next.PrintWindow))
                {
                  previous.NavigateComponent = AssistantContext.nodeSet;
                  previous.IncreaseFile = (ushort)(next.DeleteDisk - previous.DisableOptions);
                  // Points the entry at the first of the two targets just appended; a lookup of 11
                  // then reads values[11 - 10 + index], which is 9.
                  previous.PrintWindow = (ushort)(values.Count - 2);
                }
                else
                {
                  mappings[i = i + 1] = mappings[j];
                }
                continue;
              }

              if (previous.NavigateComponent == AssistantContext.nodeSet && next.NavigateComponent == AssistantContext.optionsToken)
              {
                if ((next.DeleteDisk - previous.DisableOptions) <= 16383)
                {
                  if (BatchBuildSymbol(next.PrintWindow)) previous.IncreaseFile = (ushort)(next.DeleteDisk - previous.DisableOptions);
                  else mappings[i = i + 1] = mappings[j];
                  continue;
                }
              }

              mappings[i = i + 1] = mappings[j];
            }
          }
          else 
          {
            mappings[i = i + 1] = mappings[j];
          }
        }
      }
      // Drops the leftover tail after the last kept entry.
      mappings.RemoveRange(i + 1, mappings.Count - i - 1);
    }

    /// <summary>
    /// Reads up to four bytes big-endian from offset. After each byte it accepts the first
    /// codespace range of that byte length containing the value, and sets length to the number of
    /// bytes consumed.
    /// </summary>
    internal int AllocatePath(byte[] data, int offset, out int length)
    {
      int code = 0;
      int count = Math.Min(data.Length - offset, 4);
      for (int j = 0; j < count; ++j)
      {
        // Example: bytes 0x01 0x02 with only a two-byte range 0x0000..0xFFFF give no match after
        // one byte; after two bytes the code is 0x0102 and length is 2.
        code = ((code << 8) | data[j + offset]);
        for (int k = 0; k < codespaceRanges.Count; ++k)
        {
          if (codespaceRanges[k].CloseBookmark == (j + 1))
          {
            if (code >= codespaceRanges[k].DisableOptions && code <= codespaceRanges[k].IncreaseFile)
            {
              length = j + 1;
              return code;
            }
          }
        }
      }
      // No range matched, including when offset is at or past the end, so one byte is consumed and
      // code 0 is returned.
      length = 1;
      return 0;
    }

    /// <summary>
    /// Returns the value for one code, or -1 when neither this map nor any baseMap in the chain
    /// covers it or when the covering entry is reasonPosition.
    /// </summary>
    internal int ChangeVector(int code)
    {
      int i = 0, value;
      int n = mappings.Count - 1, m;

      while (i <= n)
      {
        m = (n + i) >> 1;
        if (code < mappings[m].DisableOptions)
        {
          n = m - 1;
        }
        else if (code > mappings[m].DeleteDisk)
        {
          i = m + 1;
        }
        else
        {
          // Offset of the code inside the entry plus the entry's target: the value itself for
          // single and range entries, and a pool index for nodeSet entries.
          value = code - mappings[m].DisableOptions + mappings[m].PrintWindow;
          if (mappings[m].NavigateComponent == AssistantContext.nodeSet)
            return values[value];
          else if (mappings[m].NavigateComponent == AssistantContext.reasonPosition)
            return -1;
          return value;
        }
      }

      if (baseMap != null) return baseMap.ChangeVector(code);
      return -1;
    }

    /// <summary>
    /// Fills result with every value for code and returns how many were written, 0 when nothing
    /// matches; result must hold as many slots as the largest reasonPosition count.
    /// </summary>
    internal int UnregisterDatabase(int code, int[] result)
    {
      int i = 0, k, value, start;
      int n = mappings.Count - 1, m;

      while (i <= n)
      {
        m = (n + i) >> 1;
        if (code < mappings[m].DisableOptions) n = m - 1;
        else if (code > mappings[m].DeleteDisk) i = m + 1;
        else
        {
          value = code - mappings[m].DisableOptions + mappings[m].PrintWindow;
          if (mappings[m].NavigateComponent == AssistantContext.nodeSet)
          {
            result[0] = values[value];
            return 1;
          }
          else if (mappings[m].NavigateComponent == AssistantContext.reasonPosition)
          {
            start = mappings[m].PrintWindow;
            // The pool entry at start holds the count and the values follow it, so [2, 7, 9]
            // writes 7 and 9 and returns 2.
            for (k = 0; k < values[start]; ++k) result[k] = values[start + k + 1];
            return values[start];
          }
          result[0] = (int)value;
          return 1;
        }
      }

      if (this.baseMap != null) return this.baseMap.UnregisterDatabase(code, result);
      return 0;
    }

    /// <summary>
    /// Builds a map where every code 0..0xFFFF maps to itself, read byteCount bytes at a time;
    /// horizontal chooses one of two name suffixes and is kept in PrintWindow.
    /// </summary>
    internal static AddinAttribute Reduce(bool horizontal, int byteCount)
    {
      var cmap = new AddinAttribute { 
        DeleteDisk = StoreList.ChangeDomain(144) + (horizontal ? StoreList.ChangeDomain(166) : StoreList.ChangeDomain(163)), 
        PrintWindow = horizontal 
      };

      cmap.CheckMenuItem.Add(new DeviceOptions((ushort)byteCount, 0, 0xFFFF));
      // ExitDatabase splits this full span into pieces of at most 16384 codes.
      cmap.PublishDockingPane(0, 0xFFFF, 0);
      cmap.BatchBuildBitmap();
      return cmap;
    }

    /// <summary>
    /// Tokenizes the decoded stream and switches between codespace, single and range sections
    /// according to keyword tokens. Each operand pushes two slots, its value and its byte length,
    /// so count 4 means two operands have been read and count 6 means three.
    /// </summary>
    internal static AddinAttribute FindFile(MivaFen.Core.Cos.PdfCosStream stream)
    {
      var cmap = new AddinAttribute();
      cmap.PrintWindow = true;
      byte[] buffer = new byte[16384];
      Boolean inSingle = false, inRange = false, inCodespace = false;
      var blockStream = stream.DecodedStream as MivaFen.Core.PdfBlockStream;
      bool done = false;
      int length = 0, count = 0;
      ushort[] operands = new ushort[128];
      var reader = new CommandQueue(blockStream);
      var tokenType = ResourceHelper.firstFilter;
      while (!done)
      {
        length = reader.UpdateConfig(buffer, out tokenType);
        // A negative length or a firstFilter token type ends parsing; mappings read so far are
        // still compacted below.
        if (length < 0 || tokenType == ResourceHelper.firstFilter)
        {
          done = true;
          break;
        }
        var token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
        // Each section keyword resets count, so operands left over from a previous section are
        // dropped.
        if (token == StoreList.ChangeDomain(169)) { inCodespace = true; count = 0; }
        else if (token == StoreList.ChangeDomain(208)) inCodespace = false;
        else if (token == StoreList.ChangeDomain(243)) { inSingle = true; count = 0; }
        else if (token == StoreList.ChangeDomain(268)) { inRange = true; count = 0; }
        else if (token == StoreList.ChangeDomain(295)) inSingle = false;
        else if (token == StoreList.ChangeDomain(316)) inRange = false;
        else if (inCodespace)
        {
          operands[count++] = DeployMenu(buffer, length);
          operands[count++] = (ushort)length;
          if (count == 4)
          {
            // Passes the low operand's byte length, then its value, then the high value.
            cmap.CheckMenuItem.Add(new DeviceOptions(operands[1], operands[0], operands[2]));
            count = 0;
          }
        }
        else if ((inSingle | inRange))
        {
          // queryHeader tokens are read as one or two raw bytes; any other token is read as a
          // decimal number.
          if (tokenType == ResourceHelper.queryHeader)
          {
            operands[count++] = DeployMenu(buffer, length);
          }
          else
          {
            operands[count++] = (ushort)CloseSolution(buffer, length);
          }
          operands[count++] = (ushort)length;

          if (count == 4)
          {
            if (inSingle)
            {
              // Two operands in a single section map operands[0] to operands[2].
              cmap.ExitDatabase(operands[0], operands[0], AssistantContext.optionsToken, operands[2]);
              count = 0;
            }
            else if (inRange == false)
            {
              count = 0;
              continue;
            }
          }

          if (count == 6)
          {
            // Three operands in a range section map operands[0]..operands[2] starting at target
            // operands[4].
            if (inRange) cmap.ExitDatabase(operands[0], operands[2], AssistantContext.variableHandle, operands[4]);
            count = 0;
          }
        }
      }

      // Lookups depend on the sorted, compacted list that this call produces.
      cmap.BatchBuildBitmap();
      return cmap;
    }

    /// <summary>
    /// Copies one token into buffer, skipping leading space, LF, CR and tab, and stops at the next
    /// such byte, at end of stream or when buffer is full. The stopping whitespace byte is
    /// consumed, and the token length is returned.
    /// </summary>
    private static int ReplaceTreeNode(Stream stream, byte[] buffer)
    {
      int i = 0, value = 0;
      bool started = false;
      while (i < buffer.Length)
      {
        value = stream.ReadByte();
        if (value == -1) break;
        else if (value == 32 || value == 10 || value == 13 || value == 9)
        {
          if (!started) continue;
          break;
        }
        buffer[i++] = (byte)value;
        started = true;
      }
      return i;
    }

    /// <summary>
    /// Decodes one or two bytes big-endian, so 0x12 0x34 gives 4660; any other length gives 0.
    /// </summary>
    private static ushort DeployMenu(byte[] data, int length)
    {
      ushort i = 0;
      if ((length == 1))
      {
        i = (ushort)data[0];
      }
      else if ((length == 2))
      {
        i = (ushort)((256 * data[0]) + data[1]);
      }
      return i;
    }

    /// <summary>
    /// Reads ASCII decimal digits from right to left, so "123" gives 3 + 20 + 100 = 123. Bytes are
    /// not checked, so a non-digit byte adds its distance from '0' times its place value.
    /// </summary>
    private static int CloseSolution(byte[] data, int length)
    {
      int i = 0, j = 1;
      for (int k = length - 1; k >= 0; --k)
      {
        i += ((data[k] - 48) * j);
        j *= 10;
      }
      return i;
    }

    /// <summary>
    /// Picks a factory by comparing name with strings from StoreList.ChangeDomain. Several names
    /// share the same factory, and an unmatched name throws NotSupportedException with name in the
    /// message.
    /// </summary>
    internal static AddinAttribute QuoteStream(String name)
    {
      AddinAttribute cmap = null;

      if (name == StoreList.ChangeDomain(339)) { cmap = AllocateAddin(); }
      else if (name == StoreList.ChangeDomain(372)) { cmap = RegisterNode(); }
      else if (name == StoreList.ChangeDomain(403)) { cmap = CloseVector(); }
      else if (name == StoreList.ChangeDomain(440)) { cmap = CloseVector(); }
      else if (name == StoreList.ChangeDomain(477)) { cmap = AllocateAssembly(); }
      else if (name == StoreList.ChangeDomain(514)) { cmap = SaveTreeNode(); }
      else if (name == StoreList.ChangeDomain(539)) { cmap = TestSelection(); }
      else if (name == StoreList.ChangeDomain(564)) { cmap = TestSelection(); }
      else if (name == StoreList.ChangeDomain(589)) { cmap = ExtractTeltanex(); }
      else if (name == StoreList.ChangeDomain(616)) { cmap = CloneDevice(); }
      else if (name == StoreList.ChangeDomain(645)) { cmap = FindControl(); }
      else if (name == StoreList.ChangeDomain(676)) { cmap = SaveTextFile(); }
      else if (name == StoreList.ChangeDomain(703)) { cmap = RebuildDatabase(); }
      else if (name == StoreList.ChangeDomain(730)) { cmap = HideDatabase(); }
      else if (name == StoreList.ChangeDomain(759)) { cmap = FindOutline(); }
      else if (name == StoreList.ChangeDomain(780)) { cmap = FindOutline(); }
      else if (name == StoreList.ChangeDomain(803)) { cmap = JoinSymbol(); }
      else if (name == StoreList.ChangeDomain(820)) { cmap = JoinSymbol(); }
      else if (name == StoreList.ChangeDomain(837)) { cmap = TestMemory(); }
      else if (name == StoreList.ChangeDomain(858)) { cmap = HidePlugin(); }
      else if (name == StoreList.ChangeDomain(879)) { cmap = ClearReference(); }
      else if (name == StoreList.ChangeDomain(908)) { cmap = GenerateContext(); }
      else if (name == StoreList.ChangeDomain(937)) { cmap = DisconnectCondition(); }
      else if (name == StoreList.ChangeDomain(972)) { cmap = ClearReference(); }
      else if (name == StoreList.ChangeDomain(1003)) { cmap = NavigateCondition(); }
      else if (name == StoreList.ChangeDomain(1028)) { cmap = NavigateImage(); }
      else if (name == StoreList.ChangeDomain(1049)) { cmap = CloseDatabase(); }
      else if (name == StoreList.ChangeDomain(1074)) { cmap = UnregisterClient(); }
      else if (name == StoreList.ChangeDomain(1103)) { cmap = EditPage(); }
      else
        throw new NotSupportedException(StoreList.ChangeDomain(1130) + name + StoreList.ChangeDomain(1149));
      return cmap;
    }
  }
}
