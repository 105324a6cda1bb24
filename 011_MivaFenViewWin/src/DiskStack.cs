/*
 * Holds a rectangular region and groups of ConditionConverter items keyed by long, and serves as a
 * base class whose virtual members are mostly empty or return constants. The region's x, y, width
 * and height live in currentMessage, activeColor, childFont and containerAvailable, exposed as
 * ExitStream, ConnectAspect, ReduceEmulator and FreeNode, and feed the overlap and hit tests. The
 * constructor calls ReplaceResource to build the groups. UnregisterGroup hands one group's items
 * to ExtractOutline on the FindFunction reached through RegisterCondition, and Dispose disposes
 * whatever items remain.
 */
using MivaFen;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Drawing;
using System;

namespace MivaFen.View.Win
{
  internal class DiskStack : IDisposable
  {
    /// <summary>
    /// Set once RegisterWindow has run, so disposal happens only once.
    /// </summary>
    protected bool activeMessage;
    protected bool nextReason;
    protected int activeLock;
    protected bool caption;
    protected PaneTable colorAvailable;
    /// <summary>
    /// One dictionary per group, indexed by group number; the base creates a single group at index
    /// 0.
    /// </summary>
    protected Dictionary<long, ConditionConverter>[] @lock;
    protected ImageCollection parentReason;
    protected int currentMessage;
    protected int activeColor;
    protected int childFont;
    protected int containerAvailable;
    protected int nodeDisposed;
    protected int userDataID;
    protected int lastReason;
    /// <summary>
    /// ReplaceResource is virtual and runs here, so an override executes before a derived
    /// constructor's body has set that class's own fields.
    /// </summary>
    internal DiskStack()
    {
      lastReason = 0;
      nextReason = false;
      parentReason = new ImageCollection();
      caption = true;
      ReplaceResource();
    }

    internal bool FormatDeployment
    {
      get
      {
        return nextReason;
      }
    }

    internal int HideStream
    {
      get
      {
        return activeLock;
      }
    }

    internal bool QuoteDeployment
    {
      get
      {
        return caption;
      }
      set
      {
        caption = value;
      }
    }

    internal PaneTable RegisterCondition
    {
      get
      {
        return colorAvailable;
      }
      set
      {
        colorAvailable = value;
      }
    }

    internal ImageCollection ToggleMenu
    {
      get
      {
        return parentReason;
      }
    }

    /// <summary>
    /// True when no item in the group selected by ClearDisk has ReplaceServer set; an empty group
    /// gives true. With the base ClearDisk this is group 0.
    /// </summary>
    internal bool SearchAssistant
    {
      get
      {
        bool result = true;
        int i = ClearDisk();
        foreach (var kv in @lock[i])
        {
          result = result && !kv.Value.ReplaceServer;
        }

        return result;
      }
    }

    internal int ExitStream
    {
      get
      {
        return currentMessage;
      }
      set
      {
        currentMessage = value;
      }
    }

    internal int ConnectAspect
    {
      get
      {
        return activeColor;
      }
      set
      {
        activeColor = value;
      }
    }

    internal int ReduceEmulator
    {
      get
      {
        return childFont;
      }
      set
      {
        childFont = value;
      }
    }

    internal int FreeNode
    {
      get
      {
        return containerAvailable;
      }
      set
      {
        containerAvailable = value;
      }
    }

    internal int FormatAddin
    {
      get
      {
        return nodeDisposed;
      }
    }

    internal int CleanActivator
    {
      get
      {
        return userDataID;
      }
    }

    internal virtual PdfStandardRectangle PublishMenu
    {
      get
      {
        return null;
      }
    }

    internal virtual int AllocateResource
    {
      get
      {
        return 0;
      }
    }

    internal int UnregisterBuilder
    {
      get
      {
        return lastReason;
      }
      set
      {
        lastReason = value;
      }
    }

