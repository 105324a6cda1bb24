/*
 * Holds a font character map for rendering PDF text. It keeps code-space ranges, which tell how
 * many bytes form one character code, and code-to-value sections backed by a shared store of
 * explicit values. CleanNetwork fills a map by tokenizing a decoded CMap stream, SaveDisk builds
 * an identity map, and UpdateDockingPane returns a predefined map by name. Builders add sections
 * through EnableActivator or NavigateDomain and must then call LoadStream, because lookups
 * binary-search the sections and LoadStream sorts and merges them. FreeTreeNode cuts one code from
 * a byte string, and UnregisterBitmap or SearchTreeNode map that code, falling back to SelectImage
 * when no section matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
 /// <summary>
 /// Represents font CMAP
 /// </summary>
 internal partial class AssemblyStream
 {
  #region private fields

  private string name;
  /// <summary>
  /// Fallback map used by UnregisterBitmap and SearchTreeNode when no section here contains the
  /// code. The chain must end in null, because an unmatched code recurses into it.
  /// </summary>
  private AssemblyStream baseCMap;

  /// <summary>
  /// Only stored and exposed through TestToolbar; CleanNetwork always sets it to true, and SaveDisk
  /// copies its argument.
  /// </summary>
  private bool flag;

  /// <summary>
  /// Code-space ranges checked by FreeTreeNode; each pairs a byte count (PublishWindow) with a
  /// value window from JoinAction to OpenMenuItem.
  /// </summary>
  private List<StubTree> codeSpaceRanges;
  /// <summary>
  /// Mapping sections. The binary searches in UnregisterBitmap and SearchTreeNode are only correct
  /// once LoadStream has sorted and compacted this list.
  /// </summary>
  private List<ConfigDesigner> rangeSections;

  /// <summary>
  /// Explicit values shared by array sections: a captionPosition section reads its values from
  /// here, starting at its TestToolbar offset. RemoveClient caps the store at 65536 entries, so
  /// every index fits a 16-bit offset.
  /// </summary>
  private List<UInt16> mappedValues;

  #endregion

  #region constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="MivaFen.Render.Xamarin.Android.AssemblyStream" /> class.
  /// </summary>
  internal AssemblyStream()
  {
   // All three lists start empty, so in a fresh map every lookup falls through to the base map.
   codeSpaceRanges = new List<StubTree>();
   rangeSections = new List<ConfigDesigner>();
   mappedValues = new List<UInt16>();
  }

  #endregion

  #region properties

  internal string ResolveDialog
  {
   get { return name; }
   set { name = value; }
  }

  internal AssemblyStream SelectImage
  {
   get { return baseCMap; }
   set { baseCMap = value; }
  }

  internal bool TestToolbar
  {
   get { return flag; }
   set { flag = value; }
  }

  /// <summary>
  /// The live list is returned, so SaveDisk and CleanNetwork add code-space ranges directly through
  /// it.
  /// </summary>
  internal List<StubTree> ShowForm
  {
   get { return codeSpaceRanges; }
  }

  /// <summary>
  /// Gets the PDF range section collection.
  /// </summary>
  internal List<ConfigDesigner> OpenTeltanex
  {
   get { return rangeSections; }
  }

  internal List<UInt16> GenerateSymbol
  {
   get { return mappedValues; }
  }

  #endregion

  #region private methods

  /// <summary>
  /// Appends one explicit value and reports whether it fit. Once 65536 values are stored it
  /// refuses, and LoadStream then keeps the incoming section separate instead of merging it.
  /// </summary>
  private bool RemoveClient(UInt16 value)
  {
   if (mappedValues.Count >= 65536)
    return false;

   mappedValues.Add(value);

   return true;
  }

  /// <summary>
  /// Adds a section mapping codes start..end to values beginning at offset, storing end - start as
  /// the width; a reversed range is dropped. A span wider than 0x3FFF is split recursively. The
  /// second part starts at start + 0x3FFF, with offset advanced by the same amount, so the shared
  /// boundary code maps to the same value in both pieces. Example: 0..0xFFFF becomes pieces
  /// starting at 0, 0x3FFF, 0x7FFE, 0xBFFD and 0xFFFC; the last one is three codes wide.
  /// </summary>
  internal void EnableActivator(UInt16 start, UInt16 end, EmulatorSite type, UInt16 offset)
  {
   if (start > end)
    return;

   if ((end - start) > 0x3FFF)
   {
    EnableActivator(start, (UInt16)(start + 0x3FFF), type, offset);
    EnableActivator((UInt16)(start + 0x3FFF), end, type, (UInt16)(offset + 0x3FFF));
   }
   else
   {
    ConfigDesigner lineSection = new ConfigDesigner();
    lineSection.JoinAction = start;
    lineSection.OpenMenuItem = (UInt16)(end - start);
    lineSection.SelectImage = type;
    lineSection.TestToolbar = offset;

    rangeSections.Add(lineSection);
   }
  }
  /// <summary>
  /// A single code becomes lastNode and anything wider becomes nextReason. Both kinds map a code
  /// directly to code - start + offset.
  /// </summary>
  internal void NavigateDomain(UInt16 start, UInt16 end, UInt16 offset)
  {
   UInt16 nStart = start;
   UInt16 nEnd = end;
   UInt16 nByteOffset = offset;
   this.EnableActivator(nStart, nEnd, (nEnd - nStart == 0 ? EmulatorSite.lastNode : EmulatorSite.nextReason), nByteOffset);
  }

  /// <summary>
  /// Sorts with the ConfigDesigner.ShowForm comparison, then compacts in place. nIndex is the last
  /// kept section and nCount the next candidate; each candidate is either merged into the kept
  /// section or copied to the slot after it. A merge requires the candidate to start right after
  /// the kept section ends and the joined span to stay within 0x3FFF. Lists of zero or one section
  /// are left as they are.
  /// </summary>
  internal void LoadStream()
  {
   if (this.rangeSections.Count <= 1)
    return;

   this.rangeSections.Sort(ConfigDesigner.ShowForm);

   int nIndex = 0;
   int nCount = 1;
   while (nCount < this.rangeSections.Count)
   {
    // if repeated entry continue will enumerate rest of the ranges
    if (this.rangeSections[nCount].SelectImage == EmulatorSite.lineInstance)
    {
     // A lineInstance candidate is never merged, whatever its neighbours.
     this.rangeSections[++nIndex] = this.rangeSections[nCount];
    }
    else if (this.rangeSections[nIndex].ResolveDialog + 1 == this.rangeSections[nCount].JoinAction)
    {
     // Values are continuous when the candidate's first value is one past the kept section's last
     // value. Example: code 1 to 5 and code 2 to 6 gives 1 - 1 + 5 + 1 = 6, so the pair becomes
     // one nextReason section 1..2 starting at value 5.
     if (this.rangeSections[nIndex].ResolveDialog - this.rangeSections[nIndex].JoinAction + this.rangeSections[nIndex].TestToolbar + 1 == this.rangeSections[nCount].TestToolbar)
     {
      if (this.rangeSections[nIndex].SelectImage == EmulatorSite.lastNode || this.rangeSections[nIndex].SelectImage == EmulatorSite.nextReason)
      {
       if (this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction <= 0x3FFF)
       {
        this.rangeSections[nIndex].SelectImage = EmulatorSite.nextReason;
        this.rangeSections[nIndex].OpenMenuItem = (UInt16)(this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction);
       }
       else
       {
        this.rangeSections[++nIndex] = this.rangeSections[nCount];
       }
      }
      else if (this.rangeSections[nIndex].SelectImage == EmulatorSite.captionPosition)
      {
       // An array section grows only by a single lastNode code, whose value is appended to
       // mappedValues. If the store is full, the candidate stays a separate section.
       if (this.rangeSections[nCount].SelectImage == EmulatorSite.lastNode && this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction <= 0x3FFF)
       {
        if (this.RemoveClient(this.rangeSections[nCount].TestToolbar))
         this.rangeSections[nIndex].OpenMenuItem = (UInt16)(this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction);
        else
         this.rangeSections[++nIndex] = this.rangeSections[nCount];

       }
       else
       {
        this.rangeSections[++nIndex] = this.rangeSections[nCount];
       }
      }
      else
      {
       this.rangeSections[++nIndex] = this.rangeSections[nCount];
      }
     }
     else
     {
      // Two adjacent single codes with unrelated values become an array section: both values are
      // appended, and the kept section points at the first one. Example: code 1 to 5 and code 2 to
      // 9 with an empty store gives a captionPosition section 1..2 at offset 0, so code 2 reads
      // mappedValues[1] = 9.
      if (this.rangeSections[nIndex].SelectImage == EmulatorSite.lastNode &&
        this.rangeSections[nCount].SelectImage == EmulatorSite.lastNode)
      {
       bool bResult = this.RemoveClient(this.rangeSections[nIndex].TestToolbar);
       bResult &= this.RemoveClient(this.rangeSections[nCount].TestToolbar);
       if (bResult)
       {
        this.rangeSections[nIndex].SelectImage = EmulatorSite.captionPosition;
        this.rangeSections[nIndex].OpenMenuItem = (UInt16)(this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction);
        // Count - 2 is the position of the kept section's value, appended just before the
        // candidate's value.
        this.rangeSections[nIndex].TestToolbar = (UInt16)(this.mappedValues.Count - 2);
       }
       else
       {
        this.rangeSections[++nIndex] = this.rangeSections[nCount];
       }
      }
      else if (this.rangeSections[nIndex].SelectImage == EmulatorSite.captionPosition)
      {
       if (this.rangeSections[nCount].SelectImage == EmulatorSite.lastNode && this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction <= 0x3FFF)
       {
        if (this.RemoveClient(this.rangeSections[nCount].TestToolbar))
         this.rangeSections[nIndex].OpenMenuItem = (UInt16)(this.rangeSections[nCount].ResolveDialog - this.rangeSections[nIndex].JoinAction);
        else
         this.rangeSections[++nIndex] = this.rangeSections[nCount];
       }
       else
       {
        this.rangeSections[++nIndex] = this.rangeSections[nCount];
       }
      }
      else
      {
       this.rangeSections[++nIndex] = this.rangeSections[nCount];
      }
     }
    }
    else
    {
     // A gap between the two sections prevents any merge.
     this.rangeSections[++nIndex] = this.rangeSections[nCount];
    }

    ++nCount;
   }

   // Drops the leftover slots after compaction; entries already copied forward still sit there
   // until this point.
   this.rangeSections.RemoveRange(nIndex + 1, this.rangeSections.Count - nIndex - 1);
  }

  /// <summary>
  /// Reads one big-endian character code from data at offset, growing it one byte at a time up to
  /// four bytes or the end of data. It stops at the first length for which a code-space range with
  /// that byte count contains the value. Example: bytes 00 41 with one two-byte range 0..0xFFFF
  /// give no match after one byte, then value 0x41 with length 2. With no match, or with offset at
  /// or past the end, it reports length 1 and returns 0.
  /// </summary>
  internal int FreeTreeNode(byte[] data, int offset, out int length)
  {
   int value = 0;
   for (int nRangeOffset = Math.Min(data.Length - offset, 4), nByteOffset = 0; nByteOffset < nRangeOffset; ++nByteOffset)
   {
    value = (value << 8) | data[nByteOffset + offset];
    for (int nIndex = 0; nIndex < this.codeSpaceRanges.Count; ++nIndex)
    {
     // Both the byte count and the value window must match, so a value read as one byte never
     // satisfies a two-byte range.
     if (this.codeSpaceRanges[nIndex].PublishWindow == (nByteOffset + 1) &&
         (value >= this.codeSpaceRanges[nIndex].JoinAction && value <= this.codeSpaceRanges[nIndex].OpenMenuItem))
     {
      length = nByteOffset + 1;
      return value;
     }
    }
   }
   length = 1;
   return 0;
  }

  /// <summary>
  /// Binary search over the sorted sections. lastNode and nextReason sections give code - start +
  /// offset, captionPosition sections read mappedValues at that index, and lineInstance sections
  /// give -1. A code outside every section goes to the base map, and -1 is returned when there is
  /// none.
  /// </summary>
  internal int UnregisterBitmap(int code)
  {
   // binary search algorithm : O(Log(N))
   int low = 0;
   int high = this.rangeSections.Count - 1;
   while (low <= high)
   {
    int mid = (low + high) >> 1;
    if (code < this.rangeSections[mid].JoinAction)
    {
     high = mid - 1;
    }
    else if (code > this.rangeSections[mid].ResolveDialog)
    {
     low = mid + 1;
    }
    else
   	{
   	 // regular map code
    int index = code - this.rangeSections[mid].JoinAction + this.rangeSections[mid].TestToolbar;

    if (this.rangeSections[mid].SelectImage == EmulatorSite.captionPosition)
    {
    	 return this.mappedValues[index];
    }
    else if (this.rangeSections[mid].SelectImage == EmulatorSite.lineInstance)
    {
    	  // negative value represents invalid value
    	  return -1;
    }
    else
    {
    	 // 1 : 1 direct map
    	 return index;
    }
    }
   }
   if (this.baseCMap != null)
    return this.baseCMap.UnregisterBitmap(code);
   else return -1;
  }

  /// <summary>
  /// Works like UnregisterBitmap, but writes the mapped values into values and returns how many
  /// were written, so one code can give several values. Returns 0 when neither this map nor any
  /// base map covers the code.
  /// </summary>
  internal int SearchTreeNode(int code, int[] values)
  {
   // binary search algorithm : O(Log(N))
   int low = 0;
   int high = this.rangeSections.Count - 1;
   while (low <= high)
   {
    int mid = (low + high) >> 1;
    if (code < this.rangeSections[mid].JoinAction)
    {
     high = mid - 1;
    }
    else if (code > this.rangeSections[mid].ResolveDialog)
    {
     low = mid + 1;
    }
    else
    {
     // regular map code
     int index = code - this.rangeSections[mid].JoinAction + this.rangeSections[mid].TestToolbar;

     if (this.rangeSections[mid].SelectImage == EmulatorSite.captionPosition)
     {
      values[0] = this.mappedValues[index];
      return 1;
     }
     else if (this.rangeSections[mid].SelectImage == EmulatorSite.lineInstance)
     {
      // A lineInstance section keeps a count at mappedValues[offset], followed by that many
      // values. The section's own offset is used rather than the per-code index, so every code in
      // it gives the same sequence. values must be at least that long.
      int nOffset = this.rangeSections[mid].TestToolbar;
      for (int nIndex = 0; nIndex < this.mappedValues[nOffset]; ++nIndex)
       values[nIndex] = this.mappedValues[nOffset + nIndex + 1];
      return this.mappedValues[nOffset];
     }
     else
     {
      // 1 : 1 direct map
      values[0] = index;
      return 1;
     }
    }
   }

   if (this.baseCMap != null)
    return this.baseCMap.SearchTreeNode(code, values);

   return 0;
  }

  /// <summary>
  /// Builds an identity map: one code-space range of byteCount bytes over 0..0xFFFF and a direct
  /// section 0..0xFFFF at offset 0, which EnableActivator splits into five pieces. Each piece's
  /// offset equals its start, so every code maps to itself; code 0x5000 gives 0x5000 - 0x3FFF +
  /// 0x3FFF. The name is built from looked-up strings chosen by flag.
  /// </summary>
  internal static AssemblyStream SaveDisk(bool flag, int byteCount)
  {
   AssemblyStream cmap = new AssemblyStream();
   cmap.ResolveDialog = AspectCollection.DetachAction(144) + (!flag ? AspectCollection.DetachAction(163) : AspectCollection.DetachAction(166));
   cmap.TestToolbar = flag;

   cmap.ShowForm.Add(new StubTree((UInt16)byteCount, 0, 0xFFFF));
   cmap.NavigateDomain(0, 0xFFFF, 0);
   cmap.LoadStream();

   return cmap;
  }

  /// <summary>
  /// Creates font CMap.
  /// </summary>
  /// <param name="cmapStream">CMap stream.</param>
  /// <returns>Font CMAP.</returns>
  internal static AssemblyStream CleanNetwork(PdfCosStream cmapStream)
  {
   // Tokenizes the decoded stream with ImageLayout. Keyword tokens switch between a code-space
   // block and two mapping blocks, and each operand is collected into aNumber as a value followed
   // by its byte length. Reading stops on a negative count or a keywordsAvailable token, and
   // LoadStream then sorts and merges what was added. Maps built here have TestToolbar set and no
   // base map.
   AssemblyStream cmap = new AssemblyStream();
   cmap.TestToolbar = true;

   byte[] buffer = new byte[16384];

 int nDataLength = 0;

 UInt16[] aNumber = new UInt16[128];

 bool bCodespacerange = false;
 bool bBFrange = false;
 bool bBFchar = false;

 PdfBlockStream stream = cmapStream.DecodedStream as PdfBlockStream;
 bool bDone = false;

 ImageLayout pSruffer = new ImageLayout(stream);
 AspectAttribute tokenType = AspectAttribute.keywordsAvailable;

 while (!bDone)
 {
  int nBytesRead = pSruffer.OpenTeltanex(buffer, out tokenType);

  if (nBytesRead < 0 || tokenType == AspectAttribute.keywordsAvailable)
  {
   bDone = true;
   break;
  }

  // Tokens are compared as trimmed UTF-8 text. An opening keyword resets nDataLength, so operands
  // from an earlier block do not carry over.
  string scanBuffer = Encoding.UTF8.GetString(buffer, 0, nBytesRead);
  scanBuffer = scanBuffer.Trim();

  if (scanBuffer == AspectCollection.DetachAction(169))
  {
   bCodespacerange = true;
   nDataLength = 0;
   continue;
  }
  else if (scanBuffer == AspectCollection.DetachAction(208))
  {
   bCodespacerange = false;
   continue;
  }
  else if (scanBuffer == AspectCollection.DetachAction(243))
  {
   bBFchar = true;
   nDataLength = 0;
   continue;
  }
  else if (scanBuffer == AspectCollection.DetachAction(268))
  {
   bBFrange = true;
   nDataLength = 0;
   continue;
  }
  else if (scanBuffer == AspectCollection.DetachAction(295))
  {
   bBFchar = false;
   continue;
  }
  else if (scanBuffer == AspectCollection.DetachAction(316))
  {
   bBFrange = false;
   continue;
  }
  else if (bCodespacerange)
  {
   // After two operands, the low bound's byte length becomes the range's byte count and the two
   // values become its bounds. Example: operands 00 00 and FF FF give byte count 2 and range
   // 0..0xFFFF.
   aNumber[nDataLength++] = AssemblyStream.EnableDatabase(buffer, nBytesRead);
   aNumber[nDataLength++] = (UInt16)nBytesRead;

   if (nDataLength == 4)
   {
    cmap.ShowForm.Add(new StubTree(aNumber[1], aNumber[0], aNumber[2]));
    nDataLength = 0;
   }
  }
  else if (bBFchar | bBFrange)
  {
   // timerInitialized tokens are decoded as one- or two-byte big-endian codes, and any other token
   // as a decimal number, so a destination may be written either way.
   if (tokenType == AspectAttribute.timerInitialized)
   {
    aNumber[nDataLength++] = AssemblyStream.EnableDatabase(buffer, nBytesRead);
   }
   else
   {
    aNumber[nDataLength++] = (UInt16)AssemblyStream.SortAddin(buffer, nBytesRead);
   }
   aNumber[nDataLength++] = (UInt16)nBytesRead;

   // Two operands complete a single-code entry: the source code is at aNumber[0] and the
   // destination at aNumber[2].
   if (nDataLength == 4)
   {
    if (bBFchar)
    {
     cmap.EnableActivator(aNumber[0], aNumber[0], EmulatorSite.lastNode, aNumber[2]);
     nDataLength = 0;
    }
    else if (!bBFrange)
    {
     nDataLength = 0;
    }
   }

   // Three operands complete a range entry: low, high and the first destination value, which rises
   // by one for each following code.
   if (nDataLength == 6)
   {
    if (bBFrange)
    {
     cmap.EnableActivator(aNumber[0], aNumber[2], EmulatorSite.nextReason, aNumber[4]);
    }
    nDataLength = 0;
   }
  }
 }

 cmap.LoadStream();

return cmap;
}

  /// <summary>
  /// Reads a single hex character code.
  /// </summary>
  /// <param name="stream">Stream.</param>
  /// <param name="buffer">Output buffer.</param>
  /// <returns>Length.</returns>
  private static Int32 RegisterDisk(Stream stream, Byte[] buffer)
  {
   // Reads one whitespace-separated token into buffer: leading space, tab, CR and LF bytes are
   // skipped. Reading stops at the first such byte after the token, at end of stream, or when
   // buffer is full, and the delimiter is consumed. Returns the token length, or 0 if only
   // whitespace remained.
   Int32 nLength = 0;

   Int32 nInput = 0;

   Boolean bRead = false;

   while (nLength < buffer.Length)
   {
    nInput = stream.ReadByte();

    if (nInput == -1)
    {
     break;
    }

    if (nInput == 32 || nInput == 10 || nInput == 13 || nInput == 9)
    {
     if (bRead)
     {
      break;
     }
    }
    else
    {
     buffer[nLength++] = (Byte)nInput;

     bRead = true;
    }
   }

   return nLength;
  }

  /// <summary>
  /// Parse hex character.
  /// </summary>
  /// <param name="buffer">Buffer.</param>
  /// <param name="length">Length.</param>
  /// <returns>Hex character.</returns>
  private static UInt16 EnableDatabase(Byte[] buffer, Int32 length)
  {
   // Decodes one or two bytes as a big-endian code, e.g. 12 34 gives 0x1234; any other length
   // gives 0.
   UInt16 value = 0;

   if (length == 1)
   {
    value = buffer[0];
   }
   else if (length == 2)
   {
    value = (UInt16)(256 * buffer[0] + buffer[1]);
   }

   return value;
  }

  /// <summary>
  /// Parse integer.
  /// </summary>
  /// <param name="buffer">Buffer.</param>
  /// <param name="length">Length.</param>
  /// <returns>Integer.</returns>
  private static Int32 SortAddin(Byte[] buffer, Int32 length)
  {
   // Reads the bytes from the right as decimal ASCII digits, weighting each by a growing power of
   // ten: '1','2','3' gives 3 + 20 + 100 = 123. A zero length gives 0.
   Int32 number = 0;

   Int32 t = 1;

   for (Int32 i = length - 1; i >= 0; --i)
   {
    number += ((((char)buffer[i]) - 48) * t);

    t *= 10;
   }

   return number;
  }

  /// <summary>
  /// Returns a predefined map by name. The length and one character position only narrow the
  /// candidates; an exact string comparison still decides, and different names may lead to the same
  /// factory. A null or unmatched name raises NotSupportedException with the name in its message,
  /// where null appears as empty text.
  /// </summary>
  internal static AssemblyStream UpdateDockingPane(String name)
  {
   if (name != null)
   {
    switch (name.Length)
    {
     case 15:
      switch (name[4])
      {
       case 'b':
        if (name == AspectCollection.DetachAction(372))
         return AssemblyStream.ExtractConnection();
        break;
       case 'C':
        if (name == AspectCollection.DetachAction(403))
         return AssemblyStream.DeployClient();
        break;
       case 'J':
        if (name == AspectCollection.DetachAction(434))
         return AssemblyStream.PublishDialog();
        break;
      }
      break;
     case 18:
      switch (name[7])
      {
       case 'J':
        if (name == AspectCollection.DetachAction(465) || name == AspectCollection.DetachAction(502))
         return AssemblyStream.ToggleControl();
        break;
       case 'K':
        if (name == AspectCollection.DetachAction(539))
         return AssemblyStream.AddMemory();
        break;
      }
      break;
     case 12:
      switch (name[4])
      {
       case 'v':
        if (name == AspectCollection.DetachAction(576))
         return AssemblyStream.CopyDatabase();
        break;
       case 's':
        if (name == AspectCollection.DetachAction(601) || name == AspectCollection.DetachAction(626))
         return AssemblyStream.ClonePage();
        break;
       case 'p':
        if (name == AspectCollection.DetachAction(651))
         return AssemblyStream.CheckPlugin();
        break;
       case 'm':
        if (name == AspectCollection.DetachAction(676))
         return AssemblyStream.ExitMethod();
        break;
      }
      break;
     case 13:
      switch (name[4])
      {
       case 's':
        if (name == AspectCollection.DetachAction(701))
         return AssemblyStream.BatchBuildPartition();
        break;
       case 'G':
        if (name == AspectCollection.DetachAction(728))
         return AssemblyStream.ConnectAddin();
        if (name == AspectCollection.DetachAction(755))
         return AssemblyStream.OpenTreeNode();
        break;
       case 'K':
        if (name == AspectCollection.DetachAction(782))
         return AssemblyStream.CloneTreeNode();
        break;
      }
      break;
     case 14:
      switch (name[4])
      {
       case 'C':
        if (name == AspectCollection.DetachAction(809))
         return AssemblyStream.ReplaceDockingPane();
        break;
       case 'G':
        if (name == AspectCollection.DetachAction(838))
         return AssemblyStream.ViewBookmark();
        break;
       case 'J':
        if (name == AspectCollection.DetachAction(867))
         return AssemblyStream.PublishDialog();
        if (name == AspectCollection.DetachAction(896))
         return AssemblyStream.DeleteBitmap();
        break;
       case 'K':
        if (name == AspectCollection.DetachAction(925))
         return AssemblyStream.SplitDatabase();
        break;
      }
      break;
     case 10:
      switch (name[1])
      {
       case 'G':
        if (name == AspectCollection.DetachAction(954))
         return AssemblyStream.AddProject();
        break;
       case 'E':
        if (name == AspectCollection.DetachAction(975))
         return AssemblyStream.ExtractSelection();
        if (name == AspectCollection.DetachAction(996))
         return AssemblyStream.ShowOutline();
        break;
       case 'K':
        if (name == AspectCollection.DetachAction(1017))
         return AssemblyStream.IncreaseBookmark();
        break;
      }
      break;
     case 8:
      switch (name[7])
      {
       case 'H':
        if (name == AspectCollection.DetachAction(1061))
         return AssemblyStream.EditBookmark();
        break;
       case 'V':
        if (name == AspectCollection.DetachAction(1078))
         return AssemblyStream.EditBookmark();
        break;
      }
      break;
     case 16:
      if (name == AspectCollection.DetachAction(339))
       return AssemblyStream.ClearDomain();
      break;
     case 11:
      if (name == AspectCollection.DetachAction(1038))
       return AssemblyStream.AddProject();
      break;
     case 17:
      if (name == AspectCollection.DetachAction(1095))
       return AssemblyStream.ChangeTeltanex();
      break;
    }
   }

   throw new NotSupportedException(AspectCollection.DetachAction(1130) + name + AspectCollection.DetachAction(1149));
  }

  #endregion
 }
}
