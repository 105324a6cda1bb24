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
  internal partial class Pane
  {
    private string versionID;
    private Pane lastData;
    private bool colorInitialized;
    private List<CodespaceRange> reasonHeader;
    private List<CMapRange> currentData;
    private List<ushort> pathInstance;

    internal Pane()
    {
      reasonHeader = new List<CodespaceRange>();
      currentData = new List<CMapRange>();
      pathInstance = new List<ushort>();
    }

    internal string RegisterView
    {
      get { return versionID; }
      set { versionID = value; }
    }

    internal Pane ExtractResource
    {
      get { return lastData; }
      set { lastData = value; }
    }

    internal bool Allocate
    {
      get { return colorInitialized; }
      set { colorInitialized = value; }
    }

    internal List<CodespaceRange> RemoveProject
    {
      get { return reasonHeader; }
    }

    internal List<CMapRange> ClearStub
    {
      get { return currentData; }
    }

    internal List<ushort> SelectBitmap
    {
      get { return pathInstance; }
    }

    private bool SelectLine(ushort versionID)
    {
      if (pathInstance.Count >= 0x10000)
      {
        return false;
      }

      pathInstance.Add(versionID);

      return true;
    }

    internal void BatchBuildDrive(ushort versionID, ushort lastData, CMapType colorInitialized, ushort reasonHeader)
    {
      if (versionID > lastData)
      {
        return;
      }

      if (lastData - versionID > 0x3FFF)
      {
        // cut this range in half
        BatchBuildDrive(versionID, (ushort)(versionID + 0x3FFF), colorInitialized, reasonHeader);
        BatchBuildDrive((ushort)(versionID + 0x3FFF), lastData, colorInitialized, (ushort)(reasonHeader + 0x3FFF));
        return;
      }

      CMapRange pl = new CMapRange();

      pl.Start = versionID;
      pl.Length = (ushort)(lastData - versionID);
      pl.Type = colorInitialized;
      pl.Value = reasonHeader;

      currentData.Add(pl);
    }

    internal void UnregisterStub(ushort versionID, ushort lastData, ushort colorInitialized)
    {
      BatchBuildDrive(versionID, lastData, (CMapType)((lastData == versionID) ? 0 : 1), colorInitialized);
    }

    internal void ReduceComponent()
    {
      if (currentData.Count <= 1)
      {
        return;
      }

      currentData.Sort(CMapRange.CompareByStart);

      int i = 0;

      for (int h = 1; h < currentData.Count; h++)
      {
        if (currentData[h].Type == CMapType.Multiple)
        {
          // only add range
          currentData[++i] = currentData[h];
          continue;
        }

        if (currentData[i].End + 1 != currentData[h].Start)
        {
          // ranges are not joinable, add it
          currentData[++i] = currentData[h];
          continue;
        }

        if (currentData[i].End - currentData[i].Start + currentData[i].Value + 1 == currentData[h].Value)
        {
          // offset identity

          if (currentData[i].Type == CMapType.Single || currentData[i].Type == CMapType.Range)
          {
            if (currentData[h].End - currentData[i].Start <= 0x3FFF)
            {
              // combine this range with last range

              currentData[i].Type = CMapType.Range;
              currentData[i].Length = (ushort)(currentData[h].End - currentData[i].Start);
              continue;
            }
          }

          if (currentData[i].Type == CMapType.Table && currentData[h].Type == CMapType.Single)
          {
            if (currentData[h].End - currentData[i].Start <= 0x3FFF)
            {
              if (SelectLine((ushort)currentData[h].Value))
              {
                currentData[i].Length = (ushort)(currentData[h].End - currentData[i].Start);

                continue;
              }

              currentData[++i] = currentData[h];

              continue;
            }
            // can't join
          }

          if (currentData[i].Type == CMapType.Table && currentData[h].Type == CMapType.Range)
          {
            currentData[++i] = currentData[h];
            continue;
          }

          currentData[++i] = currentData[h];
        }
        else
        {
          if (currentData[i].Type == CMapType.Single && currentData[h].Type == CMapType.Single)
          {
            if (SelectLine((ushort)currentData[i].Value) & SelectLine((ushort)currentData[h].Value))
            {
              currentData[i].Type = CMapType.Table;
              currentData[i].Length = (ushort)(currentData[h].End - currentData[i].Start);
              currentData[i].Value = (ushort)(pathInstance.Count - 2);

              continue;
            }

            currentData[++i] = currentData[h];

            continue;
          }

          if (currentData[i].Type == CMapType.Table && currentData[h].Type == CMapType.Single)
          {
            if (currentData[h].End - currentData[i].Start <= 0x3FFF)
            {
              if (SelectLine((ushort)currentData[h].Value))
              {
                currentData[i].Length = (ushort)(currentData[h].End - currentData[i].Start);
                continue;
              }

              currentData[++i] = currentData[h];
              continue;
            }
          }

          // can't combine with last range, add new one
          currentData[++i] = currentData[h];
        }
      }
      currentData.RemoveRange(i + 1, currentData.Count - i - 1);
    }


    internal int SortImage(byte[] versionID, int lastData, out int colorInitialized)
    {
      int val = 0;

      for (int h = Math.Min(versionID.Length - lastData, 4), i = 0; i < h; i++)
      {
        val = (val << 8) | versionID[i + lastData];

        for (int j = 0; j < reasonHeader.Count; j++)
        {
          if (reasonHeader[j].ByteCount == i + 1)
          {
            if (val >= reasonHeader[j].Low && val <= reasonHeader[j].High)
            {
              colorInitialized = i + 1;
              return val;
            }
          }
        }
      }

      colorInitialized = 1;
      return 0;
    }

    internal int UncheckAssembly(int versionID)
    {
      int lo = 0;
      int hi = currentData.Count - 1;
      CMapRange pl;

      while (lo <= hi)
      {
        int mi = (lo + hi) >> 1;

        pl = currentData[mi];

        if (versionID < pl.Start)
        {
          hi = mi - 1;
          continue;
        }

        if (versionID > pl.End)
        {
          lo = mi + 1;
          continue;
        }

        int offset = versionID - pl.Start + pl.Value;

        if (pl.Type == CMapType.Table)
        {
          return pathInstance[offset];
        }

        if (pl.Type == CMapType.Multiple)
        {
          return -1;
        }

        return offset;
      }

      if (lastData != null)
      {
        return lastData.UncheckAssembly(versionID);
      }

      return -1;
    }

    internal int RebuildAssembly(int versionID, int[] lastData)
    {
      int lo = 0;
      int hi = currentData.Count - 1;
      CMapRange pl;

      while (lo <= hi)
      {
        int mi = (lo + hi) >> 1;

        pl = currentData[mi];

        if (versionID < pl.Start)
        {
          hi = mi - 1;
          continue;
        }

        if (versionID > pl.End)
        {
          lo = mi + 1;
          continue;
        }

        int index = versionID - pl.Start + pl.Value;

        if (pl.Type == CMapType.Table)
        {
          lastData[0] = pathInstance[index];
          return 1;
        }

        if (pl.Type == CMapType.Multiple)
        {
          int countIndex = pl.Value;
          int count = pathInstance[countIndex];

          for (int i = 0; i < count; i++)
          {
            lastData[i] = pathInstance[countIndex + i + 1];
          }

          return pathInstance[countIndex];
        }

        lastData[0] = index;

        return 1;
      }

      if (this.lastData != null)
      {
        return this.lastData.RebuildAssembly(versionID, lastData);
      }

      return 0;
    }

    internal static Pane ShowPlugin(bool versionID, int lastData)
    {
      Pane pane = new Pane();

      pane.RegisterView = "Identity-" + ((versionID == false) ? "V" : "H");
      pane.Allocate = versionID;
      pane.RemoveProject.Add(new CodespaceRange((ushort)lastData, 0, 0xFFFF));

      pane.UnregisterStub(0, 0xFFFF, 0);

      pane.ReduceComponent();

      return pane;
    }

    internal static Pane CleanServer(PdfCosStream versionID)
    {
      Pane tableMap = new Pane();

      tableMap.Allocate = true;
      byte[] lastData = new byte[0x4000];

      bool cidSequence = false;
      bool rangeSequence = false;
      bool csSequence = false;

      PdfBlockStream data = versionID.DecodedStream as PdfBlockStream;
      bool hasEOF = false;
      int length = 0;
      int idx = 0;
      ushort[] current = new ushort[128];
      DeviceProvider bin = new DeviceProvider(data);
      NodeSerializer read = NodeSerializer.wrapperToken;

      while (!hasEOF)
      {
        length = bin.RemoveProject(lastData, out read);

        if (length < 0 || read == NodeSerializer.wrapperToken)
        {
          hasEOF = true;
          break;
        }

        string command = System.Text.Encoding.UTF8.GetString(lastData, 0, length).Trim();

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
          current[idx++] = GenerateServer(lastData, length);
          current[idx++] = (ushort)length;

          if (idx == 4)
          {
            tableMap.RemoveProject.Add(new CodespaceRange(current[1], current[0], current[2]));
            idx = 0;
          }

          continue;
        }
        else if (cidSequence | rangeSequence)
        {
          // add value
          if (read == NodeSerializer.idCount)
          {
            current[idx++] = GenerateServer(lastData, length);
          }
          else
          {
            current[idx++] = (ushort)EnableXmlFile(lastData, length);
          }

          current[idx++] = (ushort)length;

          if (idx == 4)
          {
            if (cidSequence == true)
            {
              tableMap.BatchBuildDrive(current[0], current[0], CMapType.Single, current[2]);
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
              tableMap.BatchBuildDrive(current[0], current[2], CMapType.Range, current[4]);
            }

            idx = 0;
          }
        }
      }

      tableMap.ReduceComponent();

      return tableMap;
    }

    private static int BuildAction(Stream versionID, byte[] lastData)
    {
      int length = 0;
      int ch = 0;
      bool strInitialized = false;

      while (length < lastData.Length && (ch = versionID.ReadByte()) != -1)
      {
        if (ch == 0x20 || ch == 0x0A || ch == 0x0D || ch == 0x09)
        {
          // line separator or line end
          if (strInitialized)
          {
            break;
          }
          continue;
        }

        lastData[length++] = (byte)ch;

        strInitialized = true;
      }

      return length;
    }

    private static ushort GenerateServer(byte[] versionID, int lastData)
    {
      ushort val = 0;

      if (lastData == 0x1)
      {
        val = versionID[0];
      }
      else if (lastData == 0x2)
      {
        val = (ushort)(0x100 * versionID[0] + versionID[1]);
      }

      return val;
    }

    private static int EnableXmlFile(byte[] versionID, int lastData)
    {
      int val = 0;
      int mul = 1;

      for (int i = lastData - 1; i >= 0; i--)
      {
        val += (versionID[i] - 48) * mul;
        mul *= 10;
      }

      return val;
    }

    internal static Pane EditToolbar(string versionID)
    {
      Pane tableMap = null;

      if (versionID != null)
      {
        switch (versionID.Length)
        {
          case 0xF:
            switch (versionID[4])
            {
              case 'b':
                if (versionID == "/Adobe-GB1-UCS2")
                {
                  tableMap = PublishReference();
                }
                break;

              case 'C':
                if (versionID == "/UniCNS-UTF16-H")
                {
                  tableMap = ShowContext();
                }
                break;

              case 'J':
                if (versionID == "/UniJIS-UTF16-H")
                {
                  tableMap = DisablePane();
                }
                break;
            }
            break;

          case 0x12:
            switch (versionID[7])
            {
              case 'J':
                if (versionID == "/Adobe-Japan1-UCS2" || versionID == "/Adobe-Japan2-UCS2")
                {
                  tableMap = CloneProcess();
                }
                break;

              case 'K':
                if (versionID == "/Adobe-Korea1-UCS2")
                {
                  tableMap = Deploy();
                }
                break;
            }
            break;

          case 0xC:
            switch (versionID[4])
            {
              case 'v':
                switch (versionID)
                {
                  case "/83pv-RKSJ-H":
                    tableMap = ClearPlugin();
                    break;
                }
                break;

              case 's':
                if (versionID == "/90ms-RKSJ-H" || versionID == "/90ms-RKSJ-V")
                {
                  tableMap = SplitAssistant();
                }
                break;

              case 'p':
                if (versionID == "/KSCpc-EUC-H")
                {
                  tableMap = CheckEditor();
                }
                break;

              case 'm':
                if (versionID == "/KSCms-UHC-H")
                {
                  tableMap = RemoveDomain();
                }
                break;
            }
            break;

          case 0xD:
            switch (versionID[4])
            {
              case 'G':
                if (versionID == "/UniGB-UCS2-H")
                {
                  tableMap = SearchDrive();
                }
                else if (versionID == "/UniGB-UCS2-V")
                {
                  tableMap = CheckIcon();
                }
                break;

              case 'K':
                if (versionID == "/UniKS-UCS2-H")
                {
                  tableMap = RebuildAction();
                }
                break;

              case 's':
                switch (versionID)
                {
                  case "/90msp-RKSJ-H":
                    tableMap = SortWindow();
                    break;
                }
                break;
            }
            break;

          case 0xE:
            switch (versionID[4])
            {
              case 'C':
                if (versionID == "/UniCNS-UCS2-H")
                {
                  tableMap = InsertCommand();
                }
                break;

              case 'G':
                if (versionID == "/UniGB-UTF16-H")
                {
                  tableMap = AddTextFile();
                }
                break;

              case 'J':
                if (versionID == "/UniJIS-UCS2-H")
                {
                  tableMap = DisablePane();
                }
                else if (versionID == "/UniJIS-UCS2-V")
                {
                  tableMap = SelectView();
                }
                break;

              case 'K':
                switch (versionID)
                {
                  case "/UniKS-UTF16-H":
                    tableMap = PublishActivity();
                    break;
                }
                break;
            }
            break;

          case 0xA:
            switch (versionID[1])
            {
              case 'G':
                if (versionID == "/GBK-EUC-H")
                {
                  tableMap = ChangeComponent();
                }
                break;

              case 'E':
                if (versionID == "/ETen-B5-H")
                {
                  tableMap = ConnectDrive();
                }
                else if (versionID == "/ETen-B5-V")
                {
                  tableMap = BatchBuildDatabase();
                }
                break;

              case 'K':
                if (versionID == "/KSC-EUC-H")
                {
                  tableMap = ViewDialog();
                }
                break;
            }
            break;

          case 0x8:
            switch (versionID[7])
            {
              case 'H':
                if (versionID == "/GBK2K-H")
                {
                  tableMap = CloneIcon();
                }
                break;

              case 'V':
                if (versionID == "/GBK2K-V")
                {
                  tableMap = CloneIcon();
                }
                break;
            }
            break;

          case 0x10:
            if (versionID == "/Adobe-CNS1-UCS2")
            {
              tableMap = DisconnectBookmark();
            }
            break;

          case 0xB:
            if (versionID == "/GBKp-EUC-H")
            {
              tableMap = ChangeComponent();
            }
            break;

          case 0x11:
            if (versionID == "/UniJIS-UCS2-HW-H")
            {
              tableMap = UncheckConnection();
            }
            break;
        }
      }

      if (tableMap == null)
      {
        throw new NotSupportedException("Encoding " + versionID + " is not supported");
      }

      return tableMap;
    }
  }
}
