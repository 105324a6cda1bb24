/*
 * Maps character codes from a content stream to Unicode values for the text renderer. A map is
 * either parsed from a CMap stream by AttachDomain, built as an identity map by BatchBuildSymbol,
 * or chosen by name through QuoteDatabase. Parsing fills the codespace list and single or ranged
 * mapping entries through CloseOutline and QuoteToolbox. RegisterVector must then run to sort the
 * entries and merge neighbours, moving irregular runs into the shared cidMap value pool. At render
 * time IncreaseMemory splits bytes into codes, and DeployAssembly or TogglePlugin binary-search
 * the sorted entries, falling back to the chained map in cache when a code is missing.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
  #region Cid2ucs Map Class

  // Provides capabilities for mapping Character Identifier (CID) values to Unicode (UCS) values.
  internal partial class Queue
  {
    #region Fields
    private string name;
    /// <summary>
    /// The next map in a chain; both lookups recurse into it when this map has no entry covering
    /// the code.
    /// </summary>
    private Queue cache;
    private bool isHorizontal;
    /// <summary>
    /// Codespace ranges (byte length, low, high) used only by IncreaseMemory to decide how many
    /// bytes form one code.
    /// </summary>
    private List<GroupQueue> ranges;
    /// <summary>
    /// Mapping entries, each covering a contiguous input range; they must be sorted by
    /// RegisterVector before any binary search.
    /// </summary>
    private List<BookmarkSerializer> rawCid2Ucs;
    /// <summary>
    /// Shared value pool for entries whose outputs are not a simple offset; entry offsets index
    /// into it, so it is capped at 0x10000 items by NavigateDomain.
    /// </summary>
    private List<ushort> cidMap;
    #endregion

    #region Constructor
    // Initializes a new instance of the Queue class.
    internal Queue()
    {
      ranges = new List<GroupQueue>();
      rawCid2Ucs = new List<BookmarkSerializer>();
      cidMap = new List<ushort>();
    }
    #endregion

    #region Properties
    internal string UpdateBuilder
    {
      get { return name; }
      set { name = value; }
    }

    internal Queue ExitTreeNode
    {
      get { return cache; }
      set { cache = value; }
    }

    internal bool TestTeltanex
    {
      get { return isHorizontal; }
      set { isHorizontal = value; }
    }

    /// <summary>
    /// The list properties have no setters, so callers add to the lists held here rather than
    /// replacing them.
    /// </summary>
    internal List<GroupQueue> JoinNode
    {
      get { return ranges; }
    }

    internal List<BookmarkSerializer> FormatOutline
    {
      get { return rawCid2Ucs; }
    }

    internal List<ushort> TestDisk
    {
      get { return cidMap; }
    }
    #endregion

    #region Internal Methods

    #region BinarySearch
    // Performs binary search to find the mapping for a given Character Identifier (CID) in the CID to Unicode map.
    // It returns the corresponding Unicode value if found, otherwise returns -1.
    internal int DeployAssembly(int cid)
    {
      int low = 0;
      // An empty entry list gives high = -1, so the loop is skipped and the search goes straight
      // to the chained map.
      int high = rawCid2Ucs.Count - 1;
      while (low <= high)
      {
        int middle = (low + high) / 2;

        // Each entry covers BatchBuildGroup through UpdateBuilder inclusive; the search narrows to
        // the entry whose range holds cid.
        if (cid < rawCid2Ucs[middle].BatchBuildGroup)
          high = middle - 1;
        else if (cid > rawCid2Ucs[middle].UpdateBuilder)
          low = middle + 1;
        else
        {
          // Position of cid within the entry plus the entry's start value, e.g. entry low 0x20
          // with start 0x41 and cid 0x23 gives 0x44.
          int ucsOffset = cid - rawCid2Ucs[middle].BatchBuildGroup + rawCid2Ucs[middle].TestTeltanex;

          // For these entries the offset is an index into cidMap, so the stored pool value is
          // returned; an index past the pool yields -1.
          if (rawCid2Ucs[middle].ExitTreeNode == TreeNodeResolver.lastLog)
          {
            if (ucsOffset >= cidMap.Count)
              return -1;

            return cidMap[ucsOffset];
          }
          else
          {
            // Entries of this kind hold multi-value results that only TogglePlugin can return, so
            // the single-value lookup reports no mapping.
            if (rawCid2Ucs[middle].ExitTreeNode == TreeNodeResolver.logInitialized)
              return -1;
            else
              return ucsOffset;
          }
        }
      }
      // check in next CidToUcsMap
      if (cache != null)
        return cache.DeployAssembly(cid);

      // Not found here and no chained map, so -1 marks an unmapped code.
      return -1;
    }
    #endregion

    #region SingleBinarySearch
    // Performs a binary search to find the CID to UCS mapping for a single character identifier (CID).
    // It populates the ucsMap array with the corresponding Unicode values and returns their number.
    // If no mapping is found, it returns 0.
    internal int TogglePlugin(int cid, int[] ucsMap)
    {
      int low = 0;
      int high = rawCid2Ucs.Count - 1;
      while (low <= high)
      {
        int middle = (low + high) / 2;

        if (cid < rawCid2Ucs[middle].BatchBuildGroup)
          high = middle - 1;
        else if (cid > rawCid2Ucs[middle].UpdateBuilder)
          low = middle + 1;
        else
        {
          // Same offset rule as DeployAssembly; the branches below differ only in how many values
          // land in ucsMap.
          int ucsOffset = cid - rawCid2Ucs[middle].BatchBuildGroup + rawCid2Ucs[middle].TestTeltanex;

          if (rawCid2Ucs[middle].ExitTreeNode == TreeNodeResolver.lastLog)
          {
            if (ucsOffset >= cidMap.Count)
              return 0;

            // The single-value branches write ucsMap[0] without a length check, so callers must
            // pass an array of at least one element.
            ucsMap[0] = cidMap[ucsOffset];

            return 1;
          }
          else if (rawCid2Ucs[middle].ExitTreeNode == TreeNodeResolver.logInitialized)
          {
            // The cid position is ignored here: TestTeltanex points at a count in cidMap followed
            // by that many values, so every code in the entry gets the same sequence.
            ucsOffset = rawCid2Ucs[middle].TestTeltanex;

            if (ucsOffset >= cidMap.Count)
              return 0;

            int ucsCount = cidMap[ucsOffset];
            // Rejects a count that would run past the pool or overflow ucsMap, e.g. offset 5,
            // count 2 needs cidMap[6] and cidMap[7] and ucsMap.Length of at least 2.
            if (ucsCount > cidMap.Count - ucsOffset - 1 || ucsCount > ucsMap.Length)
              return 0;

            for (int i = 0; i < ucsCount; i++)
              ucsMap[i] = cidMap[ucsOffset + i + 1];

            return ucsCount;
          }
          else
          {
            // Plain offset entries map to one value, the offset itself.
            ucsMap[0] = ucsOffset;

            return 1;
          }
        }
      }
      // check in next CidToUcsMap
      if (cache != null)
        return cache.TogglePlugin(cid, ucsMap);

      // Zero values found in this map and its whole chain.
      return 0;
    }
    #endregion

    #region IncreaseMemory
    /// <summary>
    /// Reads one code of up to four bytes starting at startbyte, big-endian, returning its value
    /// and its byte length in codeSize; only this map's ranges are checked, not the chained map's.
    /// </summary>
    internal int IncreaseMemory(byte[] contentBytes, int startbyte, out int codeSize)
    {
      int r = 0;
      // Caps the code at four bytes or the bytes left; a startbyte at or past the end makes the
      // loop run zero times and falls through to the one-byte result.
      int maxLength = System.Math.Min(contentBytes.Length - startbyte, 4);
      for (int codeLength = 0; codeLength < maxLength; ++codeLength)
      {
        // add next byte to the partial code
        r = (r << 8) | contentBytes[codeLength + startbyte];

        // After each byte, only ranges declared for exactly that many bytes are tried, so bytes
        // 0x81 0x40 against a two-byte range 0x8140..0x9FFC fail after one byte and match after
        // two, returning 0x8140 with codeSize 2.
        for (int i = 0; i < ranges.Count; ++i)
        {
          if (ranges[i].JoinCommand == codeLength + 1)
          {
            if (r >= ranges[i].BatchBuildGroup)
            {
              if (r <= ranges[i].RebuildIcon)
              {
                // codespace range found (in 1st resource's CidToUcsMap ONLY)
                codeSize = codeLength + 1; // code size

                return r;
              }
            }
          }
        }
      }

      // code length not found (in the 1st resource's CidToUcsMap)
      codeSize = 1; // allow 1-byte codes

      // With no matching range the caller still advances by one byte, and the returned code is 0.
      return 0;
    }
    #endregion

    #endregion

    #region Private Methods

    #region ParseRanges
    // Ranges longer than 0x3fff codes are split into smaller chunks.
    internal void QuoteToolbox(ushort inLow, ushort inHigh, TreeNodeResolver showBatchBuildRule, ushort outLow)
    {
      if (inLow <= inHigh)
      {
        // For a span above 0x3fff the first chunk takes inLow..inLow+0x3fff and the recursion
        // handles the rest with outLow moved by the same amount; inHigh - inLow > 0x3fff keeps
        // inLow + 0x3fff below inHigh, so that ushort sum cannot wrap.
        if (inHigh - inLow > 0x3fff)
        {
          // allocate 2 chunks
          QuoteToolbox(inLow, (ushort)(inLow + 0x3fff), showBatchBuildRule, outLow);
          QuoteToolbox((ushort)(inLow + 0x3fff), inHigh, showBatchBuildRule, (ushort)(outLow + 0x3fff));
        }
        else
        {
          BookmarkSerializer r = new BookmarkSerializer();
          r.BatchBuildGroup = inLow;
          // RebuildIcon stores the span (high minus low), not the upper bound.
          r.RebuildIcon = (ushort)(inHigh - inLow);
          r.ExitTreeNode = showBatchBuildRule;
          r.TestTeltanex = outLow;
          rawCid2Ucs.Add(r);
        }
      }
    }
    #endregion

    #region ParseCidRange
    /// <summary>
    /// Adds a mapping from lineLowInput..lineHighInput to outputs starting at lineHighOutput.
    /// </summary>
    internal void CloseOutline(ushort lineLowInput, ushort lineHighInput, ushort lineHighOutput)
    {
      ushort lineLow = lineLowInput;
      ushort lineHigh = lineHighInput;

      TreeNodeResolver showBatchBuildRule;
      // A one-code range is recorded as a single entry kind and a wider range as a range kind,
      // which lets RegisterVector merge single codes later.
      if ((lineHigh - lineLow) != 0)
        showBatchBuildRule = TreeNodeResolver.windowCache;
      else
        showBatchBuildRule = TreeNodeResolver.lineLength;


      QuoteToolbox(lineLow, lineHigh, showBatchBuildRule, lineHighOutput);
    }
    #endregion

    #region UnifyRanges
    // Scan the range for the overlapped ranges 
    // and merge them into non-overlapped 

    internal void RegisterVector()
    {

      // merge the ranges 
      if (rawCid2Ucs.Count > 1)
      {
        // Sorting uses the comparer JoinNode on BookmarkSerializer; the binary searches in
        // DeployAssembly and TogglePlugin depend on this order.
        rawCid2Ucs.Sort(BookmarkSerializer.JoinNode);

        int start = 0;
        int fill = 1;

        for (; fill < rawCid2Ucs.Count; ++fill)
        {
          BookmarkSerializer brCurrent = rawCid2Ucs[start];
          BookmarkSerializer brNext = rawCid2Ucs[fill];
          // Multi-value entries are never merged into a neighbour.
          if (brNext.ExitTreeNode == TreeNodeResolver.logInitialized)
          {
            // keep the entry in the list
            rawCid2Ucs[++start] = rawCid2Ucs[fill];

          }
          else if ((brCurrent.UpdateBuilder + 1) == brNext.BatchBuildGroup)
          {
            // True when the outputs also continue, e.g. current 0x10..0x10 at 0x41 and next 0x11
            // at 0x42 give 0x10 - 0x10 + 0x41 + 1 = 0x42.
            if ((brCurrent.UpdateBuilder - brCurrent.BatchBuildGroup + brCurrent.TestTeltanex + 1) == brNext.TestTeltanex)
            {
              if (brCurrent.ExitTreeNode == TreeNodeResolver.lineLength || brCurrent.ExitTreeNode == TreeNodeResolver.windowCache)
              {
                // Merging keeps a range kind, so the example above becomes one entry from 0x10
                // with span 1, and cid 0x11 then gives 0x11 - 0x10 + 0x41 = 0x42; spans over
                // 0x3FFF are left unmerged, the same limit QuoteToolbox uses.
                int difference = brNext.UpdateBuilder - brCurrent.BatchBuildGroup;
                if (difference <= 0x3FFF)
                {
                  brCurrent.ExitTreeNode = TreeNodeResolver.windowCache;
                  brCurrent.RebuildIcon = (ushort)difference;
                  continue;
                }
              }
              else if (brCurrent.ExitTreeNode == TreeNodeResolver.lastLog && brNext.ExitTreeNode == TreeNodeResolver.lineLength)
              {
                // Use the next out start 
                int difference = brNext.UpdateBuilder - brCurrent.BatchBuildGroup;
                if (difference <= 0x3FFF)
                {
                  // A pool-backed entry is extended by appending the next code's value to cidMap;
                  // if the pool is full the next entry is kept separately.
                  if (NavigateDomain(brNext.TestTeltanex))
                  {
                    brCurrent.RebuildIcon = (ushort)difference;
                    continue;
                  }
                  else
                  {
                    rawCid2Ucs[++start] = rawCid2Ucs[fill];
                    continue;
                  }
                }
              }
              // A pool entry followed by a range entry is kept as its own entry.
              if (brCurrent.ExitTreeNode == TreeNodeResolver.lastLog)
              {
                if (brNext.ExitTreeNode == TreeNodeResolver.windowCache)
                {
                  rawCid2Ucs[++start] = rawCid2Ucs[fill];
                  continue;
                }

              }

              rawCid2Ucs[++start] = rawCid2Ucs[fill];

            }

            else
            {
              // Outputs do not continue, so two adjacent single codes can only be joined by moving
              // both values into cidMap.
              if (brCurrent.ExitTreeNode == TreeNodeResolver.lineLength )
              {
                if (brNext.ExitTreeNode == TreeNodeResolver.lineLength)
                {
                  // The non-short-circuit & makes sure both values are pushed, so after success
                  // the pair sits at cidMap.Count - 2, the index stored below.
                  if (NavigateDomain(brCurrent.TestTeltanex) & NavigateDomain(brNext.TestTeltanex))
                  {
                    // Turns the pair into a pool entry: for codes 0x10 and 0x11 mapping to 0x41
                    // and 0x50 pushed at pool indices k and k+1, TestTeltanex becomes k and cid
                    // 0x11 reads cidMap[0x11 - 0x10 + k].
                    brCurrent.ExitTreeNode = TreeNodeResolver.lastLog;
                    brCurrent.RebuildIcon = (ushort)(brNext.UpdateBuilder - brCurrent.BatchBuildGroup);
                    brCurrent.TestTeltanex = (ushort)(cidMap.Count - 2);
                    continue;
                  }
                  else
                  {
                    rawCid2Ucs[++start] = rawCid2Ucs[fill];
                    continue;
                  }
                }
              }
              // A pool entry absorbs the next single code by appending its value, as long as the
              // span stays within 0x3FFF.
              if (brCurrent.ExitTreeNode == TreeNodeResolver.lastLog )
              {
                if (brNext.ExitTreeNode == TreeNodeResolver.lineLength)
                {
                  int difference = brNext.UpdateBuilder - brCurrent.BatchBuildGroup;
                  if (difference <= 0x3FFF)
                  {
                    if (NavigateDomain(brNext.TestTeltanex))
                    {
                      brCurrent.RebuildIcon = (ushort)difference;
                      continue;
                    }
                    else
                    {
                      rawCid2Ucs[++start] = rawCid2Ucs[fill];
                      continue;
                    }
                  }
                }
              }
              rawCid2Ucs[++start] = rawCid2Ucs[fill];
            }
          }

          else
            rawCid2Ucs[++start] = rawCid2Ucs[fill];
        }
      }
    }
    #endregion

    #region NavigateDomain
    /// <summary>
    /// Appends one value to the pool and reports whether it fit; refusing past 0x10000 items keeps
    /// every pool index within the range of the ushort cast applied when an index is stored.
    /// </summary>
    private bool NavigateDomain(ushort value)
    {
      if (cidMap.Count >= 0x10000)
        return false;

      cidMap.Add(value);

      return true;
    }
    #endregion

    #endregion

    #region Built-in Map

    /// <summary>
    /// Builds an identity map with one codespace range of codeSize bytes covering 0..0xffff; the
    /// name is chosen by isHorizontal.
    /// </summary>
    internal static Queue BatchBuildSymbol(bool isHorizontal, int codeSize)
    {
      Queue tm = new Queue();

      tm.UpdateBuilder = PluginTable.AllocateControl(43435) + (isHorizontal ? PluginTable.AllocateControl(29542) : PluginTable.AllocateControl(29584));
      tm.TestTeltanex = isHorizontal;

      tm.JoinNode.Add(new GroupQueue((ushort)codeSize, 0, 0xffff));
      // Maps 0..0xffff onto outputs starting at 0, which QuoteToolbox splits into chunks whose
      // start values equal their low codes, so every code maps to itself.
      tm.CloseOutline(0, 0xffff, 0);
      // Must run before lookups, since it sorts the chunks for the binary search.
      tm.RegisterVector();

      return tm;
    }

    #endregion

    #region Parsing method

    #region Parse Cmap
    /// <summary>
    /// Tokenizes the decoded stream and treats six marker tokens as switches between a codespace
    /// section, a single-code section and a range section; operand tokens in between are gathered
    /// in pairs of value and byte length in temparray.
    /// </summary>
    internal static Queue AttachDomain(PdfCosStream stream)
    {
      Queue tm = new Queue();
      tm.TestTeltanex = true;

      // Holds one token; mapSize is the number of bytes the tokenizer wrote into it.
      byte[] buffer = new byte[16384]; // this is 16 k.
      bool r_inBFRange = false;
      bool r_inBFChar = false;
      bool r_inCodeSpaceRange = false;
      PdfBlockStream cmapvalue = stream.DecodedStream as PdfBlockStream;

      bool endOfStream = false;

      int mapSize = 0;
      int count = 0;
      ushort[] temparray = new ushort[128];
      StubDictionary token = new StubDictionary(cmapvalue);
      XmlFileProvider type = XmlFileProvider.outputCount;

      while (!endOfStream)
      {
        // get the next token
        mapSize = token.FormatOutline(buffer, out type);

        // A negative length or the end token type ends parsing; entries collected so far are still
        // merged and returned.
        if (mapSize < 0 || type == XmlFileProvider.outputCount)
        {
          endOfStream = true;
          break;
        }

        // convert token to string
        string tokenString = System.Text.Encoding.UTF8.GetString(buffer, 0, mapSize).Trim();

        // Entering a section resets count so operand pairs start at temparray[0].
        if (tokenString == PluginTable.AllocateControl(43454))
        {
          r_inCodeSpaceRange = true;
          count = 0;
        }
        else if (tokenString == PluginTable.AllocateControl(43493))
          r_inCodeSpaceRange = false;
        else if (tokenString == PluginTable.AllocateControl(43528))
        {
          r_inBFChar = true;
          count = 0;
        }
        else if (tokenString == PluginTable.AllocateControl(43553))
        {
          r_inBFRange = true;
          count = 0;
        }
        else if (tokenString == PluginTable.AllocateControl(43580))
        {
          r_inBFChar = false;
        }
        else if (tokenString == PluginTable.AllocateControl(43601))
        {
          r_inBFRange = false;
        }
        else if (r_inCodeSpaceRange) // we are in a range to specify allowed codes
        {
          // Codespace bounds are read as raw bytes; Convert yields 0 for tokens longer than two
          // bytes.
          temparray[count++] = Convert(buffer, mapSize);
          temparray[count++] = (ushort)mapSize;                   // store the code size so we can calulate the number of bytes

          // Two tokens (four slots) make one range, with the code size taken from the low bound's
          // byte length.
          if (count == 4) // store the current codespace range (each code has 2 items: code and codesize)
          {
            tm.JoinNode.Add(new GroupQueue(temparray[1], // size
                    temparray[0], // low
                    temparray[2])); // high
            count = 0;
          }
        }
        else if (r_inBFRange || r_inBFChar)
        {
          // we are in a bfrange or bfchar specifying some character codes
          if (type == XmlFileProvider.reasonHandle)
            temparray[count++] = Convert(buffer, mapSize); // code
          else
            temparray[count++] = (ushort)Interpret(buffer, mapSize); // code

          // In the mapping sections, tokens of the byte-string type are read as bytes and all
          // other tokens as decimal digits; every token takes two slots.
          temparray[count++] = (ushort)mapSize; // store the code size so we can calulate the number of bytes
          if (count == 4)
          {
            // A single-code mapping needs two tokens: the code in slot 0 and its target in slot 2.
            if (r_inBFChar )
            {
              tm.QuoteToolbox(temparray[0], temparray[0], TreeNodeResolver.lineLength, temparray[2]);
              count = 0;
            }
            else if (!r_inBFRange )
            {
              count = 0;
            }

          }
          // A range mapping needs three tokens: low in slot 0, high in slot 2 and the first target
          // in slot 4.
          if (count == 6)
          {
            if (r_inBFRange )
            {
              tm.QuoteToolbox(temparray[0], temparray[2], TreeNodeResolver.windowCache, temparray[4]);
            }
            count = 0;
          }
        }
      }

      // Merging runs once after all sections, so entries from both section kinds are sorted
      // together.
      tm.RegisterVector();
      return tm;
    }
    #endregion

    #region FetchNextToken
    /// <summary>
    /// Reads bytes into buffer until whitespace follows some data, skipping leading whitespace;
    /// returns the byte count, which is 0 at end of stream and at most buffer.Length.
    /// </summary>
    private static int FetchNextToken(System.IO.Stream instream, byte[] buffer)
    {
      int n = 0;
      int b = 0;
      bool firstBufferedByteAppeared = false;
      while (n < buffer.Length)
      {
        b = instream.ReadByte();
        if (b == -1)
          break;

        if ((char)b == ' ' ||
            (char)b == '\n' ||
            (char)b == '\r' ||
            (char)b == '\t')
        {
          if (!firstBufferedByteAppeared)
            continue;
          else
            break;
        }
        buffer[n++] = (byte)b;
        firstBufferedByteAppeared = true;
      }
      return n;
    }

    #endregion

    #region Convert
    /// <summary>
    /// Big-endian value of a one- or two-byte token, e.g. bytes 0x01 0x2C give 300; any other
    /// length gives 0.
    /// </summary>
    private static ushort Convert(byte[] buffer, int length)
    {
      ushort ret = 0;
      if (length == 1)
        ret = (ushort)buffer[0];
      else if (length == 2)
        ret = (ushort)(256 * buffer[0] + buffer[1]);

      return ret;
    }
    #endregion

    #region Interpret
    /// <summary>
    /// Treats each byte as an ASCII digit and sums them with rising powers of ten from the right,
    /// e.g. bytes 0x31 0x32 give 12.
    /// </summary>
    private static int Interpret(byte[] buffer, int length)
    {
      int ret = 0;
      int fact = 1;
      for (int i1 = length - 1; i1 >= 0; --i1)
      {
        ret += (buffer[i1] - 48) * fact;
        fact *= 10;
      }

      return ret;
    }
    #endregion

    #endregion

    #region ToUnicode Map

    /// <summary>
    /// Returns a predefined map by name; a null name returns null and any unrecognized name throws
    /// NotSupportedException.
    /// </summary>
    internal static Queue QuoteDatabase(string cmapName)
    {
      Queue cMap = null;
      if (cmapName != null)
      {
        int length = cmapName.Length;

        // Names are first narrowed by length and then by one character at a fixed position, and
        // each candidate is still confirmed by an exact string comparison.
        switch (length)
        {

          case 15:
            switch (cmapName[4])
            {
              case 'C':
                if (cmapName == PluginTable.AllocateControl(43624))
                  cMap = Build();
                else throw new System.NotSupportedException();
                break;
              case 'J':
                if (cmapName == PluginTable.AllocateControl(43655))
                  cMap = FreePane();
                else throw new System.NotSupportedException();
                break;

              case 'b':
                if (cmapName == PluginTable.AllocateControl(40579))
                  cMap = DeleteSolution();
                else throw new System.NotSupportedException();
                break;
              default:
                throw new System.NotSupportedException();
            }

            break;
          case 18:
            switch (cmapName[7])
            {
              case 'J':
                // Some builders are shared, so two accepted names can yield the same map.
                if (cmapName == PluginTable.AllocateControl(40610) || cmapName == PluginTable.AllocateControl(40647))
                  cMap = TestDrive();
                else throw new System.NotSupportedException();
                break;
              case 'K':

                if (cmapName == PluginTable.AllocateControl(40684))
                  cMap = ExtractNode();
                else throw new System.NotSupportedException();
                break;
              default:
                throw new System.NotSupportedException();
            }
            break;
          case 12:

            switch (cmapName[4])
            {
              case 'm':

                if (cmapName == PluginTable.AllocateControl(43786))
                  cMap = ExtractAssembly();
                else throw new System.NotSupportedException();
                break;
              case 'p':

                if (cmapName == PluginTable.AllocateControl(43761))
                  cMap = EnableDirectory();
                else throw new System.NotSupportedException();
                break;
              case 's':

                if (cmapName == PluginTable.AllocateControl(43711) || cmapName == PluginTable.AllocateControl(43736))
                  cMap = RemoveAssembly();
                else throw new System.NotSupportedException();
                break;
              case 'v':
                if (cmapName == PluginTable.AllocateControl(43686))
                  cMap = ListDatabase();
                else throw new System.NotSupportedException();
                break;
              default:
                throw new System.NotSupportedException();
            }
            break;
          case 13:
            switch (cmapName[4])
            {
              case 's':
                if (cmapName == PluginTable.AllocateControl(43811))
                  cMap = ReduceDevice();
                else throw new System.NotSupportedException();
                break;

              case 'K':
                if (cmapName == PluginTable.AllocateControl(43892))
                  cMap = SelectCommand();
                else throw new System.NotSupportedException();

                break;
              case 'G':
                if (cmapName == PluginTable.AllocateControl(43838))
                  cMap = ConnectTemplate();

                else if (cmapName == PluginTable.AllocateControl(43865))
                  cMap = InsertAssistant();
                else throw new System.NotSupportedException();

                break;
              default:
                throw new System.NotSupportedException();
            }
            break;
          case 14:
            switch (cmapName[4])
            {
              case 'C':

                if (cmapName == PluginTable.AllocateControl(43919))
                  cMap = BuildProcess();
                else throw new System.NotSupportedException();

                break;
              case 'G':

                if (cmapName == PluginTable.AllocateControl(43948))
                  cMap = SaveAspect();
                else throw new System.NotSupportedException();
                break;
              case 'J':
                if (cmapName == PluginTable.AllocateControl(43977))
                  cMap = FreePane();
                else if (cmapName == PluginTable.AllocateControl(44006))
                  cMap = HideBitmap();
                else throw new System.NotSupportedException();

                break;
              case 'K':
                if (cmapName == PluginTable.AllocateControl(44035))
                  cMap = InsertTextFile();
                else throw new System.NotSupportedException();

                break;
              default:
                throw new System.NotSupportedException();
            }
            break;
          case 10:
            switch (cmapName[1])
            {
              case 'G':
                if (cmapName == PluginTable.AllocateControl(40389))
                  cMap = FindAddin();
                else throw new System.NotSupportedException();
                break;
              case 'K':
                if (cmapName == PluginTable.AllocateControl(44064))
                  cMap = BatchBuildCommand();
                else throw new System.NotSupportedException();
                break;
              default:
                throw new System.NotSupportedException();
            }
            break;

          case 8:
            switch (cmapName[7])
            {
              case 'H':
                if (cmapName == PluginTable.AllocateControl(44108))
                  cMap = DisableView();
                else throw new System.NotSupportedException();

                break;

              case 'V':
                if (cmapName == PluginTable.AllocateControl(44125))
                  cMap = DisableView();
                else throw new System.NotSupportedException();

                break;
              default:
                throw new System.NotSupportedException();
            }
            break;

          case 16:
            if (cmapName == PluginTable.AllocateControl(40546))
              cMap = BuildDisk();
            else throw new System.NotSupportedException();

            break;
          case 11:
            if (cmapName == PluginTable.AllocateControl(44085))
              cMap = FindAddin();
            else throw new System.NotSupportedException();
            break;
          case 17:
            if (cmapName == PluginTable.AllocateControl(44142))
              cMap = ToggleTreeNode();
            else throw new System.NotSupportedException();

            break;
          default:
            // Lengths other than those handled above are never supported.
            throw new System.NotSupportedException();

        }

      }
      // Reached only with a built map or with a null name, since every other path has thrown.
      return cMap;

    }
    #endregion
  }
  #endregion
}
