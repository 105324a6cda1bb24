using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
  // interprets Type 1 charstrings and builds the glyph outlines
  internal class ContextQueue
  {
    /// <summary>
    /// Subroutine numbers currently being run for this glyph. A number already present means a
    /// recursive call, which SortPath refuses to run again.
    /// </summary>
    private Dictionary<int, int> rootManager;

    /// <summary>
    /// Current nesting depth of DisableAspect calls. It is reset to 0 for every glyph in
    /// ToggleContext.
    /// </summary>
    private int fontHeader;

    private byte[] fontList;

    private DockingPaneInfo lastHandler;
    /// <summary>
    /// 64 storage slots for EnableComponent and ExitRegistry. Indexes outside 0..63 are ignored.
    /// </summary>
    private double[] colorSet;
    /// <summary>
    /// True between the flex start (othersubr 1) and the flex end (othersubr 0). While it is set,
    /// move commands record points instead of moving the path.
    /// </summary>
    private bool activeTimer;
    /// <summary>
    /// Room for the seven flex points that are collected before the flex is drawn.
    /// </summary>
    private PdfPoint[] dataCollection;
    /// <summary>
    /// Slot in dataCollection that the next move command fills during a flex. Othersubr 2 advances
    /// it.
    /// </summary>
    private int nodeDisposed;

    internal ContextQueue(DockingPaneInfo rootManager)
    {
      this.lastHandler = rootManager;
      this.fontList = new byte[32]; // initialize to some reasonable size
      this.colorSet = new double[64];
      this.dataCollection = new PdfPoint[7];
      this.rootManager = new Dictionary<int, int>();
    }

    /// <summary>
    /// Builds one glyph outline from character code rootManager. Codes of 256 and above, or codes
    /// for which ChangeStore returns null, give an empty GlyphDefinition.
    /// </summary>
    internal GlyphDefinition ToggleContext(int rootManager, ExtensibleGraphicPath fontHeader)
    {
      GlyphDefinition toggleContext = new GlyphDefinition();

      if (rootManager >= 256)
      {
        // no point in trying to get anything 
        return toggleContext;
      }

      // get the bytes that represent the cid within the charster program set
      byte[] tagDictionary = lastHandler.ChangeStore(rootManager);

      // Everything below is per-glyph state. It must be reset before interpreting, or subroutine
      // marks, nesting depth and flex points would carry over from the previous glyph.
      if (tagDictionary != null)
      {
        // clear any type charstring depenencies
        this.rootManager.Clear();
        this.fontHeader = 0;

        // reset any stack
        activeTimer = false;
        nodeDisposed = 0;

        // copy the current render information into a new set
        fontHeader.CopyEmulator();
        // Two separate stacks: the operand stack used by every command, and the stack that
        // othersubr results are pushed to and that pop reads from.
        ReferenceStack executionStack = new ReferenceStack();
        ReferenceStack data = new ReferenceStack();

        // take over the processing for this section
        SelectPage(tagDictionary, 0, executionStack, data, fontHeader, this.rootManager);

        // scale the path data from glyph units to points
        PdfMatrix transform = new PdfMatrix(1d / lastHandler.GenerateDomain, 0, 0, 1d / lastHandler.GenerateDomain, 0, 0);
        fontHeader.ToggleContext(transform);

        toggleContext.ExitXmlFile.Add(fontHeader.ListCondition());
      }

      return toggleContext;
    }

    /// <summary>
    /// Interprets one charstring from start to end. A return command does nothing here, so a
    /// subroutine always runs to the end of its bytes. Byte values 32..255 are operands; values
    /// below 32 are commands.
    /// </summary>
    private void SelectPage(byte[] rootManager, int fontHeader, ReferenceStack fontList, ReferenceStack lastHandler, ExtensibleGraphicPath colorSet, Dictionary<int, int> activeTimer)
    {
      // tell the caller to continue looking at more data
      bool dataCollection = true;

      // look at the next command
      int nodeDisposed = 0;

      double test = 0;

      for (int count = 0; count < rootManager.Length; count++)
      {
        nodeDisposed = rootManager[count];

        // is this a number
        if (nodeDisposed >= 32 && nodeDisposed <= 246)
        {
          test = nodeDisposed - 139;
          fontList.GenerateMenuItem(test);
        }
        else if (nodeDisposed >= 247 && nodeDisposed <= 250)
        {
          if (count + 1 < rootManager.Length)
          {
            int testID = rootManager[count + 1];
            test = (nodeDisposed - 247) * 256 + testID + 108;
            fontList.GenerateMenuItem(test);
            count = count + 1;
          }
          else
          {
            // An operand whose second byte lies past the end of the charstring stops
            // interpretation of this charstring.
            fontList.SelectPage();
            return;
          }
        }
        else if (nodeDisposed >= 251 && nodeDisposed <= 254)
        {
          if (count + 1 < rootManager.Length)
          {
            int testID = rootManager[count + 1];
            test = -(nodeDisposed - 251) * 256 - testID - 108;
            fontList.GenerateMenuItem(test);
            count = count + 1;
          }
          else
          {
            fontList.SelectPage();
            return;
          }
        }
        // look for a command that we know
        else
        {
          switch (nodeDisposed)
          {
            // These codes have no handler here and consume no operands.
            case 2: // reserved
              break;
            case 15:
              break;
            case 16:
              break;
            case 17:
              break;
            case 19:
              break;
            case 20:
              break;
            case 23:
              break;
            case 24:
              break;
            case 25:
              break;
            case 26:
              break;
            case 27:
              break;
            case 29:
              break;
            // Signed 32-bit big-endian operand built from the next four bytes. The byte values are
            // used unscaled.
            case 255: // 32 bit 
              // All four following bytes must be present. Otherwise the operand is dropped and the
              // loop continues with the following byte.
              if (count + 4 < rootManager.Length)
              {
                test = (rootManager[count + 1] << 24) + (rootManager[count + 2] << 16)
                                                 + (rootManager[count + 3] << 8) + rootManager[count + 4];
              }
              else
              {
                fontList.SelectPage();
                break;
              }
              fontList.GenerateMenuItem(test);
              count = count + 4;
              break;
            // Signed 16-bit big-endian operand. The short cast makes bytes 0xFF,0xFE decode to -2
            // rather than 65534.
            case 28: // 16 bit
              if (count + 2 < rootManager.Length)
              {
                test = (short)((rootManager[count + 1] << 8) + rootManager[count + 2]);
                fontList.GenerateMenuItem(test);
                count = count + 2;
              }
              else
              {
                fontList.SelectPage();
              }
              break;
            case 1: // hstem
              this.QuoteMenu(fontList);
              break;
            case 3: // vstem
              this.SelectMenu(fontList);
              break;
            case 4: // vmoveto
              this.NavigateStub(fontList, colorSet, ref dataCollection);
              break;
            case 5: // rlineto
              this.ProcessView(fontList, colorSet);
              break;
            case 6: // hlineto
              this.AddClient(fontList, colorSet);
              break;
            case 7: // vlineto
              this.InsertXmlFile(fontList, colorSet);
              break;
            case 8: // rrcurveto
              this.InsertClient(fontList, colorSet);
              break;
            case 9: // closepath
              this.ShowDockingPane(fontList, colorSet);
              break;
            case 10: // callsubr
              // The subroutine runs on the same stacks and path, so its operands and drawing
              // continue the current glyph.
              this.SortPath(fontHeader, fontList, lastHandler, colorSet, activeTimer);
              break;
            case 11: // return
              this.IncreaseForm();
              break;
            // Two-byte command. The second byte selects the operator and is skipped afterwards.
            case 12: // escape
              if (count + 1 < rootManager.Length)
              {
                switch (rootManager[count + 1])
                {
                  case 1: // dotsection - hint to mtx
                    this.CopyEmulator(fontList);
                    break;
                  case 2: // vstem3
                    this.Find(fontList);
                    break;
                  case 6: // seac
                    this.DisableAspect(fontList, lastHandler, colorSet, activeTimer);
                    break;
                  case 7: // sbw
                    this.ToggleDomain(fontList, colorSet);
                    break;
                  case 12: // div
                    this.SortDatabase(fontList);
                    break;
                  case 16: // callothersubr
                    this.PublishActivity(fontList, lastHandler, colorSet);
                    break;
                  case 17: // pop
                    this.AddPage(fontList, lastHandler);
                    break;
                  case 33: // setcurrentpoint
                    this.ReduceAspect(fontList, colorSet);
                    break;
                  default: // reserved - do nothing since we don't know about it
                    break;
                }
                count = count + 1;
              }
              else
              {
                fontList.SelectPage();
              }
              break;
            case 13: // hsbw
              this.JoinSelection(fontList, colorSet);
              break;
            case 14: // endchar
              this.BuildActivity(fontList, colorSet);
              break;
            case 18: // hstemhm
              this.QuoteMenu(fontList);
              break;
            case 21: // rmoveto
              this.FreeClient(fontList, colorSet, ref dataCollection);
              break;
            case 22: // hmoveto
              this.SortPartition(fontList, colorSet, ref dataCollection);
              break;
            case 30: // vhcurveto
              this.JoinMenuItem(fontList, colorSet);
              break;
            case 31: // hvcurveto
              this.BuildStore(fontList, colorSet);
              break;
            default: // reserved - do nothing since we don't know about it
              break;
          }
        }
      }
    }

    #region Commands

    /// <summary>
    /// Pops two stem values. Hints are not applied to the outline.
    /// </summary>
    private void QuoteMenu(ReferenceStack rootManager)
    {
      // stack has 'y dy'
      rootManager.TestActivator(); // dy
      double fontHeader = rootManager.TestActivator(); // y
      // ignore
      rootManager.SelectPage();
    }

    /// <summary>
    /// Pops the six stem values of the three-stem hint. They are not used for drawing.
    /// </summary>
    private void Find(ReferenceStack rootManager)
    {
      // stack has 'x0 dx0 x1 dx1 x2 dx2' and maybe 'y dy' 
      double y = rootManager.TestActivator(); // dx2
      double failed = rootManager.TestActivator(); // x2 
      double activities = rootManager.TestActivator(); // dx1
      double canvas = rootManager.TestActivator(); // x1
      double maximumHeight = rootManager.TestActivator(); // dx0
      double toggleLegend = rootManager.TestActivator(); // x0

      rootManager.SelectPage();
    }

    private void SelectMenu(ReferenceStack rootManager)
    {
      // stack has 'y dy' or 'x dx'
      double fontHeader = rootManager.TestActivator(); // dy
      double y = rootManager.TestActivator(); // y
      // ignore

      rootManager.SelectPage();
    }

    /// <summary>
    /// Pops six values and discards them without touching the path.
    /// </summary>
    private void CopyEmulator(ReferenceStack rootManager)
    {
      // removes six values from the stack
      rootManager.TestActivator(); // flex_depth
      rootManager.TestActivator(); // ignored
      double test = rootManager.TestActivator(); // dx2
      double y = rootManager.TestActivator(); // x2 
      rootManager.TestActivator(); // dx1 
      rootManager.TestActivator(); // x1

      rootManager.SelectPage();
    }

    // not used yet - but we will leave here as a reference in the future
    private int PrintAssistant(ReferenceStack rootManager, ref int hintCount, ref bool transientCount)
    {
      int dataCollection = 0;
      if (rootManager.UnregisterIcon > 0)
      {
        SelectMenu(rootManager);
      }
      if (hintCount > 0)
      {
        dataCollection = ((hintCount - 1) / 8) + 1;
      }
      rootManager.SelectPage();
      return dataCollection;
    }

    private int RegisterFile(ReferenceStack rootManager, ref int hintCount, ref bool transientCount)
    {
      int nodeDisposed = 0;
      if (rootManager.UnregisterIcon > 0)
      {
        SelectMenu(rootManager);
      }
      if (hintCount > 0)
      {
        nodeDisposed = ((hintCount - 1) / 8) + 1;
      }
      rootManager.SelectPage();
      return nodeDisposed;
    }

    /// <summary>
    /// Pops two values and does not move the current point.
    /// </summary>
    private void ReduceAspect(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'sby sbx'
      rootManager.TestActivator(); // sbx
      double canvas = rootManager.TestActivator(); // sby
      rootManager.SelectPage();
    }

    /// <summary>
    /// Pops two values. The second value popped is used as the x of the starting point, with y
    /// fixed at 0.
    /// </summary>
    private void JoinSelection(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'wx sbw sbx'
      double toggleLegend = rootManager.TestActivator(); // x
      double canvas = rootManager.TestActivator(); // sbw
                                                   // since y is 0 we don't need to do anything
      hintCount.JoinSelection(canvas, 0);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Pops four values. The fourth value popped becomes the starting x and the third becomes the
    /// starting y.
    /// </summary>
    private void ToggleDomain(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'wy wx sbw sbx'
      double fontList = rootManager.TestActivator(); // y
      double y = rootManager.TestActivator(); // x
      double canvas = rootManager.TestActivator(); // sbw
      double dataCollection = rootManager.TestActivator(); // sbx
      hintCount.JoinSelection(dataCollection, canvas);
      rootManager.SelectPage();
    }

    /// <summary>
    /// During a flex, the move is stored as flex point nodeDisposed rather than drawn. When the
    /// slot index is out of 0..6 the move is drawn normally instead.
    /// </summary>
    private void FreeClient(ReferenceStack rootManager, ExtensibleGraphicPath hintCount, ref bool transientCount)
    {
      // stack has 'x dx y dy'
      double canvas = rootManager.TestActivator(); // dx
      double y = rootManager.TestActivator(); // dy
      if (activeTimer)
      {
        if (nodeDisposed >= 0 && nodeDisposed < 7)
        {
          dataCollection[nodeDisposed] = new PdfPoint();
          dataCollection[nodeDisposed].X = y;
          dataCollection[nodeDisposed].Y = canvas;
        }
        else
        {
          hintCount.SortPartition(y, canvas);
        }
      }
      else
      {
        hintCount.SortPartition(y, canvas);
      }
      rootManager.SelectPage();
    }

    /// <summary>
    /// Horizontal move that follows the same flex rule as FreeClient, with the y offset fixed at 0.
    /// </summary>
    private void SortPartition(ReferenceStack rootManager, ExtensibleGraphicPath hintCount, ref bool transientCount)
    {
      // stack has 'dy'
      double y = rootManager.TestActivator(); // dy
      if (activeTimer)
      {
        if (nodeDisposed >= 0 && nodeDisposed < 7)
        {
          dataCollection[nodeDisposed] = new PdfPoint();
          dataCollection[nodeDisposed].X = (float)y;
          dataCollection[nodeDisposed].Y = 0;
        }
        else
        {
          hintCount.SortPartition(y, 0);
        }
      }
      else
      {
        hintCount.SortPartition(y, 0);
      }
      rootManager.SelectPage();
    }

    /// <summary>
    /// Vertical move that follows the same flex rule as FreeClient, with the x offset fixed at 0.
    /// </summary>
    private void NavigateStub(ReferenceStack rootManager, ExtensibleGraphicPath hintCount, ref bool transientCount)
    {
      // stack has 'dx'
      double y = rootManager.TestActivator(); // dx
      if (activeTimer)
      {
        if (nodeDisposed >= 0 && nodeDisposed < 7)
        {
          dataCollection[nodeDisposed] = new PdfPoint();
          dataCollection[nodeDisposed].X = 0;
          dataCollection[nodeDisposed].Y = y;
        }
        else
        {
          hintCount.SortPartition(0, y);
        }
      }
      else
      {
        hintCount.SortPartition(0, y);
      }
      rootManager.SelectPage();
    }

    /// <summary>
    /// Relative line. The first value popped is used as dy and the second as dx.
    /// </summary>
    private void ProcessView(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dy dx'
      double canvas = rootManager.TestActivator(); // dx
      double y = rootManager.TestActivator(); // dy
      hintCount.ProcessView(y, canvas);
      rootManager.SelectPage();
    }

    private void AddClient(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dx'
      double canvas = rootManager.TestActivator(); // dx
                                                   // since y is 0 no need to do anything
      hintCount.ProcessView(canvas, 0);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Vertical line with the x offset fixed at 0.
    /// </summary>
    private void InsertXmlFile(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dy'
      double y = rootManager.TestActivator(); // dy
                                              // since x is 0 no need to do anything
      hintCount.ProcessView(0, y);
    }

    /// <summary>
    /// Relative curve. Six values are popped and passed to the path in push order, dx1 first.
    /// </summary>
    private void InsertClient(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dx1 dy1 dx2 dy2 dx3 dy3'
      double y = rootManager.TestActivator(); // dy3
      double canvas = rootManager.TestActivator(); // dx3
      double findConnection = rootManager.TestActivator(); // dy2
      double activities = rootManager.TestActivator(); // dx2
      double maximumHeight = rootManager.TestActivator(); // dy1
      double toggleLegend = rootManager.TestActivator(); //dx1
      hintCount.PublishServer(toggleLegend, maximumHeight, activities, findConnection, canvas, y);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Consumes six-value curve groups while at least eight values remain, then ends with a line
    /// from the last two values.
    /// </summary>
    private void PublishServer(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      while (rootManager.UnregisterIcon >= 8)
      {
        double generateMenuItem = rootManager.ToggleContext();
        double addBookmarks = rootManager.ToggleContext();
        double variableRegistry = rootManager.ToggleContext();
        double failed = rootManager.ToggleContext();
        double popupGroup = rootManager.ToggleContext();
        double abortInformation = rootManager.ToggleContext();
        hintCount.PublishServer(generateMenuItem, addBookmarks, variableRegistry, failed, popupGroup, abortInformation);
      }
      // stack has 'dx dy'
      double y = rootManager.ToggleContext(); // dx
      double canvas = rootManager.ToggleContext(); // dy
      hintCount.ProcessView(y, canvas);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Consumes line pairs while at least eight values remain, then ends with a single six-value
    /// curve.
    /// </summary>
    private void FindConnection(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      while (rootManager.UnregisterIcon >= 8)
      {
        double variableRegistry = rootManager.ToggleContext();
        double failed = rootManager.ToggleContext();
        hintCount.ProcessView(variableRegistry, failed);
      }
      double toggleLegend = rootManager.ToggleContext();
      double y = rootManager.ToggleContext();
      double canvas = rootManager.ToggleContext();
      double dataCollection = rootManager.ToggleContext();
      double nodeDisposed = rootManager.ToggleContext();
      double fontHeader = rootManager.ToggleContext();
      hintCount.PublishServer(toggleLegend, y, canvas, dataCollection, nodeDisposed, fontHeader);
      rootManager.SelectPage();
    }

    /// <summary>
    /// An odd operand count means a leading dy that is applied only to the first curve. Each curve
    /// after it starts with a 0 offset.
    /// </summary>
    private void ListCondition(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dy? { dxa dxb dyb dyc }+'
      double copyEmulator = 0;
      if (rootManager.UnregisterIcon % 2 == 1)
      {
        copyEmulator = rootManager.ToggleContext();
      }

      while (rootManager.UnregisterIcon >= 4)
      {
        double findConnection = rootManager.ToggleContext();
        double activities = rootManager.ToggleContext();
        double maximumHeight = rootManager.ToggleContext();
        double toggleLegend = rootManager.ToggleContext();
        hintCount.PublishServer(copyEmulator, findConnection, activities, maximumHeight, 0, toggleLegend);
        copyEmulator = 0;
      }
      rootManager.SelectPage();
    }

    /// <summary>
    /// An odd operand count means a leading dx that is applied only to the first curve's start.
    /// </summary>
    private void BatchBuildServer(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dx? { dya dxb dyb dxc }+'
      double y = 0;
      if (rootManager.UnregisterIcon % 2 == 1)
      {
        y = rootManager.ToggleContext();
      }

      while (rootManager.UnregisterIcon >= 4)
      {
        double findConnection = rootManager.ToggleContext();
        double activities = rootManager.ToggleContext();
        double maximumHeight = rootManager.ToggleContext();
        double toggleLegend = rootManager.ToggleContext();
        hintCount.PublishServer(findConnection, y, activities, maximumHeight, toggleLegend, 0);
        y = 0;
      }
      rootManager.SelectPage();
    }

    private void JoinMenuItem(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dy1 dx2 dy2 dx3'
      double fontHeader = rootManager.TestActivator(); // dx3
      double failed = rootManager.TestActivator(); // dy2
      double y = rootManager.TestActivator(); // dx2
      double activities = rootManager.TestActivator(); // dy1
      hintCount.PublishServer(0, activities, y, failed, fontHeader, 0);
      rootManager.SelectPage();
    }

    private void BuildStore(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has 'dx1 dx2 dy2 dx3'
      double fontList = rootManager.TestActivator(); // dx3
      double failed = rootManager.TestActivator(); // dy2
      double canvas = rootManager.TestActivator(); // dx2
      double activities = rootManager.TestActivator(); // dx1
      hintCount.PublishServer(activities, 0, canvas, failed, 0, fontList);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Draws two consecutive six-value curves from twelve operands.
    /// </summary>
    private void UncheckPath(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has '[dx1 dx2 dy2 dy3] | [dy1 dx2 dy2 dx3] optional_end_point'
      double findConnection = rootManager.ToggleContext();
      double activities = rootManager.ToggleContext();
      double maximumHeight = rootManager.ToggleContext();
      double toggleLegend = rootManager.ToggleContext();
      double y = rootManager.ToggleContext();
      double canvas = rootManager.ToggleContext();
      hintCount.PublishServer(findConnection, activities, maximumHeight, toggleLegend, y, canvas);

      findConnection = rootManager.ToggleContext();
      activities = rootManager.ToggleContext();
      maximumHeight = rootManager.ToggleContext();
      toggleLegend = rootManager.ToggleContext();
      y = rootManager.ToggleContext();
      canvas = rootManager.ToggleContext();
      hintCount.PublishServer(findConnection, activities, maximumHeight, toggleLegend, y, canvas);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Builds two curves from seven values. The zero arguments keep the shared y fixed, so the
    /// curves stay horizontal except where the popped values supply y.
    /// </summary>
    private void BatchBuildEmulator(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has '
      // [dy1 dx2 dy2 dx3 dx4 dx5 dx6] |
      // [dx1 dx2 dy2 dy3 dy4 dy5 dx6]
      // dy6'
      double dataCollection = rootManager.ToggleContext();
      double browse = rootManager.ToggleContext();
      double maximumBookmark = rootManager.ToggleContext();
      double pageDisplayed = rootManager.ToggleContext();
      double popupGroup = rootManager.ToggleContext();
      double y = rootManager.ToggleContext();
      double failed = rootManager.ToggleContext();
      hintCount.PublishServer(dataCollection, 0, browse, maximumBookmark, pageDisplayed, 0);
      hintCount.PublishServer(popupGroup, 0, y, 0, failed, 0);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Takes eleven values. The last value is a dx when the summed x travel of the first ten
    /// exceeds the summed y travel, and a dy otherwise. Example: x sum 40 and y sum 10 make the
    /// last value the final dx.
    /// </summary>
    private void RegisterSolution(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has '
      // {dxa1 dxb1 dyb1 dyb2 dxc2 dxc3 dyc3 dyc4 dxd4 dxd5 dyd5 dyd6 fd dxe6 dye6 dxf6 dyf6)
      double accept = rootManager.ToggleContext();
      double bookmarkSystem = rootManager.ToggleContext();
      double canvas = rootManager.ToggleContext();
      double dataCollection = rootManager.ToggleContext();
      double generatePath = rootManager.ToggleContext();
      double hideSelection = rootManager.ToggleContext();
      double findConnection = rootManager.ToggleContext();
      double maximumBookmark = rootManager.ToggleContext();
      double activities = rootManager.ToggleContext();
      double browse = rootManager.ToggleContext();
      double y = accept + canvas + generatePath + findConnection + activities;
      double abortInformation = bookmarkSystem + dataCollection + hideSelection + maximumBookmark + browse;
      double filterFile = rootManager.ToggleContext(); // last value is either dx or dy
      double y2 = 0;
      double canvas2 = 0;
      if (Math.Abs(y) > Math.Abs(abortInformation))
      {
        y2 = filterFile;
      }
      else
      {
        canvas2 = filterFile;
      }
      hintCount.PublishServer(accept, bookmarkSystem, canvas, dataCollection, generatePath, hideSelection);
      hintCount.PublishServer(findConnection, maximumBookmark, activities, browse, y2, canvas2);
      rootManager.SelectPage();
    }

    /// <summary>
    /// Takes nine values for two curves whose end y offsets are both 0.
    /// </summary>
    private void AddSelection(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      // stack has '
      // dxa1 dxb1 dyb1 dyb2 dxc2 dxc3 dyc3 dyc4 dxd4 dxd5 dyd5 dyd6 fd
      double accept = rootManager.ToggleContext();
      double bookmarkSystem = rootManager.ToggleContext();
      double canvas = rootManager.ToggleContext();
      double dataCollection = rootManager.ToggleContext();
      double generatePath = rootManager.ToggleContext();
      double hideSelection = rootManager.ToggleContext();
      double findConnection = rootManager.ToggleContext();
      double maximumBookmark = rootManager.ToggleContext();
      double activities = rootManager.ToggleContext();
      hintCount.PublishServer(accept, bookmarkSystem, canvas, dataCollection, generatePath, 0);
      hintCount.PublishServer(hideSelection, 0, findConnection, maximumBookmark, activities, 0);
      rootManager.SelectPage();
    }

    // Hint replacement commands - there are no parameters on the
    // stack

    private void ShowDockingPane(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      hintCount.FindDevice();
    }

    /// <summary>
    /// The end of the glyph is handled the same way as closepath: the current subpath is closed.
    /// </summary>
    private void BuildActivity(ReferenceStack rootManager, ExtensibleGraphicPath hintCount)
    {
      hintCount.FindDevice();
    }

    // Subrs are refered to as bias subrs, which is defined by the
    // subr count
    private void DisableAspect(ReferenceStack rootManager, ReferenceStack fontHeader, ExtensibleGraphicPath fontList, Dictionary<int, int> lastHandler)
    {
      this.fontHeader++;

      // Once eight composites are nested, this call draws nothing. This bounds recursion when a
      // component refers back to a composite.
      if (this.fontHeader >= 8)
      {
        // nesting is too deep
        return;
      }

      byte[] tagDictionary, previouslySelectedContainer;
      double offset, preselectedTag;

      // get the two charstrings and the offset between them
      ClearClient(rootManager, out tagDictionary, out previouslySelectedContainer, out offset, out preselectedTag);

      if (tagDictionary != null && previouslySelectedContainer != null)
      {
        // run the accent charstring and apply the offset
        SelectPage(previouslySelectedContainer, 0, rootManager, fontHeader, fontList, lastHandler);
        fontList.ToggleDomain(offset, preselectedTag);

        // then run the base charstring
        SelectPage(tagDictionary, 0, rootManager, fontHeader, fontList, lastHandler);
      }
      this.fontHeader--;
    }

    // grabs the charstrings referenced on the stack together with the offset
    private void ClearClient(ReferenceStack rootManager, out byte[] navigatorContainer, out byte[] containerReference, out double xResult, out double yResult)
    {
      int subrCID = 0;
      int containerIndex = 0;
      xResult = yResult = 0;
      navigatorContainer = containerReference = null;
      if (rootManager.UnregisterIcon >= 4)
      {
        while (rootManager.UnregisterIcon >= 5)
        {
          // throw away
          rootManager.ToggleContext();
        }
        xResult = rootManager.ToggleContext(); // dx
        yResult = rootManager.ToggleContext(); // dy
        containerIndex = (int)rootManager.ToggleContext();
        subrCID = (int)rootManager.ToggleContext();
        containerReference = lastHandler.ConnectAspect(containerIndex);
        navigatorContainer = lastHandler.ConnectAspect(subrCID);
      }
    }

    private void IncreaseForm()
    {
      // do nothing since we always execute to end of subr
    }

    // in Type 2 charstrings these are named "globalsubrs" and "localsubr" respectively
    private void SortPath(int rootManager, ReferenceStack fontHeader, ReferenceStack fontList, ExtensibleGraphicPath lastHandler, Dictionary<int, int> colorSet)
    {
      // get sub id
      int subrCID = (int)fontHeader.TestActivator();

      // if the subr is recursive abort
      if (colorSet.ContainsKey(subrCID))
      {
        return;
      }
      colorSet[subrCID] = subrCID;

      byte[] subrCharstring = this.lastHandler.PrintDomain(subrCID);

      // sometimes we can't find the subr charstring 
      if (subrCharstring != null)
      {
        SelectPage(subrCharstring, rootManager, fontHeader, fontList, lastHandler, colorSet);
      }

      // once we leave this we don't need the subr cid
      // anymore - control can only call it once concurrently
      // since recursion is an error and not allowed
      bool removed = colorSet.Remove(subrCID);
    }

    // since all command arguments are pushed on to the stack, there are
    // situations where we want to do work based on those values
    // in our case 3 or 0 are reserved commands
    private void PublishActivity(ReferenceStack rootManager, ReferenceStack fontHeader, ExtensibleGraphicPath fontList)
    {
      // should have already put the arguments on the stack
      int command = (int)rootManager.TestActivator();
      double tmp = rootManager.TestActivator();
      switch (command)
      {
        // End of flex. The curves are drawn only when exactly seven points were collected. The
        // first curve starts from the sum of points 0 and 1. Two values are then pushed to the
        // other stack for the following pops to read.
        case 0:
          int num2 = (int)rootManager.TestActivator();
          int num1 = (int)rootManager.TestActivator();
          double ptIndex = rootManager.TestActivator();
          if (nodeDisposed == 7)
          {
            double d11 = dataCollection[0].X;
            double d12 = dataCollection[0].Y;
            double d21 = d11 + dataCollection[1].X;
            double d22 = d12 + dataCollection[1].Y;
            double d31 = dataCollection[2].X;
            double d32 = dataCollection[2].Y;
            double d41 = dataCollection[3].X;
            double d42 = dataCollection[3].Y;
            fontList.PublishServer(d21, d22, d31, d32, d41, d42);
            d21 = dataCollection[4].X;
            d22 = dataCollection[4].Y;
            d31 = dataCollection[5].X;
            d32 = dataCollection[5].Y;
            d41 = dataCollection[6].X;
            d42 = dataCollection[6].Y;
            fontList.PublishServer(d21, d22, d31, d32, d41, d42);
          }
          activeTimer = false;
          nodeDisposed = 0;
          fontHeader.GenerateMenuItem(num2);
          fontHeader.GenerateMenuItem(num1);
          break;
        // Start of flex. Following moves are recorded from slot 0.
        case 1:
          // flexing
          activeTimer = true;
          nodeDisposed = 0;
          break;
        case 2:
          // indicates the next rmoveto pushed should be added to 
          // second flex point
          nodeDisposed++;
          break;
        case 3:
          // hint handling - ignored here
          fontHeader.GenerateMenuItem((double)3);
          break;
        default: // reserved - do nothing
          return;
      }
    }

    #endregion

    #region Operators

    // moves the top value of the other stack onto this stack, or 0 if it is empty
    private void AddPage(ReferenceStack rootManager, ReferenceStack fontHeader)
    {
      if (fontHeader.UnregisterIcon > 0)
      {
        double y = fontHeader.TestActivator();
        rootManager.GenerateMenuItem(y);
      }
      else
      {
        rootManager.GenerateMenuItem(0);
      }
    }

    /// <summary>
    /// Logical and. Pushes 1 only when both of the top two values are nonzero.
    /// </summary>
    private void PrintToolbox(ReferenceStack rootManager)
    {
      // pushes 1 on the stack if the condition is true,
      //        0 otherwise
      double a = rootManager.TestActivator();
      if (rootManager.TestActivator() != 0)
      {
        if (a != 0)
        {
          rootManager.GenerateMenuItem(1);
          return;
        }
      }
      rootManager.GenerateMenuItem(0);
    }

    /// <summary>
    /// Logical or. Pushes 1 when either of the top two values is nonzero.
    /// </summary>
    private void UncheckForm(ReferenceStack rootManager)
    {
      // pushes 1 on the stack if the condition is true
      //        0 otherwise
      double a = rootManager.TestActivator();
      if (rootManager.TestActivator() != 0 || a != 0)
      {
        rootManager.GenerateMenuItem(1);
        return;
      }
      rootManager.GenerateMenuItem(0);
    }

    /// <summary>
    /// Logical not. A value of 0 becomes 1, and anything else becomes 0.
    /// </summary>
    private void FormatPackage(ReferenceStack rootManager)
    {
      // pushes 1 on the stack if the condition is true,
      //        0 otherwise
      if (rootManager.TestActivator() != 0)
      {
        rootManager.GenerateMenuItem(0);
      }
      else
      {
        rootManager.GenerateMenuItem(1);
      }
    }

    /// <summary>
    /// Pushes 1 when the top two values are exactly equal as doubles.
    /// </summary>
    private void DeployNetwork(ReferenceStack rootManager)
    {
      // pushes 1 on the stack if the condition is true,
      //        0 otherwise
      double x1 = rootManager.TestActivator();
      if (rootManager.TestActivator() == x1)
      {
        rootManager.GenerateMenuItem(1);
      }
      else
      {
        rootManager.GenerateMenuItem(0);
      }
    }

    /// <summary>
    /// Pops v2, v1, s2 and s1, then pushes s1 when v1 &lt;= v2 and s2 otherwise.
    /// </summary>
    private void PublishReference(ReferenceStack rootManager)
    {
      // pushes a0 on the stack if the condition is true,
      //        a1 otherwise
      double v2 = rootManager.TestActivator(), v1 = rootManager.TestActivator();
      double s2 = rootManager.TestActivator(), s1 = rootManager.TestActivator();
      if (v1 <= v2)
      {
        rootManager.GenerateMenuItem(s1);
      }
      else
      {
        rootManager.GenerateMenuItem(s2);
      }
    }

    /// <summary>
    /// The index is popped before the value. An index outside 0..63 drops the value silently.
    /// </summary>
    private void EnableComponent(ReferenceStack rootManager)
    {
      // save the top of the stack in a predefined location
      int index = (int)rootManager.TestActivator();
      double val = rootManager.TestActivator();
      if (index >= 0)
      {
        if (index < colorSet.Length)
        {
          colorSet[index] = val;
        }
      }
    }

    /// <summary>
    /// An index outside 0..63 pushes nothing, so the stack ends up one value shorter.
    /// </summary>
    private void ExitRegistry(ReferenceStack rootManager)
    {
      // recover the value indicated by index based at the top of the stack 
      int index = (int)rootManager.TestActivator();
      if (index >= 0)
      {
        if (index < colorSet.Length)
        {
          rootManager.GenerateMenuItem(colorSet[index]);
        }
      }
    }

    private void FormatOptions(ReferenceStack rootManager)
    {
      // get the absolute value of the top member of the stack and push
      double num1 = rootManager.TestActivator();
      rootManager.GenerateMenuItem(Math.Abs(num1));
    }

    private void ProcessMethod(ReferenceStack rootManager)
    {
      // add the two numbers
      double num2 = rootManager.TestActivator(), num1 = rootManager.TestActivator();
      rootManager.GenerateMenuItem(num1 + num2);
    }

    private void ProcessDevice(ReferenceStack rootManager)
    {
      // subtract the two numbers
      double num2 = rootManager.TestActivator(), num1 = rootManager.TestActivator();
      rootManager.GenerateMenuItem(num1 - num2);
    }

    /// <summary>
    /// The top value is the divisor. Dividing by 0 pushes 0 instead of infinity. Example: pushing
    /// 10 then 4 gives 2.5.
    /// </summary>
    private void SortDatabase(ReferenceStack rootManager)
    {
      // divide the two numbers
      double dataCollection = rootManager.TestActivator(), disposed = rootManager.TestActivator();
      if (dataCollection == 0)
      {
        rootManager.GenerateMenuItem(0);
      }
      else
      {
        rootManager.GenerateMenuItem(disposed / dataCollection);
      }
    }

    private void DetachRegistry(ReferenceStack rootManager)
    {
      // negate the top unit of the stack
      double num1 = rootManager.TestActivator();
      rootManager.GenerateMenuItem(-num1);
    }

    /// <summary>
    /// Pushes a value in (0,1]. A draw of exactly 0 is replaced with 1 so the result is never zero.
    /// </summary>
    private void ConnectForm(ReferenceStack rootManager)
    {
      // get a random number but push as a cs number
      double rand = (float)new Random().NextDouble();
      if (rand == 0)
      {
        rand = 1;
      }
      rootManager.GenerateMenuItem(rand);
    }

    private void RemoveConfig(ReferenceStack rootManager)
    {
      // multiple the two numbers
      double num2 = rootManager.TestActivator(), num1 = rootManager.TestActivator();
      rootManager.GenerateMenuItem(num1 * num2);
    }

    /// <summary>
    /// Negative inputs are clamped to 0 so Math.Sqrt never returns NaN. The result is rounded
    /// through float.
    /// </summary>
    private void TestToolbar(ReferenceStack rootManager)
    {
      double numerator = rootManager.TestActivator();
      if (numerator < 0)
      {
        // do this error checking because of round off error/unusual fonts
        numerator = 0;
      }
      rootManager.GenerateMenuItem((double)(float)Math.Sqrt(numerator));
    }

    private void ExitToolbar(ReferenceStack rootManager)
    {
      rootManager.TestActivator(); // remove the one value
    }

    private void OpenConfig(ReferenceStack rootManager)
    {
      // exchange the two items at the top of the stack
      double item = rootManager.TestActivator();
      double dup = rootManager.TestActivator();
      rootManager.GenerateMenuItem(item);
      rootManager.GenerateMenuItem(dup);
    }

    /// <summary>
    /// Copies the element index positions below the top, where 0 is the top itself. An out-of-range
    /// index copies the top.
    /// </summary>
    private void CloseGroup(ReferenceStack rootManager)
    {
      // pop some index from the stack 
      int index = (int)rootManager.TestActivator();

      // check out of bounds so we don't crash
      if (index < 0 || index >= rootManager.UnregisterIcon)
      {
        index = 0;
      }

      // take the given index and mark index as the value
      rootManager.GenerateMenuItem(rootManager[rootManager.UnregisterIcon - index - 1]);
    }

    /// <summary>
    /// The count of items to roll is popped second. A non-positive count leaves the stack
    /// unchanged.
    /// </summary>
    private void FreePage(ReferenceStack rootManager)
    {
      // move the topmost 2xN stack members down N in the stack
      int numRotations = (int)rootManager.TestActivator();
      int numItems = (int)rootManager.TestActivator();

      if (numItems > 0)
      {
        rootManager.Find(numItems, numRotations);
      }
    }

    private void CheckContext(ReferenceStack rootManager)
    {
      rootManager.GenerateMenuItem(rootManager.FindDevice());
    }

    #endregion

  }
}
