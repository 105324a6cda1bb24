/*
 * Draws paths, images and tiled patterns onto a target FormAttribute, keeping a stack of drawing
 * states (TreeNodeCollection) that each carry a clip rectangle, an optional mask, a layer slot and
 * a blend mode. Path and image draws follow one sequence: reset the shared scratch objects, feed a
 * scene and the m_origin transform to m_canvas, set the clip from the top state, add the path to
 * m_rasterizer, then render through m_scanLineRenderer with the blender picked by the top state's
 * blend mode and with the state's mask as alpha mask when there is one. EditBuilder pushes a new
 * state and ShowConnection pops states, while CopyMethod, DisposeGroup and SaveAspect set the
 * transforms that later draws read. The image entry points measure the image's on-screen size with
 * ViewVector, choose a span generator from a PathContext setting and hand it to ResolveNetwork.
 * SelectIcon tiles a pattern cell into a clip-sized surface through a second TreeNodeSite and then
 * composites it with ResolveImage.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
#pragma warning disable 108
  internal class TreeNodeSite
  {
    /// <summary>
    /// Width handed to FormAttribute.FindIcon each time a draw needs a SurfaceRenderer for the
    /// target.
    /// </summary>
    private int m_actualWidth;
    /// <summary>
    /// Height handed to ShowConnection on the target in the constructor and on each layer that
    /// BuildBitmap creates.
    /// </summary>
    private int m_actualHeight;
    /// <summary>
    /// Read and written only through ProcessMenu; nothing else in this class uses it.
    /// </summary>
    private object m_currentStartDragMenuItem;
    /// <summary>
    /// Transform that all draws read: its JoinEmulator sets the stroke value, it goes to m_canvas,
    /// ViewVector maps points through it and ResolveNetwork inverts a copy of it. CopyMethod
    /// rebuilds it from m_position and a caller value.
    /// </summary>
    private ActionEventArgs m_origin;
    /// <summary>
    /// Base transform for CopyMethod, replaced by DisposeGroup and returned live by SelectMenuItem.
    /// </summary>
    private ActionEventArgs m_position;
    /// <summary>
    /// Base transform for pattern tiling; only SaveAspect writes it and only SelectIcon reads it.
    /// </summary>
    private ActionEventArgs m_movePosition;
    /// <summary>
    /// State stack. The constructor pushes a bottom state and every draw peeks, so the draw methods
    /// assume the stack is not empty.
    /// </summary>
    private Stack<TreeNodeCollection> m_canvasBuilderStack;
    /// <summary>
    /// Blenders indexed by (int)PdfBlendMode of the top state, so each blend mode value must be a
    /// valid index into this array.
    /// </summary>
    private BlendCompositor[] m_resources;
    private ScanLine m_scanLine;
    private AlphaMask m_alphaMask;
    private CellPool m_viewport;
    private CellStore m_graphicsState;
    private ActionStream m_pdfContent;
    private PointNodePool m_pdfPen;
    private AssistantInvoker m_canvas;
    private PdfRasterizer m_rasterizer;
    private PdfScanLineRenderer m_scanLineRenderer;
    /// <summary>
    /// Holds layer objects handed back when a state is popped, and BuildBitmap asks it for one of
    /// the needed size through NavigateXmlFile before creating a new layer, so layers are reused
    /// across states.
    /// </summary>
    private LineOptions m_resolutionOptions;
    private FormAttribute m_formAttribute;

    /// <summary>
    /// Builds the scratch objects once, pushes a bottom state whose clip is the target's lockMap
    /// rectangle and fills the blend table; pageSize goes only to the scan-line renderer.
    /// </summary>
    internal TreeNodeSite(FormAttribute formAttribute, int actualWidth, int actualHeight, int[] pageSize)
    {
      m_formAttribute = formAttribute;

      m_actualWidth = actualWidth;
      m_actualHeight = actualHeight;

      m_origin = new ActionEventArgs();
      m_position = new ActionEventArgs();
      m_movePosition = new ActionEventArgs();

      m_scanLine = new ScanLine();
      m_viewport = new CellPool();
      // The CellStore is built on m_viewport and the rasterizer on that CellStore, so the
      // m_viewport.Rewind at the start of each draw discards cells left from the previous path.
      m_graphicsState = new CellStore(m_viewport);
      m_pdfContent = new ActionStream();
      m_pdfPen = new PointNodePool();
      // m_canvas reads from m_pdfContent, so every draw calls RebuildAddin on m_pdfContent before
      // feeding the canvas a new scene.
      m_canvas = new AssistantInvoker(PaneManagerContextEditor.AttachDrive(76043), m_pdfContent);
      m_rasterizer = new PdfRasterizer(m_graphicsState);
      m_scanLineRenderer = new PdfScanLineRenderer(pageSize);
      m_alphaMask = new AlphaMask();
      m_resolutionOptions = new LineOptions();

      m_canvasBuilderStack = new Stack<TreeNodeCollection>();

      // Newly created layers in BuildBitmap get the same ShowConnection call with m_actualHeight,
      // so the target and its layers are prepared alike.
      formAttribute.ShowConnection(actualHeight);
      IconSerializer pageSettings = new IconSerializer();
      // The two PartitionAttribute objects are created separately from lockMap, so later changes
      // to one, such as BuildBitmap or CloneMenuItem recording a rectangle, are not seen through
      // the other.
      pageSettings.lastPropStore = new PartitionAttribute(formAttribute.lockMap);
      pageSettings.lineAvailable = new PartitionAttribute(formAttribute.lockMap);

      TreeNodeCollection fp = new TreeNodeCollection();
      // This bottom state's icon has its clip set here and no mask, so draws made before any push
      // render unmasked within the whole target rectangle.
      fp.icon = pageSettings;

      m_canvasBuilderStack.Push(fp);

      // The array length and every slot index below come from SaveLine constants; each index must
      // match the numeric value of the PdfBlendMode it serves.
      m_resources = new BlendCompositor[PaneManagerContextEditor.SaveLine(76051)];

      // Each slot is filled once here and reused for every draw; the same blender instance is
      // assigned to whichever SurfaceRenderer is drawing.
      m_resources[PaneManagerContextEditor.SaveLine(76055)] = new NormalBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76059)] = new MultiplyBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76063)] = new ScreenBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76067)] = new OverlayBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76071)] = new DarkenBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76075)] = new LightenBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76079)] = new ColorDodgeBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76083)] = new ColorBurnBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76087)] = new HardLightBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76091)] = new SoftLightBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76095)] = new DifferenceBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76099)] = new ExclusionBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76103)] = new PluginSettings();
      // These last three slots also get NormalBlendCompositor instances, so blend modes mapped to
      // them draw like the slot filled first.
      m_resources[PaneManagerContextEditor.SaveLine(76107)] = new NormalBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76111)] = new NormalBlendCompositor();
      m_resources[PaneManagerContextEditor.SaveLine(76115)] = new NormalBlendCompositor();
    }

    /// <summary>
    /// Plain storage for a caller object; setting it has no other effect here.
    /// </summary>
    internal object ProcessMenu
    {
      get
      {
        return m_currentStartDragMenuItem;
      }

      set
      {
        m_currentStartDragMenuItem = value;
      }
    }

    /// <summary>
    /// Returns the live m_position object. DisposeGroup replaces the field, so a reference taken
    /// earlier keeps pointing at the older object.
    /// </summary>
    internal ActionEventArgs SelectMenuItem
    {
      get
      {
        return m_position;
      }
    }

    /// <summary>
    /// Exposes the target surface that draws end up on.
    /// </summary>
    internal FormAttribute DisableAssistant
    {
      get
      {
        return m_formAttribute;
      }
    }

    /// <summary>
    /// Returns the top state's mask, which is the same object the draw methods install as the alpha
    /// mask.
    /// </summary>
    internal MenuItemTable AddAssembly()
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();
      return fp.icon.managerInitialized;
    }

    /// <summary>
    /// m_origin takes m_position first and value second through DetachStore; draws made after this
    /// call use the result.
    /// </summary>
    internal void CopyMethod(ActionEventArgs value)
    {
      m_origin.DetachVector(m_position);
      m_origin.DetachStore(value);
    }

    /// <summary>
    /// Replaces m_position with a new object built from position. Draw transforms see it only after
    /// the next CopyMethod, which reads m_position.
    /// </summary>
    internal void DisposeGroup(ActionEventArgs position)
    {
      m_position = new ActionEventArgs(position);
    }

    /// <summary>
    /// Only SelectIcon reads m_movePosition, as the base onto which the pattern matrix is applied.
    /// </summary>
    internal void SaveAspect(ActionEventArgs movePosition)
    {
      m_movePosition = new ActionEventArgs(movePosition);
    }

    /// <summary>
    /// Reports the top state's clip: left and top, then ReplaceComponent and AttachDrive, which
    /// SelectIcon uses as the clip's width and height.
    /// </summary>
    internal void OrderComponent(ref int actualWidth, ref int actualHeight, ref int boundWidth, ref int boundHeight)
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      actualWidth = fp.icon.lineAvailable.lineAvailable;
      actualHeight = fp.icon.lineAvailable.managerInitialized;

      boundWidth = fp.icon.lineAvailable.ReplaceComponent;
      boundHeight = fp.icon.lineAvailable.AttachDrive;
    }

    /// <summary>
    /// Forwards the colour straight to the target surface; the state stack is not involved.
    /// </summary>
    internal void ExitToolbar(byte r, byte g, byte b, byte a)
    {
      m_formAttribute.ResolveNetwork(r, g, b, a);
    }

    /// <summary>
    /// Pushes a new state built from the current top and tagged with name, so FreeView,
    /// DetachRegistry and the draws act on it until ShowConnection pops it.
    /// </summary>
    internal void EditBuilder(string name)
    {
      TreeNodeCollection fp = new TreeNodeCollection(m_canvasBuilderStack.Peek());
      fp.comment = name;
      m_canvasBuilderStack.Push(fp);
    }

    /// <summary>
    /// Sets the blend mode of the top state only; popping that state returns to the previous
    /// state's mode.
    /// </summary>
    internal void FreeView(PdfBlendMode value)
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();
      fp.blendMode = value;
    }

    internal PdfBlendMode RemoveGroup()
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();
      return fp.blendMode;
    }

    /// <summary>
    /// Pops one state, or with a name pops down to the state carrying that name, then may hand the
    /// popped state's layer on to m_resolutionOptions. Nothing is popped unless the stack is above
    /// the SaveLine(74242) count.
    /// </summary>
    internal void ShowConnection(string value)
    {
      if (m_canvasBuilderStack.Count > PaneManagerContextEditor.SaveLine(74242))
      {
        TreeNodeCollection fp;

        if (value != null)
        {
          // The first pop happens before the loop test, so at least one state is removed even when
          // the top state already carries the name.
          fp = m_canvasBuilderStack.Pop();

          // The ternary picks the loop test for each popped state: a name that differs keeps
          // popping while the stack is above the SaveLine(74246) count, and a matching name takes
          // its result from SaveLine(74250).
          while ((fp.comment != value) ? (m_canvasBuilderStack.Count > PaneManagerContextEditor.SaveLine(74246)) : (PaneManagerContextEditor.SaveLine(74250) != 0))
          {
            fp = m_canvasBuilderStack.Pop();
          }
        }
        else
        {
          fp = m_canvasBuilderStack.Pop();
        }

        // Branch order matters: the null test on the layer comes first and the count test second,
        // so the Peek on the new top, which compares layers, runs only after both.
        if ((fp.icon.activeMessage == null) ? (PaneManagerContextEditor.SaveLine(74266) != 0) : ((m_canvasBuilderStack.Count == PaneManagerContextEditor.SaveLine(74254)) ? (PaneManagerContextEditor.SaveLine(74262) != 0) : (((fp.icon.activeMessage == m_canvasBuilderStack.Peek().icon.activeMessage) ? 1 : 0) == PaneManagerContextEditor.SaveLine(74258))))
        {
          (fp.icon.activeMessage as FormAttribute).ResolveNetwork(PaneManagerContextEditor.SaveLine(74270));

          // The popped layer goes to m_resolutionOptions, where BuildBitmap can later find it
          // again through NavigateXmlFile.
          m_resolutionOptions.SaveLine(fp.icon.activeMessage);
        }
      }
    }

    /// <summary>
    /// Strokes the scene with the shading and colour, inside the top state's clip and with its
    /// blend mode and mask.
    /// </summary>
    internal void SelectProcess(FormOptions scene, FunctionEditor shading, bool drawShadingBoundingBox, byte[] paintColor)
    {
      // The four scratch objects are shared by all draws and reset here so that no cells, path
      // data or pen points from the last draw remain.
      m_viewport.Rewind();
      m_pdfContent.RebuildAddin();
      m_pdfPen.Reset();
      m_rasterizer.Reset();

      double x = m_origin.JoinEmulator;

      // The value taken from m_origin.JoinEmulator is raised to AttachDrive(74282) when it is
      // below AttachDrive(74274), so m_canvas never gets one under that floor.
      if (x < PaneManagerContextEditor.AttachDrive(74274))
      {
        x = PaneManagerContextEditor.AttachDrive(74282);
      }

      m_canvas.ReplaceTextFile(x);

      m_canvas.AddAssembly(scene, PaneManagerContextEditor.SaveLine(74290) != 0, m_pdfPen);

      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      // The clip box is the top state's rectangle given by its four edges; the rasterizer drops
      // cells outside it.
      m_rasterizer.SetClipBox(fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.activeMessage, fp.icon.lineAvailable.lastPropStore);

      // The stroke is built with m_origin and the shading, so the stroke follows the current
      // transform.
      m_rasterizer.AddStrokedPath(m_canvas, shading, m_origin, PaneManagerContextEditor.AttachDrive(74294), PaneManagerContextEditor.SaveLine(74302) != 0, drawShadingBoundingBox);

      // Three bytes are shifted left and added to a fourth unshifted byte to form one packed
      // colour; paintColor must contain every index the constants name.
      int colorValue = (paintColor[PaneManagerContextEditor.SaveLine(74306)] << PaneManagerContextEditor.SaveLine(74310)) + (paintColor[PaneManagerContextEditor.SaveLine(74314)] << PaneManagerContextEditor.SaveLine(74318)) + (paintColor[PaneManagerContextEditor.SaveLine(74322)] << PaneManagerContextEditor.SaveLine(74326)) + paintColor[PaneManagerContextEditor.SaveLine(74330)];

      // FindIcon gives the renderer for the target, and SetShape converts the packed colour into
      // the form the scan line uses.
      SurfaceRenderer pf = m_formAttribute.FindIcon(m_actualWidth);
      m_scanLine.Color = pf.SetShape(colorValue);
      // The blender comes from the top state's blend mode, so FreeView must be called before a
      // draw for it to affect that draw.
      pf.blender = m_resources[(int)fp.blendMode];

      // With a mask or soft group in the state, the display is set up with the state's clip
      // rectangle. Without one, AlphaMask is cleared so a stale mask from an earlier draw is not
      // applied.
      if (fp.icon.managerInitialized != null)
      {
        m_alphaMask.Set(fp.icon.managerInitialized, fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.ReplaceComponent, fp.icon.lineAvailable.AttachDrive);

        m_scanLine.AlphaMask = m_alphaMask;
      }
      else
      {
        m_scanLine.AlphaMask = null;
      }

      // Rendering happens last, after the path, colour, blender and mask are all in place.
      m_scanLineRenderer.RenderSolid(m_rasterizer, m_scanLine, pf, PaneManagerContextEditor.SaveLine(74338) != 0);
    }

    /// <summary>
    /// Fills the scene using the fill rule in shading and the colour in paintColor;
    /// drawShadingBoundingBox sets the scan line's Aliased flag for this draw only.
    /// </summary>
    internal void DetachVector(FormOptions scene, MenuLoader shading, bool drawShadingBoundingBox, byte[] paintColor)
    {
      m_viewport.Rewind();
      m_pdfContent.RebuildAddin();
      m_pdfPen.Reset();
      m_rasterizer.Reset();

      // Unlike SelectProcess, this value is a fixed constant and is not taken from the transform.
      m_canvas.ReplaceTextFile(PaneManagerContextEditor.AttachDrive(74342));

      m_canvas.DisableAssistant(scene, m_origin, PaneManagerContextEditor.SaveLine(74350) != 0, m_pdfPen);

      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      m_rasterizer.SetClipBox(fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.activeMessage, fp.icon.lineAvailable.lastPropStore);

      m_rasterizer.AddPath(m_canvas, PaneManagerContextEditor.SaveLine(74354));

      // The fill rule is set after AddPath, so it applies to the path just added.
      m_rasterizer.SetFillMode(shading);

      int colorValue = (paintColor[PaneManagerContextEditor.SaveLine(74362)] << PaneManagerContextEditor.SaveLine(74366)) + (paintColor[PaneManagerContextEditor.SaveLine(74370)] << PaneManagerContextEditor.SaveLine(74374)) + (paintColor[PaneManagerContextEditor.SaveLine(74378)] << PaneManagerContextEditor.SaveLine(74382)) + paintColor[PaneManagerContextEditor.SaveLine(74386)];

      SurfaceRenderer pf = m_formAttribute.FindIcon(m_actualWidth);
      m_scanLine.Color = pf.SetShape(colorValue);
      // Aliased stays set on the shared scan line until the reset after rendering.
      m_scanLine.Aliased = drawShadingBoundingBox;

      pf.blender = m_resources[(int)fp.blendMode];

      if (fp.icon.managerInitialized != null)
      {
        m_alphaMask.Set(fp.icon.managerInitialized, fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.ReplaceComponent, fp.icon.lineAvailable.AttachDrive);

        m_scanLine.AlphaMask = m_alphaMask;
      }
      else
      {
        m_scanLine.AlphaMask = null;
      }

      m_scanLineRenderer.RenderSolid(m_rasterizer, m_scanLine, pf, PaneManagerContextEditor.SaveLine(74390) != 0);

      // Aliased is set back to a constant so the next draw does not inherit this draw's setting.
      m_scanLine.Aliased = PaneManagerContextEditor.SaveLine(74394) != 0;
    }

    /// <summary>
    /// Renders the scene into a layer sized to the path's bounds and records the layer and
    /// rectangle in the top state through ToggleDatabase. The layer is null when the bounds are
    /// empty.
    /// </summary>
    internal void BuildBitmap(FormOptions scene, FunctionEditor shading, MenuLoader origin, bool isGroup)
    {
      m_viewport.Rewind();
      m_pdfContent.RebuildAddin();
      m_pdfPen.Reset();
      m_rasterizer.Reset();

      m_canvas.ReplaceTextFile(PaneManagerContextEditor.AttachDrive(74398));

      // With a stroke the canvas gets a fresh ActionEventArgs and the stroker later gets m_origin;
      // without one the canvas gets m_origin itself. In both cases the transform is applied once.
      if (shading != null)
      {
        m_canvas.DisableAssistant(scene, new ActionEventArgs(), PaneManagerContextEditor.SaveLine(74406) != 0, m_pdfPen);
      }
      else
      {
        m_canvas.DisableAssistant(scene, m_origin, PaneManagerContextEditor.SaveLine(74410) != 0, m_pdfPen);
      }

      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      // A state whose messageCollection is set, drawn as a group, clips to the fixed AttachDrive
      // constants instead of the state's clip rectangle.
      if ((fp.icon.messageCollection && isGroup))
      {
        m_rasterizer.SetClipBox(PaneManagerContextEditor.AttachDrive(74414), PaneManagerContextEditor.AttachDrive(74422), PaneManagerContextEditor.AttachDrive(74430), PaneManagerContextEditor.AttachDrive(74438));
      }
      else
      {
        m_rasterizer.SetClipBox(fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.activeMessage, fp.icon.lineAvailable.lastPropStore);
      }

      if (shading != null)
      {
        // The line scale falls back to the other axis scale when the first is below the threshold.
        // Both are taken by magnitude. For example, a zero x-scale with a y-scale of -2 uses 2.
        double s = Math.Abs(m_origin.ToggleDatabase);

        if (s < PaneManagerContextEditor.AttachDrive(74446))
        {
          s = Math.Abs(m_origin.EditConfig);
        }

        m_rasterizer.AddStrokedPath(m_canvas, shading, m_origin, s, PaneManagerContextEditor.SaveLine(74454) != 0, PaneManagerContextEditor.SaveLine(74458) != 0);
      }
      else
      {
        // For a fill, origin supplies the fill rule, set after the path is added.
        m_rasterizer.AddPath(m_canvas, PaneManagerContextEditor.SaveLine(74462));

        m_rasterizer.SetFillMode(origin);
      }

      MenuItemTable fe = null;

      // The bounds come from the rasterizer's cells, with the SaveLine(74466) and SaveLine(74470)
      // constants added to the maxima; when there are no cells a default PartitionAttribute is
      // used.
      PartitionAttribute rf = (m_rasterizer.outline.HasCells) ? (new PartitionAttribute(m_rasterizer.outline.minX, m_rasterizer.outline.minY, m_rasterizer.outline.maxX + PaneManagerContextEditor.SaveLine(74466), m_rasterizer.outline.maxY + PaneManagerContextEditor.SaveLine(74470))) : (new PartitionAttribute());

      // Whether the bounds are clamped to the state's clip depends on comparing the group test
      // with SaveLine(74474). When it matches, the right and bottom edges are cut back, for
      // example a right edge of 500 against a clip right of 400 becomes 400.
      if (((fp.icon.messageCollection && isGroup) ? 1 : 0) == PaneManagerContextEditor.SaveLine(74474))
      {
        if (rf.activeMessage > fp.icon.lineAvailable.activeMessage)
        {
          rf.activeMessage = fp.icon.lineAvailable.activeMessage;
        }

        if (rf.lastPropStore > fp.icon.lineAvailable.lastPropStore)
        {
          rf.lastPropStore = fp.icon.lineAvailable.lastPropStore;
        }
      }

      // A zero or negative width takes the SaveLine(74478) branch; otherwise the bottom must lie
      // below the top before a layer is made and drawn.
      if ((rf.activeMessage <= rf.lineAvailable) ? (PaneManagerContextEditor.SaveLine(74478) != 0) : (rf.lastPropStore > rf.managerInitialized))
      {
        // A stored layer of the needed size is reused when m_resolutionOptions has one; otherwise
        // a new layer is created at the bounds and prepared with m_actualHeight.
        fe = m_resolutionOptions.NavigateXmlFile(rf.ReplaceComponent, rf.AttachDrive);

        if (fe == null)
        {
          fe = m_formAttribute.FreeActivator(rf.lineAvailable, rf.managerInitialized, rf.ReplaceComponent, rf.AttachDrive);

          (fe as FormAttribute).ShowConnection(m_actualHeight);
        }
        else
        {
          // A reused layer gets the new bounds written into its PublishReference, since its
          // earlier position may differ.
          fe.PublishReference.lineAvailable = rf.lineAvailable;
          fe.PublishReference.managerInitialized = rf.managerInitialized;
          fe.PublishReference.activeMessage = rf.activeMessage;
          fe.PublishReference.lastPropStore = rf.lastPropStore;
        }

        SurfaceRenderer pf = fe.ExitToolbar() as SurfaceRenderer;

        // The choice of mask follows the order of tests: no mask, then a state without
        // messageCollection, then the group flag compared with SaveLine(74482). Only the chosen
        // branch installs the mask.
        if ((fp.icon.managerInitialized == null) ? (PaneManagerContextEditor.SaveLine(74490) != 0) : ((!fp.icon.messageCollection) ? (PaneManagerContextEditor.SaveLine(74486) != 0) : ((isGroup ? 1 : 0) == PaneManagerContextEditor.SaveLine(74482))))
        {
          m_alphaMask.Set(fp.icon.managerInitialized, fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.ReplaceComponent, fp.icon.lineAvailable.AttachDrive);

          m_scanLine.AlphaMask = m_alphaMask;
        }
        else
        {
          m_scanLine.AlphaMask = null;
        }

        // The render goes into the layer's own renderer pf, not into the target.
        m_scanLineRenderer.RenderSolid(m_rasterizer, m_scanLine, pf, PaneManagerContextEditor.SaveLine(74494) != 0);
      }

      // This is reached even when no layer was made, so the state still records the rectangle
      // together with a null layer.
      fp.icon.ToggleDatabase(fe, rf, isGroup);
    }

    /// <summary>
    /// Records the rectangle at (actualWidth, actualHeight) with the given extents in the top
    /// state; for example 10, 20, 30, 40 gives corners (10, 20) and (40, 60) before ReduceDialog
    /// combines them with the clip.
    /// </summary>
    internal void CloneMenuItem(int actualWidth, int actualHeight, int boundWidth, int boundHeight)
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      PartitionAttribute pc = new PartitionAttribute(actualWidth, actualHeight, actualWidth + boundWidth, actualHeight + boundHeight);

      pc = PartitionAttribute.ReduceDialog(pc, fp.icon.lineAvailable);

      MenuItemTable di = null;

      if (fp.icon.activeMessage != null)
      {
        // A layer result is produced only when the state already has an activeMessage; otherwise
        // null is recorded with the rectangle.
        di = fp.icon.activeMessage.ProcessMenu(pc);
      }

      fp.icon.ToggleDatabase(di, pc, PaneManagerContextEditor.SaveLine(74498) != 0);
    }

    /// <summary>
    /// Passes menuItem to the top state's icon through EditConfig; other states are left unchanged.
    /// </summary>
    internal void DetachRegistry(MenuItemTable menuItem)
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();
      fp.icon.EditConfig(menuItem);
    }

    /// <summary>
    /// Draws an image through showTool, optionally masked by hideTool, inside the path that
    /// DriveLayout and m_origin produce. clearRect sets Aliased for this draw only.
    /// </summary>
    internal void ResolveNetwork(PdfSpanGenerator showTool, PdfSpanGenerator hideTool, bool clearRect)
    {
      // The image transform starts from a new object built from m_origin and is scaled by
      // constants over the source's SaveAspect and OrderComponent, then turned by HidePartition,
      // the call SelectIcon uses to build its inverse matrix.
      ActionEventArgs vp1 = new ActionEventArgs(m_origin);

      vp1.DetachStore(ActionEventArgs.ShowConnection((PaneManagerContextEditor.AttachDrive(74502) / showTool.Source.SaveAspect), (PaneManagerContextEditor.AttachDrive(74510) / showTool.Source.OrderComponent)));

      vp1.HidePartition();

      showTool.Interpolator = new SpanInterpolator(vp1);

      // The mask tool gets its own transform built from its own source's sizes, so the mask and
      // the image may differ in size and still line up.
      if (hideTool != null)
      {
        ActionEventArgs vp2 = new ActionEventArgs(m_origin);

        vp2.DetachStore(ActionEventArgs.ShowConnection((PaneManagerContextEditor.AttachDrive(74518) / hideTool.Source.SaveAspect), (PaneManagerContextEditor.AttachDrive(74526) / hideTool.Source.OrderComponent)));

        vp2.HidePartition();

        hideTool.Interpolator = new SpanInterpolator(vp2);
        // Prepare is called on the mask tool only, after its interpolator is set.
        hideTool.Prepare();
      }

      m_viewport.Rewind();
      m_pdfContent.RebuildAddin();
      m_pdfPen.Reset();
      m_rasterizer.Reset();

      m_canvas.ReplaceTextFile(PaneManagerContextEditor.AttachDrive(74534));

      // The array length and both indices and values are constants; DriveLayout turns them into
      // the scene drawn under m_origin.
      double[] range = new double[PaneManagerContextEditor.SaveLine(74542)];
      range[PaneManagerContextEditor.SaveLine(74546)] = PaneManagerContextEditor.AttachDrive(74550);
      range[PaneManagerContextEditor.SaveLine(74558)] = PaneManagerContextEditor.AttachDrive(74562);

      m_canvas.DisableAssistant(new DriveLayout(range), m_origin, PaneManagerContextEditor.SaveLine(74570) != 0, m_pdfPen);

      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      m_rasterizer.SetClipBox(fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.activeMessage, fp.icon.lineAvailable.lastPropStore);

      m_rasterizer.AddPath(m_canvas, PaneManagerContextEditor.SaveLine(74574));

      SurfaceRenderer pf = m_formAttribute.FindIcon(m_actualWidth);

      // The packed colour is a constant, because the pixels come from the span generator passed to
      // Render.
      m_scanLine.Color = pf.SetShape(PaneManagerContextEditor.SaveLine(74578));

      pf.blender = m_resources[(int)fp.blendMode];

      if (fp.icon.managerInitialized != null)
      {
        m_alphaMask.Set(fp.icon.managerInitialized, fp.icon.lineAvailable.lineAvailable, fp.icon.lineAvailable.managerInitialized, fp.icon.lineAvailable.ReplaceComponent, fp.icon.lineAvailable.AttachDrive);

        m_scanLine.AlphaMask = m_alphaMask;
      }
      else
      {
        m_scanLine.AlphaMask = null;
      }

      bool averageColor;

      // Averaging is chosen only for one specific pair of form settings and only for the
      // MethoselneNoer tool type.
      if ((m_formAttribute.SelectIcon == PaneManagerContextEditor.SaveLine(74582)) && (m_formAttribute.SaveDevice == PaneManagerContextEditor.SaveLine(74586)))
      {
        averageColor = showTool is MethoselneNoer;
      }
      else
      {
        averageColor = PaneManagerContextEditor.SaveLine(74590) != 0;
      }

      if (averageColor)
      {
        StubDictionary image = showTool.Source;

        byte[] b = (image.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(74594)];
        int avg_r = PaneManagerContextEditor.SaveLine(74598);
        int avg_g = PaneManagerContextEditor.SaveLine(74602);
        int avg_b = PaneManagerContextEditor.SaveLine(74606);

        // Sums each channel at the loop's stride and then divides by b.Length over the stride
        // constant; for example two pixels with red 10 and 30 give an average red of 20.
        for (int i = PaneManagerContextEditor.SaveLine(74610); i < b.Length; i += PaneManagerContextEditor.SaveLine(74622))
        {
          avg_r += b[i];
          avg_g += b[i + PaneManagerContextEditor.SaveLine(74614)];
          avg_b += b[i + PaneManagerContextEditor.SaveLine(74618)];
        }

        avg_r /= (b.Length / PaneManagerContextEditor.SaveLine(74626));
        avg_g /= (b.Length / PaneManagerContextEditor.SaveLine(74630));
        avg_b /= (b.Length / PaneManagerContextEditor.SaveLine(74634));

        // Overwrites every pixel with the average colour in place. This changes the image buffer
        // shared through showTool.Source, not a copy.
        for (int i = PaneManagerContextEditor.SaveLine(74638); i < b.Length; i += PaneManagerContextEditor.SaveLine(74650))
        {
          b[i] = (byte)avg_r;
          b[i + PaneManagerContextEditor.SaveLine(74642)] = (byte)avg_g;
          b[i + PaneManagerContextEditor.SaveLine(74646)] = (byte)avg_b;
        }
      }

      // clearRect applies to this image only; the line after Render sets Aliased back to a
      // constant.
      m_scanLine.Aliased = clearRect;

      // Render, not RenderSolid, takes its colours from showTool at each pixel.
      m_scanLineRenderer.Render(m_rasterizer, m_scanLine, pf, showTool);

      m_scanLine.Aliased = PaneManagerContextEditor.SaveLine(74654) != 0;
    }

    /// <summary>
    /// Maps three AttachDrive points through m_origin and returns the on-screen lengths of the
    /// first and second edges they span; for example points at (0, 0) and (3, 4) give sqrt(9 + 16)
    /// = 5, then the AttachDrive(74706) term is added and the sum truncated.
    /// </summary>
    private void ViewVector(out int pd5, out int pd12)
    {
      double xoffset, yoffset;
      m_origin.CopyMethod(PaneManagerContextEditor.AttachDrive(74658), PaneManagerContextEditor.AttachDrive(74666), out xoffset, out yoffset);

      double px2, py2;
      m_origin.CopyMethod(PaneManagerContextEditor.AttachDrive(74674), PaneManagerContextEditor.AttachDrive(74682), out px2, out py2);

      double px3, py3;
      m_origin.CopyMethod(PaneManagerContextEditor.AttachDrive(74690), PaneManagerContextEditor.AttachDrive(74698), out px3, out py3);

      pd5 = (int)(Math.Sqrt((((px2 - xoffset) * (px2 - xoffset)) + ((py2 - yoffset) * (py2 - yoffset)))) + PaneManagerContextEditor.AttachDrive(74706));
      pd12 = (int)(Math.Sqrt((((px3 - px2) * (px3 - px2)) + ((py3 - py2) * (py3 - py2)))) + PaneManagerContextEditor.AttachDrive(74714));
    }

    /// <summary>
    /// Draws an image with its own transparency: the tool is chosen from the transparent-image
    /// pair of layout modes, and a mask image (1 or 8 bits per sample; other depths draw the image
    /// unmasked) gets the tool of its kind, filtered when the image is reduced or asks for
    /// interpolation. A 1-bit mask reads 0 as opaque black and 1 as white.
    /// </summary>
    internal void QuoteComponent(StubDictionary menuItem, double angle, bool clearRect, PathContext coordinateLayout)
    {
      int actualWidth;

      int boundWidth;

      ViewVector(out actualWidth, out boundWidth);

      // angle becomes an opacity byte by rounding; 0.5 gives 127.5 + 0.5 = 128.
      byte opacity = (byte)(angle * 255.0 + 0.5);
      PdfSpanGenerator ntool = null;
      PdfSpanGenerator maskTool = null;
      StubDictionary mask = menuItem.BuildBitmap;

      if (mask != null)
      {
        // filtered holds when both on-screen lengths are within the mask's SaveAspect and
        // OrderComponent, or when the mask's CopyMethod flag is set.
        bool filtered = (actualWidth <= mask.SaveAspect && boundWidth <= mask.OrderComponent) || mask.CopyMethod;
        CommandManager maskFilter = new CommandManager();
        maskFilter.JoinEmulator(new FileService(), true);
        switch (mask.DetachRegistry)
        {
          case 1:
            byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
            maskTool = filtered ? (PdfSpanGenerator)new PageList(mask, null, maskFilter, palette, opacity) : new DeviceEditor(mask, null, palette, opacity);
            break;
          case 8:
            maskTool = filtered ? (PdfSpanGenerator)new SolutionSet(mask, null, maskFilter, opacity) : new FileQueue(mask, null, opacity);
            break;
        }
      }

      NodeScope t;

      // An image whose on-screen lengths are within both of its sizes takes DisposeMethod,
      // otherwise RemoveProcess.
      if (actualWidth <= menuItem.SaveAspect && boundWidth <= menuItem.OrderComponent)
      {
        t = coordinateLayout.DisposeMethod;
      }
      else
      {
        t = coordinateLayout.RemoveProcess;
      }

      // NodeScope values other than these three leave ntool null for ResolveNetwork.
      switch (t)
      {
        case NodeScope.lineAvailable: ntool = new RegistryEventArgs(menuItem, null, opacity); break;

        case NodeScope.managerInitialized: ntool = new TreeNodeInvoker(menuItem, null, opacity, maskTool); break;

        case NodeScope.activeMessage:

          CommandManager ct = new CommandManager();

          ct.JoinEmulator(new FileService(), true);

          ntool = new TreeNodeScope(menuItem, null, ct, opacity, maskTool);

          break;
      }

      // maskTool may be null, which ResolveNetwork accepts by skipping the mask setup.
      ResolveNetwork(ntool, maskTool, clearRect);
    }

    /// <summary>
    /// Draws an image without a mask; the PathContext setting is chosen by the size test and sets
    /// which span generator is used.
    /// </summary>
    internal void LoadReference(StubDictionary menuItem, double angle, bool clearRect, PathContext coordinateLayout)
    {
      int actualWidth;

      int boundWidth;

      ViewVector(out actualWidth, out boundWidth);

      PdfSpanGenerator ntool = null;

      NodeScope t;

      // When actualWidth exceeds SaveAspect the SaveLine(74730) result decides; otherwise the
      // height test is compared with SaveLine(74726). A true result picks EditSymbol, else
      // ExitAssistant.
      if (actualWidth > menuItem.SaveAspect ? PaneManagerContextEditor.SaveLine(74730) != 0 : (boundWidth > menuItem.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(74726))
      {
        t = coordinateLayout.EditSymbol;
      }
      else
      {
        t = coordinateLayout.ExitAssistant;
      }

      switch (t)
      {
        // Each generator gets the opacity as angle times AttachDrive(74734) plus
        // AttachDrive(74742), cast to byte.
        case NodeScope.lineAvailable: ntool = new MenuItemScope(menuItem, null, (byte)(angle * PaneManagerContextEditor.AttachDrive(74734) + PaneManagerContextEditor.AttachDrive(74742))); break;

        // This generator type is the one ResolveNetwork checks before averaging the image colours.
        case NodeScope.managerInitialized: ntool = new MethoselneNoer(menuItem, null, (byte)(angle * PaneManagerContextEditor.AttachDrive(74750) + PaneManagerContextEditor.AttachDrive(74758))); break;

        case NodeScope.activeMessage:

          CommandManager ct = new CommandManager();

          ct.JoinEmulator(new FileService(), PaneManagerContextEditor.SaveLine(74766) != 0);

          ntool = new DeploymentConverter(menuItem, null, ct, (byte)(angle * PaneManagerContextEditor.AttachDrive(74770) + PaneManagerContextEditor.AttachDrive(74778)));

          break;
      }

      // No mask tool is passed, so ResolveNetwork draws the image unmasked.
      ResolveNetwork(ntool, null, clearRect);
    }

    /// <summary>
    /// Same steps as LoadReference, but the PathContext pair is ReduceDialog and AttachNetwork, and
    /// FileQueue, Editor and SolutionSet are the generators.
    /// </summary>
    internal void ChangeDomain(StubDictionary menuItem, double angle, bool clearRect, PathContext coordinateLayout)
    {
      int actualWidth;

      int boundWidth;

      ViewVector(out actualWidth, out boundWidth);

      PdfSpanGenerator ntool = null;

      NodeScope t;

      // Chooses ReduceDialog or AttachNetwork by the same size tests against SaveLine(74975) and
      // SaveLine(74971).
      if (actualWidth > menuItem.SaveAspect ? PaneManagerContextEditor.SaveLine(74975) != 0 : (boundWidth > menuItem.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(74971))
      {
        t = coordinateLayout.ReduceDialog;
      }
      else
      {
        t = coordinateLayout.AttachNetwork;
      }

      switch (t)
      {
        case NodeScope.lineAvailable: ntool = new FileQueue(menuItem, null, (byte)(angle * PaneManagerContextEditor.AttachDrive(74979) + PaneManagerContextEditor.AttachDrive(74987))); break;

        case NodeScope.managerInitialized: ntool = new Editor(menuItem, null, (byte)(angle * PaneManagerContextEditor.AttachDrive(74995) + PaneManagerContextEditor.AttachDrive(75003))); break;

        case NodeScope.activeMessage:

          CommandManager ct = new CommandManager();

          ct.JoinEmulator(new FileService(), PaneManagerContextEditor.SaveLine(75011) != 0);

          ntool = new SolutionSet(menuItem, null, ct, (byte)(angle * PaneManagerContextEditor.AttachDrive(75015) + PaneManagerContextEditor.AttachDrive(75023)));

          break;
      }

      ResolveNetwork(ntool, null, clearRect);
    }

    /// <summary>
    /// Like ChangeDomain with the same PathContext pair, but every generator also gets
    /// backgroundColor.
    /// </summary>
    internal void CleanComponent(StubDictionary menuItem, byte[] backgroundColor, double angle, bool clearRect, PathContext coordinateLayout)
    {
      int actualWidth;

      int boundWidth;

      ViewVector(out actualWidth, out boundWidth);

      PdfSpanGenerator ntool = null;

      NodeScope t;

      if (actualWidth > menuItem.SaveAspect ? PaneManagerContextEditor.SaveLine(75039) != 0 : (boundWidth > menuItem.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(75035))
      {
        t = coordinateLayout.ReduceDialog;
      }
      else
      {
        t = coordinateLayout.AttachNetwork;
      }

      switch (t)
      {
        case NodeScope.lineAvailable: ntool = new DeviceEditor(menuItem, null, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75043) + PaneManagerContextEditor.AttachDrive(75051))); break;

        case NodeScope.managerInitialized: ntool = new DomainDictionary(menuItem, null, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75059) + PaneManagerContextEditor.AttachDrive(75067))); break;

        case NodeScope.activeMessage:

          CommandManager ct = new CommandManager();

          ct.JoinEmulator(new FileService(), PaneManagerContextEditor.SaveLine(75075) != 0);

          // The backgroundColor is passed to the filtered generator PageList as well, beside the
          // CommandManager.
          ntool = new PageList(menuItem, null, ct, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75079) + PaneManagerContextEditor.AttachDrive(75087)));

          break;
      }

      ResolveNetwork(ntool, null, clearRect);
    }

    /// <summary>
    /// Same as CleanComponent except that the choice uses the CopyLine and JoinEmulator settings
    /// and the filtered case builds ViewEventArgs.
    /// </summary>
    internal void ClearResource(StubDictionary menuItem, byte[] backgroundColor, double angle, bool clearRect, PathContext coordinateLayout)
    {
      int actualWidth;

      int boundWidth;

      ViewVector(out actualWidth, out boundWidth);

      PdfSpanGenerator ntool = null;

      NodeScope t;

      // The size tests mirror CleanComponent's but use SaveLine(75103) and SaveLine(75099).
      if (actualWidth > menuItem.SaveAspect ? PaneManagerContextEditor.SaveLine(75103) != 0 : (boundWidth > menuItem.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(75099))
      {
        t = coordinateLayout.CopyLine;
      }
      else
      {
        t = coordinateLayout.JoinEmulator;
      }

      switch (t)
      {
        case NodeScope.lineAvailable: ntool = new DeviceEditor(menuItem, null, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75107) + PaneManagerContextEditor.AttachDrive(75115))); break;

        case NodeScope.managerInitialized: ntool = new DomainDictionary(menuItem, null, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75123) + PaneManagerContextEditor.AttachDrive(75131))); break;

        case NodeScope.activeMessage:

          CommandManager ct = new CommandManager();

          ct.JoinEmulator(new FileService(), PaneManagerContextEditor.SaveLine(75139) != 0);

          ntool = new ViewEventArgs(menuItem, null, ct, backgroundColor, (byte)(angle * PaneManagerContextEditor.AttachDrive(75143) + PaneManagerContextEditor.AttachDrive(75151)));

          break;
      }

      ResolveNetwork(ntool, null, clearRect);
    }

    /// <summary>
    /// Tiles a rendered pattern cell over the current clip. The tiles go into a surface the size
    /// of the clip, which is then copied here through the clip mask with the pattern's opacity;
    /// an empty clip draws nothing. When the cell's box equals one step and the pattern matrix
    /// only scales or turns by a quarter, the tiles sit on a whole-pixel grid; otherwise each tile
    /// is placed at its transformed origin. A non-zero fill colour recolours the cell's opaque
    /// pixels first (uncoloured patterns).
    /// </summary>
    internal void SelectIcon(ResourceEditor pattern, double opacity)
    {
      TreeNodeCollection fp = m_canvasBuilderStack.Peek();
      PartitionAttribute bounds = fp.icon.lineAvailable;
      if (bounds.ReplaceComponent == 0 || bounds.AttachDrive == 0)
      {
        return;
      }

      // Reads the rendered cell, its box, the two steps and the pattern matrix from the pattern.
      FormAttribute tile = pattern.EditSymbol;
      double[] bbox = pattern.DisposeMethod;
      double xStep = pattern.JoinEmulator;
      double yStep = pattern.CopyLine;
      ActionEventArgs matrix = new ActionEventArgs(m_movePosition);
      // The pattern's own matrix is applied onto a new object built from m_movePosition, so the
      // tiling follows that base transform, not m_origin.
      matrix.DetachStore(pattern.ReplaceTextFile, true);

      // Both conditions must hold for the whole-pixel grid: the box must start at zero and span
      // exactly one step, and DisposeGroup or SaveAspect must accept the matrix.
      bool integerGrid = bbox[0] == 0.0 && bbox[1] == 0.0 && bbox[2] == xStep && bbox[3] == yStep && (matrix.DisposeGroup() || matrix.SaveAspect());
      double[] tileRect = matrix.SelectProcess(bbox[0], bbox[1], bbox[2], bbox[3]);
      double tileWidth = tileRect[2] - tileRect[0];
      double tileHeight = tileRect[3] - tileRect[1];
      // The cell's on-screen size is truncated to whole pixels and raised to 1 when zero; for
      // example a width of 0.6 gives 1, so GridIndex never divides by zero.
      int stepX = (int)tileWidth;
      int stepY = (int)tileHeight;
      if (stepX == 0)
      {
        stepX = 1;
      }
      if (stepY == 0)
      {
        stepY = 1;
      }

      // The clip is mapped back into pattern space; the index range is widened by the cell box
      // so partly visible tiles are included.
      ActionEventArgs inverse = new ActionEventArgs(matrix);
      inverse.HidePartition();
      double[] area = inverse.SelectProcess(bounds.lineAvailable, bounds.managerInitialized, bounds.activeMessage, bounds.lastPropStore);
      // The range in pattern space is widened by the box; for example an area from 0 to 100 with a
      // box from 0 to 10 and a step of 10 gives columns -1 to 10.
      int firstColumn = (int)Math.Floor((area[0] - bbox[2]) / xStep);
      int lastColumn = (int)Math.Ceiling((area[2] - bbox[0]) / xStep);
      int firstRow = (int)Math.Floor((area[1] - bbox[3]) / yStep);
      int lastRow = (int)Math.Ceiling((area[3] - bbox[1]) / yStep);
      if (integerGrid)
      {
        // On the grid path the origin is rounded to a pixel and the index range is widened further
        // to cover every grid cell that touches a clip edge.
        int originX = (int)(matrix.ExitAssistant + 0.5);
        int originY = (int)(matrix.EditSymbol + 0.5);
        firstColumn = Math.Min(firstColumn, GridIndex(bounds.lineAvailable, originX, stepX, false));
        lastColumn = Math.Max(lastColumn, GridIndex(bounds.activeMessage, originX, stepX, true));
        firstRow = Math.Min(firstRow, GridIndex(bounds.managerInitialized, originY, stepY, false));
        lastRow = Math.Max(lastRow, GridIndex(bounds.lastPropStore, originY, stepY, true));
      }

      // Offset of the transformed box corner from the matrix translation, added to each tile's
      // mapped step origin off the grid path.
      double offsetX = tileRect[0] - matrix.ExitAssistant;
      double offsetY = tileRect[1] - matrix.EditSymbol;
      int width = bounds.ReplaceComponent;
      int height = bounds.AttachDrive;
      // The tiles go into a new clip-sized surface through a separate TreeNodeSite, so this site's
      // state stack and scratch objects are not used while tiling.
      FormAttribute target = m_formAttribute.DetachRegistry(0, 0, width, height);
      TreeNodeSite tileDraw = new TreeNodeSite(target, m_actualWidth, m_actualHeight, m_scanLineRenderer.Colors);
      if (pattern.HidePartition != 0)
      {
        tile.EditBuilder(pattern.HidePartition);
      }

      // A first tile starting inside the clip gets one more column (row) before it.
      if ((int)(matrix.ExitAssistant + firstColumn * tileWidth + 0.5) - bounds.lineAvailable > 0)
      {
        // For example, if the first tile would start 3 pixels inside the clip, one more column is
        // added before it.
        firstColumn--;
      }
      if ((int)(matrix.EditSymbol + firstRow * tileHeight + 0.5) - bounds.managerInitialized > 0)
      {
        firstRow--;
      }

      for (int column = firstColumn; column <= lastColumn; column++)
      {
        for (int row = firstRow; row <= lastRow; row++)
        {
          int left;
          int top;
          if (integerGrid)
          {
            // On the grid each tile lies at the rounded origin plus whole multiples of the tile
            // size, minus the clip corner to get target coordinates.
            left = (int)(matrix.ExitAssistant + column * tileWidth + 0.5) - bounds.lineAvailable;
            top = (int)(matrix.EditSymbol + row * tileHeight + 0.5) - bounds.managerInitialized;
          }
          else
          {
            double x = column * xStep;
            double y = row * yStep;
            // Off the grid the step origin is mapped through the matrix and shifted by the box
            // offset before rounding.
            matrix.CopyMethod(ref x, ref y);
            left = (int)(x + offsetX + 0.5) - bounds.lineAvailable;
            top = (int)(y + offsetY + 0.5) - bounds.managerInitialized;
          }
          // Tiles wholly outside the target are skipped; partly visible ones are cropped on the
          // source side at the left or top and on the target side at the right or bottom.
          if (left + tile.SelectIcon < 0 || left >= width || top + tile.SaveDevice < 0 || top >= height)
          {
            continue;
          }
          // For example, a left of -3 and a tile width of 10 copy from source x 3 to dest x 0 with
          // width 7; a dest x of 95 on a 100-wide target cuts the width to 5.
          int sourceX = left < 0 ? -left : 0;
          int destX = left < 0 ? 0 : left;
          int copyWidth = left < 0 ? tile.SelectIcon + left : tile.SelectIcon;
          if (destX + copyWidth > width)
          {
            copyWidth = width - destX;
          }
          int sourceY = top < 0 ? -top : 0;
          int destY = top < 0 ? 0 : top;
          // The height is taken as the tile height minus sourceY and then cut to the target's
          // bottom edge.
          int copyHeight = tile.SaveDevice - sourceY;
          if (destY + copyHeight > height)
          {
            copyHeight = height - destY;
          }
          // Each tile is copied through tileDraw with no mask and a depth of 0.
          tileDraw.ResolveImage(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
        }
      }

      MenuItemTable mask = fp.icon.managerInitialized;
      if (mask != null)
      {
        // The pattern opacity is handed to the mask, rounded to a byte, before the surface is
        // drawn through it; without a mask the surface is drawn through a null mask.
        mask.SaveAspect((byte)(255.0 * opacity + 0.5));
      }
      // The tiled surface goes back to the clip's corner on this site's target with the top
      // state's blender.
      ResolveImage(target, 0, 0, target.SelectIcon, target.SaveDevice, bounds.lineAvailable, bounds.managerInitialized, mask, 0);
    }

    /// <summary>
    /// The grid cell holding a clip edge. Integer division truncates toward zero, so one is taken
    /// off on the negative side; for the exclusive upper edge also when the edge is on the origin.
    /// </summary>
    private static int GridIndex(int edge, int origin, int step, bool upperEdge)
    {
      // For example, an edge at -5 with origin 0 and step 10 gives 0 from the division and -1
      // after the adjustment; an upper edge at 0 gives -1 as well.
      int index = (edge - origin) / step;
      if (upperEdge ? edge <= origin : edge < origin)
      {
        index--;
      }
      return index;
    }

    /// <summary>
    /// Copies the whole of inputNode, starting at its lockMap corner, to the given position with no
    /// mask and the SaveLine(75159) depth.
    /// </summary>
    internal void ResolveImage(FormAttribute inputNode, int deltaWidth, int deltaHeight)
    {
      ResolveImage(inputNode, inputNode.lockMap.lineAvailable, inputNode.lockMap.managerInitialized, inputNode.SelectIcon, inputNode.SaveDevice, deltaWidth, deltaHeight, null, PaneManagerContextEditor.SaveLine(75159));
    }

    /// <summary>
    /// The arguments are used as source x and y, copy width and height, then destination x and y,
    /// as SelectIcon passes them. The blender follows the top state's blend mode.
    /// </summary>
    internal void ResolveImage(FormAttribute inputNode, int deltaWidth, int deltaHeight, int displayWidth, int displayHeight, int width, int height, MenuItemTable MenuItem, int baseDepth)
    {
      SurfaceRenderer page = m_formAttribute.FindIcon(m_actualWidth);

      TreeNodeCollection fp = m_canvasBuilderStack.Peek();

      page.blender = m_resources[(int)fp.blendMode];

      page.DrawSurface(inputNode, deltaWidth, deltaHeight, displayWidth, displayHeight, width, height, MenuItem, baseDepth);
    }
  }
#pragma warning restore 108
}
