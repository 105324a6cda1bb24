/*
 * Builds and queries a table that maps byte codes read from a byte sequence to integer character
 * ids, either from a tokenized cmap stream (Parse), as an identity table (CreateIdentity) or by
 * name (FromName). Code-space ranges in m_Ranges tell ReadCode how many bytes form one code, and
 * sorted FunctionLayout nodes in m_Nodes turn a code into an id through GetCharacterId or
 * GetCharacters. Nodes are added with AddNode or AddCharacterMap and must then be put in order by
 * Sort before any lookup, because both lookups binary-search m_Nodes. Some node kinds read their
 * ids indirectly through the shared m_Bases table, and a failed lookup is retried on m_Parent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace SeldaZo
{
  internal partial class ActivatorLayout
  {
    /// <summary>
    /// Display name; CreateIdentity builds it from two ViewDomain strings, and Parse leaves it
    /// unset.
    /// </summary>
    private string m_Name;
    /// <summary>
    /// Fallback table: GetCharacterId and GetCharacters repeat the search here when no local node
    /// covers the code.
    /// </summary>
    private ActivatorLayout m_Parent;
    /// <summary>
    /// Parse always sets this to true, while CreateIdentity stores its argument.
    /// </summary>
    private bool m_Flag;
    /// <summary>
    /// Code-space ranges, each carrying a byte count and a low and high code; ReadCode accepts a
    /// code only when it falls in one of these.
    /// </summary>
    private List<PackageAttribute> m_Ranges;
    /// <summary>
    /// Mapping nodes; the binary searches assume they are ordered by ascending AddDatabase, which
    /// Sort provides.
    /// </summary>
    private List<FunctionLayout> m_Nodes;
    /// <summary>
    /// Shared value table that currentMessage nodes index into and currentLog nodes use as
    /// count-prefixed lists.
    /// </summary>
    private List<ushort> m_Bases;

    /// <summary>
    /// All three lists are created here and never replaced, so the read-only list properties never
    /// return null.
    /// </summary>
    internal ActivatorLayout()
    {
      m_Ranges = new List<PackageAttribute>();
      m_Nodes = new List<FunctionLayout>();
      m_Bases = new List<ushort>();
    }

    internal string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    internal ActivatorLayout Parent
    {
      get { return m_Parent; }
      set { m_Parent = value; }
    }

    internal bool Flag
    {
      get { return m_Flag; }
      set { m_Flag = value; }
    }

    internal List<PackageAttribute> Ranges
    {
      get { return m_Ranges; }
    }

    internal List<FunctionLayout> Nodes
    {
      get { return m_Nodes; }
    }

    internal List<ushort> Bases
    {
      get { return m_Bases; }
    }

    /// <summary>
    /// Appends to m_Bases but refuses once it holds 65536 entries, so every stored position stays
    /// within 0..65535 and fits a ushort base field; the return value tells the caller whether the
    /// entry went in.
    /// </summary>
    private bool AddBase(ushort value)
    {
      if (m_Bases.Count >= 65536)
      {
        return false;
      }

      m_Bases.Add(value);
      return true;
    }

    /// <summary>
    /// Records the codes codeStart..codeEnd with their first id baseValue; a reversed range is
    /// silently ignored.
    /// </summary>
    internal void AddNode(ushort codeStart, ushort codeEnd, DialogInvoker kind, ushort baseValue)
    {
      if (codeStart > codeEnd)
      {
        return;
      }

      // A span above 16383 is split recursively, with the second half starting at the split point
      // and its base advanced by the same 16383, so each node stored has a span of at most 16383.
      if (codeEnd - codeStart > 16383)
      {
        AddNode(codeStart, (ushort)(codeStart + 16383), kind, baseValue);
        AddNode((ushort)(codeStart + 16383), codeEnd, kind, (ushort)(baseValue + 16383));
        return;
      }

      // The node keeps the start code and the span (end minus start) rather than the end code,
      // together with the kind and the first id.
      FunctionLayout node = new FunctionLayout();
      node.AddDatabase = codeStart;
      node.ChangeGroup = (ushort)(codeEnd - codeStart);
      node.HideActivity = kind;
      node.BatchBuildForm = baseValue;

      m_Nodes.Add(node);
    }

    /// <summary>
    /// A one-code map (start equals end) is stored as a valuesEnabled node, and anything wider as
    /// an optionsCollection range.
    /// </summary>
    internal void AddCharacterMap(ushort codeSpaceStart, ushort codeSpaceEnd, ushort baseValue)
    {
      ushort codeStart = codeSpaceStart;
      ushort codeEnd = codeSpaceEnd;

      AddNode(codeStart, codeEnd, codeSpaceEnd - codeSpaceStart != 0 ? DialogInvoker.optionsCollection : DialogInvoker.valuesEnabled, baseValue);
    }

    /// <summary>
    /// Orders the nodes and then compacts them in place, merging neighbours whose codes and ids
    /// both continue each other, so lookups find fewer, wider nodes.
    /// </summary>
    internal void Sort()
    {
      if (m_Nodes.Count <= 1)
      {
        return;
      }

      // After this, node1Index marks the last kept node and node2Index scans forward; each node
      // that is not merged is copied to the slot after node1Index.
      m_Nodes.Sort(FunctionLayout.Build);

      int node1Index = 0;
      int node2Index = 1;
      var node2 = m_Nodes[node2Index];

      for (; node2Index < m_Nodes.Count; node2Index++)
      {
        if (node2.HideActivity == DialogInvoker.currentLog)
        {
          m_Nodes[++node1Index] = m_Nodes[node2Index];
          continue;
        }

        // Merging is considered only when the next node's first code directly follows the last
        // code of the kept node.
        if (m_Nodes[node1Index].CloneXmlFile + 1 == m_Nodes[node2Index].AddDatabase)
        {
          // Ids must continue too. Example: kept node codes 10..12 with base 100 and next node
          // 13..15 with base 103 give 12-10+100+1 = 103, so the ids continue.
          if (m_Nodes[node1Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase + m_Nodes[node1Index].BatchBuildForm + 1 == m_Nodes[node2Index].BatchBuildForm)
          {
            if (m_Nodes[node1Index].HideActivity == DialogInvoker.valuesEnabled || m_Nodes[node1Index].HideActivity == DialogInvoker.optionsCollection)
            {
              // The merged span is capped at 16383, the same limit AddNode keeps. In the example
              // above the kept node becomes a range from 10 with span 5 and base 100, and the next
              // node is dropped.
              if (m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase <= 16383)
              {
                m_Nodes[node1Index].HideActivity = DialogInvoker.optionsCollection;
                m_Nodes[node1Index].ChangeGroup = (ushort)(m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase);
                continue;
              }
            }

            if (m_Nodes[node1Index].HideActivity == DialogInvoker.currentMessage)
            {
              if (m_Nodes[node2Index].HideActivity == DialogInvoker.valuesEnabled)
              {
                if (m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase <= 16383)
                {
                  if (AddBase(m_Nodes[node2Index].BatchBuildForm))
                  {
                    m_Nodes[node1Index].ChangeGroup = (ushort)(m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase);
                    continue;
                  }
                  else
                  {
                    m_Nodes[++node1Index] = m_Nodes[node2Index];
                    continue;
                  }
                }
              }
            }

            if (m_Nodes[node1Index].HideActivity == DialogInvoker.currentMessage)
            {
              if (m_Nodes[node2Index].HideActivity == DialogInvoker.optionsCollection)
              {
                m_Nodes[++node1Index] = m_Nodes[node2Index];
                continue;
              }
            }

            // Codes are adjacent but no merge rule applied, so the node is kept as its own entry.
            m_Nodes[++node1Index] = m_Nodes[node2Index];
          }
          else
          {
            if (m_Nodes[node1Index].HideActivity == DialogInvoker.valuesEnabled)
            {
              if (m_Nodes[node2Index].HideActivity == DialogInvoker.valuesEnabled)
              {
                if (!(AddBase(m_Nodes[node1Index].BatchBuildForm) | AddBase(m_Nodes[node2Index].BatchBuildForm)))
                {
                  m_Nodes[node1Index].HideActivity = DialogInvoker.currentMessage;
                  m_Nodes[node1Index].ChangeGroup = (ushort)(m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase);
                  m_Nodes[node1Index].BatchBuildForm = (ushort)(m_Bases.Count - 2);
                  continue;
                }
                else
                {
                  m_Nodes[++node1Index] = m_Nodes[node2Index];
                  continue;
                }
              }
            }

            if (m_Nodes[node1Index].HideActivity == DialogInvoker.currentMessage && m_Nodes[node2Index].HideActivity == DialogInvoker.valuesEnabled)
            {
              if (m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase <= 16383)
              {
                if (!AddBase(m_Nodes[node2Index].BatchBuildForm))
                {
                  m_Nodes[node1Index].ChangeGroup = (ushort)(m_Nodes[node2Index].CloneXmlFile - m_Nodes[node1Index].AddDatabase);
                  continue;
                }
                else
                {
                  m_Nodes[++node1Index] = m_Nodes[node2Index];
                  continue;
                }
              }
            }

            m_Nodes[++node1Index] = m_Nodes[node2Index];
          }
        }
        else
        {
          m_Nodes[++node1Index] = m_Nodes[node2Index];
        }
      }

      // Drops the slots left behind after compaction; entries up to node1Index are the kept nodes.
      m_Nodes.RemoveRange(node1Index + 1, m_Nodes.Count - node1Index - 1);
    }

    /// <summary>
    /// Builds the code big-endian one byte at a time, for up to 4 bytes or until the array ends.
    /// After each byte it tries every range declared for that many bytes and returns on the first
    /// match, with codeLength set to the bytes consumed.
    /// </summary>
    internal int ReadCode(byte[] prefixCode, int startIndex, out int codeLength)
    {
      int code = 0;

      for (int i = 0, count = Math.Min(prefixCode.Length - startIndex, 4); i < count; i++)
      {
        code = (code << 8) | prefixCode[i + startIndex];

        for (int j = 0; j < m_Ranges.Count; j++)
        {
          // Example: with a 2-byte range 0x8140..0x9FFC, the bytes 0x81 0x40 give 0x81 after the
          // first byte, which only 1-byte ranges are checked against, then 0x8140, which matches,
          // so codeLength is 2.
          if (m_Ranges[j].ExtractIcon == i + 1)
          {
            if (code >= m_Ranges[j].AddDatabase && code <= m_Ranges[j].ChangeGroup)
            {
              codeLength = i + 1;
              return code;
            }
          }
        }
      }

      // No range matched: reports a one-byte code with value 0, so the caller always advances by
      // at least one byte.
      codeLength = 1;
      return 0;
    }

    /// <summary>
    /// Binary search over the sorted nodes for the one whose AddDatabase..CloneXmlFile covers the
    /// code; returns -1 when neither this table nor any parent maps it.
    /// </summary>
    internal int GetCharacterId(int code)
    {
      int startIndex = 0;
      int endIndex = m_Nodes.Count - 1;

      while (startIndex <= endIndex)
      {
        int middleIndex = (startIndex + endIndex) >> 1;

        if (code < m_Nodes[middleIndex].AddDatabase)
        {
          endIndex = middleIndex - 1;
        }

        else if (code > m_Nodes[middleIndex].CloneXmlFile)
        {
          startIndex = middleIndex + 1;
        }

        else
        {
          // Offset into the node plus its base. Example: a node starting at 0x20 with base 1 maps
          // code 0x41 to 0x21 + 1 = 34.
          int index = code - m_Nodes[middleIndex].AddDatabase + m_Nodes[middleIndex].BatchBuildForm;

          // For currentMessage nodes that sum is a position in m_Bases, and the id is read from
          // there.
          if (m_Nodes[middleIndex].HideActivity == DialogInvoker.currentMessage)
          {
            return m_Bases[index];
          }

          // currentLog nodes map to a list of ids rather than one id, so the single-id lookup
          // reports them as unmapped.
          if (m_Nodes[middleIndex].HideActivity == DialogInvoker.currentLog)
          {
            return -1;
          }

          return index;
        }
      }

      if (m_Parent != null)
      {
        return m_Parent.GetCharacterId(code);
      }

      return -1;
    }

    /// <summary>
    /// Same search as GetCharacterId, but writes the ids into the caller's array and returns how
    /// many it wrote; 0 means the code is unmapped here and in every parent. The array must be
    /// large enough for the longest list.
    /// </summary>
    internal int GetCharacters(int code, int[] characters)
    {
      int startIndex = 0;
      int endIndex = m_Nodes.Count - 1;
      int middleIndex;
      int index;
      int baseIndex;
      int i;

      while (startIndex <= endIndex)
      {
        middleIndex = (startIndex + endIndex) >> 1;

        if (code < m_Nodes[middleIndex].AddDatabase)
        {
          endIndex = middleIndex - 1;
        }

        else if (code > m_Nodes[middleIndex].CloneXmlFile)
        {
          startIndex = middleIndex + 1;
        }

        else
        {
          index = code - m_Nodes[middleIndex].AddDatabase + m_Nodes[middleIndex].BatchBuildForm;

          if (m_Nodes[middleIndex].HideActivity == DialogInvoker.currentMessage)
          {
            characters[0] = m_Bases[index];
            return 1;
          }

          else if (m_Nodes[middleIndex].HideActivity == DialogInvoker.currentLog)
          {
            // For currentLog the node's base points at a count in m_Bases, and the ids follow it.
            // Example: entries 2, 70, 71 at that position write 70 and 71 and return 2.
            baseIndex = m_Nodes[middleIndex].BatchBuildForm;

            for (i = 0; i < m_Bases[baseIndex]; i++)
            {
              characters[i] = m_Bases[baseIndex + i + 1];
            }

            return m_Bases[baseIndex];
          }
          else
          {
            characters[0] = index;
            return 1;
          }
        }
      }

      // A code not covered locally is looked up in the parent, which may fall back further along
      // the chain.
      if (this.m_Parent != null)
      {
        return this.m_Parent.GetCharacters(code, characters);
      }

      return 0;
    }

    /// <summary>
    /// Table in which every code of codeLength bytes in 0..65535 maps to itself as its id.
    /// </summary>
    internal static ActivatorLayout CreateIdentity(bool flag, int codeLength)
    {
      ActivatorLayout currentNode = new ActivatorLayout();

      currentNode.Name = FormInvoker.ViewDomain(144) + (flag ? FormInvoker.ViewDomain(166) : FormInvoker.ViewDomain(163));
      currentNode.Flag = flag;

      currentNode.Ranges.Add(new PackageAttribute((ushort)codeLength, 0, 65535));

      // The full span of 65535 exceeds the 16383 limit, so AddNode splits it into chained chunks:
      // 0..16383 with base 0, 16383..32766 with base 16383, and so on, ending with 65532..65535
      // with base 65532.
      currentNode.AddCharacterMap(0, 65535, 0);
      currentNode.Sort();

      return currentNode;
    }

    /// <summary>
    /// Reads the decoded stream token by token. Marker tokens switch between a code-range section
    /// and two mapping sections; the other tokens are collected in order until a complete entry is
    /// formed. The finished node list is then sorted.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    internal static ActivatorLayout Parse(PdfCosStream cmapStream)
    {
      ActivatorLayout currentNode = new ActivatorLayout();

      currentNode.Flag = true;

      // Receives the bytes of each token from the tokenizer.
      byte[] byteCode = new byte[256 * 64];

      bool inCharMappings = false;
      bool inRangeMappings = false;
      bool inCodeRanges = false;

      PdfBlockStream cmapBlockStream = cmapStream.DecodedStream as PdfBlockStream;

      bool exit = false;
      int length = 0;
      WindowHelper cmapToken = WindowHelper.keywordsID;

      // Collects the current entry as pairs of (value, token byte length), so slot 0 is the first
      // value and slot 1 its length, slot 2 the second value, and so on; the count is reset at
      // every section start and after each completed entry.
      int cmapValueCount = 0;
      ushort[] cmapValues = new ushort[128];

      DockingPaneService tokenizer = new DockingPaneService(cmapBlockStream);

      while (!exit)
      {
        length = tokenizer.ExitView(byteCode, out cmapToken);

        // A negative length or a keywordsID token ends parsing; nodes collected so far are still
        // sorted and returned.
        if (length < 0 || cmapToken == WindowHelper.keywordsID)
        {
          exit = true;
          break;
        }

        string operatorName = System.Text.Encoding.UTF8.GetString(byteCode, 0, length).Trim();

        // Section markers are compared by exact text after trimming; a start marker also discards
        // any partial entry.
        if (operatorName == FormInvoker.ViewDomain(169))
        {
          inCodeRanges = true;
          cmapValueCount = 0;
        }
        else if (operatorName == FormInvoker.ViewDomain(208))
        {
          inCodeRanges = false;
        }

        else if (operatorName == FormInvoker.ViewDomain(243))
        {
          inCharMappings = true;
          cmapValueCount = 0;
        }
        else if (operatorName == FormInvoker.ViewDomain(268))
        {
          inRangeMappings = true;
          cmapValueCount = 0;
        }

        else if (operatorName == FormInvoker.ViewDomain(295))
        {
          inCharMappings = false;
        }
        else if (operatorName == FormInvoker.ViewDomain(316))
        {
          inRangeMappings = false;
        }

        else if (inCodeRanges)
        {
          // In the code-range section each token is read as 1 or 2 raw bytes, and its byte length
          // is stored next to it.
          cmapValues[cmapValueCount++] = ReadHexValue(byteCode, length);
          cmapValues[cmapValueCount++] = (ushort)length;

          if (cmapValueCount == 4)
          {
            // Two tokens complete a range: the low token's byte length, its value and the high
            // value. ReadCode later uses the byte length to decide how many bytes form a code.
            currentNode.Ranges.Add(new PackageAttribute(cmapValues[1], cmapValues[0], cmapValues[2]));
            cmapValueCount = 0;
          }
        }

        else if (inCharMappings || inRangeMappings)
        {
          // dataCount tokens are taken as raw bytes; any other token is read as decimal digits.
          if (cmapToken == WindowHelper.dataCount)
          {
            cmapValues[cmapValueCount++] = ReadHexValue(byteCode, length);
          }
          else
          {
            cmapValues[cmapValueCount++] = (ushort)ParseDecimal(byteCode, length);
          }

          cmapValues[cmapValueCount++] = (ushort)length;

          if (cmapValueCount == 4)
          {
            if (inCharMappings)
            {
              // A char-mapping entry is two tokens, a code and its id, and is stored as a one-code
              // node.
              currentNode.AddNode(cmapValues[0], cmapValues[0], DialogInvoker.valuesEnabled, cmapValues[2]);
              cmapValueCount = 0;
            }
            else if (inRangeMappings == false)
            {
              cmapValueCount = 0;
            }
          }

          // A range-mapping entry is three tokens: low code, high code and the first id, which
          // become an optionsCollection node.
          if (cmapValueCount == 6)
          {
            if (inRangeMappings)
            {
              currentNode.AddNode(cmapValues[0], cmapValues[2], DialogInvoker.optionsCollection, cmapValues[4]);
            }
            cmapValueCount = 0;
          }
        }
      }

      // Lookups binary-search the nodes, so sorting is required before the table is used.
      currentNode.Sort();

      return currentNode;
    }

    /// <summary>
    /// Reads one whitespace-separated word from the stream into container. Leading spaces, tabs, CR
    /// and LF are skipped, and the word ends at the next whitespace, at end of stream or when the
    /// container is full. The return value is the byte count, 0 at end of input.
    /// </summary>
    private static int ReadWord(System.IO.Stream stream, byte[] container)
    {
      int i = 0;
      int b = 0;
      bool hasChars = false;

      while (i < container.Length)
      {
        b = stream.ReadByte();

        if (b == -1)
        {
          break;
        }

        if (b == ' ' || b == '\n' || b == '\r' || b == '\t')
        {
          if (hasChars == false)
          {
            continue;
          }

          break;
        }

        container[i++] = (byte)b;
        hasChars = true;
      }

      return i;
    }

    /// <summary>
    /// Big-endian value of a 1- or 2-byte token. Example: bytes 0x12 0x34 give 0x1234. Any other
    /// length gives 0.
    /// </summary>
    private static ushort ReadHexValue(byte[] bytes, int length)
    {
      ushort result = 0;

      if (length == 1)
      {
        result = bytes[0];
      }
      else if (length == 2)
      {
        result = (ushort)((256 * bytes[0]) + bytes[1]);
      }

      return result;
    }

    /// <summary>
    /// Sums the digits from the rightmost one with growing powers of ten. Example: "123" gives 3 +
    /// 20 + 100 = 123. There is no check for signs or non-digits.
    /// </summary>
    private static int ParseDecimal(byte[] bytes, int length)
    {
      int result = 0;

      int multiplier = 1;

      for (int i = length - 1; i >= 0; i--)
      {
        result += (bytes[i] - '0') * multiplier;
        multiplier *= 10;
      }

      return result;
    }

    /// <summary>
    /// Returns a built-in table by name. The switch on length and on one character position narrows
    /// the choice before the full string comparisons, and several names lead to the same builder.
    /// </summary>
    internal static ActivatorLayout FromName(string cmapName)
    {
      if (cmapName != null)
      {
        switch (cmapName.Length)
        {
          case 15:
            switch (cmapName[4])
            {
              case 'b':
                if (cmapName == FormInvoker.ViewDomain(372))
                {
                  return ListDevice();
                }
                break;

              case 'C':
                if (cmapName == FormInvoker.ViewDomain(403))
                {
                  return AddToolbar();
                }
                break;

              case 'J':
                if (cmapName == FormInvoker.ViewDomain(434))
                {
                  return CleanBitmap();
                }
                break;
            }
            break;

          case 18:
            switch (cmapName[7])
            {
              case 'J':
                if (cmapName == FormInvoker.ViewDomain(465) || cmapName == FormInvoker.ViewDomain(502))
                {
                  return ShowDomain();
                }
                break;

              case 'K':
                if (cmapName == FormInvoker.ViewDomain(539))
                {
                  return JoinToolbox();
                }
                break;
            }
            break;

          case 12:
            switch (cmapName[4])
            {
              case 'm':
                if (cmapName == FormInvoker.ViewDomain(676))
                {
                  return ResolveStream();
                }
                break;

              case 'p':
                if (cmapName == FormInvoker.ViewDomain(651))
                {
                  return ChangeResource();
                }
                break;

              case 's':
                if (cmapName == FormInvoker.ViewDomain(601) || cmapName == FormInvoker.ViewDomain(626))
                {
                  return PrintNode();
                }
                break;

              case 'v':
                if (cmapName == FormInvoker.ViewDomain(576))
                {
                  return ExitProject();
                }
                break;
            }
            break;

          case 13:
            switch (cmapName[4])
            {
              case 's':
                if (cmapName == FormInvoker.ViewDomain(701))
                {
                  return TestProcess();
                }
                break;

              case 'G':
                if (cmapName == FormInvoker.ViewDomain(728))
                {
                  return EditRegistry();
                }
                else if (cmapName == FormInvoker.ViewDomain(755))
                {
                  return SearchTemplate();
                }
                break;

              case 'K':
                if (cmapName == FormInvoker.ViewDomain(782))
                {
                  return ReduceDevice();
                }
                break;
            }
            break;

          case 14:
            switch (cmapName[4])
            {
              case 'C':
                if (cmapName == FormInvoker.ViewDomain(809))
                {
                  return ClearConnection();
                }
                break;

              case 'G':
                if (cmapName == FormInvoker.ViewDomain(838))
                {
                  return DisposeSelection();
                }
                break;

              case 'J':
                if (cmapName == FormInvoker.ViewDomain(867))
                {
                  return CleanBitmap();
                }
                else if (cmapName == FormInvoker.ViewDomain(896))
                {
                  return ProcessBookmark();
                }
                break;

              case 'K':
                if (cmapName == FormInvoker.ViewDomain(925))
                {
                  return SaveLine();
                }
                break;
            }
            break;

          case 10:
            switch (cmapName[1])
            {
              case 'E':
                if (cmapName == FormInvoker.ViewDomain(975))
                {
                  return UpdateReference();
                }
                else if (cmapName == FormInvoker.ViewDomain(996))
                {
                  return DisposeForm();
                }
                break;

              case 'G':
                if (cmapName == FormInvoker.ViewDomain(954))
                {
                  return EnableClient();
                }
                break;

              case 'K':
                if (cmapName == FormInvoker.ViewDomain(1017))
                {
                  return SelectStub();
                }
                break;
            }
            break;

          case 8:
            switch (cmapName[7])
            {
              case 'H':
                if (cmapName == FormInvoker.ViewDomain(1061))
                {
                  return CleanQueue();
                }
                break;

              case 'V':
                if (cmapName == FormInvoker.ViewDomain(1078))
                {
                  return CleanQueue();
                }
                break;
            }
            break;

          case 16:
            if (cmapName == FormInvoker.ViewDomain(339))
            {
              return ShowComponent();
            }
            break;

          case 11:
            if (cmapName == FormInvoker.ViewDomain(1038))
            {
              return EnableClient();
            }
            break;

          case 17:
            if (cmapName == FormInvoker.ViewDomain(1095))
            {
              return ReplaceAssistant();
            }
            break;
        }
      }

      // A null name or any name not listed above ends up here as a NotSupportedException that
      // includes the name.
      throw new NotSupportedException(FormInvoker.ViewDomain(1130) + cmapName + FormInvoker.ViewDomain(1149));
    }
  }
}
