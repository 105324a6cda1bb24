using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Ligature substitution: each coverage index owns a set of ligatures, tried in stored order.
  /// </summary>
  internal class LigatureSubstitution : ServerEventArgs
  {
    private PathAttribute logInitialized;
    private Ligature[][] syncObjectHandle;

    public LigatureSubstitution()
    {
    }

    internal PathAttribute SaveToolbar
    {
      get => this.logInitialized;
      set => this.logInitialized = value;
    }

    internal Ligature[][] ReplaceNetwork
    {
      get => this.syncObjectHandle;
      set => this.syncObjectHandle = value;
    }

    /// <summary>
    /// Nested offsets are relative at two levels: a set's offset is from the subtable start, and a
    /// ligature's offset is from its set.
    /// </summary>
    internal static LigatureSubstitution QuotePackage(Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      LigatureSubstitution templateSite = new LigatureSubstitution();
      int num1 = (int) ViewCollection.UpdateAddin(lineAvailable, ref templateSite.uriToken);
      int num2 = (int) ViewCollection.UpdateAddin(lineAvailable, ref templateSite.uriToken);
      ushort cancelAvailable = ViewCollection.UpdateAddin(lineAvailable, ref templateSite.uriToken);
      ushort[] activeKeywords = new ushort[(int) cancelAvailable];
      // The set offsets are read before seeking, since the seeks leave the offset array behind.
      ViewCollection.ReplaceVector(lineAvailable, activeKeywords, ref templateSite.uriToken);
      if (num2 > PaneManagerContextEditor.SaveLine(1631031))
      {
        long num3 = lineAvailable.Seek(position + (long) num2, (SeekOrigin) PaneManagerContextEditor.SaveLine(1631035));
        templateSite.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      templateSite.syncObjectHandle = new Ligature[(int) cancelAvailable][];
      for (int index1 = PaneManagerContextEditor.SaveLine(1631039); index1 < (int) cancelAvailable; index1 += PaneManagerContextEditor.SaveLine(1631059))
      {
        long num3 = lineAvailable.Seek(position + (long) activeKeywords[index1], (SeekOrigin) PaneManagerContextEditor.SaveLine(1631043));
        ushort rootSession = ViewCollection.UpdateAddin(lineAvailable, ref templateSite.uriToken);
        ushort[] filterCount = new ushort[(int) rootSession];
        ViewCollection.ReplaceVector(lineAvailable, filterCount, ref templateSite.uriToken);
        templateSite.syncObjectHandle[index1] = new Ligature[(int) rootSession];
        for (int index2 = PaneManagerContextEditor.SaveLine(1631047); index2 < (int) rootSession; index2 += PaneManagerContextEditor.SaveLine(1631055))
        {
          // The ligature position adds the set offset to the ligature offset, both measured from
          // the saved subtable start.
          long num4 = lineAvailable.Seek(position + (long) activeKeywords[index1] + (long) filterCount[index2], (SeekOrigin) PaneManagerContextEditor.SaveLine(1631051));
          templateSite.syncObjectHandle[index1][index2] = Ligature.QuotePackage(lineAvailable);
        }
      }
      return templateSite;
    }

    internal override bool ReplaceStream(int lineAvailable) => this.logInitialized.ReplaceStream(lineAvailable);

    /// <summary>
    /// Scans left to right, replacing the first ligature whose trailing components match with its
    /// single ligature glyph.
    /// </summary>
    internal override ushort[] RebuildTreeNode(
      params ushort[] lineAvailable)
    {
      System.Collections.Generic.List<ushort> ushortList = new System.Collections.Generic.List<ushort>();
      if (this.logInitialized != null)
      {
        for (int index1 = PaneManagerContextEditor.SaveLine(1631063); index1 < lineAvailable.Length; index1 += PaneManagerContextEditor.SaveLine(1631119))
        {
          int num = this.logInitialized.UncheckDockingPane((int) lineAvailable[index1]);
          // A glyph outside coverage, or one whose index falls outside the set array, is copied
          // through unchanged.
          if (num >= PaneManagerContextEditor.SaveLine(1631067) ? (num < this.syncObjectHandle.Length ? 1 : 0) != 0 : PaneManagerContextEditor.SaveLine(1631071) != 0)
          {
            Ligature[] conditionTreeArray = this.syncObjectHandle[num];
            // The flag records whether any ligature matched, so the unmatched glyph is only added
            // once, after every candidate has been tried.
            bool flag = PaneManagerContextEditor.SaveLine(1631075) != 0;
            for (int index2 = PaneManagerContextEditor.SaveLine(1631079); index2 < conditionTreeArray.Length; index2 += PaneManagerContextEditor.SaveLine(1631111))
            {
              int index3 = PaneManagerContextEditor.SaveLine(1631083);
              // Component matching starts at the glyph after the first one, because JoinForm holds
              // only the components that follow it.
              int index4 = index1 + PaneManagerContextEditor.SaveLine(1631087);
              // Running past the input end stops the match, which leaves index3 short of the
              // component count so the ligature is not applied.
              while (index4 >= lineAvailable.Length ? PaneManagerContextEditor.SaveLine(1631103) != 0 : index3 < conditionTreeArray[index2].JoinForm.Length)
              {
                if ((lineAvailable[index4] == conditionTreeArray[index2].JoinForm[index3] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1631091))
                  break;
                index4 += PaneManagerContextEditor.SaveLine(1631095);
                index3 += PaneManagerContextEditor.SaveLine(1631099);
              }
              // A full match means every stored component was found in sequence.
              if (index3 == conditionTreeArray[index2].JoinForm.Length)
              {
                flag = PaneManagerContextEditor.SaveLine(1631107) != 0;
                ushortList.Add((ushort) conditionTreeArray[index2].FindTeltanex);
                // The matched components are skipped, and the loop's own step then moves past the
                // first glyph.
                index1 += index3;
                // The first match wins, so the order of the stored ligatures decides which one is
                // used.
                break;
              }
            }
            if ((flag ? 1 : 0) == PaneManagerContextEditor.SaveLine(1631115))
              ushortList.Add(lineAvailable[index1]);
          }
          else
            ushortList.Add(lineAvailable[index1]);
        }
        lineAvailable = ushortList.ToArray();
      }
      return lineAvailable;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(181010);
  }
}
