/*
 * Holds a line as an ordered list of BuilderList items and draws the items from index
 * DisposeMethod to ExitAssistant inclusive. Items are appended with RemoveProcess. AttachNetwork
 * totals item widths up to the end of the list, while ReduceDialog and JoinEmulator look only at
 * the chosen range. Subclasses can move the first index by overriding DisposeMethod.
 */
namespace MivaFen.Inspector
{
  internal partial class NodeSet : PaneQueue
  {
    protected System.Collections.Generic.List<BuilderList> lineAvailable;
    protected BuilderList managerInitialized;
    protected int activeMessage;

    internal NodeSet() : base(null)
    {
      this.lineAvailable = new System.Collections.Generic.List<BuilderList>();
      this.managerInitialized = null;
      this.activeMessage = PaneManagerContextEditor.SaveLine(1400762);
    }

    internal override double AttachNetwork
    {
      get
      {
        double width = PaneManagerContextEditor.AttachDrive(1400558);
        int i = PaneManagerContextEditor.SaveLine(1400566);
        while (i < this.lineAvailable.Count)
        {
          width += this.lineAvailable[i].ExitAssistant(PaneManagerContextEditor.SaveLine(1400570) != 0);
          i += PaneManagerContextEditor.SaveLine(1400574);
        }
        return width;
      }
    }

    /// <summary>
    /// Returns one constant as soon as an item in the range has CopyLine set, and another when none
    /// does.
    /// </summary>
    internal override bool ReduceDialog
    {
      get
      {
        int last = this.ExitAssistant;
        int i = this.DisposeMethod;
        while (i <= last)
        {
          if (this.lineAvailable[i].CopyLine)
          {
            return PaneManagerContextEditor.SaveLine(1400578) != 0;
          }
          i += PaneManagerContextEditor.SaveLine(1400582);
        }
        return PaneManagerContextEditor.SaveLine(1400590) != 0;
      }
    }

    internal virtual int DisposeMethod
    {
      get
      {
        return PaneManagerContextEditor.SaveLine(1400594);
      }
    }

    internal virtual NodeSet EditConfig()
    {
      return null;
    }

    internal virtual void RemoveProcess(BuilderList item)
    {
      this.lineAvailable.Add(item);
    }

    /// <summary>
    /// Draws in two passes. Above a width threshold, the first pass counts CopyLine items and sums
    /// the widths of items not excluded by their JoinEmulator value, and the leftover width is
    /// shared equally among the CopyLine items. For example, targetWidth 100, natural width 88 and
    /// 3 such items give 4 extra after each. targetWidth is then replaced by a fixed value, and
    /// that value reaches each item's AttachNetwork.
    /// </summary>
    internal override void JoinEmulator(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double targetWidth)
    {
      double extraSpacing = PaneManagerContextEditor.AttachDrive(1400650);
      int first = this.DisposeMethod;
      int last = this.ExitAssistant;
      bool isJustified = targetWidth > PaneManagerContextEditor.AttachDrive(1400658);
      if (isJustified)
      {
        int spaceCount = PaneManagerContextEditor.SaveLine(1400666);
        double naturalWidth = PaneManagerContextEditor.AttachDrive(1400670);
        int i = first;
        while (i <= last)
        {
          bool isSkipped = this.lineAvailable[i].JoinEmulator == (PackageTree)PaneManagerContextEditor.SaveLine(1400678);
          if (!isSkipped)
          {
            bool isSpace = this.lineAvailable[i].CopyLine;
            if (isSpace)
            {
              spaceCount++;
            }
            naturalWidth += this.lineAvailable[i].ExitAssistant(PaneManagerContextEditor.SaveLine(1400686) != 0);
          }
          i += PaneManagerContextEditor.SaveLine(1400690);
        }
        // Without CopyLine items, extraSpacing keeps its initial value and the original
        // targetWidth is passed on to every item.
        bool hasSpaces = spaceCount > PaneManagerContextEditor.SaveLine(1400698);
        if (hasSpaces)
        {
          extraSpacing = (targetWidth - naturalWidth) / (double)spaceCount;
          targetWidth = PaneManagerContextEditor.AttachDrive(1400702);
        }
      }
      double advance = PaneManagerContextEditor.AttachDrive(1400710);
      int j = first;
      while (j <= last)
      {
        bool isSkipped = this.lineAvailable[j].JoinEmulator == (PackageTree)PaneManagerContextEditor.SaveLine(1400718);
        if (!isSkipped)
        {
          bool written = this.lineAvailable[j].AttachNetwork(stream, buffer, numberBuffer, targetWidth);
          advance += this.lineAvailable[j].ExitAssistant(PaneManagerContextEditor.SaveLine(1400722) != 0);
          bool addSpacing = this.lineAvailable[j].CopyLine && extraSpacing > PaneManagerContextEditor.AttachDrive(1400726);
          if (addSpacing)
          {
            SelectionLayout.DeployNode(stream, extraSpacing, PaneManagerContextEditor.AttachDrive(1400738));
            advance += extraSpacing;
          }
        }
        j += PaneManagerContextEditor.SaveLine(1400746);
      }
      // The total of drawn widths and inserted spacing is emitted as a negative move, undoing the
      // horizontal advance built up on this line.
      SelectionLayout.DeployNode(stream, -advance, PaneManagerContextEditor.AttachDrive(1400754));
    }
  }
}
