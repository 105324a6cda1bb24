/*
 * Runs a joining-based shaping scheme over a glyph buffer. DisposeResource registers four-byte
 * codes with the plan builder in a fixed order, including the seven in cancelCount, and EditPage
 * collects a mask for each code into a TreeNodeScope. CopySelection uses that scope: ProcessPath
 * gives each glyph a joining action through the LineLayout state table, UncheckGroup adjusts some
 * glyphs under NetworkTree.lastUri, and each action selects the mask that is ORed into its glyph.
 * CloneConfig reorders some marks, and ReplaceAddin stretches runs of action 8 and 9 glyphs to the
 * width of the base before them.
 */
using System;

namespace MivaFen.Wpf
{
  internal class MemoryScope : ComponentSettings
  {
    /// <summary>
    /// Every loop reads indexes 0 to 6 only, so the trailing 0 is never reached by them.
    /// </summary>
    private static uint[] cancelCount = new uint[]
    {
      BookmarkSet.TestCondition(105u, 115u, 111u, 108u),
      BookmarkSet.TestCondition(102u, 105u, 110u, 97u),
      BookmarkSet.TestCondition(102u, 105u, 110u, 50u),
      BookmarkSet.TestCondition(102u, 105u, 110u, 51u),
      BookmarkSet.TestCondition(109u, 101u, 100u, 105u),
      BookmarkSet.TestCondition(109u, 101u, 100u, 50u),
      BookmarkSet.TestCondition(105u, 110u, 105u, 116u),
      0u
    };
    /// <summary>
    /// JoinGroup searches these values linearly; only glyphs whose ShowOptions appear here are
    /// moved by CloneConfig.
    /// </summary>
    private static int[] versionSet = new int[]
    {
      1620,
      1621,
      1624,
      1756,
      1763,
      1767,
      1768,
      2250,
      2251,
      2253,
      2254,
      2255,
      2259,
      2291
    };

    internal MemoryScope()
    {
      this.lockInstance = true;
      this.rootValues = false;
      this.outputLength = true;
      this.wrapperMap = false;
      this.outputDisposed = true;
      this.fontCollection = false;
      this.queryInitialized = false;
      this.colorEnabled = true;
      this.keywordsSet = true;
      this.versionList = AssemblyTree.lockInstance;
      this.nextLog = DriveSet.versionList;
    }

    /// <summary>
    /// True when the low byte of a code passes EnableControl with 50 and 51. Such codes never get
    /// the lockAvailable flag and always pass the EditPage check.
    /// </summary>
    private bool ViewDeployment(uint previousName)
    {
      return EmulatorScope.EnableControl((int)previousName & 255, 50, 51);
    }

    /// <summary>
    /// Returns a joining type, where 7 makes ProcessPath skip the glyph. Type 8 from
    /// ControlSettings is remapped to 7 when ConnectStub has the ViewIcon(1), (11) or (12) bit set,
    /// and to 0 otherwise; for example, a category with none of those bits gives 0.
    /// </summary>
    private static int UnregisterGroup(int previousName, int nextLog)
    {
      int joiningType = ControlSettings.AllocateBitmap(previousName);
      if (joiningType != 8)
      {
        return joiningType;
      }
      if ((EmulatorScope.ConnectStub(nextLog) & (EmulatorScope.ViewIcon(12) | EmulatorScope.ViewIcon(11) | EmulatorScope.ViewIcon(1))) == 0)
      {
        return 0;
      }
      return 7;
    }

    /// <summary>
    /// Linear Array.IndexOf lookup; any ShowOptions value not in versionSet gives false.
    /// </summary>
    private bool JoinGroup(ActivityStack previousName)
    {
      return Array.IndexOf<int>(MemoryScope.versionSet, previousName.ShowOptions) >= 0;
    }

