/*
 * Parses a stream of signature bytes, a header, an optional table and a sequence of typed blocks,
 * and collects one NetworkSite per accepted data block, exposed through EditConfig. RemoveProcess
 * drives it. DisposeMethod checks the leading bytes, ExitAssistant reads the header and sizes the
 * table, and a loop dispatches on each block-type byte. A transparentIndex set by one extension
 * block applies to the next data block only and is then reset.
 */
namespace MivaFen.Inspector
{
	using System.IO;
	using System.Collections.Generic;

	public class TreeNodeLayout
  {
    private byte[] processInformation;
    private PartitionTree querySend;
    private int processExists;
    private int contextEvented;
    /// <summary>
    /// Table read right after the header. It is allocated only when the header's flag test passes,
    /// and every NetworkSite receives it.
    /// </summary>
    private byte[] managerInitialized;
    /// <summary>
    /// Derived from header bits plus a constant, and passed to each NetworkSite.
    /// </summary>
    private byte procInstLocated;
    private List<NetworkSite> activeManager;

    public TreeNodeLayout()
    {
      this.processInformation = new byte[PaneManagerContextEditor.SaveLine(1235216)];
      this.activeManager = new List<NetworkSite>();
    }

    internal List<NetworkSite> EditConfig
    {
      get => this.activeManager;
    }

    /// <summary>
    /// Throws QueueLayout when the leading bytes don't match or the table read returns fewer bytes
    /// than its length. A second call on the same object adds to EditConfig instead of clearing it,
    /// and it keeps the old table when the new header's flag test fails.
    /// </summary>
    public void RemoveProcess(Stream project)
    {
      this.querySend = new PartitionTree(project);
      // DisposeMethod reads from the stream directly, so ExitAssistant's reader continues after
      // the checked bytes.
      int num1 = TreeNodeLayout.DisposeMethod(project) ? 1 : 0;
      if (num1 == PaneManagerContextEditor.SaveLine(1235012))
        throw new QueueLayout(IconConverterContextEditor.NavigateXmlFile(51358));
      this.ExitAssistant(this.querySend);
      if (this.managerInitialized != null)
      {
        int num2 = project.Read(this.managerInitialized, PaneManagerContextEditor.SaveLine(1235016), this.managerInitialized.Length);
        if ((num2 == this.managerInitialized.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1235020))
          throw new QueueLayout(IconConverterContextEditor.NavigateXmlFile(51401));
      }
      int transparentIndex = PaneManagerContextEditor.SaveLine(1235024);
      bool flag = PaneManagerContextEditor.SaveLine(1235028) != 0;
      // An end of stream gives -1, which matches none of the block types, so the loop stops
      // there when the end marker is missing.
      while (flag)
      {
        int blockType = project.ReadByte();
        if (blockType < 0)
          break;
        if (blockType == PaneManagerContextEditor.SaveLine(1235032))
        {
          int label = project.ReadByte();
          // A label matching neither branch consumes only itself. The following bytes are then
          // read as block types, and any that match no type are skipped one by one.
          if (label <= PaneManagerContextEditor.SaveLine(1235052))
          {
            if (label == PaneManagerContextEditor.SaveLine(1235056))
            {
              transparentIndex = PaneManagerContextEditor.SaveLine(1235088);
            }
            else if (label == PaneManagerContextEditor.SaveLine(1235060))
            {
              project.ReadByte();
              int packedFields = project.ReadByte();
              project.ReadByte();
              project.ReadByte();
              // Reads the fields in a fixed order: the fourth becomes transparentIndex, a test on
              // packedFields can replace it with a fixed value, and one trailing byte is skipped.
              transparentIndex = project.ReadByte();
              if (((packedFields & PaneManagerContextEditor.SaveLine(1235072)) == PaneManagerContextEditor.SaveLine(1235076) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1235080))
                transparentIndex = PaneManagerContextEditor.SaveLine(1235084);
              project.ReadByte();
            }
          }
          continue;
        }
        if (blockType == PaneManagerContextEditor.SaveLine(1235036))
        {
          // Captures the current transparentIndex and table. A failed AttachNetwork drops the site
          // and ends the loop.
          NetworkSite networkSite = new NetworkSite(this.procInstLocated, transparentIndex, this.managerInitialized);
          if (networkSite.AttachNetwork(project))
            this.activeManager.Add(networkSite);
          else
            flag = PaneManagerContextEditor.SaveLine(1235044) != 0;
          // The reset keeps a later data block that has no extension block of its own from
          // inheriting this value.
          transparentIndex = PaneManagerContextEditor.SaveLine(1235048);
          continue;
        }
        if (blockType == PaneManagerContextEditor.SaveLine(1235040))
          flag = PaneManagerContextEditor.SaveLine(1235092) != 0;
      }
    }

