using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Stores character collection name and CMAP data for character collections
  /// </summary>
  internal partial class CMap
  {
    private string name;
    private CMap useCMap;
    private bool isHorizontal;
    private List<CodespaceRange> codespaceRanges;
    private List<CMapRange> ranges;
    private List<ushort> values;

    internal CMap()
    {
      codespaceRanges = new List<CodespaceRange>();
      ranges = new List<CMapRange>();
      values = new List<ushort>();
    }

    internal string Name
    {
      get { return name; }
      set { name = value; }
    }

    internal CMap UseCMap
    {
      get { return useCMap; }
      set { useCMap = value; }
    }

    internal bool IsHorizontal
    {
      get { return isHorizontal; }
      set { isHorizontal = value; }
    }

    internal List<CodespaceRange> CodespaceRanges
    {
      get { return codespaceRanges; }
    }

    internal List<CMapRange> Ranges
    {
      get { return ranges; }
    }

    internal List<ushort> Values
    {
      get { return values; }
    }

    private bool AddValue(ushort value)
    {
      if (values.Count >= 0x10000)
      {
        return false;
      }

      values.Add(value);

      return true;
    }

    internal void AddRange(ushort start, ushort end, CMapType type, ushort value)
    {
      if (start > end)
      {
        return;
      }

      if (end - start > 0x3FFF)
      {
        // cut this range in half
        AddRange(start, (ushort)(start + 0x3FFF), type, value);
        AddRange((ushort)(start + 0x3FFF), end, type, (ushort)(value + 0x3FFF));
        return;
      }

      CMapRange pl = new CMapRange();

      pl.Start = start;
      pl.Length = (ushort)(end - start);
      pl.Type = type;
      pl.Value = value;

      ranges.Add(pl);
    }

    internal void AddCidRange(ushort start, ushort end, ushort value)
    {
      AddRange(start, end, (CMapType)((end == start) ? 0 : 1), value);
    }

    internal void MergeRanges()
    {
      if (ranges.Count <= 1)
      {
        return;
      }

      ranges.Sort(CMapRange.CompareByStart);

      int i = 0;

      for (int h = 1; h < ranges.Count; h++)
      {
        if (ranges[h].Type == CMapType.Multiple)
        {
          // only add range
          ranges[++i] = ranges[h];
          continue;
        }

        if (ranges[i].End + 1 != ranges[h].Start)
        {
          // ranges are not joinable, add it
          ranges[++i] = ranges[h];
          continue;
        }

        if (ranges[i].End - ranges[i].Start + ranges[i].Value + 1 == ranges[h].Value)
        {
          // offset identity

          if (ranges[i].Type == CMapType.Single || ranges[i].Type == CMapType.Range)
          {
            if (ranges[h].End - ranges[i].Start <= 0x3FFF)
            {
              // combine this range with last range

              ranges[i].Type = CMapType.Range;
              ranges[i].Length = (ushort)(ranges[h].End - ranges[i].Start);
              continue;
            }
          }

          if (ranges[i].Type == CMapType.Table && ranges[h].Type == CMapType.Single)
          {
            if (ranges[h].End - ranges[i].Start <= 0x3FFF)
            {
              if (AddValue((ushort)ranges[h].Value))
              {
                ranges[i].Length = (ushort)(ranges[h].End - ranges[i].Start);

                continue;
              }

              ranges[++i] = ranges[h];

              continue;
            }
            // can't join
          }

          if (ranges[i].Type == CMapType.Table && ranges[h].Type == CMapType.Range)
          {
            ranges[++i] = ranges[h];
            continue;
          }

          ranges[++i] = ranges[h];
        }
        else
        {
          if (ranges[i].Type == CMapType.Single && ranges[h].Type == CMapType.Single)
          {
            if (AddValue((ushort)ranges[i].Value) & AddValue((ushort)ranges[h].Value))
            {
              ranges[i].Type = CMapType.Table;
              ranges[i].Length = (ushort)(ranges[h].End - ranges[i].Start);
              ranges[i].Value = (ushort)(values.Count - 2);

              continue;
            }

            ranges[++i] = ranges[h];

            continue;
          }

          if (ranges[i].Type == CMapType.Table && ranges[h].Type == CMapType.Single)
          {
            if (ranges[h].End - ranges[i].Start <= 0x3FFF)
            {
              if (AddValue((ushort)ranges[h].Value))
              {
                ranges[i].Length = (ushort)(ranges[h].End - ranges[i].Start);
                continue;
              }

              ranges[++i] = ranges[h];
              continue;
            }
          }

          // can't combine with last range, add new one
          ranges[++i] = ranges[h];
        }
      }
      ranges.RemoveRange(i + 1, ranges.Count - i - 1);
    }


    internal int ReadCode(byte[] bytes, int offset, out int byteCount)
    {
      int val = 0;

      for (int h = Math.Min(bytes.Length - offset, 4), i = 0; i < h; i++)
      {
        val = (val << 8) | bytes[i + offset];

        for (int j = 0; j < codespaceRanges.Count; j++)
        {
          if (codespaceRanges[j].ByteCount == i + 1)
          {
            if (val >= codespaceRanges[j].Low && val <= codespaceRanges[j].High)
            {
              byteCount = i + 1;
              return val;
            }
          }
        }
      }

      byteCount = 1;
      return 0;
    }

    internal int Lookup(int code)
    {
      int lo = 0;
      int hi = ranges.Count - 1;
      CMapRange pl;

      while (lo <= hi)
      {
        int mi = (lo + hi) >> 1;

        pl = ranges[mi];

        if (code < pl.Start)
        {
          hi = mi - 1;
          continue;
        }

        if (code > pl.End)
        {
          lo = mi + 1;
          continue;
        }

        int offset = code - pl.Start + pl.Value;

        if (pl.Type == CMapType.Table)
        {
          return values[offset];
        }

        if (pl.Type == CMapType.Multiple)
        {
          return -1;
        }

        return offset;
      }

      if (useCMap != null)
      {
        return useCMap.Lookup(code);
      }

      return -1;
    }

    internal int LookupAll(int code, int[] values)
    {
      int lo = 0;
      int hi = ranges.Count - 1;
      CMapRange pl;

      while (lo <= hi)
      {
        int mi = (lo + hi) >> 1;

        pl = ranges[mi];

        if (code < pl.Start)
        {
          hi = mi - 1;
          continue;
        }

        if (code > pl.End)
        {
          lo = mi + 1;
          continue;
        }

        int index = code - pl.Start + pl.Value;

        if (pl.Type == CMapType.Table)
        {
          values[0] = this.values[index];
          return 1;
        }

        if (pl.Type == CMapType.Multiple)
        {
          int countIndex = pl.Value;
          int count = this.values[countIndex];

          for (int i = 0; i < count; i++)
          {
            values[i] = this.values[countIndex + i + 1];
          }

          return this.values[countIndex];
        }

        values[0] = index;

        return 1;
      }

      if (this.useCMap != null)
      {
        return this.useCMap.LookupAll(code, values);
      }

      return 0;
    }

    internal static CMap CreateIdentity(bool horizontal, int byteCount)
    {
      CMap cmap = new CMap();

      cmap.Name = "Identity-" + ((horizontal == false) ? "V" : "H");
      cmap.IsHorizontal = horizontal;
      cmap.CodespaceRanges.Add(new CodespaceRange((ushort)byteCount, 0, 0xFFFF));

      cmap.AddCidRange(0, 0xFFFF, 0);

      cmap.MergeRanges();

      return cmap;
    }

    internal static CMap Parse(PdfCosStream stream)
    {
      CMap tableMap = new CMap();

      tableMap.IsHorizontal = true;
      byte[] buffer = new byte[0x4000];

      bool cidSequence = false;
      bool rangeSequence = false;
      bool csSequence = false;

      PdfBlockStream data = stream.DecodedStream as PdfBlockStream;
      bool hasEOF = false;
      int length = 0;
      int idx = 0;
      ushort[] current = new ushort[128];
      PdfLexer bin = new PdfLexer(data);
      PdfTokenType read = PdfTokenType.EndOfStream;

      while (!hasEOF)
      {
        length = bin.ReadToken(buffer, out read);

        if (length < 0 || read == PdfTokenType.EndOfStream)
        {
          hasEOF = true;
          break;
        }

        string command = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();

        if (command == "begincodespacerange")
        {
          csSequence = true;
          idx = 0;
          continue;
        }

        if (command == "endcodespacerange")
        {
          // ignore cs range
          csSequence = false;
          continue;
        }

        if (command == "begincidchar")
        {
          cidSequence = true;
          idx = 0;
          continue;
        }

        if (command == "begincidrange")
        {
          rangeSequence = true;
          idx = 0;
          continue;
        }

        if (command == "endcidchar")
        {
          cidSequence = false;
          continue;
        }

        if (command == "endcidrange")
        {
          rangeSequence = false;
          continue;
        }

        if (csSequence)
        {
          current[idx++] = ReadCodeValue(buffer, length);
          current[idx++] = (ushort)length;

          if (idx == 4)
          {
            tableMap.CodespaceRanges.Add(new CodespaceRange(current[1], current[0], current[2]));
            idx = 0;
          }

          continue;
        }
        else if (cidSequence | rangeSequence)
        {
          // add value
          if (read == PdfTokenType.String)
          {
            current[idx++] = ReadCodeValue(buffer, length);
          }
          else
          {
            current[idx++] = (ushort)ParseDecimal(buffer, length);
          }

          current[idx++] = (ushort)length;

          if (idx == 4)
          {
            if (cidSequence == true)
            {
              tableMap.AddRange(current[0], current[0], CMapType.Single, current[2]);
              idx = 0;
            }
            else if (!rangeSequence)
            {
              idx = 0;
            }
          }

          if (idx == 6)
          {
            if (rangeSequence)
            {
              tableMap.AddRange(current[0], current[2], CMapType.Range, current[4]);
            }

            idx = 0;
          }
        }
      }

      tableMap.MergeRanges();

      return tableMap;
    }

    private static int ReadToken(Stream stream, byte[] buffer)
    {
      int length = 0;
      int ch = 0;
      bool tokenStarted = false;

      while (length < buffer.Length && (ch = stream.ReadByte()) != -1)
      {
        if (ch == 0x20 || ch == 0x0A || ch == 0x0D || ch == 0x09)
        {
          // line separator or line end
          if (tokenStarted)
          {
            break;
          }
          continue;
        }

        buffer[length++] = (byte)ch;

        tokenStarted = true;
      }

      return length;
    }

    private static ushort ReadCodeValue(byte[] bytes, int length)
    {
      ushort val = 0;

      if (length == 0x1)
      {
        val = bytes[0];
      }
      else if (length == 0x2)
      {
        val = (ushort)(0x100 * bytes[0] + bytes[1]);
      }

      return val;
    }

    private static int ParseDecimal(byte[] bytes, int length)
    {
      int val = 0;
      int mul = 1;

      for (int i = length - 1; i >= 0; i--)
      {
        val += (bytes[i] - 48) * mul;
        mul *= 10;
      }

      return val;
    }

    internal static CMap GetPredefined(string name)
    {
      CMap tableMap = null;

      if (name != null)
      {
        switch (name.Length)
        {
          case 0xF:
            switch (name[4])
            {
              case 'b':
                if (name == "/Adobe-GB1-UCS2")
                {
                  tableMap = CreateAdobeGb1Ucs2();
                }
                break;

              case 'C':
                if (name == "/UniCNS-UTF16-H")
                {
                  tableMap = CreateUniCnsUtf16H();
                }
                break;

              case 'J':
                if (name == "/UniJIS-UTF16-H")
                {
                  tableMap = CreateUniJisUtf16H();
                }
                break;
            }
            break;

          case 0x12:
            switch (name[7])
            {
              case 'J':
                if (name == "/Adobe-Japan1-UCS2" || name == "/Adobe-Japan2-UCS2")
                {
                  tableMap = CreateAdobeJapan1Ucs2();
                }
                break;

              case 'K':
                if (name == "/Adobe-Korea1-UCS2")
                {
                  tableMap = CreateAdobeKorea1Ucs2();
                }
                break;
            }
            break;

          case 0xC:
            switch (name[4])
            {
              case 'v':
                switch (name)
                {
                  case "/83pv-RKSJ-H":
                    tableMap = Create83pvRksjH();
                    break;
                }
                break;

              case 's':
                if (name == "/90ms-RKSJ-H" || name == "/90ms-RKSJ-V")
                {
                  tableMap = Create90msRksjH();
                }
                break;

              case 'p':
                if (name == "/KSCpc-EUC-H")
                {
                  tableMap = CreateKscpcEucH();
                }
                break;

              case 'm':
                if (name == "/KSCms-UHC-H")
                {
                  tableMap = CreateKscmsUhcH();
                }
                break;
            }
            break;

          case 0xD:
            switch (name[4])
            {
              case 'G':
                if (name == "/UniGB-UCS2-H")
                {
                  tableMap = CreateUniGbUcs2H();
                }
                else if (name == "/UniGB-UCS2-V")
                {
                  tableMap = CreateUniGbUcs2V();
                }
                break;

              case 'K':
                if (name == "/UniKS-UCS2-H")
                {
                  tableMap = CreateUniKsUcs2H();
                }
                break;

              case 's':
                switch (name)
                {
                  case "/90msp-RKSJ-H":
                    tableMap = Create90mspRksjH();
                    break;
                }
                break;
            }
            break;

          case 0xE:
            switch (name[4])
            {
              case 'C':
                if (name == "/UniCNS-UCS2-H")
                {
                  tableMap = CreateUniCnsUcs2H();
                }
                break;

              case 'G':
                if (name == "/UniGB-UTF16-H")
                {
                  tableMap = CreateUniGbUtf16H();
                }
                break;

              case 'J':
                if (name == "/UniJIS-UCS2-H")
                {
                  tableMap = CreateUniJisUtf16H();
                }
                else if (name == "/UniJIS-UCS2-V")
                {
                  tableMap = CreateUniJisUcs2V();
                }
                break;

              case 'K':
                switch (name)
                {
                  case "/UniKS-UTF16-H":
                    tableMap = CreateUniKsUtf16H();
                    break;
                }
                break;
            }
            break;

          case 0xA:
            switch (name[1])
            {
              case 'G':
                if (name == "/GBK-EUC-H")
                {
                  tableMap = CreateGbkEucH();
                }
                break;

              case 'E':
                if (name == "/ETen-B5-H")
                {
                  tableMap = CreateETenB5H();
                }
                else if (name == "/ETen-B5-V")
                {
                  tableMap = CreateETenB5V();
                }
                break;

              case 'K':
                if (name == "/KSC-EUC-H")
                {
                  tableMap = CreateKscEucH();
                }
                break;
            }
            break;

          case 0x8:
            switch (name[7])
            {
              case 'H':
                if (name == "/GBK2K-H")
                {
                  tableMap = CreateGbk2kH();
                }
                break;

              case 'V':
                if (name == "/GBK2K-V")
                {
                  tableMap = CreateGbk2kH();
                }
                break;
            }
            break;

          case 0x10:
            if (name == "/Adobe-CNS1-UCS2")
            {
              tableMap = CreateAdobeCns1Ucs2();
            }
            break;

          case 0xB:
            if (name == "/GBKp-EUC-H")
            {
              tableMap = CreateGbkEucH();
            }
            break;

          case 0x11:
            if (name == "/UniJIS-UCS2-HW-H")
            {
              tableMap = CreateUniJisUcs2HwH();
            }
            break;
        }
      }

      if (tableMap == null)
      {
        throw new NotSupportedException("Encoding " + name + " is not supported");
      }

      return tableMap;
    }
  }
}