    internal override void DisposeResource(ActivatorStack previousName)
    {
      // SaveSolution calls divide the registrations into groups, so moving a SortStub across one
      // of them changes which group that code lands in.
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(115u, 116u, 99u, 104u), FileSite.previousName, 1u);
      previousName.InsertPartition.SaveSolution(new MenuItemInvoker());
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(99u, 99u, 109u, 112u), FileSite.lockInstance, 1u);
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(108u, 111u, 99u, 108u), FileSite.lockInstance, 1u);
      previousName.InsertPartition.SaveSolution(null);
      // The SaveSolution(null) after each code gives every one of the seven its own group.
      for (int i = 0; i < 7; i++)
      {
        // lockAvailable is added only when DeployTextFile.ViewIcon equals NetworkTree.colorEnabled
        // and the code's low byte is not 50 or 51.
        bool flag = previousName.DeployTextFile.ViewIcon == NetworkTree.colorEnabled && !this.ViewDeployment(MemoryScope.cancelCount[i]);
        previousName.InsertPartition.ShowOptions(MemoryScope.cancelCount[i], FileSite.rootValues | ((!flag) ? ((FileSite)0) : FileSite.lockAvailable), 1u);
        previousName.InsertPartition.SaveSolution(null);
      }
      previousName.InsertPartition.SaveSolution(null);
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(114u, 108u, 105u, 103u), FileSite.versionList | FileSite.lockInstance, 1u);
      // The RegistryFactory group is inserted only in the colorEnabled case.
      if (previousName.DeployTextFile.ViewIcon == NetworkTree.colorEnabled)
      {
        previousName.InsertPartition.SaveSolution(new RegistryFactory());
      }
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(99u, 97u, 108u, 116u), FileSite.lockInstance, 1u);
      // When SortMenuItem reports the code absent, it is added after one more SaveSolution(null)
      // boundary.
      if (!previousName.InsertPartition.SortMenuItem(BookmarkSet.TestCondition(114u, 99u, 108u, 116u)))
      {
        previousName.InsertPartition.SaveSolution(null);
        previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(114u, 99u, 108u, 116u), FileSite.lockInstance, 1u);
      }
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(108u, 105u, 103u, 97u), FileSite.lockInstance, 1u);
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(99u, 108u, 105u, 103u), FileSite.lockInstance, 1u);
      previousName.InsertPartition.SortStub(BookmarkSet.TestCondition(109u, 115u, 101u, 116u), FileSite.lockInstance, 1u);
    }

    internal override object EditPage(XmlFileList previousName)
    {
      TreeNodeScope treeNodeScope = new TreeNodeScope();
      // TestCondition starts true only for colorEnabled. In the loop it stays true only while
      // every code either passes ViewDeployment or is accepted by ReplacePlugin.
      treeNodeScope.TestCondition = (previousName.BuildProject.ViewIcon == NetworkTree.colorEnabled);
      // ViewIcon records whether the first code registered in DisposeResource got a nonzero mask.
      treeNodeScope.ViewIcon = (previousName.ChangeActivity.ShowConnection((IconStack)BookmarkSet.TestCondition(115u, 116u, 99u, 104u)) != 0u);
      for (int i = 0; i < 7; i++)
      {
        // Slot i holds the mask of cancelCount[i]; CopySelection indexes this array by joining
        // action, so that action value must match the code's slot.
        treeNodeScope.PublishConnection[i] = previousName.ChangeActivity.ShowConnection((IconStack)MemoryScope.cancelCount[i]);
        treeNodeScope.TestCondition = (treeNodeScope.TestCondition && (this.ViewDeployment(MemoryScope.cancelCount[i]) || previousName.ChangeActivity.ReplacePlugin((IconStack)MemoryScope.cancelCount[i])));
      }
      return treeNodeScope;
    }

    internal override void IncreaseStore(XmlFileList previousName, TextFileLayout nextLog, MivaFen.Graphics.Fonts.Otf.OtfFont versionList)
    {
      this.ReplaceAddin(previousName, nextLog, versionList);
    }

    internal override void CopySelection(XmlFileList previousName, TextFileLayout nextLog, MivaFen.Graphics.Fonts.Otf.OtfFont versionList)
    {
      // PublishAssembly is cast to TreeNodeScope, so it has to be the object that EditPage
      // returned.
      MemoryScope.CopySelection((TreeNodeScope)previousName.PublishAssembly, nextLog, previousName.BuildProject.ViewIcon);
    }

    internal static void CopySelection(TreeNodeScope previousName, TextFileLayout nextLog, NetworkTree versionList)
    {
      // Actions have to be assigned first, because UncheckGroup copies them and the mask loop
      // reads them.
      MemoryScope.ProcessPath(nextLog);
      if (versionList == NetworkTree.lastUri)
      {
        MemoryScope.UncheckGroup(nextLog);
      }
      int count = nextLog.RemoveRegistry;
      ActivityStack[] glyphs = nextLog.BuildProject;
      for (int i = 0; i < count; i++)
      {
        // Example: a glyph with action 2 gets the mask of cancelCount[2] ORed into its ChangePage.
        glyphs[i].ChangePage |= previousName.PublishConnection[(int)glyphs[i].RemoveRegistry];
      }
    }

    private static void ProcessPath(TextFileLayout previousName)
    {
      int count = previousName.RemoveRegistry;
      ActivityStack[] glyphs = previousName.BuildProject;
      // last holds the index of the previous non-skipped glyph; int.MaxValue means none has been
      // seen yet.
      int last = int.MaxValue;
      int state = 0;
      int j = 0;
      // Only the first non-skipped character of the pre-context in SearchConfig[0] (length
      // SortTextFile[0]) is used, to set the starting state; the scan stops there.
      while (j < (int)previousName.SortTextFile[0])
      {
        int joiningType = MemoryScope.UnregisterGroup((int)previousName.SearchConfig[0][j], DeviceManager.DeployTextFile((int)previousName.SearchConfig[0][j]));
        if (joiningType != 7)
        {
          state = (int)LineLayout.previousName[state][joiningType].TestCondition;
          break;
        }
        j++;
      }
      for (int i = 0; i < count; i++)
      {
        int joiningType = MemoryScope.UnregisterGroup(glyphs[i].ShowOptions, glyphs[i].PrintDeployment());
        // Skipped glyphs get action 7 and leave state and last unchanged, so joining is decided
        // across them.
        if (joiningType == 7)
        {
          glyphs[i].RemoveRegistry = 7;
        }
        else
        {
          LineLayout.MemoryStream entry = LineLayout.previousName[state][joiningType];
          // A table entry whose ConnectStub is not 7 revises the previous glyph's action now that
          // its successor is known, and RemoveComponent is applied from last through i+1.
          if (entry.ConnectStub != 7 && last != int.MaxValue)
          {
            glyphs[last].RemoveRegistry = entry.ConnectStub;
            previousName.RemoveComponent(last, i + 1);
          }
          else if (last == int.MaxValue)
          {
            // With no previous glyph, joining types 2 and above call EnableForm from 0 through
            // i+1.
            if (joiningType >= 2)
            {
              previousName.EnableForm(0, i + 1);
            }
          }
          else if (joiningType >= 2 || (2 <= state && state <= 5))
          {
            // Reached when a previous glyph exists but its action was not revised; the span goes
            // to ReplaceSelection when the type is 2 or more or the state is 2 to 5.
            previousName.ReplaceSelection(last, i + 1);
          }
          // The current glyph takes the entry's ViewIcon action and becomes last; the entry's
          // TestCondition is the next state.
          glyphs[i].RemoveRegistry = entry.ViewIcon;
          last = i;
          state = (int)entry.TestCondition;
        }
      }
      // Only the first non-skipped character of the post-context in SearchConfig[1] is used; it
      // can revise the action of the last buffer glyph, and the span it acts on runs to the end of
      // the buffer.
      for (int i = 0; i < (int)previousName.SortTextFile[1]; i++)
      {
        int joiningType = MemoryScope.UnregisterGroup((int)previousName.SearchConfig[1][i], DeviceManager.DeployTextFile((int)previousName.SearchConfig[1][i]));
        if (joiningType != 7)
        {
          LineLayout.MemoryStream entry = LineLayout.previousName[state][joiningType];
          if (entry.ConnectStub != 7 && last != int.MaxValue)
          {
            glyphs[last].RemoveRegistry = entry.ConnectStub;
            previousName.RemoveComponent(last, (int)previousName.RemoveRegistry);
            return;
          }
          // A state outside 2 to 5 ends the scan with no further call; inside that range, the span
          // from last to the end goes to ReplaceSelection.
          if (2 > state || state > 5)
          {
            break;
          }
          previousName.ReplaceSelection(last, (int)previousName.RemoveRegistry);
          return;
        }
      }
    }

    private static void UncheckGroup(TextFileLayout previousName)
    {
      int count = previousName.RemoveRegistry;
      ActivityStack[] glyphs = previousName.BuildProject;
      // Starts at 1, so the first glyph keeps its action. A glyph with ShowOptions in 6155 to 6157
      // or 6159 (as EnableControl tests) copies its predecessor's action, so a chain of them
      // inherits the action of the glyph before the chain.
      for (int i = 1; i < count; i++)
      {
        if (EmulatorScope.EnableControl(glyphs[i].ShowOptions, 6155, 6157, 6159, 6159))
        {
          glyphs[i].RemoveRegistry = glyphs[i - 1].RemoveRegistry;
        }
      }
    }

    internal override void CloneConfig(XmlFileList previousName, TextFileLayout nextLog, int versionList, int lockAvailable)
    {
      ActivityStack[] glyphs = nextLog.BuildProject;
      int index = versionList;
      // Example: classes 202, 220 and 230 at slots 0 to 2, with both marks in versionSet. The 220
      // pass moves glyph 1 to slot 0 with class 25 and start becomes 1; the 230 pass moves glyph 2
      // to slot 1 with class 26, giving the order g1, g2, g0.
      for (int combiningClass = 220; combiningClass <= 230; combiningClass += 10)
      {
        while (index < lockAvailable && glyphs[index].CheckFile() < combiningClass)
        {
          index++;
        }
        // Reaching the end of the range stops both passes.
        if (index == lockAvailable)
        {
          return;
        }
        // A class above the target moves on to the next pass with index unchanged, so a 230 glyph
        // seen in the 220 pass is examined again.
        if (glyphs[index].CheckFile() > combiningClass)
        {
          continue;
        }
        int end = index;
        while (end < lockAvailable && glyphs[end].CheckFile() == combiningClass && this.JoinGroup(glyphs[end]))
        {
          end++;
        }
        if (index == end)
        {
          continue;
        }
        ActivityStack[] moved = new ActivityStack[end - index];
        // TestFile covers the whole span from versionList to end before any glyph moves.
        nextLog.TestFile(versionList, end);
        Array.Copy(glyphs, index, moved, 0, end - index);
        // Three copies rotate the run to versionList: the run is saved, the glyphs before it shift
        // right by its length, and the run is written into the gap.
        Array.Copy(glyphs, versionList, glyphs, versionList + end - index, index - versionList);
        Array.Copy(moved, 0, glyphs, versionList, end - index);
        int movedEnd = versionList + end - index;
        int newClass = (combiningClass == 220) ? 25 : 26;
        while (versionList < movedEnd)
        {
          // versionList advances past the moved glyphs, so the 230 run is placed after the 220
          // run.
          glyphs[versionList].InsertStub(newClass);
          versionList++;
        }
        index = end;
      }
    }

    private void ReplaceAddin(XmlFileList previousName, TextFileLayout nextLog, MivaFen.Graphics.Fonts.Otf.OtfFont versionList)
    {
      // Runs only when bit 24 (16777216) of userDataDisposed is set.
      if ((nextLog.userDataDisposed & 16777216u) == 0u)
      {
        return;
      }
      // When the direction is not ConfigStream.versionList, CleanQueue is applied once before the
      // passes and once after them. The same flag decides on which side each copy's offset grows.
      bool rightToLeft = nextLog.PrintDeployment.nextLog == ConfigStream.versionList;
      if (!rightToLeft)
      {
        nextLog.CleanQueue();
      }
      // direction is -1 when UncheckTeltanex is negative; it flips the sign of every width
      // comparison below, so negative widths are handled like positive ones.
      int direction = (versionList.UncheckTeltanex < 0) ? -1 : 1;
      int addedCount = 0;
      // Pass 0 only counts the added glyphs and grows the buffer. Pass 1 walks backward again and
      // writes each glyph at target, counting down from the new length, so entries not yet read
      // are never overwritten.
      for (int pass = 0; pass <= 1; pass++)
      {
        int count = nextLog.RemoveRegistry;
        ActivityStack[] glyphs = nextLog.BuildProject;
        BookmarkFactory[] positions = nextLog.OpenMenuItem;
        int newCount = count + addedCount;
        int target = newCount;
        for (int j = count; j > 0; j--)
        {
          if (!EmulatorScope.EnableControl((int)glyphs[j - 1].RemoveRegistry, 8, 9))
          {
            if (pass == 1)
            {
              target--;
              glyphs[target] = glyphs[j - 1];
              positions[target] = positions[j - 1];
            }
          }
          else
          {
            int baseWidth = 0;
            int fixedWidth = 0;
            int repeatWidth = 0;
            int repeatCount = 0;
            int runEnd = j;
            // Walks back over the run of action 8 and 9 glyphs: action 8 adds to fixedWidth,
            // action 9 adds to repeatWidth and repeatCount.
            while (j != 0 && EmulatorScope.EnableControl((int)glyphs[j - 1].RemoveRegistry, 8, 9))
            {
              j--;
              int width = versionList.IncreaseVector(glyphs[j].ShowOptions);
              if (glyphs[j].RemoveRegistry == 8)
              {
                fixedWidth += width;
              }
              else
              {
                repeatWidth += width;
                repeatCount++;
              }
            }
            int runStart = j;
            int baseStart = j;
            // The base span is made of the glyphs before the run that are not marked 8 or 9 and
            // pass GenerateAspect or CloseDisk; their advances add up to baseWidth.
            while (baseStart != 0 && !EmulatorScope.EnableControl((int)glyphs[baseStart - 1].RemoveRegistry, 8, 9) && (glyphs[baseStart - 1].GenerateAspect() || this.CloseDisk(glyphs[baseStart - 1].PrintDeployment())))
            {
              baseStart--;
              baseWidth += (int)positions[baseStart].LoadEditor;
            }
            // j gets one added back because the for loop decrements it, so the next iteration
            // resumes at the glyph just before the run.
            j++;
            int repeats = 0;
            // Example with direction 1: baseWidth 1000, fixedWidth 200, repeatWidth 300 and one
            // repeating glyph. remaining 800 gives repeats 800/300-1 = 1; 800-600 = 200 is above
            // 0, so repeats becomes 2, excess is 900-800 = 100, overlap is 100/2 = 50 and
            // remaining becomes 0. The glyph is then drawn 3 times with 50 of overlap, and 2
            // glyphs are added.
            int remaining = baseWidth - fixedWidth;
            if (direction * remaining > direction * repeatWidth && direction * repeatWidth > 0)
            {
              repeats = direction * remaining / (direction * repeatWidth) - 1;
            }
            int overlap = 0;
            if (direction * remaining - direction * repeatWidth * (repeats + 1) > 0 && repeatCount > 0)
            {
              repeats++;
              int excess = (repeats + 1) * direction * repeatWidth - direction * remaining;
              if (excess > 0)
              {
                overlap = excess / (repeats * repeatCount);
                remaining = 0;
              }
            }
            if (pass == 0)
            {
              addedCount += repeats * repeatCount;
            }
            else
            {
              nextLog.ProcessContext(baseStart, runEnd);
              // Half of any leftover width becomes the starting offset; it is 0 once the overlap
              // has absorbed the excess.
              int offset = remaining / 2;
              for (int index = runEnd; index > runStart; index--)
              {
                int glyphWidth = versionList.IncreaseVector(glyphs[index - 1].ShowOptions);
                int copies = 1;
                if (glyphs[index - 1].RemoveRegistry == 9)
                {
                  copies += repeats;
                }
                // The advance is set to 0 so that copies are placed only by offset; a
                // right-to-left copy steps before it is placed, a left-to-right copy steps after.
                positions[index - 1].LoadEditor = 0;
                for (int copy = 0; copy < copies; copy++)
                {
                  if (rightToLeft)
                  {
                    offset -= glyphWidth;
                    if (copy > 0)
                    {
                      offset += overlap;
                    }
                  }
                  positions[index - 1].InsertPartition = offset;
                  target--;
                  glyphs[target] = glyphs[index - 1];
                  positions[target] = positions[index - 1];
                  if (!rightToLeft)
                  {
                    offset += glyphWidth;
                    if (copy > 0)
                    {
                      offset -= overlap;
                    }
                  }
                }
              }
            }
          }
        }
        if (pass == 0)
        {
          // Both buffer sizes grow to the total before pass 1 writes into the extra slots; pass 1
          // reads count again at its start.
          nextLog.RemoveAction(count + addedCount);
          nextLog.DisposeResource(count + addedCount);
        }
        else
        {
          // The new length is set only after pass 1 has filled every slot.
          nextLog.RemoveRegistry = newCount;
        }
      }
      if (!rightToLeft)
      {
        nextLog.CleanQueue();
      }
    }

    /// <summary>
    /// True when the glyph's ConnectStub bitmask has any of the fourteen listed bits; decides which
    /// glyphs widen the base in ReplaceAddin.
    /// </summary>
    private bool CloseDisk(int previousName)
    {
      return (EmulatorScope.ConnectStub(previousName) & (EmulatorScope.ViewIcon(2) | EmulatorScope.ViewIcon(3) | EmulatorScope.ViewIcon(6) | EmulatorScope.ViewIcon(7) | EmulatorScope.ViewIcon(10) | EmulatorScope.ViewIcon(11) | EmulatorScope.ViewIcon(12) | EmulatorScope.ViewIcon(13) | EmulatorScope.ViewIcon(14) | EmulatorScope.ViewIcon(15) | EmulatorScope.ViewIcon(23) | EmulatorScope.ViewIcon(24) | EmulatorScope.ViewIcon(25) | EmulatorScope.ViewIcon(26))) != 0;
    }
  }
}