    internal virtual int ChangeToolbox
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Overlap test of a rectangle against an area, false only when the rectangle lies wholly to
    /// one side. The left and top checks use a strict less-than, so x = -10 with width 10 against
    /// areaX = 0 still counts as overlapping, while x = areaX + areaWidth does not.
    /// </summary>
    internal static bool CloneDeployment(int x, int y, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
    {
      return !(x + width < areaX || y + height < areaY || y >= areaY + areaHeight || x >= areaX + areaWidth);
    }

    /// <summary>
    /// Tests this stack's own region against an area whose origin is 0, 0.
    /// </summary>
    internal virtual bool CloneDeployment(int areaWidth, int areaHeight)
    {
      return CloneDeployment(currentMessage, activeColor, childFont, containerAvailable, 0, 0, areaWidth, areaHeight);
    }

    internal virtual void SaveXmlFile(System.Drawing.Graphics graphics)
    {
    }

    internal virtual void EnableMenu(
                IEnumerable<ConditionConverter> items,
                bool flag,
                int index,
                object state)
    {
    }

    /// <summary>
    /// Marks every item with ReplaceServer before passing the list to the ChangeXmlFile hook, which
    /// does nothing in the base.
    /// </summary>
    internal void ReduceControl(List<ConditionConverter> items, int index)
    {
      for (int i = 0; i < items.Count; i++)
      {
        items[i].ReplaceServer = true;
      }

      ChangeXmlFile(items, false, index);
    }

    /// <summary>
    /// Builds the groups array; an override can create more groups for ClearDisk and
    /// UnregisterGroup to index.
    /// </summary>
    protected virtual void ReplaceResource()
    {
      @lock = new Dictionary<long, ConditionConverter>[1];
      @lock[0] = new Dictionary<long, ConditionConverter>();
    }

    internal virtual int ClearDisk()
    {
      return 0;
    }

    internal virtual void SearchBuilder(int index, double value)
    {
    }

    internal virtual void SearchRegistry(int x, int y, int width, int height)
    {
    }

    /// <summary>
    /// RegisterCondition must be set and its TileManager must be an AssistantContext for the cast
    /// and call to succeed. After the items are handed over, the group is emptied and the matching
    /// entry of ToggleMenu is removed.
    /// </summary>
    internal virtual void UnregisterGroup(int groupIndex)
    {
      foreach (var kv in @lock[groupIndex])
      {
        ((AssistantContext)colorAvailable.TileManager).FindFunction.ExtractOutline(kv.Value);
      }

      @lock[groupIndex].Clear();
      parentReason.RemoveFunction(groupIndex);
    }

    /// <summary>
    /// The item's position is relative to this region, so the region's origin is added to it; its
    /// size is UpdateAddin by QuoteAssembly.
    /// </summary>
    internal virtual bool DeleteTemplate(ConditionConverter item, int areaWidth, int areaHeight)
    {
      return CloneDeployment(item.OpenPackage + currentMessage, item.IncreaseReference + activeColor, item.UpdateAddin, item.QuoteAssembly, 0, 0, areaWidth, areaHeight);
    }

    /// <summary>
    /// Half-open hit test: with an x origin of 100 and a width of 50, x from 100 through 149 hits.
    /// </summary>
    internal virtual bool UpdateProject(int x, int y)
    {
      return x >= currentMessage && x < currentMessage + childFont && (y >= activeColor && y < activeColor + containerAvailable);
    }

    protected virtual void ChangeXmlFile(IEnumerable<ConditionConverter> items, bool flag, int index)
    {
    }

    /// <summary>
    /// Disposes each item in every group and empties the groups; later calls return at once.
    /// </summary>
    protected virtual void RegisterWindow(bool disposing)
    {
      if (activeMessage)
      {
        return;
      }

      foreach (Dictionary<long, ConditionConverter> group in @lock)
      {
        foreach (var kv in group)
        {
          kv.Value.Dispose();
        }

        group.Clear();
      }

      activeMessage = true;
    }

    public void Dispose()
    {
      RegisterWindow(true);
      GC.SuppressFinalize(this);
    }
  }
}
