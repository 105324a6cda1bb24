/*
 * Holds a character-code map that can be built from a CMap stream, from a predefined name, or as
 * an identity map, and answers lookups from input bytes to codes and from codes to mapped values.
 * Builders feed code ranges through RegisterMemory or ListCondition into MapEntries, and
 * byte-length ranges into Entries. ClearDisk must then run once to sort the ranges and merge
 * neighbours, moving scattered single values into the shared Mappings pool. UpdateWindow uses
 * Entries to split input bytes into codes. UncheckGroup and CleanContext binary-search MapEntries
 * for a code and fall back to Parent when no local range holds it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
  internal partial class PdfCharacterMapManager
  {
    private string m_Name;
    /// <summary>
    /// Map that UncheckGroup and CleanContext consult when no local range holds the code; the chain
    /// of parents ends at a null Parent.
    /// </summary>
    private PdfCharacterMapManager m_Parent;
    /// <summary>
    /// Set true by CleanBuilder and set to readCidCMapOnly by OrderContext; the lookups here never
    /// read it.
    /// </summary>
    private bool m_IsRange;
    /// <summary>
    /// Ranges searched by code. The binary search in the lookups is only valid after ClearDisk has
    /// sorted this list.
    /// </summary>
    private List<LineCollection> m_MapEntries = new List<LineCollection>();
    /// <summary>
    /// Byte-length ranges that UpdateWindow tests to decide how many input bytes form one code.
    /// </summary>
    private List<MemoryStream> m_Entries = new List<MemoryStream>();
    /// <summary>
    /// Shared pool of ushort values. It holds the value runs of table entries (kind pathHeader) and
    /// the length-prefixed runs that CleanContext reads for kind firstWindow. InitializeRange caps
    /// it at 65536 entries, so every index into it fits a ushort.
    /// </summary>
    private List<ushort> m_Mappings = new List<ushort>();

    internal PdfCharacterMapManager()
    {
    }

    internal string Name
    {
      get
      {
        return m_Name;
      }
      set
      {
        m_Name = value;
      }
    }

    internal PdfCharacterMapManager Parent
    {
      get
      {
        return m_Parent;
      }
      set
      {
        m_Parent = value;
      }
    }

    internal bool IsRange
    {
      get
      {
        return m_IsRange;
      }
      set
      {
        m_IsRange = value;
      }
    }

    /// <summary>
    /// Returns the live list. Entries added by callers after ClearDisk leave it unsorted until
    /// ClearDisk runs again.
    /// </summary>
    internal List<LineCollection> MapEntries
    {
      get
      {
        return m_MapEntries;
      }
    }

    internal List<MemoryStream> Entries
    {
      get
      {
        return m_Entries;
      }
    }

    internal List<ushort> Mappings
    {
      get
      {
        return m_Mappings;
      }
    }

    /// <summary>
    /// Appends one value to Mappings and returns false without appending once the pool already
    /// holds 65536 values. ClearDisk checks the result and keeps entries unmerged when the pool is
    /// full.
    /// </summary>
    private bool InitializeRange(ushort state)
    {
      if (m_Mappings.Count >= 65536)
      {
        return false;
      }
      m_Mappings.Add(state);
      return true;
    }

    /// <summary>
    /// Records the range treeSize..containsNode, whose first code maps to state, with kind
    /// isPointer. Spans wider than 0x3FFF are split recursively. Example: 0x1000..0x9000 with state
    /// 0x50 becomes 0x1000..0x4FFF with state 0x50, plus 0x4FFF..0x9000 with state 0x404F, which is
    /// split again. Each chunk's state advances by the same amount as its start, so the values stay
    /// linear across chunks.
    /// </summary>
    internal void RegisterMemory(ushort treeSize, ushort containsNode, XmlFileCollection isPointer, ushort state)
    {
      // An inverted range is dropped without error. A range with start equal to end is kept as a
      // one-code entry with span 0.
      if (treeSize > containsNode)
        return;

      // No cast can wrap here: this branch runs only when treeSize + 0x3FFF is still below
      // containsNode.
      if ((containsNode - treeSize) > 0x3FFF)
      {
        RegisterMemory(treeSize, (ushort)(treeSize + 0x3FFF), isPointer, state);
        RegisterMemory((ushort)(treeSize + 0x3FFF), containsNode, isPointer, (ushort)(state + 0x3FFF));
        return;
      }

      var tblEntry = new LineCollection();
      tblEntry.ProcessSelection = treeSize;
      // The span is stored as end minus start, so a single code has span 0 rather than 1.
      tblEntry.ShowCondition = (ushort)(containsNode - treeSize);
      tblEntry.PublishComponent = isPointer;
      tblEntry.BatchBuildPage = state;
      m_MapEntries.Add(tblEntry);
    }

    /// <summary>
    /// Chooses the kind from the span: a single code gets the default kind and a wider range gets
    /// managerInitialized, which ClearDisk treats as a linear range.
    /// </summary>
    internal void ListCondition(ushort treeSize, ushort containsNode, ushort state)
    {
      this.RegisterMemory(treeSize, containsNode, ((containsNode - treeSize) == 0) ? default(XmlFileCollection) : XmlFileCollection.managerInitialized, state);
    }

    /// <summary>
    /// Sorts MapEntries with LineCollection.SelectControl and then merges neighbours in place. A
    /// sequence of adjacent, value-continuous entries becomes one linear range, and adjacent single
    /// codes whose values jump become a table whose values live in Mappings. Kept entries are
    /// packed toward the front of the list.
    /// </summary>
    internal void ClearDisk()
    {
      // With zero or one entry there is nothing to sort or merge.
      if (m_MapEntries.Count <= 1)
      {
        return;
      }

      m_MapEntries.Sort(LineCollection.SelectControl);
      // mapEntryIndex is the last kept entry, which can still grow. nextMapEntryIndex scans the
      // rest, and each entry that cannot merge is copied to the slot after the kept one.
      int mapEntryIndex = 0;
      int nextMapEntryIndex = 1;

      // Values are appended to Mappings only while their table is the current mapEntry, and
      // mapEntryIndex only moves forward. This keeps each table's values contiguous from its
      // BatchBuildPage.
      while (nextMapEntryIndex < m_MapEntries.Count)
      {
        LineCollection mapEntry = m_MapEntries[mapEntryIndex];
        LineCollection currentEntry = m_MapEntries[nextMapEntryIndex];

        // Entries of kind firstWindow are never merged or extended.
        if (currentEntry.PublishComponent == XmlFileCollection.firstWindow)
        {
          m_MapEntries[++mapEntryIndex] = currentEntry;
        }
        else if ((mapEntry.ProcessAssistant + 1) == currentEntry.ProcessSelection)
        {
          // Reached only when current starts right after mapEntry ends. This test checks that the
          // values continue as well. Example: mapEntry 10..12 with base 100 yields 100..102, so
          // current starting at 13 must have base 103.
          if (((mapEntry.ProcessAssistant - mapEntry.ProcessSelection) + mapEntry.BatchBuildPage + 1) == currentEntry.BatchBuildPage)
          {
            // A single code or linear range absorbs current as long as the merged span stays
            // within 0x3FFF, the same cap that RegisterMemory keeps.
            if (((mapEntry.PublishComponent == default(XmlFileCollection)) || (mapEntry.PublishComponent == XmlFileCollection.managerInitialized)) &&
                ((currentEntry.ProcessAssistant - mapEntry.ProcessSelection) <= 0x3FFF))
            {
              mapEntry.PublishComponent = XmlFileCollection.managerInitialized;
              mapEntry.ShowCondition = (ushort)(currentEntry.ProcessAssistant - mapEntry.ProcessSelection);
            }
            else if ((mapEntry.PublishComponent == XmlFileCollection.pathHeader) &&
                (currentEntry.PublishComponent == default(XmlFileCollection)) &&
                ((currentEntry.ProcessAssistant - mapEntry.ProcessSelection) <= 0x3FFF) &&
                InitializeRange(currentEntry.BatchBuildPage))
            {
              // An existing table grows by one code. Current's value has already been appended to
              // Mappings by the InitializeRange call in the condition.
              mapEntry.ShowCondition = (ushort)(currentEntry.ProcessAssistant - mapEntry.ProcessSelection);
            }
            else
            {
              m_MapEntries[++mapEntryIndex] = currentEntry;
            }
          }
          else if ((mapEntry.PublishComponent == default(XmlFileCollection)) && (currentEntry.PublishComponent == default(XmlFileCollection)))
          {
            // Two adjacent single codes whose values do not continue become a two-value table.
            // Both values are appended to Mappings, and mapEntry now covers both codes.
            if (InitializeRange(mapEntry.BatchBuildPage) && InitializeRange(currentEntry.BatchBuildPage))
            {
              mapEntry.PublishComponent = XmlFileCollection.pathHeader;
              mapEntry.ShowCondition = (ushort)(currentEntry.ProcessAssistant - mapEntry.ProcessSelection);
              // Points at the first of the two values just appended. Example: if Mappings held 5
              // values, the two appends make 7, so the table starts at index 5.
              mapEntry.BatchBuildPage = (ushort)(m_Mappings.Count - 2);
            }
            else
            {
              m_MapEntries[++mapEntryIndex] = currentEntry;
            }
          }
          else if ((mapEntry.PublishComponent == XmlFileCollection.pathHeader) &&
              (currentEntry.PublishComponent == default(XmlFileCollection)) &&
              ((currentEntry.ProcessAssistant - mapEntry.ProcessSelection) <= 0x3FFF))
          {
            // Appends current's value so the table can cover one more code.
            if (InitializeRange(currentEntry.BatchBuildPage))
            {
              mapEntry.ShowCondition = (ushort)(currentEntry.ProcessAssistant - mapEntry.ProcessSelection);
            }
            else
            {
              m_MapEntries[++mapEntryIndex] = currentEntry;
            }
          }
          else
          {
            m_MapEntries[++mapEntryIndex] = currentEntry;
          }
        }
        else
        {
          m_MapEntries[++mapEntryIndex] = currentEntry;
        }
        // Every iteration consumes one entry, whether it was merged or kept.
        ++nextMapEntryIndex;
      }
    }

    /// <summary>
    /// Reads one code of 1 to 4 bytes from buffer at index and reports its byte count in bytesRead.
    /// The code is accepted at the first length for which some Entries range of that byte length
    /// contains it. Example: bytes 0x81 0x40 with only a 2-byte range 0x8140..0x9FFC fail at length
    /// 1 and match at length 2, giving 0x8140 with bytesRead 2.
    /// </summary>
    internal int UpdateWindow(byte[] buffer, int index, out int bytesRead)
    {
      int byteCode = 0;
      // Near the end of the buffer, fewer than 4 bytes are tried.
      int maxLenth = Math.Min(buffer.Length - index, 4);
      for (int i = 0; i < maxLenth; ++i)
      {
        // Bytes are accumulated big-endian, one byte per pass.
        byteCode = (byteCode << 8) | buffer[i + index];

        // check for matching cmap entries.
        for (int j = 0; j < m_Entries.Count; ++j)
        {
          MemoryStream entry = m_Entries[j];

          // A value only counts for entries declared with exactly this many bytes, so 0x0041 as
          // two bytes differs from 0x41 as one byte.
          if (entry.CopyAddin == (i + 1))
          {
            if ((byteCode >= entry.ProcessSelection) && (byteCode <= entry.ShowCondition))
            {
              bytesRead = i + 1;
              return byteCode;
            }
          }
        }
      }
      // With no match, one byte is consumed and code 0 is returned, so a caller looping over the
      // buffer always advances.
      bytesRead = 1;
      return 0;
    }

    /// <summary>
    /// Returns the value mapped to cid. Table entries read it from Mappings, linear entries compute
    /// it, entries of kind firstWindow give -1, and an unmatched code falls back to Parent or gives
    /// -1.
    /// </summary>
    internal int UncheckGroup(int cid)
    {
      int lowRangeIndex = 0;
      int highRangeIndex = m_MapEntries.Count - 1;

      // first attempt to find character code directly
      while (lowRangeIndex <= highRangeIndex)
      {
        int mapIndex = (lowRangeIndex + highRangeIndex) >> 1;

        if (cid < m_MapEntries[mapIndex].ProcessSelection)
        {
          highRangeIndex = mapIndex - 1;
        }
        else if (cid > m_MapEntries[mapIndex].ProcessAssistant)
        {
          lowRangeIndex = mapIndex + 1;
        }
        else
        {
          // Offset within the entry plus the entry's base. Example: an entry 0x20..0x7E with base
          // 1 maps cid 0x41 to 0x41 - 0x20 + 1 = 34.
          int indexInMapping = (cid - m_MapEntries[mapIndex].ProcessSelection) + m_MapEntries[mapIndex].BatchBuildPage;

          if (m_MapEntries[mapIndex].PublishComponent == XmlFileCollection.pathHeader)
          {
            // get glyth index from mapping table.
            return m_Mappings[indexInMapping];
          }
          else if (m_MapEntries[mapIndex].PublishComponent == XmlFileCollection.firstWindow)
          {
            return -1; // notdef
          }
          else
          {
            return indexInMapping;
          }
        }
      }

      // check parent.
      if (m_Parent != null)
      {
        // The parent's own misses continue up its chain.
        return m_Parent.UncheckGroup(cid);
      }
      else
      {
        return -1; // no match.
      }
    }

    /// <summary>
    /// Works like UncheckGroup but writes the mapped values into items and returns how many it
    /// wrote. This allows entries of kind firstWindow to yield several values. It returns 0 when
    /// neither this map nor any parent holds cid.
    /// </summary>
    internal int CleanContext(int cid, int[] items)
    {
      int lowRangeIndex = 0;
      int highRangeIndex = m_MapEntries.Count - 1;

      // first attempt to find character code directly
      while (lowRangeIndex <= highRangeIndex)
      {
        int mapIndex = (lowRangeIndex + highRangeIndex) >> 1;

        if (cid < m_MapEntries[mapIndex].ProcessSelection)
        {
          highRangeIndex = mapIndex - 1;
        }
        else if (cid > m_MapEntries[mapIndex].ProcessAssistant)
        {
          lowRangeIndex = mapIndex + 1;
        }
        else
        {
          int indexInMapping = (cid - m_MapEntries[mapIndex].ProcessSelection) + m_MapEntries[mapIndex].BatchBuildPage;
          if (m_MapEntries[mapIndex].PublishComponent == XmlFileCollection.pathHeader)
          {
            // get glyth index from mapping table.
            items[0] = m_Mappings[indexInMapping];

            // we had 1 single cid-to-gid mapping
            return 1;
          }
          else if (m_MapEntries[mapIndex].PublishComponent == XmlFileCollection.firstWindow)
          {
            // For this kind, BatchBuildPage indexes a length-prefixed run in Mappings. Example:
            // values 2, 0x41, 0x42 starting there fill items with 0x41 and 0x42 and return 2.
            // items must have room for the whole run.
            int size = m_MapEntries[mapIndex].BatchBuildPage;

            for (int i = 0; i < m_Mappings[size]; ++i)
            {
              items[i] = m_Mappings[size + i + 1];
            }
            // return length.
            return m_Mappings[size];
          }
          else
          {
            items[0] = indexInMapping;

            // we had 1 single cid-to-gid mapping
            return 1;
          }
        }
      }

      // check parent.
      if (m_Parent != null)
      {
        return m_Parent.CleanContext(cid, items);
      }
      else
      {
        return 0; // no match.
      }
    }

    /// <summary>
    /// Builds a map in which every code maps to itself. Any codeLength-byte sequence is accepted as
    /// a code.
    /// </summary>
    internal static PdfCharacterMapManager OrderContext(bool readCidCMapOnly, int codeLength)
    {
      PdfCharacterMapManager characterMap = new PdfCharacterMapManager();
      // The name joins two SearchEditor strings, with the second chosen by readCidCMapOnly.
      characterMap.Name = FunctionContext.SearchEditor(606638) +
          (readCidCMapOnly ? FunctionContext.SearchEditor(31474) : FunctionContext.SearchEditor(127669));
      characterMap.IsRange = readCidCMapOnly;
      // One byte-length range of codeLength bytes covering 0..0xFFFF, so UpdateWindow accepts any
      // value of that length.
      characterMap.Entries.Add(new MemoryStream((ushort)codeLength, 0, 0xFFFF));
      // Range 0..0xFFFF with base 0 maps each code to itself. RegisterMemory stores it as chunks
      // of at most 0x3FFF.
      characterMap.ListCondition(0, 0xFFFF, 0);
      characterMap.ClearDisk();
      return characterMap;
    }

    /// <summary>
    /// Builds a map from the decoded CMap stream, reading one token at a time. Six SearchEditor
    /// keywords switch the flags basefont, codespacerange and cidrange on and off. Other tokens are
    /// collected as value and byte-length pairs until a complete group is formed, and each group is
    /// registered. ClearDisk then sorts and merges the result.
    /// </summary>
    internal static PdfCharacterMapManager CleanBuilder(PdfCosStream cMapStream)
    {
      PdfCharacterMapManager characterMap = new PdfCharacterMapManager();
      characterMap.IsRange = true;

      byte[] buffer = new byte[16384]; // allocate buffer.
      bool codespacerange = false;
      bool cidrange = false;
      bool basefont = false;

      PdfBlockStream decodedStream = (cMapStream.DecodedStream as PdfBlockStream);
      bool endOfFile = false;
      int count = 0;
      int bytesRead = 0;
      // Each token stores its value and its byte length, so count advances by 2 per token and a
      // group uses at most 6 slots.
      ushort[] crValues = new ushort[128];
      DatabaseResolver pdfFileSteram = new DatabaseResolver(decodedStream);
      ProcessSite lastCRKeyword = ProcessSite.caption;

      while (endOfFile == false)
      {
        // PrintDisk fills buffer with the next token and reports its kind in lastCRKeyword. A
        // negative length or kind caption ends parsing.
        bytesRead = pdfFileSteram.PrintDisk(buffer, out lastCRKeyword);
        if ((bytesRead < 0) || (lastCRKeyword == ProcessSite.caption))
        {
          endOfFile = true;
          break;
        }

        // Keywords are compared as trimmed UTF-8 text.
        string keyWord = System.Text.Encoding.UTF8.GetString(buffer, 0, bytesRead).Trim();

        if (keyWord == FunctionContext.SearchEditor(606657))
        {
          basefont = true;
          // Resetting count when a section starts keeps stray tokens from shifting the next group.
          count = 0;
        }
        else if (keyWord == FunctionContext.SearchEditor(606696))
        {
          basefont = false;
        }
        else if (keyWord == FunctionContext.SearchEditor(606731))
        {
          codespacerange = true;
          count = 0;
        }
        else if (keyWord == FunctionContext.SearchEditor(606756))
        {
          cidrange = true;
          count = 0;
        }
        else if (keyWord == FunctionContext.SearchEditor(606783))
        {
          codespacerange = false;
        }
        else if (keyWord == FunctionContext.SearchEditor(606804))
        {
          cidrange = false;
        }
        else
        {
          if (basefont)
          {
            // In this mode the token's raw bytes are the value, as 1- or 2-byte big-endian.
            crValues[count++] = PdfCharacterMapManager.FindPage(buffer, bytesRead);
            crValues[count++] = (ushort)bytesRead;
            if (count == 4)
            {
              // Two tokens form a range: the first token's byte length, then its value as the low
              // bound, then the second token's value as the high bound.
              characterMap.Entries.Add(new MemoryStream(crValues[1], crValues[0], crValues[2]));
              count = 0;
            }
          }
          else if (codespacerange || cidrange)
          {
            // Tokens of kind currentNode are read as raw bytes; any other token is read as decimal
            // digits.
            if (lastCRKeyword == ProcessSite.currentNode)
            {
              crValues[count++] = PdfCharacterMapManager.FindPage(buffer, bytesRead);
            }
            else
            {
              crValues[count++] = (ushort)PdfCharacterMapManager.UncheckEditor(buffer, bytesRead);
            }
            crValues[count++] = (ushort)bytesRead;
            if (count == 4)
            {
              if (codespacerange)
              {
                // A pair in this mode is recorded as a single code at the first value, with the
                // second value as its base, and kind logPosition.
                characterMap.RegisterMemory(crValues[0], crValues[0], XmlFileCollection.logPosition, crValues[2]);
                count = 0;
              }
              else if (cidrange == false)
              {
                count = 0;
              }
            }
            // Three tokens form low, high and base. Example: tokens with bytes 0x00 0x20, bytes
            // 0x00 0x7E and digit 1 register 0x20..0x7E mapped from base 1.
            if (count == 6)
            {
              if (cidrange)
              {
                characterMap.RegisterMemory(crValues[0], crValues[2], XmlFileCollection.managerInitialized, crValues[4]);
              }
              count = 0;
            }
          }
        }
      }

      // Sorts the collected ranges and merges neighbours, which the lookups' binary search relies
      // on.
      characterMap.ClearDisk();
      return characterMap;
    }

    /// <summary>
    /// Reads one word from cMapStream into word and returns its length. Leading space, LF, CR and
    /// tab bytes are skipped. The word ends at the next such byte, at end of stream, or when word
    /// is full. It returns 0 if the stream ends before any other byte.
    /// </summary>
    private static int BuildResource(Stream cMapStream, byte[] word)
    {
      int wordLength = 0;
      int streamByte = 0;
      bool wordEdge = false;

      while (wordLength < word.Length)
      {
        streamByte = cMapStream.ReadByte();
        if (streamByte == -1)
        {
          break;
        }
        if ((streamByte == 0x20) || (streamByte == 0x0A) || (streamByte == 0x0D) || (streamByte == 0x09))
        {
          if (wordEdge)
          {
            break;
          }
        }
        else
        {
          word[wordLength++] = (byte)streamByte;
          wordEdge = true;
        }
      }

      return wordLength;
    }

    /// <summary>
    /// Reads a 1- or 2-byte big-endian value. For example, 0x12 0x34 gives 0x1234. Any other length
    /// gives 0.
    /// </summary>
    private static ushort FindPage(byte[] buffer, int bytesRead)
    {
      ushort charCode = 0;

      if (bytesRead == 1)
      {
        charCode = buffer[0];
      }
      else if (bytesRead == 2)
      {
        charCode = (ushort)((buffer[0] * 256) + buffer[1]);
      }
      return charCode;
    }

    /// <summary>
    /// Reads bytesRead ASCII digits as a decimal number by subtracting 48 from each byte. For
    /// example, "123" gives 3*1 + 2*10 + 1*100 = 123.
    /// </summary>
    private static int UncheckEditor(byte[] buffer, int bytesRead)
    {
      int value = 0;
      int mul = 1;

      for (int p = (bytesRead - 1); p >= 0; p--)
      {
        value += (buffer[p] - 48) * mul;
        mul *= 10;
      }
      return value;
    }

    /// <summary>
    /// Returns a predefined map for a known name and throws NotSupportedException for a null or
    /// unknown name. The outer switch on the name's length and the inner switch on one character
    /// only narrow the choice; a full string comparison must still match.
    /// </summary>
    internal static PdfCharacterMapManager ReduceNode(string characterMapName)
    {
      PdfCharacterMapManager characterMap = null;

      if (characterMapName != null)
      {
        int characterMapNameLength = characterMapName.Length;
        // The character index in each case must be below that case's length. For example, length 8
        // tests index 7 and length 10 tests index 1.
        switch (characterMapNameLength)
        {
          case 15:
            {
              switch (characterMapName[4])
              {
                case 'b':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(606570))
                    {
                      characterMap = PdfCharacterMapManager.PrintDrive();
                    }
                    break;
                  }
                case 'C':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(606860))
                    {
                      characterMap = PdfCharacterMapManager.UncheckMethod();
                    }
                    break;
                  }
                case 'J':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(70971))
                    {
                      // Some factories serve several names. SelectSolution is reached here and
                      // again under length 14, and CheckPath and AttachBitmap each have two names.
                      characterMap = PdfCharacterMapManager.SelectSolution();
                    }
                    break;
                  }
              }
              break;
            }

          case 0x12:
            {
              switch (characterMapName[7])
              {
                case 'J':
                  {
                    if ((characterMapName == FunctionContext.SearchEditor(606601)) || (characterMapName == FunctionContext.SearchEditor(606891)))
                    {
                      characterMap = PdfCharacterMapManager.ViewXmlFile();
                    }
                    break;
                  }
                case 'K':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(606928))
                    {
                      characterMap = PdfCharacterMapManager.ViewAspect();
                    }
                    break;
                  }
              }
              break;
            }

          case 12:
            {
              switch (characterMapName[4])
              {
                case 's':
                  {
                    if ((characterMapName == FunctionContext.SearchEditor(606990)) || (characterMapName == FunctionContext.SearchEditor(607015)))
                    {
                      characterMap = PdfCharacterMapManager.DetachOutline();
                    }
                    break;
                  }
                case 'p':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607040))
                    {
                      characterMap = PdfCharacterMapManager.ProcessRegistry();
                    }
                    break;
                  }
                case 'm':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607065))
                    {
                      characterMap = PdfCharacterMapManager.IncreaseToolbar();
                    }
                    break;
                  }
                case 'v':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(606965))
                    {
                      characterMap = PdfCharacterMapManager.FindSymbol();
                    }
                    break;
                  }
              }
              break;
            }

          case 0x0D:
            {
              switch (characterMapName[4])
              {
                case 's':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607090))
                    {
                      characterMap = PdfCharacterMapManager.DisablePackage();
                    }
                    break;
                  }
                case 'G':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(71058))
                    {
                      characterMap = PdfCharacterMapManager.ToggleToolbar();
                    }
                    else if (characterMapName == FunctionContext.SearchEditor(607117))
                    {
                      characterMap = PdfCharacterMapManager.RebuildTeltanex();
                    }
                    break;
                  }
                case 'K':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(71002))
                    {
                      characterMap = PdfCharacterMapManager.SavePlugin();
                    }
                    break;
                  }
              }
              break;
            }

          case 0x0E:
            {
              switch (characterMapName[4])
              {
                case 'C':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(71029))
                    {
                      characterMap = PdfCharacterMapManager.ResolveSelection();
                    }
                    break;
                  }
                case 'G':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607144))
                    {
                      characterMap = PdfCharacterMapManager.HideAddin();
                    }
                    break;
                  }
                case 'J':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(70942))
                    {
                      characterMap = PdfCharacterMapManager.SelectSolution();
                    }
                    else if (characterMapName == FunctionContext.SearchEditor(607173))
                    {
                      characterMap = PdfCharacterMapManager.ToggleActivator();
                    }
                    break;
                  }
                case 'K':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607202))
                    {
                      characterMap = PdfCharacterMapManager.DisposeResource();
                    }
                    break;
                  }
              }
              break;
            }

          case 10:
            {
              switch (characterMapName[1])
              {
                case 'G':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607231))
                    {
                      characterMap = PdfCharacterMapManager.CheckPath();
                    }
                    break;
                  }
                case 'E':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607252))
                    {
                      characterMap = PdfCharacterMapManager.ChangeVector();
                    }
                    else if (characterMapName == FunctionContext.SearchEditor(607273))
                    {
                      characterMap = PdfCharacterMapManager.CopyForm();
                    }
                    break;
                  }
                case 'K':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607294))
                    {
                      characterMap = PdfCharacterMapManager.ExitFunction();
                    }
                    break;
                  }
              }
              break;
            }

          case 8:
            {
              switch (characterMapName[7])
              {
                case 'V':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607355))
                    {
                      characterMap = PdfCharacterMapManager.AttachBitmap();
                    }
                    break;
                  }
                case 'H':
                  {
                    if (characterMapName == FunctionContext.SearchEditor(607338))
                    {
                      characterMap = PdfCharacterMapManager.AttachBitmap();
                    }
                    break;
                  }
              }
              break;
            }

          case 0x10:
            {
              if (characterMapName == FunctionContext.SearchEditor(606827))
              {
                characterMap = PdfCharacterMapManager.ReduceMenuItem();
              }
              break;
            }

          case 0x0B:
            {
              if (characterMapName == FunctionContext.SearchEditor(607315))
              {
                characterMap = PdfCharacterMapManager.CheckPath();
              }
              break;
            }

          case 0x11:
            {
              if (characterMapName == FunctionContext.SearchEditor(607372))
              {
                characterMap = PdfCharacterMapManager.NavigateReference();
              }
              break;
            }
        }

        // Returns only a map that was actually built. Every other outcome, including a null name,
        // reaches the throw below.
        if (characterMap != null)
        {
          return characterMap;
        }
      }

      // throw if the map name is invalid or the required map isn't added yet. 
      throw new NotSupportedException(FunctionContext.SearchEditor(607407) + characterMapName + FunctionContext.SearchEditor(607426));
    }
  }
}
