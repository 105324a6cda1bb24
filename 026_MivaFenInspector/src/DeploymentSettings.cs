using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Alternate substitution: each coverage index owns a list of alternate glyphs.
  /// </summary>
  internal class DeploymentSettings : ServerEventArgs
  {
    private ushort lastQuery;
    private ushort managerMap;
    private PathAttribute logInitialized;
    private int[][] outputToken;

    public DeploymentSettings()
    {
    }

    internal ushort AddWindow
    {
      get => this.lastQuery;
      set => this.lastQuery = value;
    }

    internal ushort AllocateSymbol
    {
      get => this.managerMap;
      set => this.managerMap = value;
    }

    internal PathAttribute SaveToolbar
    {
      get => this.logInitialized;
      set => this.logInitialized = value;
    }

    internal int[][] PublishXmlFile
    {
      get => this.outputToken;
      set => this.outputToken = value;
    }

    /// <summary>
    /// The coverage and alternate-set offsets are relative to the position captured here.
    /// </summary>
    internal static DeploymentSettings QuotePackage(Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      DeploymentSettings deploymentSettings = new DeploymentSettings();
      deploymentSettings.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref deploymentSettings.uriToken);
      deploymentSettings.managerMap = ViewCollection.UpdateAddin(lineAvailable, ref deploymentSettings.uriToken);
      ushort num1 = ViewCollection.UpdateAddin(lineAvailable, ref deploymentSettings.uriToken);
      ushort[] enabled = new ushort[(int) num1];
      // The set offsets are read first, because each following seek moves the stream away from
      // them.
      ViewCollection.ReplaceVector(lineAvailable, enabled, ref deploymentSettings.uriToken);
      if ((int) deploymentSettings.managerMap > PaneManagerContextEditor.SaveLine(1631211))
      {
        long num2 = lineAvailable.Seek(position + (long) deploymentSettings.managerMap, (SeekOrigin) PaneManagerContextEditor.SaveLine(1631215));
        deploymentSettings.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      deploymentSettings.outputToken = new int[(int) num1][];
      for (int index = PaneManagerContextEditor.SaveLine(1631219); index < (int) num1; index += PaneManagerContextEditor.SaveLine(1631227))
      {
        // Each set holds a count followed by the glyph ids, read into an int array.
        long num2 = lineAvailable.Seek(position + (long) enabled[index], (SeekOrigin) PaneManagerContextEditor.SaveLine(1631223));
        ushort num3 = ViewCollection.UpdateAddin(lineAvailable, ref deploymentSettings.uriToken);
        deploymentSettings.outputToken[index] = new int[(int) num3];
        ViewCollection.ReplaceVector(lineAvailable, deploymentSettings.outputToken[index], ref deploymentSettings.uriToken);
      }
      return deploymentSettings;
    }

    internal override bool ReplaceStream(int lineAvailable) => this.logInitialized.ReplaceStream(lineAvailable);

    /// <summary>
    /// Every alternate in the set is emitted, not just one, so one covered glyph can become
    /// several.
    /// </summary>
    internal override ushort[] RebuildTreeNode(
      params ushort[] lineAvailable)
    {
      if (this.logInitialized != null)
      {
        System.Collections.Generic.List<ushort> ushortList = new System.Collections.Generic.List<ushort>();
        for (int index1 = PaneManagerContextEditor.SaveLine(1631231); index1 < lineAvailable.Length; index1 += PaneManagerContextEditor.SaveLine(1631251))
        {
          int num = this.logInitialized.UncheckDockingPane((int) lineAvailable[index1]);
          // Out-of-range indices and uncovered glyphs pass through unchanged.
          if (num >= PaneManagerContextEditor.SaveLine(1631235) ? (num < this.outputToken.Length ? 1 : 0) != 0 : PaneManagerContextEditor.SaveLine(1631239) != 0)
          {
            for (int index2 = PaneManagerContextEditor.SaveLine(1631243); index2 < this.outputToken[num].Length; index2 += PaneManagerContextEditor.SaveLine(1631247))
              ushortList.Add((ushort) this.outputToken[num][index2]);
          }
          else
            ushortList.Add(lineAvailable[index1]);
        }
        // A new array is returned only when a coverage table exists; otherwise the caller's array
        // is returned as is.
        lineAvailable = ushortList.ToArray();
      }
      return lineAvailable;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(181253);
  }
}
