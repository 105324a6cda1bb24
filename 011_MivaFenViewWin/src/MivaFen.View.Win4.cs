/*
 * Base class for a rectangular region placed in the page view. It holds two origins and a size,
 * partitions of ConditionList items keyed by long, and a ReferenceDictionary. The renderer builds
 * its tile bounding box from ListCondition/AttachCondition plus the size. Visibility and hit tests
 * use the DisconnectAddin/SearchNetwork origin. The constructor calls the virtual
 * PublishComponent, so an override runs before the derived constructor body. RebuildPartition
 * picks the current partition, while CloseDisk and Dispose release items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Layouts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Win;

namespace MivaFen.View.Win {
    internal class ToolbarEditor : IDisposable
    {
      protected bool previousMessage;
      protected bool wrapperInitialized;
      protected int fontCollection;
      protected bool handlerDisposed;
      protected QueueDesigner windowCollection;
      protected Dictionary<long, ConditionList>[] uriLength;
      protected ReferenceDictionary captionEnabled;
      protected int dataInitialized;
      protected int namesMap;
      protected int uriInstance;
      protected int activeSession;
      protected int activeName;
      protected int generatorCollection;
      protected int nextSyncObject;

      /// <summary>
      /// Selects the render background, and its negation is passed to items when they are prepared
      /// for rendering.
      /// </summary>
      internal bool ReplaceWindow
      {
        get
        {
          return this.wrapperInitialized;
        }
      }

      internal int RebuildToolbox
      {
        get
        {
          return this.fontCollection;
        }
      }

      internal bool CleanMenuItem
      {
        get
        {
          return this.handlerDisposed;
        }
        set
        {
          this.handlerDisposed = value;
        }
      }

      internal QueueDesigner UnregisterSelection
      {
        get
        {
          return this.windowCollection;
        }
        set
        {
          this.windowCollection = value;
        }
      }

      internal ReferenceDictionary RemoveServer
      {
        get
        {
          return this.captionEnabled;
        }
      }

      /// <summary>
      /// True when no item in the current partition still has UpdateFunction set; an empty
      /// partition gives true. The loop visits every item and does not stop at the first pending
      /// one.
      /// </summary>
      internal bool CloneActivity
      {
        get
        {
          bool flag = true;
          int num = this.RebuildPartition();
          using (Dictionary<long, ConditionList>.Enumerator enumerator = this.uriLength[num].GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              flag = flag && !enumerator.Current.Value.UpdateFunction;
            }
          }
          return flag;
        }
      }

      internal int DisconnectAddin
      {
        get
        {
          return this.dataInitialized;
        }
        set
        {
          this.dataInitialized = value;
        }
      }

      internal int SearchNetwork
      {
        get
        {
          return this.namesMap;
        }
        set
        {
          this.namesMap = value;
        }
      }

      internal int HideXmlFile
      {
        get
        {
          return this.uriInstance;
        }
        set
        {
          this.uriInstance = value;
        }
      }

      internal int RegisterPage
      {
        get
        {
          return this.activeSession;
        }
        set
        {
          this.activeSession = value;
        }
      }

      /// <summary>
      /// With AttachCondition, this is the origin that HideXmlFile and RegisterPage extend into the
      /// render bounding box.
      /// </summary>
      internal int ListCondition
      {
        get
        {
          return this.activeName;
        }
      }

      internal int AttachCondition
      {
        get
        {
          return this.generatorCollection;
        }
      }

      internal virtual PdfStandardRectangle FindActivity
      {
        get
        {
          return (PdfStandardRectangle) null;
        }
      }

      internal virtual int CheckView
      {
        get
        {
          return 0;
        }
      }

      internal int CleanQueue
      {
        get
        {
          return this.nextSyncObject;
        }
        set
        {
          this.nextSyncObject = value;
        }
      }

      internal virtual int ProcessRegistry
      {
        get
        {
          return 1;
        }
      }

      /// <summary>
      /// Overlap test between a rectangle and an area. Low edges are inclusive and high edges
      /// exclusive: x=-50 with width 50 against areaX=0 gives 0 &gt;= 0, so a rectangle ending
      /// exactly on the area's left edge counts. A rectangle starting at areaX + areaWidth does
      /// not.
      /// </summary>
      internal static bool OrderDisk(int x, int y, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
      {
        if (x + width >= areaX && y + height >= areaY && y < areaY + areaHeight)
          return x < areaX + areaWidth;
        return false;
      }

      /// <summary>
      /// Tests the region's own rectangle against an area anchored at (0, 0).
      /// </summary>
      internal virtual bool OrderDisk(int areaWidth, int areaHeight)
      {
        return ToolbarEditor.OrderDisk(this.dataInitialized, this.namesMap, this.uriInstance, this.activeSession, 0, 0, areaWidth, areaHeight);
      }

      internal virtual void RegisterComponent(System.Drawing.Graphics graphics)
      {
      }

      internal virtual void SplitDrive(IEnumerable<ConditionList> items, bool flag, int index, object state)
      {
      }

      /// <summary>
      /// Marks every item as needing an update before passing them on with force set to false.
      /// </summary>
      internal void FreeProject(List<ConditionList> items, int index)
      {
        for (int i = 0; i < items.Count; ++i)
          items[i].UpdateFunction = true;
        this.BatchBuildMenuItem((IEnumerable<ConditionList>) items, false, index);
      }

      internal ToolbarEditor()
      {
        this.nextSyncObject = 0;
        this.wrapperInitialized = false;
        this.captionEnabled = new ReferenceDictionary();
        this.handlerDisposed = true;
        this.PublishComponent();
      }

      /// <summary>
      /// The base class has one partition; this runs from the constructor.
      /// </summary>
      protected virtual void PublishComponent()
      {
        this.uriLength = new Dictionary<long, ConditionList>[1];
        this.uriLength[0] = new Dictionary<long, ConditionList>();
      }

      internal virtual int RebuildPartition()
      {
        return 0;
      }

      internal virtual void ConnectVector(int index, double value)
      {
      }

      internal virtual void OpenDomain(int x, int y, int width, int height)
      {
      }

      /// <summary>
      /// Needs UnregisterSelection to be set. Each item is removed from the owning FunctionSet's
      /// collection before the partition is emptied and dropped from the ReferenceDictionary.
      /// </summary>
      internal virtual void CloseDisk(int index)
      {
        using (Dictionary<long, ConditionList>.Enumerator enumerator = this.uriLength[index].GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<long, ConditionList> current = enumerator.Current;
            ((FunctionSet) this.windowCollection.TileManager).RebuildXmlFile.RemoveContext(current.Value);
          }
        }
        this.uriLength[index].Clear();
        this.captionEnabled.UnregisterPartition(index);
      }

      /// <summary>
      /// Item positions are relative to the region's origin. An item at (10, 20) in a region at
      /// (100, 200) is tested at (110, 220) against an area of the given size at (0, 0).
      /// </summary>
      internal virtual bool OrderResource(ConditionList item, int areaWidth, int areaHeight)
      {
        return ToolbarEditor.OrderDisk(item.SearchDisk + this.dataInitialized, item.DeployEmulator + this.namesMap, item.RegisterDeployment, item.OrderBitmap, 0, 0, areaWidth, areaHeight);
      }

      /// <summary>
      /// Half-open hit test: for a region at x 100 with width 50, x values 100 through 149 hit.
      /// </summary>
      internal virtual bool InsertEditor(int x, int y)
      {
        if (x >= this.dataInitialized && x < this.dataInitialized + this.uriInstance && (y >= this.namesMap && y < this.namesMap + this.activeSession))
          return true;
        return false;
      }

      protected virtual void BatchBuildMenuItem(IEnumerable<ConditionList> items, bool force, int index)
      {
      }

      /// <summary>
      /// The previousMessage flag makes this run only once. Items are disposed and every partition
      /// is cleared, but the partition array itself stays.
      /// </summary>
      protected virtual void BuildProject(bool disposing)
      {
        if (this.previousMessage)
          return;
        foreach (Dictionary<long, ConditionList> dictionary in this.uriLength)
        {
          using (Dictionary<long, ConditionList>.Enumerator enumerator = dictionary.GetEnumerator())
          {
            while (enumerator.MoveNext())
              enumerator.Current.Value.Dispose();
          }
          dictionary.Clear();
        }
        this.previousMessage = true;
      }

      public void Dispose()
      {
        this.BuildProject(true);
        GC.SuppressFinalize((object) this);
      }
    }
}
