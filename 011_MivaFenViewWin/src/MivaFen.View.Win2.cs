/*
 * Carries one render job from the view to the background renderer: where to post results, which
 * editor and items to render, the viewport, the two scales, the site, the render list and the
 * destination pixel array. Most values are fixed at construction. The sequence number, tag,
 * pending flag, site and render list can be changed later, and the renderer nulls the site and
 * render list after each job.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Threading;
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
    internal class ReferenceSettings
    {
      private ToolbarEditor editor;
      private SynchronizationContext syncContext;
      private List<ConditionList> items;
      private uint sequence;
      private int[] viewport;
      private MethodSite site;
      private PdfRenderList renderList;
      private int[] pixels;
      private int tag;
      private bool pending;
      private double horizontalScale;
      private double verticalScale;

      internal ToolbarEditor BatchBuildWindow
      {
        get
        {
          return this.editor;
        }
      }

      internal SynchronizationContext ClearStub
      {
        get
        {
          return this.syncContext;
        }
      }

      internal List<ConditionList> InsertDisk
      {
        get
        {
          return this.items;
        }
      }

      internal uint ListMethod
      {
        get
        {
          return this.sequence;
        }
        set
        {
          this.sequence = value;
        }
      }

      /// <summary>
      /// Four entries read as left, top, right and bottom. Width and height are derived as
      /// right−left and bottom−top.
      /// </summary>
      internal int[] ViewVector
      {
        get
        {
          return this.viewport;
        }
      }

      internal MethodSite GenerateDeployment
      {
        get
        {
          return this.site;
        }
        set
        {
          this.site = value;
        }
      }

      internal PdfRenderList IncreaseSymbol
      {
        get
        {
          return this.renderList;
        }
        set
        {
          this.renderList = value;
        }
      }

      /// <summary>
      /// The renderer writes this pixel array, then its contents are copied into split items using
      /// the viewport width as row length.
      /// </summary>
      internal int[] SaveToolbox
      {
        get
        {
          return this.pixels;
        }
      }

      internal int EditDialog
      {
        get
        {
          return this.tag;
        }
        set
        {
          this.tag = value;
        }
      }

      internal bool ToggleRegistry
      {
        get
        {
          return this.pending;
        }
        set
        {
          this.pending = value;
        }
      }

      internal double UnregisterEmulator
      {
        get
        {
          return this.horizontalScale;
        }
      }

      internal double CloseMemory
      {
        get
        {
          return this.verticalScale;
        }
      }

      /// <summary>
      /// Stores the list and arrays by reference, so the caller and the renderer work on the same
      /// items and pixel buffer.
      /// </summary>
      internal ReferenceSettings(SynchronizationContext syncContext, ToolbarEditor editor, List<ConditionList> items, int[] viewport, double horizontalScale, double verticalScale, MethodSite site, PdfRenderList renderList, int[] pixels)
      {
        this.syncContext = syncContext;
        this.editor = editor;
        this.items = items;
        this.viewport = viewport;
        this.horizontalScale = horizontalScale;
        this.verticalScale = verticalScale;
        this.site = site;
        this.renderList = renderList;
        this.pixels = pixels;
      }

      /// <summary>
      /// Empties the shared items list. The renderer reads element 0 of that list, so a request
      /// cleared this way cannot be processed.
      /// </summary>
      internal void ClearToolbox()
      {
        this.items.Clear();
      }
    }
}