    /// <summary>
    /// Reads a fixed number of bytes and compares them with constants. The first four positions
    /// must all match, and later positions then select among fixed outcomes. The bytes are consumed
    /// whether or not they match.
    /// </summary>
    internal static bool DisposeMethod(Stream project)
    {
      byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1235096)];
      int num = project.Read(buffer, PaneManagerContextEditor.SaveLine(1235100), PaneManagerContextEditor.SaveLine(1235104));
      return (buffer[PaneManagerContextEditor.SaveLine(1235108)] == PaneManagerContextEditor.SaveLine(1235112) && buffer[PaneManagerContextEditor.SaveLine(1235116)] == PaneManagerContextEditor.SaveLine(1235120) && buffer[PaneManagerContextEditor.SaveLine(1235124)] == PaneManagerContextEditor.SaveLine(1235128) && buffer[PaneManagerContextEditor.SaveLine(1235132)] == PaneManagerContextEditor.SaveLine(1235136) ? (buffer[PaneManagerContextEditor.SaveLine(1235140)] == PaneManagerContextEditor.SaveLine(1235144) ? PaneManagerContextEditor.SaveLine(1235168) : (buffer[PaneManagerContextEditor.SaveLine(1235148)] != PaneManagerContextEditor.SaveLine(1235152) ? PaneManagerContextEditor.SaveLine(1235164) : (buffer[PaneManagerContextEditor.SaveLine(1235156)] == PaneManagerContextEditor.SaveLine(1235160) ? 1 : 0))) : PaneManagerContextEditor.SaveLine(1235172)) != 0;
    }

    /// <summary>
    /// Reads two values into processExists and contextEvented, then a packed byte. A masked test on
    /// that byte decides whether a table exists. Its low bits, plus a constant and masked, shift a
    /// constant left to give the entry count, which sets the table size. Other bits, shifted,
    /// masked and offset, give procInstLocated. Two more values are read and not kept, which moves
    /// the stream past the header.
    /// </summary>
    private void ExitAssistant(PartitionTree project)
    {
      this.processExists = project.RebuildAddin();
      this.contextEvented = project.RebuildAddin();
      byte num1 = (byte) project.ToggleDatabase();
      bool flag = ((int) num1 & PaneManagerContextEditor.SaveLine(1235176)) == PaneManagerContextEditor.SaveLine(1235180);
      int num2 = PaneManagerContextEditor.SaveLine(1235184) << ((((int) num1 & PaneManagerContextEditor.SaveLine(1235188)) + PaneManagerContextEditor.SaveLine(1235192)) & PaneManagerContextEditor.SaveLine(1235196));
      if (flag)
        this.managerInitialized = new byte[PaneManagerContextEditor.SaveLine(1235200) * num2];
      this.procInstLocated = (byte) (((int) num1 >> PaneManagerContextEditor.SaveLine(1235204) & PaneManagerContextEditor.SaveLine(1235208)) + PaneManagerContextEditor.SaveLine(1235212));
      byte num3 = (byte) project.ToggleDatabase();
      project.ToggleDatabase();
    }
  }
}
